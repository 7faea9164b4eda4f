/*
 * xUnit tests that rebuild the scene with Program.Build and one frame before each test. Each test
 * then feeds in the same lines that Program.Play takes in Main and checks position, view, dialogue
 * and hallway. The constructor first empties Engine's static scene, coroutine and contact lists:
 * each test gets a fresh instance, but those static lists would keep the last test's objects.
 * Time, Input, Cursor and Application keep their values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    readonly GameObject player;
    readonly scrRoomSpawning hallway;

    public GameTests()
    {
        Engine.Clear();
        player = Program.Build();
        Engine.Frame();
        hallway = player.GetComponentInChildren<scrRoomSpawning>();
    }

    void Play(params string[] lines) => Assert.All(lines, line => Assert.True(Program.Play(player, line)));
    GameObject Shown(string name) => player.transform.Find("RoomControl").Find("Canvas").Find(name).gameObject;
    Vector3 Position => player.transform.position;
    Vector3 Looks => player.transform.Find("Camera").TransformDirection(new Vector3(0, 0, 1));
    static bool ControlsOn => Cursor.lockState == CursorLockMode.Locked;
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual}");

    [Fact]
    public void TypingPlaysVowelsThenShowsTheButton()
    {
        var typing = Shown("TxtIntro").GetComponent<scrTyping>();
        Assert.Equal("H", typing.GetComponent<Text>().text);
        Assert.False(typing.Options[0].activeSelf);
        // A Jump value of 0 only advances 20 frames, 0.4 s of Time.time at 0.02 each.
        Play("Jump 0 20");
        Assert.Equal("Hello, stranger.", typing.GetComponent<Text>().text);
        Assert.True(typing.Options[0].activeSelf);
        // "Hello, stranger." holds a, e and o but not i or u, the pattern of these five flags.
        Assert.Equal(new[] { true, true, false, true, false }, typing.Speech.Select(s => s.isPlaying));
    }

    [Fact]
    public void DialogueButtons()
    {
        string Texts() => string.Join(" ", new[] { "TxtIntro", "TxtHandQuestion", "TxtHandGoodbye" }.Where(n => Shown(n).activeSelf));
        Assert.Equal("TxtIntro", Texts());
        Assert.False(ControlsOn);
        Play("HandAskQuestion");
        Assert.Equal("TxtIntro TxtHandQuestion", Texts());
        Play("HandSaysGoodbye");
        Assert.Equal("TxtIntro TxtHandGoodbye", Texts());
        Play("EndConvoButton");
        Assert.Equal("", Texts());
        Assert.True(ControlsOn);
        Play("ExitButton");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void ControlsWorkOnlyWhenOnAndJumpOnlyOnTheFloor()
    {
        Play("Vertical 1 20", "Mouse X 45 1", "Mouse Y 45 1", "Jump 1 1");
        Near(new Vector3(0, 1, 0), Position);
        Near(new Vector3(0, 0, 1), Looks);
        // At 0.1 per frame, 50 frames forward reach z 5; after turning to +x, 10 frames forward
        // and 10 at Horizontal -1 add 1 to x and to z.
        Play("B", "Vertical 1 50", "Mouse X 90 1", "Vertical 1 10", "Horizontal -1 10", "Mouse Y -30 1", "Roll 600 1");
        Near(new Vector3(1, 1, 6), Position);
        Near(new Vector3(0.866f, -0.5f, 0), Looks);
        // The expected up is 0.866 times the pitched up (0.5, 0.866, 0) plus 0.5 times (0, 0, 1):
        // a 30 degree roll about the view, which keeps its direction.
        Near(new Vector3(0.433f, 0.75f, 0.5f), player.transform.Find("Camera").up);
        Play("Jump 1 1", "Vertical 1 50", "Jump 1 1", "B", "Vertical 1 20");
        Near(new Vector3(6, 1, 6), Position);
        Assert.False(ControlsOn);
        // Two jumps were tried but 50 came in once: the first at x 1 is over the floors, which
        // span x -5 to 5, while the second, after walking to x 6, is not.
        Assert.Equal(50, player.GetComponent<Rigidbody>().force.y);
    }

    [Fact]
    public void OnlyTheThirdRoomShiftsTheHallway()
    {
        var rooms = hallway.activeRooms.ToArray();
        Assert.Equal("StartRoom(Clone)", rooms[0].name);
        // Entrances sit at z = 10i - 3, so backing to -3 and walking to 7 enters the first two
        // rooms with no change. The next 10 reach the third entrance at 17, after which rooms and
        // player read 10 lower.
        Play("EndConvoButton", "Vertical -1 30", "Vertical 1 100");
        Assert.Equal(rooms, hallway.activeRooms);
        Play("Vertical 1 100");
        Assert.False(rooms[0]);
        Assert.Equal(rooms.Skip(1), hallway.activeRooms.Take(4));
        Assert.Contains(hallway.activeRooms[4].name, new[] { "HallA(Clone)", "HallB(Clone)" });
        for (int i = 0; i < 5; i++)
            Near(new Vector3(0, 0, 10 * i), hallway.activeRooms[i].transform.position);
        Near(new Vector3(0, 1, 7), Position);
    }

    [Fact]
    public void HallwayRoomsHoldOffRoomsWithItems()
    {
        for (int i = 1; i < 5; i++)
        {
            var offRoom = hallway.activeRooms[i].GetComponentInChildren<scrFillRoom>().transform;
            Assert.Contains(offRoom.gameObject.name, new[] { "OffRoomA(Clone)", "OffRoomB(Clone)" });
            Assert.Contains(offRoom.GetChild(1).gameObject.name, new[] { "HoloCube(Clone)", "HoloSphere(Clone)" });
            // Each off room sits 6 to the side of its hall room, its item 4 further along z.
            Near(new Vector3(6, 0, 10 * i), offRoom.position);
            Near(new Vector3(6, 0, 10 * i + 4), offRoom.GetChild(1).position);
        }
    }

    [Fact]
    public void HandFacesAndTalksToThePlayerInItsTrigger()
    {
        var hand = hallway.activeRooms[1].GetComponentInChildren<scrHandBehavior>().transform;
        var animator = hand.GetComponent<Animator>();
        // These lines put the player at (5, 1, 10), inside the hand's trigger.
        Play("EndConvoButton", "Vertical 1 100", "Horizontal 1 50");
        Near(new Vector3(-1, 0, 0), hand.TransformDirection(new Vector3(0, 0, 1)));
        Assert.StartsWith("Do", Shown("TxtHandQuestion").GetComponent<Text>().text);
        Assert.False(ControlsOn);
        Near((hand.position + Vector3.up - Position).normalized, Looks);
        Assert.True(animator.GetBool("isTalking"));
        Play("B", "Horizontal -1 20");
        Assert.True(ControlsOn);
        Assert.False(animator.GetBool("isTalking"));
    }
}
