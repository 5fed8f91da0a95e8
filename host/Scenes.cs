// The game's scenes, built in code since no scene file is written: each builder creates the
// objects of its scene with the classes of src/ and sets their serialized fields. Art is blank.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int GroundLayer = 8, MachineLayer = 9;
    public static string current;

    public static void Register()
    {
        SceneManager.builders["Intro"] = Intro;
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["Game"] = Game;
    }

    /// <summary>Adds the component and sets its serialized fields, as loading a scene file does.</summary>
    public static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component
    {
        T component = obj.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }

    static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, int layer = 0)
    {
        var obj = new GameObject(name) { layer = layer };
        obj.transform.SetParent(parent);
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    static void Intro()
    {
        current = "Intro";
        var audio = new AudioManager();
        var clips = new[] { "selectionChange", "panel", "quit", "jump", "dash", "repair", "needRepair" };
        typeof(AudioManager).GetField("clips", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audio, clips.Select(n => new AudioClip { name = n }).ToList());
        Add<GM>(New("GM"), ("managers", new IManager[] { audio }));
        Add<IntroManager>(New("Intro"), ("uiCanvas", Enumerable.Range(1, 3).Select(i => New("Slide " + i).AddComponent<CanvasGroup>()).ToList()));
    }

    static void Menu()
    {
        current = "Menu";
        New("EventSystem").AddComponent<EventSystem>();
        GameObject[] buttons = new[] { "Play", "Controls", "Quit" }.Select(n => New(n)).ToArray();
        MenuManager menu = Add<MenuManager>(New("Menu"), ("uiElements", buttons.ToList()), ("applicationQuitSound", "quit"));
        PanelCanvasGroup panel = Add<PanelCanvasGroup>(New("Controls panel"), ("menuManager", menu), ("soundToPlay", "panel"));
        buttons[0].AddComponent<Button>().onClick.AddListener(() => Initiate.Fade("Game", Color.black, 1));
        buttons[1].AddComponent<Button>().onClick.AddListener(panel.Display);
        buttons[2].AddComponent<Button>().onClick.AddListener(menu.QuitGame);
    }

    static void Game()
    {
        current = "Game";
        New("Ground", y: -0.5f, z: 5, layer: GroundLayer).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        var rooms = new List<Room>();
        var players = new List<PlayerController>();
        for (int r = 1; r <= 2; r++)
        {
            Room room = New("Room " + r).AddComponent<Room>();
            rooms.Add(room);
            foreach (float x in new[] { 1.8f, -1.8f })
            {
                GameObject machine = New($"Machine {r}{(x > 0 ? "A" : "B")}", room.transform, x, 0.5f, (r - 1) * 10, MachineLayer);
                machine.AddComponent<BoxCollider>();
                machine.AddComponent<Machine>();
                GameObject timer = New("Timer", machine.transform);
                Add<Timer>(timer, ("canvasGroup", timer.AddComponent<CanvasGroup>()), ("bgImage", timer.AddComponent<Image>()), ("timerText", timer.AddComponent<TextMeshProUGUI>()));
                for (int w = 1; w <= 2; w++)
                {
                    GameObject wall = New("Wall " + w, machine.transform);
                    wall.AddComponent<MeshRenderer>();
                    wall.AddComponent<MachineGroundOrWall>();
                }
            }

            GameObject player = New("Player " + r, null, 0, 1, (r - 1) * 10);
            player.AddComponent<Rigidbody>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<MeshRenderer>();
            GameObject checker = New("Ground checker", player.transform, 0, 0, (r - 1) * 10);
            checker.AddComponent<SphereCollider>().radius = 0.25f;
            players.Add(Add<PlayerController>(player, ("_groundChecker", checker.transform), ("frontSkin", Skin(player, "Front", 0)), ("backSkin", Skin(player, "Back", 1)),
                ("Ground", (LayerMask)(1 << GroundLayer)), ("Machine", (LayerMask)(1 << MachineLayer))));
        }

        var skins = new List<RuntimeAnimatorController> { new RuntimeAnimatorController { name = "Skin 1" }, new RuntimeAnimatorController { name = "Skin 2" } };
        Add<GameManager>(New("GameManager"), ("rooms", rooms), ("players", players), ("skins", skins),
            ("attackCanvasGroup", New("Attack").AddComponent<CanvasGroup>()), ("nbReparationToBeRepaired", 2));
        Add<SimpleTransition>(New("Camera"), ("TransitionTexture", new Texture { name = "Transition" }), ("TransitionMaterial", new Material()));
    }

    /// <summary>A sprite of the player: an animator with a front and a back layer, showing one.</summary>
    static LayerWeightAuto Skin(GameObject player, string name, int layer)
    {
        LayerWeightAuto skin = Add<LayerWeightAuto>(New(name, player.transform), ("layerIndexToDisplay", layer), ("onStart", true));
        skin.GetComponent<Animator>().layerCount = 2;
        return skin;
    }
}
