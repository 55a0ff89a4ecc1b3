using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    const int Fires = 0, Jams = 1; // seeds whose first Random.Range(0, 7) is not 1, and is 1

    /// <summary>
    /// The scene loads at the end of the first step. With the default 0.02 s, only that one step
    /// runs, so the scene is built and awoken, but nothing in it has had Start or Update yet.
    /// </summary>
    static GameManager Load(string scene, float seconds = 0.02f)
    {
        Scenes.Register();
        Input.held.Clear();
        Random.InitState(0);
        SceneManager.LoadScene(scene);
        Run(seconds);
        return GameManager.instance;
    }

    // The countdown ends 9 s after the scene loads.
    static GameManager StartMatch() => Load("Game", 9.5f);

    static void Run(float seconds)
    {
        // The step count is rounded rather than truncated, so a float quotient that lands just
        // under a whole number still gives the intended count. For example, 9.5 s gives 475 steps.
        for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++) Engine.Step(0.02f);
    }

    static T[] All<T>() => Object.FindObjectsOfType<T>();

    /// <summary>
    /// The five steps of 0.1 s let the trigger check see the new overlap and let the scripts react
    /// in the following frames.
    /// </summary>
    static void StepOnto(Component mover, Component target)
    {
        mover.transform.position = target.transform.position;
        Run(0.1f);
    }

    /// <summary>
    /// Returns the squared distance on the x/z ground and ignores y. For example, points 3 apart in
    /// x and 4 apart in z give 25.
    /// </summary>
    static float Gap(Component a, Component b)
    {
        Vector3 d = a.transform.position + b.transform.position * -1;
        return d.x * d.x + d.z * d.z;
    }

    static LineRenderer[] Phones(GameManager game) => game.phoneCollector.GetComponentsInChildren<LineRenderer>();

    // A panel that opens fades in from clear over half a second.
    static void AssertFadingIn(GameObject panel) => Assert.InRange(panel.GetComponent<CanvasRenderer>().GetAlpha(), 0.01f, 0.99f);

    [Fact]
    public void SplashShowsDallezaThenLoadsTheTutorial()
    {
        Load("SplashScreen", 2.7f);
        SplashScreen splash = All<SplashScreen>().Single();
        Assert.False(splash.intSplash.activeSelf);
        Assert.True(splash.dallezaSplash.activeSelf);
        AssertFadingIn(splash.dallezaSplash);
        Run(2.5f);
        Assert.Equal("Tutorial", Engine.scene);
    }

    [Fact]
    public void TutorialShowsThePhasesInTurnThenTheMainMenu()
    {
        Load("Tutorial", 2);
        Tutorial tutorial = All<Tutorial>().Single();
        GameObject[] phases = { tutorial.faseUno, tutorial.faseDue, tutorial.faseTre };
        Assert.Equal(new[] { true, false, false }, phases.Select(p => p.activeSelf));
        Run(2.7f);
        Assert.Equal(new[] { false, true, false }, phases.Select(p => p.activeSelf));
        AssertFadingIn(tutorial.faseDue);
        Run(5);
        Assert.Equal(new[] { false, false, true }, phases.Select(p => p.activeSelf));
        Run(4.3f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void MainMenuLoadsTheGameOrTheTutorial()
    {
        Load("MainMenu");
        All<MainMenu>().Single().StartGame();
        Run(0.02f);
        Assert.Equal("Game", Engine.scene);
        Load("MainMenu");
        All<MainMenu>().Single().Tutorial();
        Run(0.02f);
        Assert.Equal("Tutorial", Engine.scene);
    }

    [Fact]
    public void MatchStartsAfterTheCountdown()
    {
        GameManager game = Load("Game", 1.5f);
        // Skipping the first player matches the sniper being players[0].
        Assert.Equal(game.players.Skip(1), All<Trencher>().Select(t => t._player));
        Assert.Equal(8, Phones(game).Length);
        // A squared gap of at most 2 is what offsets of up to 1 on both x and z allow, matching
        // the scene's -1 to 1 phone range.
        Assert.All(game.spawnPoints, s => Assert.Contains(Phones(game), p => Gap(p, s.transform) <= 2));
        // Starting from 1.5 s, the label must read 3 at 3.5 s, 2 at 5.5 s and 1 at 7.5 s, and the
        // match must be on by 9.5 s.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.False(game.gameStarted);
            Run(2);
            Assert.Equal(count, game.countdownLabel.text);
        }
        Run(2);
        Assert.True(game.gameStarted);
        Assert.True(game._sniper.gameObject.activeSelf);
        Assert.Same(game.players[0], game._sniper._player);
        Assert.Equal("90", game.timerLabel.text);
    }

    [Fact]
    public void TrencherWalksWithItsPlayersKeysOnceTheMatchIsOn()
    {
        Load("Game", 1);
        Trencher trencher = All<Trencher>()[0];
        Vector3 start = trencher.transform.position;
        Input.held.Add(trencher._player.right);
        Run(1);
        // At 2 s the countdown is still running, so holding the key must not move the trencher.
        Assert.Equal(start, trencher.transform.position);
        Run(8);
        Assert.True(trencher.transform.position.x > start.x);
        Assert.True(trencher.GetComponent<Animator>().GetBool("isWalking"));
    }

    [Fact]
    public void TrencherLinkingEightPhonesWins()
    {
        GameManager game = StartMatch();
        Trencher trencher = All<Trencher>()[0];
        // Phones are visited nearest first, so each step links the next phone in line.
        LineRenderer[] phones = Phones(game).OrderBy(p => Gap(p, trencher)).ToArray();
        foreach (LineRenderer phone in phones.Take(7)) StepOnto(trencher, phone);
        Assert.Equal(2, phones[0].positionCount);
        Assert.Equal(2, trencher.GetComponent<LineRenderer>().positionCount);
        int lines = phones[6].positionCount;
        // Moving away first ends the contact. Stepping back onto the seventh phone then raises a
        // fresh trigger, and the test checks it adds no line.
        trencher.transform.position = new Vector3(16, 0, 0);
        Run(0.1f);
        StepOnto(trencher, phones[6]);
        Assert.Equal(lines, phones[6].positionCount);
        Assert.False(game.trencherwinGUI.activeSelf);
        StepOnto(trencher, phones[7]);
        Assert.True(game.trencherwinGUI.activeSelf);
        AssertFadingIn(game.trencherwinGUI);
        Assert.True(game.trencherwinAudio.isPlaying);
        Assert.False(game.gameStarted);
    }

    [Fact]
    public void SniperFiresAtTheTrencherItTouches()
    {
        GameManager game = StartMatch();
        Sniper sniper = game._sniper;
        AudioSource audio = sniper.GetComponent<AudioSource>();
        Input.held.Add(sniper._player.up);
        Run(0.2f);
        Input.held.Clear();
        Assert.True(sniper.transform.position.z > 1);

        Trencher[] trenchers = All<Trencher>();
        Player victim = trenchers[0]._player;
        Vector3 spot = trenchers[0].transform.position;
        Random.InitState(Fires);
        StepOnto(sniper, trenchers[0]);
        // A killed trencher is destroyed, and a destroyed object counts as false.
        Assert.False(trenchers[0]);
        Assert.Contains(audio.clip, sniper.audioSpari);
        Assert.Contains(All<ChangeSortingLayer>(), c => !c.GetComponent<LineRenderer>() && c.transform.position == spot);
        Trencher back = All<Trencher>().Single(t => t._player == victim);
        Assert.Contains(game.spawnPoints, s => s.transform.position == back.transform.position);

        // A shot straight after the first finds the gun not yet reloaded: the empty-click clip
        // plays until rateOfFire has passed.
        StepOnto(sniper, trenchers[1]);
        Assert.True(trenchers[1]);
        Assert.Same(sniper.carrelloVuoto, audio.clip);
        Run(sniper.rateOfFire);
        Assert.Same(sniper.ricarica, audio.clip);

        // Moving to the origin ends the touch, because OnTriggerEnter is only sent for a pair that
        // was not already overlapping.
        sniper.transform.position = Vector3.zero;
        Run(0.1f);
        Random.InitState(Jams);
        StepOnto(sniper, trenchers[1]);
        Assert.True(trenchers[1]);
        Assert.Same(sniper.carrelloVuoto, audio.clip);
    }

    [Fact]
    public void TimerRunningOutWinsForTheSniper()
    {
        GameManager game = StartMatch();
        // The match started at 9 s, so one more second from 9.5 s puts the clock at 89.
        Run(1);
        Assert.Equal("89", game.timerLabel.text);
        Run(89);
        Assert.Equal(0, game.tempo);
        Assert.True(game.sniperwinGUI.activeSelf);
        Assert.True(game.sniperwinAudio.isPlaying);
        Assert.False(game._sniper.gameObject.activeSelf);
    }

    [Fact]
    public void MusicLayersComeInAsTheTimeFalls()
    {
        GameManager game = Load("Game", 0.1f);
        AudioManager music = All<AudioManager>().Single();
        AudioSource[] layers = { music.baseAudio, music.intermedioAudio, music.ambienteAudio, music.baseAlternativoAudio };
        // Each volume is 0 or 1, so the string has one digit per layer. For example, "0111" means
        // the base layer is silent and the other three are at full volume.
        foreach (var (tempo, volumes) in new[] { (70f, "1000"), (65f, "1100"), (55f, "1110"), (25f, "0111") })
        {
            game.tempo = tempo;
            Run(0.1f);
            Assert.Equal(volumes, string.Concat(layers.Select(l => l.volume)));
        }
    }

    [Fact]
    public void SightStaysInViewAndPhonesSortByDepth()
    {
        GameManager game = StartMatch();
        Transform sight = game._sniper.transform;
        sight.position = new Vector3(100, 0, -100);
        Run(0.1f);
        // The top-right corner comes out at about x 17.78 and z 10. The sight is expected to stop
        // half of its 1-unit bounds inside the right edge and the far bottom edge.
        Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Assert.Equal(corner.x - 0.5f, sight.position.x);
        Assert.Equal(-corner.z + 0.5f, sight.position.z);

        Transform phone = Phones(game)[0].transform;
        phone.position = new Vector3(phone.position.x, 0, 2.5f);
        Run(0.1f);
        // A phone at z 2.5 is expected to get sorting order -250.
        Assert.Equal(-250, phone.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void EndPanelRestartsOrReturnsToTheMenu()
    {
        GameManager old = Load("Game");
        old.RestartGame();
        Run(0.02f);
        Assert.Equal("Game", Engine.scene);
        // Reloading destroys every object, so the old manager counts as false while a new one
        // takes its place.
        Assert.False(old);
        Assert.Same(All<GameManager>().Single(), GameManager.instance);
        GameManager.instance.ReturnToMain();
        Run(0.02f);
        Assert.Equal("MainMenu", Engine.scene);
    }
}
