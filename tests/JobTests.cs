/*
 * xUnit tests drive a freshly built Scene through its buttons, Input and frame runs. They check
 * the panels, cameras, cursor, position, health, pickups and save file the scripts leave behind.
 * xUnit makes a new instance for each test, so the constructor gives each test a new temporary
 * data folder with no save file, and a new scene at the title screen. Play clicks through the
 * new-game setup, which the movement and combat tests need first because play input is ignored on
 * the title screen. At 50 frames a second, ten frames are 0.2 s.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>The stand-in's state is static, so the tests stay in one class and run one at a time.</summary>
public class JobTests
{
    readonly Scene scene;

    public JobTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        scene = Scene.Build();
    }

    event_manager Events => scene.events.GetComponent<event_manager>();
    Vector3 Position => scene.player.transform.position;
    /// <summary>
    /// Uses activeSelf, so a panel counts as shown by its own flag even if a parent is hidden.
    /// State, by contrast, checks the hierarchy.
    /// </summary>
    string Panels => string.Join(",", scene.panels.Where(panel => panel.activeSelf).Select(panel => panel.name));

    void Play()
    {
        Assert.Null(scene.Click("new_game"));
        Assert.Null(scene.Click("start"));
    }

    /// <summary>
    /// Allows a difference of 0.01 for values computed through rotations. Exact Assert.Equal is
    /// kept for cases where nothing has moved.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

    [Fact]
    public void Title_screen_at_start_shows_the_title_alone_and_ignores_play_input()
    {
        Assert.Equal("title_menu", Panels);
        Assert.True(Events.main_menu_cam.enabled && Events.in_menu);
        Assert.False(Events.player_cam.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        Input.SetAxis("Vertical", 1f);
        Input.SetAxis("Mouse X", 10f);
        Input.Press("E");
        scene.Run(10);
        Assert.Equal(new Vector3(0f, 1f, 0f), Position);
        Assert.Equal(Vector3.forward, scene.player.transform.forward);
        Assert.Equal("title_menu", Panels);
    }

    [Fact]
    public void New_game_shows_the_setup_and_start_begins_play_where_the_player_was_placed()
    {
        menu_manager menus = scene.events.GetComponent<menu_manager>();
        Assert.Null(scene.Click("new_game"));
        Assert.False(menus.new_game_button.activeInHierarchy || menus.continue_game_button.activeInHierarchy);
        Assert.True(new[] { menus.name_input, menus.difficulty_slider, menus.difficulty_slider_text, menus.save_slot_drop_down }
            .All(widget => widget.activeInHierarchy));

        Assert.Null(scene.Click("start"));
        scene.Run(5);
        Assert.Equal("player_stats", Panels);
        Assert.True(Events.player_cam.enabled);
        Assert.False(Events.main_menu_cam.enabled || Events.in_menu);
        Near(new Vector3(0f, 1f, 0f), Position);
    }

    [Fact]
    public void Mouse_look_turns_the_body_and_tilts_the_camera_no_further_than_90_degrees()
    {
        Play();
        // With look sensitivity 2, 45 is expected to turn the body 90 degrees in one frame, from
        // +z to +x.
        Input.SetAxis("Mouse X", 45f);
        scene.Run(1);
        Near(Vector3.right, scene.player.transform.forward);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Input.SetAxis("Mouse X", 0f);
        // Two frames at 60 degrees each would make 120, so the tilt is expected to stop at 90 and
        // look straight up. Four frames of -60 then stop it at -90.
        Input.SetAxis("Mouse Y", 30f);
        scene.Run(2);
        Near(Vector3.up, scene.look_camera.transform.forward);
        Input.SetAxis("Mouse Y", -30f);
        scene.Run(4);
        Near(new Vector3(0f, -1f, 0f), scene.look_camera.transform.forward);
    }

    [Fact]
    public void Walk_along_the_facing_toggle_run_jump_and_fall_back_from_the_teleport()
    {
        Play();
        // A 90 degree turn the other way faces -x, so Walked measures the drop in x.
        Input.SetAxis("Mouse X", -45f);
        scene.Run(1);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Vertical", 1f);
        float Walked(int frames)
        {
            float x = Position.x;
            scene.Run(frames);
            return x - Position.x;
        }
        // 3 units in 10 frames (0.2 s) is 15 units a second walking. The first LeftShift press
        // raises this to 20 (4 units), and the second brings it back.
        Assert.Equal(3f, Walked(10), 0.01f);
        Input.Press("LeftShift");
        scene.Run(1);
        Assert.Equal(4f, Walked(10), 0.01f);
        Input.Press("LeftShift");
        scene.Run(1);
        Assert.Equal(3f, Walked(10), 0.01f);

        Input.SetAxis("Vertical", 0f);
        Input.Press("Jump");
        scene.Run(20);
        Assert.True(Position.y > 2f);
        scene.Run(100);
        Assert.Equal(1f, Position.y, 0.01f);

        Input.Press("F");
        scene.Run(1);
        // F puts the player at exactly (0, 10, 0); after 100 frames it is back on the ground at y
        // 1.
        Assert.Equal(new Vector3(0f, 10f, 0f), Position);
        scene.Run(100);
        Near(new Vector3(0f, 1f, 0f), Position);
    }

    [Fact]
    public void E_pauses_and_freezes_look_and_movement_until_E_or_resume()
    {
        Play();
        Input.Press("E");
        scene.Run(1);
        Assert.Equal("player_stats,pause_menu", Panels);
        Assert.True(Events.in_menu);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        Input.SetAxis("Vertical", 1f);
        Input.SetAxis("Mouse X", 10f);
        scene.Run(10);
        Assert.Equal(new Vector3(0f, 1f, 0f), Position);
        Assert.Equal(Vector3.forward, scene.player.transform.forward);

        // The second E unpauses and locks the cursor, and the third pauses again. The resume
        // button then unpauses without a key.
        Input.Press("E");
        scene.Run(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.Press("E");
        scene.Run(1);
        Assert.Null(scene.Click("resume"));
        Assert.False(Events.in_menu || Events.in_pause_menu);
        Assert.Equal("player_stats", Panels);
    }

    [Fact]
    public void Save_writes_the_position_rotation_and_health_as_json()
    {
        Play();
        Input.SetAxis("Mouse X", 45f);
        Input.SetAxis("Vertical", 1f);
        scene.Run(1);
        Input.Press("E");
        scene.Run(1);
        Assert.Null(scene.Click("save"));

        JsonElement data = JsonDocument.Parse(File.ReadAllText(Application.persistentDataPath + "/save_data.dat")).RootElement;
        Assert.Equal(new[] { Position.x, Position.y, Position.z }, data.GetProperty("saved_position").EnumerateArray().Select(e => e.GetSingle()));
        Assert.Equal(scene.player.transform.rotation.y, data.GetProperty("saved_rotation").GetProperty("y").GetSingle());
        Assert.Equal(100f, data.GetProperty("saved_health").GetSingle());
    }

    [Fact]
    public void Continue_starts_play_from_the_save_file_or_where_placed_without_one()
    {
        // Debug.Log writes to Console here, so redirecting Console.Out captures the missing-save
        // message.
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Assert.Null(scene.Click("continue"));
        scene.Run(1);
        Assert.Contains("There is no save data!", log.ToString());
        Assert.Equal("player_stats", Panels);
        Near(new Vector3(0f, 1f, 0f), Position);

        File.WriteAllText(Application.persistentDataPath + "/save_data.dat",
            "{\"saved_position\":[4,1,-2],\"saved_rotation\":{\"x\":0,\"y\":1,\"z\":0,\"w\":0},\"saved_health\":42}");
        // A second Build resets the world, so the test's first scene is no longer in it.
        Scene saved = Scene.Build();
        Assert.Null(saved.Click("continue"));
        saved.Run(1);
        Near(new Vector3(4f, 1f, -2f), saved.player.transform.position);
        Near(new Vector3(0f, 0f, -1f), saved.player.transform.forward);
        Assert.Equal("health 42", saved.player.GetComponent<player_health>().health_display.text);
    }

    [Fact]
    public void Pickups_count_by_their_type_and_are_hidden()
    {
        Play();
        Input.SetAxis("Vertical", 1f);
        // 35 frames, or 0.7 s at 15 units a second, carry the player about 10.5 along z, past the
        // boxes at 3, 6 and 9. The coin is expected to be hidden yet counted in neither field.
        scene.Run(35);
        player_movement movement = scene.player.GetComponent<player_movement>();
        Assert.Equal(1, movement.cubes_collected);
        Assert.Equal(1, movement.magic_collected);
        Assert.All(scene.pickups, pickup => Assert.False(pickup.activeSelf));
    }

    [Fact]
    public void Enemy_contact_hurts_once_per_invulnerability_time_and_sets_restart_at_zero()
    {
        Play();
        player_health health = scene.player.GetComponent<player_health>();
        Input.SetAxis("Vertical", 1f);
        // 40 frames bring the player against the enemy for a first hit of 25. 40 more frames give
        // no second hit, and 15 after that give one.
        scene.Run(40);
        Assert.Equal("health 75", health.health_display.text);
        scene.Run(40);
        Assert.Equal(75f, health.health);
        scene.Run(15);
        Assert.Equal(50f, health.health);
        Assert.False(health.restart);
        scene.Run(100);
        Assert.Equal(0f, health.health);
        Assert.True(health.restart);
    }

    [Fact]
    public void A_click_destroys_the_enemy_in_reach_and_does_nothing_out_of_reach()
    {
        Play();
        // At the start the enemy is 12 units ahead and out of reach. After walking into it, the
        // same click is expected to destroy it.
        Input.Press("Mouse0");
        scene.Run(1);
        Assert.Contains(scene.enemy, PlayerLoop.objects);
        Input.SetAxis("Vertical", 1f);
        scene.Run(40);
        Input.Press("Mouse0");
        scene.Run(1);
        Assert.DoesNotContain(scene.enemy, PlayerLoop.objects);
    }

    [Fact]
    public void Walking_into_the_crate_pushes_it_away()
    {
        Play();
        // Moving along +x carries the player into the crate at x 5. The push sets the crate's
        // velocity, which this engine keeps with no drag or gravity, so the crate goes on moving
        // after the walk stops.
        Input.SetAxis("Horizontal", 1f);
        scene.Run(15);
        Input.SetAxis("Horizontal", 0f);
        float pushed_to = scene.crate.transform.position.x;
        Assert.True(pushed_to > 5f);
        scene.Run(10);
        Assert.True(scene.crate.transform.position.x > pushed_to);
    }
}
