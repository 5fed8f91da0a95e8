/*
 * Plays whole jobs of the game through the Player helpers. Each test calls Start to reach a scene,
 * types command lines with Do, and asserts on the text printed since the previous Do and on live
 * objects found with All. Console output goes to one static writer, so the tests run one at a
 * time. Entries added to the static SceneManager.builders outlive the test that adds them.
 */
using System;
using System.Linq;
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a job of the game, played through the host.</summary>
public class JobTests : Player
{
    /// <summary>
    /// Counting records each Dispose call, so the test can check that GM disposes it exactly once.
    /// Failing throws from Dispose, and the test expects GM to carry on and print the error as an
    /// [exception] line rather than let it escape.
    /// </summary>
    class Counting : IManager { public int disposed; public void Dispose() => this.disposed++; }
    class Failing : IManager { public void Dispose() => throw new InvalidOperationException("dispose"); }

    /// <summary>
    /// Name of the object the event system has selected. If there is no current event system or
    /// nothing is selected, this throws and the test fails.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject.name;

    [Fact]
    public void IntroShowsOneSlideAtATimeThenFadesToTheMenu()
    {
        Start("Intro");
        Assert.Contains("[sound] selectionChange", Do("valid"));
        Do("up");
        // After one valid and one up, only the third slide group is fully visible, which is how
        // the test checks that one slide is shown at a time.
        Assert.Equal(new float[] { 0, 0, 1 }, All<CanvasGroup>().Select(g => g.alpha));
        Assert.Contains("fading", Do("valid"));
        // Once fading has begun, further input is expected to play no sound.
        Assert.DoesNotContain("[sound]", Do("valid", "up"));
        Do("wait 1");
        Assert.Equal("Menu", Scenes.current);
    }

    [Fact]
    public void MenuMovesTheSelectionWithWrapAround()
    {
        Start("Menu");
        Assert.Equal("Play", Selected);
        // Moving up from the first entry wraps to the last, Quit. Two downs then go from Quit to
        // Play to Controls, so the list wraps both ways.
        Assert.Contains("[sound] selectionChange", Do("up"));
        Assert.Equal("Quit", Selected);
        Do("down");
        Do("down");
        Assert.Equal("Controls", Selected);
    }

    [Fact]
    public void MenuPanelOpensSwallowsSelectionAndCloses()
    {
        Start("Menu");
        // Down selects Controls and valid opens its panel, which must come up fully visible,
        // interactable and catching raycasts.
        Assert.Contains("[sound] panel", Do("down", "valid"));
        CanvasGroup panel = All<PanelCanvasGroup>()[0].GetComponent<CanvasGroup>();
        Assert.True(panel.alpha == 1 && panel.interactable && panel.blocksRaycasts);
        // While the panel is open, moves are swallowed and play no selection sound.
        Assert.DoesNotContain("selectionChange", Do("down"));
        Do("valid");
        Assert.Equal(0, panel.alpha);
        // Closing first selects the Menu object and restores Controls only after 0.1 s of game
        // time.
        Assert.Equal("Menu", Selected);
        Do("wait 0.1");
        Assert.Equal("Controls", Selected);
    }

    [Fact]
    public void QuitQuitsOneSecondAfterItsSound()
    {
        Start("Menu");
        // Up then valid picks Quit. Its sound plays at once, but the quit lands only when the full
        // second has passed, 0.9 plus 0.1.
        Assert.Contains("[sound] quit", Do("up", "valid", "wait 0.9"));
        Assert.False(Engine.quit);
        Assert.Contains("application quit", Do("wait 0.1"));
    }

    [Fact]
    public void PlayFadesToTheGame()
    {
        // Start has already typed the intro and menu confirmations, so this only checks that Game
        // holds exactly one GameManager.
        Start("Game");
        Assert.Equal("Game", Scenes.current);
        Assert.Single(All<GameManager>());
    }

