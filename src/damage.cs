using UnityEngine;

/// <summary>
/// Health that player_health subtracts when the player touches an object tagged Enemy.
/// </summary>
public class damage : MonoBehaviour
{

    public float damage_amount = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
