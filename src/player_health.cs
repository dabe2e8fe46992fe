/*
 * Tracks the player's health, takes damage from Enemy-tagged objects the CharacterController
 * touches, ignores further hits for a short window measured in unscaled time, writes the value to
 * a UI text, and raises restart when health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_health : MonoBehaviour
{

    public Text health_display;

    public float max_health = 100f;
    public float health;

    public bool restart;

    public bool been_attacked;
    public float invulnerability_time = 1f;
    public double last_attacked;


    // Start is called before the first frame update
    void Start()
    {
        health = max_health;

        restart = false;
    }

    // Update is called once per frame
    void Update()
    {

        restart = false;

        // A hit at 10.0 s with the 1 s window clears the flag from 11.0 s, so the next enemy
        // contact counts again.
        if(Time.unscaledTimeAsDouble >= invulnerability_time + last_attacked && been_attacked == true)
        {
            been_attacked = false;
        }

    }


    void OnControllerColliderHit(ControllerColliderHit col)
    {


        if (col.gameObject.tag == "Enemy" && been_attacked == false)
        {

            been_attacked = true;
            last_attacked = Time.unscaledTimeAsDouble;

            // The enemy must carry a damage component; its amount is subtracted and the result
            // kept between -1000 and 1000.
            health = Mathf.Clamp(health - col.gameObject.GetComponent<damage>().damage_amount, -1000f, 1000f);
                                                                       
            health_display.text = "health " + health.ToString();

        }


        // Checked after any controller contact; restart stays true until this component's next
        // Update clears it.
        if (health <= 0)
        {
            restart = true;
        }
    }



    /// <summary>
    /// Called by load_save and not clamped, so the saved value is restored exactly.
    /// </summary>
    public void set_health(float new_health)
    {
        health = new_health;
        health_display.text = "health " + health.ToString();
    }



}