    [Fact]
    public void GmRegistersGetsAndDisposesItsManagers()
    {
        Start("Intro");
        var counting = new Counting();
        // The Managers scene gives GM a list holding a throwing manager, a null entry and the
        // counting one, in that order.
        SceneManager.builders["Managers"] = () => Scenes.Add<GM>(new GameObject("GM"), ("managers", new IManager[] { new Failing(), null, counting }));
        SceneManager.builders["Empty"] = () => { };
        Engine.Reset();
        // With no scene-built GM, GM.Instance after Reset is expected to be one named ~GM, and
        // reading it must print no exception.
        Assert.Equal("~GM", GM.Instance.name);
        Assert.DoesNotContain("[exception]", Do());
        Engine.Reset();
        SceneManager.LoadScene("Managers");
        var extra = new GameObject("Extra");
        // Registering with a transform is expected to reparent it under GM. GM and its managers
        // must then survive loading the Empty scene.
        GM.Register(new AudioManager(), extra.transform);
        SceneManager.LoadScene("Empty");
        Assert.Equal("GM", GM.Instance.name);
        Assert.Same(GM.Instance.transform, extra.transform.parent);
        Assert.Same(counting, GM.Get<Counting>());
        // Getting by the interface itself must throw rather than return one of the registered
        // managers.
        Assert.Throws<Exception>(() => GM.Get<IManager>());
        // Flushes output so that the next Do holds only what Dispose printed.
        Do();
        GM.Instance.Dispose();
        // Neither the null entry nor the throwing manager stops Counting from being disposed
        // exactly once.
        Assert.Equal(1, counting.disposed);
        Assert.Contains("[exception] InvalidOperationException", Do());
    }

    [Fact]
    public void PlaySoundPlaysTheNamedClip()
    {
        Start("Intro");
        GM.Get<AudioManager>().PlaySound("needRepair");
        // Trim drops the line break, so the clip line must be the only output.
        Assert.Equal("[sound] needRepair", Do().Trim());
    }

    [Fact]
    public void MatchAttacksARoomAndShowsIt()
    {
        Start("Game");
        // About five seconds into a match one room is attacked: exactly one machine needs repair
        // and the attack display is up.
        Assert.Contains("[Room] - Attack", Do("wait 5.1"));
        Assert.Single(All<Machine>(), m => m.NeedRepair());
        Assert.True(All<GameManager>()[0].AttackDisplayed());
        // While the attack display is up, jump is expected to stay silent and dash still plays its
        // sound. The display is gone a second later.
        Assert.DoesNotContain("[sound] jump", Do("jump"));
        Assert.Contains("[sound] dash", Do("dash"));
        Do("wait 1");
        Assert.False(All<GameManager>()[0].AttackDisplayed());
    }

