// The start: plays the Unity player's part on the engine stand-in. It loads the Intro scene, runs
// the frame loop, turns each typed line into input callbacks and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly InputAction.CallbackContext performed = new InputAction.CallbackContext(InputActionPhase.Performed);
    static readonly InputAction.CallbackContext canceled = new InputAction.CallbackContext(InputActionPhase.Canceled);

    static readonly Dictionary<string, Action<PlayerController, string[]>> playerCommands = new Dictionary<string, Action<PlayerController, string[]>>
    {
        ["move"] = (p, a) => ((InputMaster.IPlayerActions)p).OnMovement(new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(Number(a[1]), Number(a[2])))),
        ["stop"] = (p, a) => ((InputMaster.IPlayerActions)p).OnMovement(canceled),
        ["jump"] = (p, a) => ((InputMaster.IPlayerActions)p).OnJump(performed),
        ["dash"] = (p, a) => ((InputMaster.IPlayerActions)p).OnDash(performed),
        ["repair"] = (p, a) => ((InputMaster.IPlayerActions)p).OnRepair(performed),
        ["lost"] = (p, a) => p.OnDeviceLostEvent(),
        ["back"] = (p, a) => p.OnDeviceRegainedEvent(),
    };

    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Do(line);
        }
    }

    /// <summary>Starts the game afresh at the Intro scene.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Intro");
        Engine.Frame();
        Print();
    }

    /// <summary>Runs one command, then the frames it takes (one, or those of a wait), and prints the screen.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        int player = words.Length > 1 && int.TryParse(words[0], out int n) ? n : 0;
        words = player > 0 ? words.Skip(1).ToArray() : words;
        List<PlayerController> players = Find<PlayerController>();
        switch (words.FirstOrDefault())
        {
            case "valid" when player == 0:
                Find<IntroManager>().ForEach(m => m.OnValid(performed));
                Find<MenuManager>().ForEach(m => m.OnValid(performed));
                break;
            case "up" or "down" when player == 0:
                var push = new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(0, words[0] == "up" ? 1 : -1));
                Find<IntroManager>().ForEach(m => { m.OnChangeSelection(push); m.OnChangeSelection(canceled); });
                Find<MenuManager>().ForEach(m => { m.OnChangeSelection(push); m.OnChangeSelection(canceled); });
                break;
            case "wait" when player == 0 && words.Length == 2:
                frames = (int)Math.Round(Number(words[1]) / Engine.step);
                break;
            case string command when playerCommands.ContainsKey(command) && words.Length == (command == "move" ? 3 : 1):
                if (Math.Max(player, 1) > players.Count)
                {
                    Console.WriteLine($"no player {Math.Max(player, 1)} in this scene");
                    return;
                }
                playerCommands[command](players[Math.Max(player, 1) - 1], words);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Frame();
        }
        Print();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static List<T> Find<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();

    static string Name(Color c) => c == Color.white ? "white" : c == Color.yellow ? "yellow" : c == Color.red ? "red" : c == Color.green ? "green" : c.ToString();

    /// <summary>Prints what the screen shows.</summary>
    static void Print()
    {
        if (Engine.quit)
        {
            Console.WriteLine("application quit");
            return;
        }
        Console.WriteLine($"scene {Scenes.current}{(Initiate.IsFading() ? ", fading" : "")}");
        Console.WriteLine("  shown: " + string.Join(", ", Find<CanvasGroup>().Where(g => g.alpha > 0).Select(g => g.transform.parent == null ? g.name : g.transform.parent.name + " " + g.name)));
        if (EventSystem.current != null)
        {
            Console.WriteLine("  selected: " + EventSystem.current.currentSelectedGameObject?.name);
        }
        foreach (Machine machine in Find<Machine>())
        {
            var timer = machine.GetComponentInChildren<Timer>();
            string shown = timer.GetComponent<CanvasGroup>().alpha > 0 ? $", timer {timer.GetComponent<TMPro.TextMeshProUGUI>().text} {Name(timer.GetComponent<UnityEngine.UI.Image>().color)}" : "";
            Console.WriteLine($"  {machine.name}: walls {string.Join(" ", machine.GetComponentsInChildren<MeshRenderer>().Select(r => Name(r.material.GetColor("_ColorTint"))))}{shown}");
        }
        foreach (PlayerController p in Find<PlayerController>())
        {
            Animator skin = p.GetComponentInChildren<Animator>();
            string bools = string.Join(" ", new[] { "walk", "front", "dead" }.Where(skin.GetBool));
            string state = p.dead ? "dead" : p.GetComponent<MeshRenderer>().enabled ? "alive" : "hidden (device lost)";
            Console.WriteLine($"  {p.name} at {p.transform.position} velocity {p.GetComponent<Rigidbody>().velocity} skin {skin.runtimeAnimatorController?.name} [{bools}] {state}");
        }
        foreach (GameManager game in Find<GameManager>())
        {
            Console.WriteLine($"  attack {(game.AttackDisplayed() ? "shown" : "not shown")}, match {(game.MatchEnd() ? "over" : "on")}");
        }
        foreach (SimpleTransition transition in Find<SimpleTransition>())
        {
            Console.WriteLine($"  transition {transition.TransitionMaterial.GetTexture("_TransitionTex")?.name} cutoff {transition.TransitionMaterial.GetFloat("_Cutoff")}");
        }
    }
}
