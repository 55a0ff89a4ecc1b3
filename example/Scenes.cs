// The game's four scenes, set up in code as the saved scenes hold them, registered by name with the engine's stand-in.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers setups for four scenes by name in Engine.scenes, and the engine runs the named setup
/// when a requested scene loads. While a setup runs, the engine holds back Awake, so each one can
/// build its objects, add components and fill the scripts' fields in any order before any script
/// sees them. The Game setup does most of the work. It keeps its clonable prefabs as inactive
/// objects, leaves the sniper inactive, and wires three players, eight spawn points and the
/// placeholder UI panels into the GameManager. Each panel's label text is its own name, so the
/// host's printout shows that name while the panel is visible.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The splash setup starts with intSplash visible and dallezaSplash hidden. The tests
        // expect the first to be switched off and the second to be fading in by 2.7 s.
        Engine.scenes["SplashScreen"] = LoadSplashScreen;
        Engine.scenes["Tutorial"] = LoadTutorial;
        // The main menu has no panels of its own: only the MainMenu behaviour, whose StartGame and
        // Tutorial the host calls on the G and T keys.
        Engine.scenes["MainMenu"] = () => new GameObject("MainMenu").AddComponent<MainMenu>();
        Engine.scenes["Game"] = LoadGame;
    }

    static void LoadSplashScreen()
    {
        SplashScreen splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
        splash.intSplash = Panel("intSplash");
        splash.dallezaSplash = Panel("dallezaSplash", false);
    }

    static void LoadTutorial()
    {
        Tutorial tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
        tutorial.faseUno = Panel("faseUno");
        tutorial.faseDue = Panel("faseDue", false);
        tutorial.faseTre = Panel("faseTre", false);
    }

    static void LoadGame()
    {
        // The MainMenuCamera tag is what Camera.main matches. With orthographicSize 10 on the
        // 1920×1080 screen, the view spans about ±17.8 in x and ±10 in z around the camera's x/z.
        // The height of 20 and the 90° turn only record a view looking down, because
        // ScreenToWorldPoint reads the position and ignores the rotation.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.transform.position = new Vector3(0, 20, 0);
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));

        // The tomb prefab is only reachable as the trencher's tombPrefab.
        GameObject tomb = Prefab("Tomb", "Untagged");
        tomb.AddComponent<SpriteRenderer>();
        tomb.AddComponent<ChangeSortingLayer>();

        // Every moving or touchable prefab gets a SphereCollider, because the engine's trigger
        // check only looks at sphere colliders.
        GameObject trencher = Prefab("Trencher", "Trencher");
        trencher.AddComponent<SpriteRenderer>();
        trencher.AddComponent<LineRenderer>();
        trencher.AddComponent<Animator>();
        trencher.AddComponent<SphereCollider>();
        trencher.AddComponent<Trencher>().tombPrefab = tomb;
        trencher.AddComponent<ClampToScreen>();

        // The host lists phones as LineRenderers on objects tagged Phone, so both the tag and the
        // LineRenderer matter here.
        GameObject phone = Prefab("Phone", "Phone");
        phone.AddComponent<SpriteRenderer>();
        phone.AddComponent<LineRenderer>();
        phone.AddComponent<SphereCollider>();
        phone.AddComponent<ChangeSortingLayer>();

        // The sniper is a scene object rather than a prefab. It stays inactive, and the tests
        // expect it to be switched on when the countdown ends.
        GameObject sniper = new GameObject("Sniper");
        sniper.SetActive(false);
        sniper.AddComponent<SpriteRenderer>();
        sniper.AddComponent<AudioSource>();
        sniper.AddComponent<SphereCollider>();
        Sniper sight = sniper.AddComponent<Sniper>();
        sight.audioSpari = new[] { new AudioClip { name = "sparo 1" }, new AudioClip { name = "sparo 2" } };
        sight.carrelloVuoto = new AudioClip { name = "carrelloVuoto" };
        sight.ricarica = new AudioClip { name = "ricarica" };
        sniper.AddComponent<ClampToScreen>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.tempo = 90;
        manager.minPosPhoneRand = -1;
        manager.maxPosPhoneRand = 1;
        manager.pregameGUI = Panel("pregameGUI");
        // Tree lists the panel before its label. The panel has an Image and no Text, so element 0
        // is the label's Text. The active-only search works here because pregameGUI is created
        // active.
        manager.countdownLabel = manager.pregameGUI.GetComponentsInChildren<Text>()[0];
        manager.gameGUI = Panel("gameGUI", false);
        // gameGUI is created inactive, so includeInactive must be true. Without it the array would
        // be empty and [0] would throw.
        manager.timerLabel = manager.gameGUI.GetComponentsInChildren<Text>(true)[0];
        // Each end panel's name doubles as the text the player reads. The host accepts R and M
        // only while one of these two panels is active.
        manager.trencherwinGUI = Panel("Trenchers win: R restart, M main menu", false);
        manager.sniperwinGUI = Panel("Sniper wins: R restart, M main menu", false);
        manager.sniperwinAudio = manager.gameObject.AddComponent<AudioSource>();
        manager.trencherwinAudio = manager.gameObject.AddComponent<AudioSource>();
        // The tests expect players[0] to become the sniper and the rest to become trenchers, in
        // this order.
        manager.players = new[]
        {
            NewPlayer("Red", new Color(1, 0, 0), KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D),
            NewPlayer("Blue", new Color(0, 0, 1), KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow),
            NewPlayer("Gold", new Color(1, 0.8f, 0), KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L),
        };
        manager.spawnPoints = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            manager.spawnPoints[i] = new GameObject("Spawn " + i);
            // x runs -12, -4, 4, 12 across i % 4, and z is 4 for the first row and -4 for the
            // second. For example, i = 5 gives (-12 + 8, 0, -4) = (-4, 0, -4).
            manager.spawnPoints[i].transform.position = new Vector3(-12 + i % 4 * 8, 0, i < 4 ? 4 : -4);
        }
        manager.trencherPrefab = trencher;
        manager.phonePrefab = phone;
        // The tests find phones as the active LineRenderers under this object.
        manager.phoneCollector = new GameObject("Phones");
        manager._sniper = sight;

        GameObject music = new GameObject("AudioManager");
        AudioManager audio = music.AddComponent<AudioManager>();
        audio.baseAudio = music.AddComponent<AudioSource>();
        audio.intermedioAudio = music.AddComponent<AudioSource>();
        audio.ambienteAudio = music.AddComponent<AudioSource>();
        audio.baseAlternativoAudio = music.AddComponent<AudioSource>();
    }

    // A prefab is kept in the scene as an inactive object.
    static GameObject Prefab(string name, string tag)
    {
        // Inactive objects are skipped by FindObjectsOfType and are not awoken. Instantiate
        // switches each clone on.
        GameObject prefab = new GameObject(name) { tag = tag };
        prefab.SetActive(false);
        return prefab;
    }

    // A blank placeholder panel: an Image, and a Text that names it.
    static GameObject Panel(string name, bool active = true)
    {
        // The label is parented under the panel, so hiding the panel also hides the label for the
        // host's printout. Image and Text each pull in their own CanvasRenderer, and fades are
        // read from the panel's.
        GameObject panel = new GameObject(name);
        panel.AddComponent<Image>();
        GameObject label = new GameObject(name + " label");
        label.AddComponent<Text>().text = name;
        label.transform.SetParent(panel.transform);
        panel.SetActive(active);
        return panel;
    }

    static Player NewPlayer(string name, Color label, KeyCode up, KeyCode left, KeyCode down, KeyCode right)
    {
        // The name goes through Object.name. The host prints it for each trencher and for the
        // sniper's sight.
        Player player = ScriptableObject.CreateInstance<Player>();
        player.name = name;
        player.label = label;
        player.up = up;
        player.left = left;
        player.down = down;
        player.right = right;
        return player;
    }
}
