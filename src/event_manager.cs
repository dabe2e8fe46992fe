/*
 * Keeps the menu state and the save file: it toggles menu panels, switches between the menu camera
 * and the player camera, and holds the in_menu and in_pause_menu flags that camera and
 * player_movement read every frame to decide whether input reaches the player. Start shows the
 * title menu; start_game or continue_game hand control to the player, and continue_game then
 * restores position, rotation and health from the JSON file that save_game writes.
 */
using UnityEngine;
using System;

using System.IO;

using SerializableTypes;



public class event_manager : MonoBehaviour
{

    /// <summary>
    /// True during the title menus and the pause menu alike; while it is true, movement, mouse-look
    /// and attacks are skipped.
    /// </summary>
    public bool in_menu;
    public bool in_pause_menu;

    public GameObject menu_stuff;
    public Camera main_menu_cam;
    public Camera player_cam;
    public GameObject player;

    public GameObject title_menu;
    public GameObject title_save_menu;
    public GameObject player_stats;
    public GameObject pause_menu;


    /// <summary>
    /// Hides every panel so a load method can show just one; player_stats is hidden here too and
    /// shown again only when a game starts.
    /// </summary>
    public void deload_all_menus()
    {
        title_menu.SetActive(false);
        title_save_menu.SetActive(false);
        player_stats.SetActive(false);
        pause_menu.SetActive(false);
    }

    public void load_title_menu()
    {
        main_menu_cam.enabled = true;
        player_cam.enabled = false;
        deload_all_menus();
        title_menu.SetActive(true);
    }

    public void deload_title_menu()
    {
        title_menu.SetActive(false);
    }


    public void load_title_save_menu()
    {
        deload_title_menu();
        title_save_menu.SetActive(true);
    }

    public void deload_title_save_menu()
    {
        title_save_menu.SetActive(false);
    }


    public void load_pause_menu()
    {
        pause_menu.SetActive(true);
    }

    public void deload_pause_menu()
    {
        pause_menu.SetActive(false);
    }






    // Start is called before the first frame update
    void Start()
    {
        load_title_menu();
        in_menu = true;
        in_pause_menu = false;

        main_menu_cam.enabled = true;
        player_cam.enabled = false;

    }


    


    // Update is called once per frame
    void Update()
    {

    }


    public void start_game()
    {
        deload_title_save_menu();

        in_menu = false;

        player_stats.SetActive(true);

        main_menu_cam.enabled = false;
        player_cam.enabled = true;
    }

    public void continue_game()
    {
        deload_title_menu();

        in_menu = false;

        player_stats.SetActive(true);

        main_menu_cam.enabled = false;
        player_cam.enabled = true;

        load_save();

    }


    /// <summary>
    /// Both flags flip together, so pausing also blocks movement and mouse-look, and unpausing
    /// hands them back.
    /// </summary>
    public void pause_unpause_game()
    {
        if (in_pause_menu == false)
        {
            load_pause_menu();

            in_menu = true;

            in_pause_menu = true;

        }
        else
        {
            deload_pause_menu();

            in_menu = false;

            in_pause_menu = false;

        }
    }



    public void save_game()
    {
        save_data save_data = new save_data();

        // Position goes into a plain three-float array, while rotation is converted to SQuaternion
        // through its implicit operator.
        save_data.saved_position = new float[] { player.transform.position.x, player.transform.position.y, player.transform.position.z };
        save_data.saved_rotation = player.transform.rotation;
        save_data.saved_health = player.GetComponent<player_health>().health;
        
        // The same single file is overwritten on each save, at the path load_save reads back.
        File.WriteAllText(Application.persistentDataPath + "/save_data.dat", JsonUtility.ToJson(save_data));

        Debug.Log("Game data saved! Yeah!");
    }


    public void load_save()
    {
        // With no file, nothing changes and the player keeps the position and health it already
        // has.
        if(File.Exists(Application.persistentDataPath + "/save_data.dat"))
        {
            save_data save_data = JsonUtility.FromJson<save_data>(File.ReadAllText(Application.persistentDataPath + "/save_data.dat"));

            // The controller is switched off around the teleport and then turned back on, so the
            // new transform is the one that sticks.
            player.GetComponent<player_movement>().control.enabled = false;
            Vector3 new_position = new Vector3(save_data.saved_position[0], save_data.saved_position[1], save_data.saved_position[2]);
            player.transform.SetPositionAndRotation(new_position,save_data.saved_rotation);
            player.GetComponent<player_movement>().control.enabled = true;

            // set_health also refreshes the on-screen health text.
            player.GetComponent<player_health>().set_health(save_data.saved_health);
            Debug.Log("Game data loaded! Yay!");
        }
        else
        {
            Debug.Log("There is no save data!");
        }

    }

}




/// <summary>
/// JsonUtility writes and reads these public fields, so renaming one would prevent older save files
/// from restoring that value.
/// </summary>
[Serializable]
class save_data
{
    public float[] saved_position;
    public SQuaternion saved_rotation;
    public float saved_health;

}
