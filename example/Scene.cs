// The start: Unity's part for the scripts of src/. It builds the scene in code with the real classes, runs
// frames of 1/50 s and reads typed input, one command a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// The objects that State reports and the tests read directly. events holds both event_manager
    /// and menu_manager.
    /// </summary>
    public GameObject events, player, look_camera, enemy, crate;
    public GameObject[] pickups, panels;

    /// <summary>Each button's object, by its name, and what its onClick calls.</summary>
    public readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// These are the only names the press command accepts. "E", "F" and "LeftShift" are KeyCode
    /// names, so GetKeyDown sees them; "Jump" matches GetButtonDown and "Mouse0" matches
    /// GetMouseButtonDown(0).
    /// </summary>
    static readonly string[] keys = { "E", "LeftShift", "F", "Jump", "Mouse0" };
    /// <summary>
    /// These are the only names the axis command accepts. "Mouse X" and "Mouse Y" contain a space,
    /// which is why Main rebuilds the axis name from several words.
    /// </summary>
    static readonly string[] axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };

    /// <summary>Builds the scene in an empty world and runs its first frame.</summary>
    public static Scene Build()
    {
        // Clears the objects, started behaviours and input left by any earlier scene, so a second
        // Build in the same process starts clean. Time is not reset and keeps counting.
        PlayerLoop.Reset();
        Scene scene = new Scene();
        // This frame runs Start on each enabled behaviour of an active object, so the scene is set
        // up before the first command is read.
        scene.Run(1);
        return scene;
    }

    /// <summary>Every field wired as the editor would; player_health updates before player_movement, so
    /// restart, set by a hit during the move, shows after the frame.</summary>
    Scene()
    {
        events = new GameObject("events");
        event_manager manager = events.AddComponent<event_manager>();
        menu_manager menus = events.AddComponent<menu_manager>();

        // The four panels are children of this root. Hiding a panel therefore hides its buttons
        // too, and Click refuses a button whose panel is hidden.
        manager.menu_stuff = new GameObject("menu_stuff");
        manager.title_menu = Child(manager.menu_stuff, "title_menu");
        manager.title_save_menu = Child(manager.menu_stuff, "title_save_menu");
        manager.player_stats = Child(manager.menu_stuff, "player_stats");
        manager.pause_menu = Child(manager.menu_stuff, "pause_menu");
        panels = new[] { manager.title_menu, manager.title_save_menu, manager.player_stats, manager.pause_menu };

        menus.new_game_button = Button(manager.title_menu, "new_game", menus.new_game, manager.load_title_save_menu);
        menus.new_game_button.AddComponent<new_game_button>();
        menus.continue_game_button = Button(manager.title_menu, "continue", manager.continue_game);
        menus.name_input = Child(manager.title_save_menu, "name_input");
        menus.difficulty_slider = Child(manager.title_save_menu, "difficulty_slider");
        menus.difficulty_slider_text = Child(manager.title_save_menu, "difficulty_slider_text");
        menus.save_slot_drop_down = Child(manager.title_save_menu, "save_slot_drop_down");
        menus.start_game_button = Button(manager.title_save_menu, "start", manager.start_game);
        // The setup widgets start hidden; the tests expect a new_game click to show them.
        foreach (GameObject widget in new[] { menus.name_input, menus.difficulty_slider, menus.difficulty_slider_text, menus.save_slot_drop_down, menus.start_game_button })
        {
            widget.SetActive(false);
        }
        menus.health_text = Child(manager.player_stats, "health_text");
        Button(manager.pause_menu, "save", manager.save_game);
        Button(manager.pause_menu, "resume", manager.pause_unpause_game);

        manager.main_menu_cam = new GameObject("menu_camera").AddComponent<Camera>();

        manager.player = player = new GameObject("player");
        // At y 1 the controller, 2 high, spans y 0 to 2. It stands on the ground box, whose top
        // face is at y 0 (centre -0.5, height 1).
        player.transform.position = new Vector3(0f, 1f, 0f);
        CharacterController control = player.AddComponent<CharacterController>();
        control.size = new Vector3(1f, 2f, 1f);
        player.AddComponent<player_health>().health_display = menus.health_text.AddComponent<Text>();
        player_movement movement = player.AddComponent<player_movement>();
        movement.events = events;
        movement.control = control;
        // The ground check sits at the feet, at world y 0. The mask 1 << 8 matches only layer 8,
        // which the ground box is given below.
        movement.ground_check = Child(player, "ground_check", new Vector3(0f, -1f, 0f)).transform;
        movement.ground_mask = 1 << 8;
        physics_push push = player.AddComponent<physics_push>();
        // force_magnitude is not public, so it is set by reflection. If the field is renamed,
        // GetField gives null and this line throws.
        typeof(physics_push).GetField("force_magnitude", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(push, 2f);

        // As a child, the look camera moves and turns with the player. It sits at world y 1.6.
        look_camera = Child(player, "look_camera", new Vector3(0f, 0.6f, 0f));
        camera look = look_camera.AddComponent<camera>();
        look.sensitivity = 2f;
        look.player = player;
        look.player_transform = player.transform;
        look.events = events;
        manager.player_cam = look_camera.AddComponent<Camera>();

        Box("ground", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f)).layer = 8;
        // The pickups stand ahead of the start along +z at 3, 6 and 9. The enemy is beyond them at
        // 12, and the crate is off to the side at x 5.
        pickups = new[] { Pickup("cube", 3f), Pickup("magic", 6f), Pickup("coin", 9f) };
        enemy = Box("enemy", new Vector3(0f, 1f, 12f), new Vector3(1f, 1f, 1f));
        enemy.tag = "Enemy";
        enemy.AddComponent<damage>().damage_amount = 25f;
        enemy.AddComponent<enemy_health>();
        crate = Box("crate", new Vector3(5f, 1f, 0f), new Vector3(2f, 2f, 2f));
        // Only the crate has a Rigidbody, so it is the one box a push can move.
        crate.AddComponent<Rigidbody>();
    }

    GameObject Child(GameObject parent, string name, Vector3 local_position = default)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = local_position;
        return child;
    }

    GameObject Button(GameObject panel, string name, params Action[] on_click)
    {
        GameObject button = Child(panel, name);
        // The actions run in the order given; new_game runs menus.new_game before
        // load_title_save_menu. A later button with the same name replaces the earlier entry.
        buttons[name] = (button, () => Array.ForEach(on_click, click => click()));
        return button;
    }

    GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<Collider>().size = size;
        return box;
    }

    GameObject Pickup(string type, float z)
    {
        GameObject pickup = Box(type, new Vector3(0f, 1f, z), new Vector3(1f, 1f, 1f));
        pickup.tag = "collectable";
        pickup.AddComponent<collect>().type = type;
        return pickup;
    }

    public void Run(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            PlayerLoop.RunFrame(1f / 50f);
        }
    }

    /// <summary>Clicks a button, as its onClick would, only while it and its panel are shown.</summary>
    public string Click(string name)
    {
        if (!buttons.TryGetValue(name, out var button) || !button.button.activeInHierarchy)
        {
            return name + " is not shown";
        }
        button.click();
        return null;
    }

    public string State()
    {
        event_manager events = this.events.GetComponent<event_manager>();
        player_movement movement = player.GetComponent<player_movement>();
        // Gives the comma-separated names of the objects shown in the hierarchy. A destroyed
        // object drops out, since activeInHierarchy needs it to still be in the scene.
        string Shown(IEnumerable<GameObject> objects) => string.Join(",", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
        return $"panels={Shown(panels)} in_menu={events.in_menu} in_pause_menu={events.in_pause_menu} cursor={Cursor.lockState}"
            + $" position={player.transform.position} look={look_camera.transform.forward}"
            + $" health=\"{player.GetComponent<player_health>().health_display.text}\" cubes={movement.cubes_collected}"
            + $" magic={movement.magic_collected} restart={player.GetComponent<player_health>().restart}"
            + $" pickups={Shown(pickups)} enemies={Shown(new[] { enemy })} crate={crate.transform.position}";
    }

    static void Main()
    {
        Scene scene = Build();
        Console.WriteLine(scene.State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // name is every word after the command. axis also drops the last word, which is the
            // value: "axis Mouse X 0.5" gives axis "Mouse X" and value 0.5.
            string command = words.FirstOrDefault(), name = string.Join(" ", words.Skip(1));
            string axis = string.Join(" ", words.Skip(1).SkipLast(1));
            if (command == "click" && words.Length > 1)
            {
                Console.WriteLine(scene.Click(name) ?? "clicked " + name);
            }
            else if (command == "press" && keys.Contains(name))
            {
                // Nothing is printed; the frames of the next run command see the press.
                Input.Press(name);
            }
            else if (command == "axis" && axes.Contains(axis) && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                Input.SetAxis(axis, value);
            }
            else if (command == "run" && int.TryParse(name, out int frames) && frames >= 0)
            {
                // "run 0" prints the state without running a frame. A negative count or a
                // non-number falls through to the unknown-command reply.
                scene.Run(frames);
                Console.WriteLine(scene.State());
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
            }
        }
    }
}
