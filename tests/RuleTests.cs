/*
 * Pins down edge rules by calling game methods such as Attack, Repair, UpdateReparationValue and
 * OnChangeSelection directly, then typing short waits or commands through Do so that the game
 * reacts. Each test starts from Start("Menu") or Start("Game") and asserts on state flags,
 * colours, texts and printed sound lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Player
{
    /// <summary>
    /// A performed downward push, reused so that both menu calls below carry the same push.
    /// </summary>
    static readonly InputAction.CallbackContext down = new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(0, -1));

    [Fact]
    public void MachineIgnoresAnAttackUnlessNormal()
    {
        Start("Game");
        Machine machine = All<Machine>()[0];
        machine.Attack(0);
        // Attack(0) has already taken the machine out of its normal state, so this much larger
        // attack must be ignored and the machine must still only need repair.
        machine.Attack(100000);
        Do("wait 0.04");
        Assert.True(machine.NeedRepair());
    }

    [Fact]
    public void RepairsCountUntilRepairedAndATieSavesNoRoom()
    {
        Start("Game");
        Machine[] machines = All<Machine>();
        GameManager game = All<GameManager>()[0];
        for (int repair = 0; repair < 4; repair++)
        {
            // repair / 2 gives machines 0, 0, 1, 1, so each machine is attacked and repaired by 80
            // twice.
            Machine machine = machines[repair / 2];
            machine.Attack(0);
            machine.Repair(80);
            Do("wait 0.02");
            // After the first 80 the machine is attackable again but not repaired, and after the
            // second it counts as repaired. The match ends only at repair 3, once both machines
            // are repaired.
            Assert.Equal(repair % 2 == 0, machine.CanBeAttacked());
            Assert.Equal(repair % 2 == 1, machine.IsRepaired());
            Assert.Equal(repair == 3, game.MatchEnd());
        }
        // A repaired machine shows a green tint and a full 100%.
        Assert.Equal(Color.green, Tint(machines[0]));
        Assert.Equal("100%", machines[0].GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TimerColoursAtItsBoundsAndAlertsOnceUntilAbove50()
    {
        Start("Game");
        Timer timer = All<Timer>()[0];
        Image image = timer.GetComponent<Image>();
        timer.UpdateState(Machine.MachineState.NeedRepair);
        // At exactly 20 the tint is yellow and no sound plays. At 19.9 it turns a third colour
        // with the needRepair alert, and at 10 it keeps that colour.
        timer.UpdateReparationValue(20);
        Assert.Equal(Color.yellow, image.color);
        Assert.Empty(Do());
        timer.UpdateReparationValue(19.9f);
        Color warning = image.color;
        Assert.NotEqual(Color.yellow, warning);
        Assert.NotEqual(Color.red, warning);
        Assert.Contains("[sound] needRepair", Do());
        timer.UpdateReparationValue(10);
        Assert.Equal(warning, image.color);
        // Below 10 the tint turns red, and 9.9 shows as 9%, cut rather than rounded.
        timer.UpdateReparationValue(9.9f);
        Assert.Equal(Color.red, image.color);
        Assert.Equal("9%", timer.GetComponent<TMPro.TextMeshProUGUI>().text);
        // Climbing to exactly 50 does not rearm the alert, so dropping to 15 is silent. Only above
        // 50, as at 50.1, does the next drop sound again.
        timer.UpdateReparationValue(50);
        timer.UpdateReparationValue(15);
        Assert.Empty(Do());
        timer.UpdateReparationValue(50.1f);
        timer.UpdateReparationValue(15);
        Assert.Contains("[sound] needRepair", Do());
    }

    [Fact]
    public void MenuStepsOncePerPushAndIsSilentWithOneElement()
    {
        Start("Menu");
        MenuManager menu = All<MenuManager>()[0];
        // Two calls carrying the same push step only once, from Play to Controls and not on to
        // Quit.
        menu.OnChangeSelection(down);
        menu.OnChangeSelection(down);
        Assert.Equal("Controls", EventSystem.current.currentSelectedGameObject.name);
        // A scene with a single menu element, where moving must neither play a sound nor leave
        // Only.
        SceneManager.builders["One"] = () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Scenes.Add<MenuManager>(new GameObject("Menu"), ("uiElements", new List<GameObject> { new GameObject("Only") }));
        };
        SceneManager.LoadScene("One");
        // Flushes output, and the 0.02 s wait then lets the new menu start before down is typed.
        Do();
        Assert.DoesNotContain("[sound]", Do("wait 0.02", "down"));
        Assert.Equal("Only", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void NoJumpOffTheGroundAndNoActionWhenDead()
    {
        Start("Game");
        PlayerController[] players = All<PlayerController>();
        // Lifted to y 5, the player is off the ground, so jump plays nothing and the velocity
        // stays zero.
        players[0].transform.position = new Vector3(0, 5, 0);
        Assert.DoesNotContain("[sound]", Do("jump"));
        Assert.Equal(Vector3.zero, players[0].GetComponent<Rigidbody>().velocity);
        // Commands prefixed 2 drive players[1]. Once that player is dead they change nothing, and
        // it stays at (0, 1, 10).
        players[1].Die();
        Assert.DoesNotContain("[sound]", Do("2 move 0 1", "2 jump", "2 dash"));
        Assert.Equal(new Vector3(0, 1, 10), players[1].transform.position);
    }

    [Fact]
    public void SavedRoomEndsTheMatchAndThenNobodyActs()
    {
        Start("Game");
        GameManager game = All<GameManager>()[0];
        // Saving room 1 ends the match at once. After that, move and dash are silent and the first
        // player stays at x 0.
        game.RoomStateChanged(All<Room>()[1], Room.RoomState.Saved);
        Assert.True(game.MatchEnd());
        Assert.DoesNotContain("[sound]", Do("move 0 1", "dash"));
        Assert.Equal(0, All<PlayerController>()[0].transform.position.x);
    }

    [Fact]
    public void NoAttackWhenNoRoomIsAttackable()
    {
        Start("Game");
        // Every machine is taken out of its normal state first, so the timed attack finds no
        // target. It must neither print an attack nor throw.
        foreach (Machine machine in All<Machine>()) machine.Attack(0);
        string output = Do("wait 5.1");
        Assert.DoesNotContain("[Room] - Attack", output);
        Assert.DoesNotContain("[exception]", output);
        Assert.False(All<GameManager>()[0].AttackDisplayed());
    }
}
