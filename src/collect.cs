using UnityEngine;

/// <summary>
/// The type string is read by player_movement on contact; only "cube" and "magic" change a counter.
/// </summary>
public class collect : MonoBehaviour
{

    public string type;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
