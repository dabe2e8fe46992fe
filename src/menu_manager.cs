/*
 * Holds the title-screen widgets; new_game swaps the new and continue buttons for the new-game
 * setup: name input, difficulty slider and its label, save-slot dropdown and start button.
 */
using UnityEngine;

public class menu_manager : MonoBehaviour
{

    public bool in_menu;

    public GameObject new_game_button;
    public GameObject continue_game_button;
    public GameObject name_input;
    public GameObject difficulty_slider;
    public GameObject difficulty_slider_text;
    public GameObject start_game_button;
    public GameObject health_text;
    public GameObject save_slot_drop_down;




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each widget field must be assigned, because SetActive on an unassigned one throws before the
    /// later widgets are toggled.
    /// </summary>
    public void new_game()
    {
        Debug.Log("wow great job");

        new_game_button.SetActive(false);
        continue_game_button.SetActive(false);
        start_game_button.SetActive(true);
        name_input.SetActive(true);
        difficulty_slider.SetActive(true);
        difficulty_slider_text.SetActive(true);
        save_slot_drop_down.SetActive(true);
    }




}
