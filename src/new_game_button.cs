using UnityEngine;

/// <summary>
/// Holds no behaviour; it only gives the button a component of its own.
/// </summary>
public class new_game_button : MonoBehaviour
{




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
