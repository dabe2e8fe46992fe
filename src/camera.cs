/*
 * Mouse-look: while event_manager reports no menu, it locks the cursor, pitches this object within
 * ±90 degrees and turns the player's transform about the world up axis each frame; in a menu it
 * only frees the cursor.
 */
using UnityEngine;

public class camera : MonoBehaviour
{

    public float sensitivity;

    private float mouse_x;
    private float mouse_y;

    private float x_rotation;

    public GameObject player;
    public Transform player_transform;

    public GameObject events;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (events.GetComponent<event_manager>().in_menu == false)
        {

            Cursor.lockState = CursorLockMode.Locked;

            mouse_x = Input.GetAxis("Mouse X") * sensitivity;
            mouse_y = Input.GetAxis("Mouse Y") * sensitivity;

            // Pitch accumulates across frames so the clamp limits the total: 85 with mouse_y of
            // -10 gives 95, clamped to 90; moving the mouse up lowers the angle, which tilts the
            // view upward.
            x_rotation = x_rotation - mouse_y;

            x_rotation = Mathf.Clamp(x_rotation, -90f, 90f);

            transform.localRotation = Quaternion.Euler(x_rotation, 0f, 0f);
            player_transform.Rotate(Vector3.up * mouse_x);
        } 
        else
        {
            Cursor.lockState = CursorLockMode.None;
        }



    }
}
