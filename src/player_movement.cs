/*
 * First-person control for a CharacterController: each frame it checks for ground with a sphere
 * and casts a short forward ray so a left click destroys an Enemy, and while no menu is open it
 * moves by the input axes plus a vertical velocity built up from gravity. E toggles the pause menu
 * through event_manager, Left Shift switches between walk and run speed, F puts the player at (0,
 * 10, 0), and touching a collectable counts it by its type and hides it.
 */
using UnityEngine;

public class player_movement : MonoBehaviour
{
    public GameObject events;

    /// <summary>
    /// event_manager.load_save also switches this controller off and on while it moves the player.
    /// </summary>
    public CharacterController control;
    public Transform ground_check;
    public LayerMask ground_mask;
    public float ground_distance = 0.4f;

    bool is_grounded;

    public float walk_speed = 15f;
    public float run_speed = 20f;
    public float super_speed = 50f;
    public float jump_height = 3f;
    public float gravity = -9.81f;

    public float attack_distance = 1f;

    float x_move;
    float z_move;
    Vector3 move;
    Vector3 velocity;

    public float speed;
    bool is_running = false;

    public int cubes_collected = 0;
    public int magic_collected = 0;

    public string collectable_type;

    public float last_collect_time = 0;

    public bool can_attack;


    // Start is called before the first frame update
    void Start()
    {
        speed = walk_speed;
    }

    // Update is called once per frame
    void Update()
    {

        // Grounded means any collider on ground_mask lies within ground_distance of the
        // ground_check point.
        is_grounded = Physics.CheckSphere(ground_check.position, ground_distance, ground_mask);

        RaycastHit hit;
        // The attack ray is cast every frame, even in menus, but a click attacks only in play.
        can_attack = Physics.Raycast(transform.position, transform.forward, out hit, attack_distance);

        if (can_attack == true)
        {
            Debug.DrawRay(transform.position, transform.forward * hit.distance, Color.blue);

            // The hit object must carry enemy_health, whose attack_enemy destroys it.
            if (Input.GetMouseButtonDown(0) && hit.collider.gameObject.tag == "Enemy" && events.GetComponent<event_manager>().in_menu == false)
            {
                Debug.Log(hit.collider.gameObject, hit.collider);
                hit.collider.gameObject.GetComponent<enemy_health>().attack_enemy();
            }

        }
        else
        {
            Debug.DrawRay(transform.position, transform.forward * attack_distance, Color.red);
        }





        // On landing, the built-up fall speed is reset to a small downward value so it does not
        // keep growing while standing; upward speed from a jump is left alone.
        if (is_grounded && velocity.y < 0f)
        {
            velocity.y = -2f;
        }



        // E works during play and in the pause menu, but not on the title screens, where in_menu
        // is true and in_pause_menu is false.
        if(events.GetComponent<event_manager>().in_pause_menu || events.GetComponent<event_manager>().in_menu == false)
        {
            if(Input.GetKeyDown(KeyCode.E) == true)
            {
                events.GetComponent<event_manager>().pause_unpause_game();
            }
        }



        if(events.GetComponent<event_manager>().in_menu == false)
        {

            x_move = Input.GetAxis("Horizontal");
            z_move = Input.GetAxis("Vertical");

            move = transform.right * x_move + transform.forward * z_move;
       


            if (Input.GetButtonDown("Jump") && is_grounded)
            {
                // v = sqrt(2·h·|g|): with jump_height 3 and gravity -9.81 this is sqrt(58.86),
                // about 7.67 units per second, enough to rise about 3 units.
                velocity.y = Mathf.Sqrt(jump_height * -2f * gravity);
            }


            // Gravity is an acceleration, so it is scaled by deltaTime here and again in the Move
            // below; because this block is skipped in menus, no fall speed builds up there.
            velocity.y += gravity * Time.deltaTime;


            // Horizontal and vertical motion go through separate Move calls; walk or run speed
            // applies to the first call only.
            control.Move(move * speed * Time.deltaTime);
            control.Move(velocity * Time.deltaTime);


            // Each press flips between run and walk speed; holding the key does nothing more.
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {

                if (is_running == true)
                {
                    is_running = false;
                    speed = walk_speed;
                }

                else
                {
                    is_running = true;
                    speed = run_speed;
                }

            }



            if (Input.GetKeyDown(KeyCode.F) == true)
            {
                // As in load_save, the controller is disabled so its own position can't override this.
                control.enabled = false;
                transform.position = new Vector3(0, 10, 0);
                control.enabled = true;
            }


        }


    }



    void OnControllerColliderHit(ControllerColliderHit col)
    {
        // Only one collectable counts per frame: a contact reported while Time.time is unchanged
        // is ignored.
        if (col.gameObject.tag == "collectable" && Time.time != last_collect_time)
        {
            last_collect_time = Time.time;

            Debug.Log(col.gameObject.tag);
            Debug.Log(col.gameObject.GetComponent<collect>().type);
            Debug.Log(Time.time);
    
            collectable_type = col.gameObject.GetComponent<collect>().type;

            // A type other than "cube" or "magic" is not counted, but the object is still hidden
            // below.
            switch (collectable_type)
            {
                case "cube":
                    cubes_collected = cubes_collected + 1;
                    break;
                case "magic":
                    magic_collected = magic_collected + 1;
                    break;

            }

            // Hiding the object rather than destroying it means it can no longer be touched while
            // it stays in the scene.
            col.gameObject.SetActive(false);

        }

    }








}
