// Plays the Unity editor's and player's part: builds the scene, turns typed lines into input, runs frames, prints what the player sees.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs one frame before the first report, so every script has had Start and one Update. A line
    /// that is not recognised prints a skip notice and runs no frame. The loop stops at end of
    /// input or once Application.isPlaying is false.
    /// </summary>
    public static void Main()
    {
        var player = Build();
        Engine.Frame();
        Print(player);
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
        {
            if (Play(player, line))
                Print(player);
            else
                Console.WriteLine($"skipped: {line}");
        }
    }

    public static GameObject Build()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        Box(player, new Vector3(1, 2, 1), false);
        player.AddComponent<scrPlayerMovement>();
        Prefab("Camera", player);
        var control = Prefab("RoomControl", player);
        control.AddComponent<scrDialogueControl>();
        var spawning = control.AddComponent<scrRoomSpawning>();
        var canvas = Prefab("Canvas", control);
        Dialogue(canvas, "TxtIntro", "Hello, stranger.", true);
        Dialogue(canvas, "TxtHandQuestion", "Do you want this?", false);
        Dialogue(canvas, "TxtHandGoodbye", "Goodbye then.", false);
        var items = new[] { new GameObject("HoloCube"), new GameObject("HoloSphere") };
        var offRooms = new[] { OffRoom("OffRoomA", items), OffRoom("OffRoomB", items) };
        spawning.roomSetups.AddRange(new[] { Room("StartRoom"), Room("HallA", offRooms), Room("HallB", offRooms) });
        spawning.roomCapPrefab = new GameObject("RoomCap");
        // Only this copy and its children enter Engine.scene and get Awake, so scripts on the
        // templates built above never run; the copy's fields still point at the same room, cap and
        // item templates, held in new lists.
        return UnityEngine.Object.Instantiate(player, new Vector3(0, 1, 0), Quaternion.identity);
    }

    static GameObject Prefab(string name, GameObject parent, Vector3 localPosition = default)
    {
        var prefab = new GameObject(name);
        prefab.transform.parent = parent?.transform;
        // Assigned after the parent, because the parent setter rewrites localPosition to keep the
        // world position; assigned here it becomes an offset from the parent.
        prefab.transform.localPosition = localPosition;
        return prefab;
    }

    static GameObject Box(GameObject owner, Vector3 size, bool isTrigger)
    {
        var box = owner.AddComponent<Collider>();
        (box.size, box.isTrigger) = (size, isTrigger);
        // Returns the owner rather than the collider so calls can chain, as Room does for the
        // entrance.
        return owner;
    }

    static void Dialogue(GameObject canvas, string name, string line, bool shown)
    {
        var text = Prefab(name, canvas);
        text.AddComponent<Text>().text = line;
        var typing = text.AddComponent<scrTyping>();
        for (int i = 0; i < 5; i++)
            typing.Speech.Add(text.AddComponent<AudioSource>());
        typing.Options.Add(Prefab("Button", text));
        typing.Options[0].SetActive(false);
        text.SetActive(shown);
    }

    // Rooms stand turned -90 degrees about x: local -y runs down the hall and local z up.
    static GameObject Room(string name, params GameObject[] offRooms)
    {
        // A 10 by 10 floor, 0.2 thick in local z; NextSpawnLoc lies one room length, 10, down the
        // hall.
        var room = Box(Prefab(name, null), new Vector3(10, 10, 0.2f), false);
        Prefab("NextSpawnLoc", room, new Vector3(0, -10, 0));
        // The entrance trigger crosses the full 10 width, is 0.2 thin along the hall and 4 tall,
        // and sits 3 back up the hall from the room's centre.
        Box(Prefab("Entrance", room, new Vector3(0, 3, 1)), new Vector3(10, 0.2f, 4), true).AddComponent<scrRoomEnterTrigger>();
        // The start room, given no off rooms, gets neither scrNewOffRoom nor the RoomSpawnLoc 6 to
        // the side.
        if (offRooms.Length > 0)
        {
            room.AddComponent<scrNewOffRoom>().possibleRooms.AddRange(offRooms);
            Prefab("RoomSpawnLoc", room, new Vector3(6, 0, 0));
        }
        return room;
    }

    static GameObject OffRoom(string name, GameObject[] items)
    {
        var offRoom = new GameObject(name);
        offRoom.AddComponent<scrFillRoom>().possibleItems.AddRange(items);
        // Made first so it stays child 0; Print reads the hand's Animator at GetChild(0) and the
        // item's name at GetChild(1).
        var hand = Box(Prefab("Hand", offRoom, new Vector3(0, 0, 1)), new Vector3(2, 2, 2), true);
        hand.AddComponent<scrHandBehavior>();
        hand.AddComponent<Animator>();
        return offRoom;
    }

    public static bool Play(GameObject player, string line)
    {
        var words = line.Split(' ');
        // All but the last two words name the axis: "Mouse X 45 1" gives axis "Mouse X", value 45
        // and 1 frame. A line under three words gets an empty axis, which fails the list check
        // before words[^2] is read.
        var axis = string.Join(' ', words.SkipLast(2));
        if (new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Roll", "Jump" }.Contains(axis) && float.TryParse(words[^2], out var value) && int.TryParse(words[^1], out var frames))
        {
            // Held for the given number of frames, then removed so GetAxis reads 0 again; 0 frames
            // still counts as played.
            Input.axes[axis] = value;
            for (int i = 0; i < frames; i++)
                Engine.Frame();
            Input.axes.Remove(axis);
            return true;
        }
        // A key is down for one frame only, as Engine.Frame clears keysDown at its end; otherwise
        // the line must name a public method declared on scrDialogueControl, called with no
        // arguments like a button click.
        if (Enum.IsDefined(typeof(KeyCode), line))
            Input.keysDown.Add(Enum.Parse<KeyCode>(line));
        else if (typeof(scrDialogueControl).GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is { } button)
            button.Invoke(player.GetComponentInChildren<scrDialogueControl>(), null);
        else
            return false;
        Engine.Frame();
        return true;
    }

    static void Print(GameObject player)
    {
        var spawning = player.GetComponentInChildren<scrRoomSpawning>();
        Console.WriteLine($"player at {player.transform.position}, looking {player.transform.Find("Camera").TransformDirection(new Vector3(0, 0, 1))}, controls {(Cursor.visible ? "off" : "on")}, force {player.GetComponent<Rigidbody>().force}");
        foreach (var room in spawning.activeRooms)
        {
            var offRoom = room.GetComponentInChildren<scrFillRoom>()?.transform;
            // A null off room makes both lookups null: == true turns that into no talking suffix
            // and the lifted > 1 into false, so such a room prints only name and position.
            var talking = offRoom?.GetChild(0).GetComponent<Animator>().GetBool("isTalking") == true ? ", its hand talking" : "";
            Console.WriteLine($"  room {room.name} at {room.transform.position}" + (offRoom?.childCount > 1 ? $", off room {offRoom.gameObject.name} with {offRoom.GetChild(1).gameObject.name}{talking}" : ""));
        }
        Console.WriteLine($"  cap at {spawning.roomCapActive.transform.position}");
        // The first three Canvas children are the dialogue texts in Build's order; inactive ones
        // are skipped.
        foreach (var typing in Enumerable.Range(0, 3).Select(i => player.transform.Find("RoomControl").Find("Canvas").GetChild(i).GetComponent<scrTyping>()).Where(t => t.gameObject.activeSelf))
            Console.WriteLine($"  {typing.gameObject.name}: {typing.GetComponent<Text>().text}{(typing.Options[0].activeSelf ? " [Button]" : "")}");
    }
}
