using UnityEngine;

public class enemy_health : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// One call removes the enemy outright, since there are no hit points to reduce.
    /// </summary>
    public void attack_enemy()
    {
        Debug.Log("do you see this?");
        Destroy(gameObject);
    }

}