    [Fact]
    public void AnAttackedMachineDrainsAndIsRepairedByPresses()
    {
        Start("Game");
        Do("wait 6.1");
        Machine machine = All<Machine>().Single(m => m.NeedRepair());
        Assert.Equal(Color.yellow, Tint(machine));
        Assert.Matches(@"^\d+%$", machine.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        // The character at index 8 of the machine's name picks the player that owns it. For a name
        // like "Machine 2" that is "2", used as the prefix of typed commands.
        string player = machine.name.Substring(8, 1);
        // Walks that player for a tenth of a second toward the machine's side, positive or
        // negative x.
        Do($"{player} move 0 {(machine.transform.position.x > 0 ? 1 : -1)}", "wait 0.1", $"{player} stop");
        // Presses at most 60 times, each press required to play the repair sound, until the
        // machine no longer needs repair.
        for (int i = 0; i < 60 && machine.NeedRepair(); i++)
        {
            Assert.Contains("[sound] repair", Do($"{player} repair"));
        }
        // A repaired machine goes back to a white tint and hides its percentage panel.
        Assert.Equal(Color.white, Tint(machine));
        Assert.Equal(0, machine.GetComponentInChildren<CanvasGroup>().alpha);
    }

    [Fact]
    public void LostRoomsKillTheirPlayersAndEndTheMatch()
    {
        Start("Game");
        // Waits out the first attack, then polls in 0.1 s steps until some machine breaks, keeping
        // all output for the Match end count.
        string output = Do("wait 5");
        while (!All<Machine>().Any(m => m.IsBroken())) output += Do("wait 0.1");
        Machine broken = All<Machine>().Single(m => m.IsBroken());
        Room[] rooms = All<Room>();
        // Index of the lost room. Its players must be dead and the others alive; for example, lost
        // = 1 gives the dead flags false, true.
        int lost = rooms[0].IsLost() ? 0 : 1;
        Assert.Same(broken.GetRoom(), rooms[lost]);
        Assert.Equal(new[] { lost == 0, lost == 1 }, All<PlayerController>().Select(p => p.dead));
        Assert.False(All<GameManager>()[0].MatchEnd());
        // Forty more seconds let the other room fall too. After that, every player is dead, some
        // machine is tinted red, and Match end has been printed exactly once over the whole run.
        output += Do("wait 40");
        Assert.All(All<PlayerController>(), p => Assert.True(p.dead));
        Assert.Contains(All<Machine>(), m => Tint(m) == Color.red);
        Assert.Single(output.Split('\n'), l => l.Contains("Match end"));
        Assert.True(All<GameManager>()[0].MatchEnd());
        // Once the match has ended, no further attack is launched.
        Assert.DoesNotContain("[Room] - Attack", Do("wait 6"));
    }

    [Fact]
    public void PlayersMoveJumpDashAndLoseTheirDevice()
    {
        Start("Game");
        PlayerController player = All<PlayerController>()[0];
        Animator skin = player.GetComponentInChildren<Animator>();
        // One move 0 1 sets walk, clears front and moves the player 0.1 along x.
        Do("move 0 1");
        Assert.True(skin.GetBool("walk") && !skin.GetBool("front"));
        Assert.Equal(0.1f, player.transform.position.x, 3);
        // After stop, jump and dash, the walk flag is clear, the x speed is 50 and the upward
        // speed is above 6.
        Do("stop", "jump", "dash");
        Assert.False(skin.GetBool("walk"));
        Assert.Equal(50, player.GetComponent<Rigidbody>().velocity.x);
        Assert.True(player.GetComponent<Rigidbody>().velocity.y > 6);
        // lost disables the player's renderer and collider, and back enables both again.
        Do("lost");
        Assert.False(player.GetComponent<MeshRenderer>().enabled || player.GetComponent<CapsuleCollider>().enabled);
        Do("back");
        Assert.True(player.GetComponent<MeshRenderer>().enabled && player.GetComponent<CapsuleCollider>().enabled);
    }

    [Fact]
    public void EachPlayerWearsItsSkinWithOneLayerShown()
    {
        Assert.DoesNotContain("[exception]", Start("Game"));
        PlayerController player = All<PlayerController>()[1];
        // The second player has two animators sharing the Skin 2 controller. The first shows only
        // layer 0 and the second only layer 1.
        Animator front = player.GetComponentsInChildren<Animator>()[0], back = player.GetComponentsInChildren<Animator>()[1];
        Assert.Equal("Skin 2", front.runtimeAnimatorController.name);
        Assert.Same(front.runtimeAnimatorController, back.runtimeAnimatorController);
        Assert.Equal((1f, 0f), (front.GetLayerWeight(0), front.GetLayerWeight(1)));
        Assert.Equal((0f, 1f), (back.GetLayerWeight(0), back.GetLayerWeight(1)));
    }

    [Fact]
    public void TransitionBindsItsTextureAndPushesCutoff()
    {
        Start("Game");
        SimpleTransition transition = All<SimpleTransition>()[0];
        // The short wait lets the component push the new Cutoff into its material.
        transition.Cutoff = 0.5f;
        Do("wait 0.02");
        Assert.Equal(0.5f, transition.TransitionMaterial.GetFloat("_Cutoff"));
        Assert.Same(transition.TransitionTexture, transition.TransitionMaterial.GetTexture("_TransitionTex"));
    }
}
