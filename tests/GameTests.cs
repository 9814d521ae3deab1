/*
 * Each test builds a fresh engine through Setup, drives the game with the same text commands the
 * host reads, and checks scene objects, script fields and the sounds and draws the stub records.
 * Game time moves only through commands: each wait runs whole 0.02 s frames, and click, hit and
 * pickup run one frame each, so the expected times below are counted in frames. All engine state
 * is static, which is why the tests must not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, run through the example's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this constructor gives each test a freshly
    /// reset engine with the menu already built and one frame run.
    /// </summary>
    public GameTests() => Setup();

    /// <summary>
    /// Goes through Command rather than Run, so a bad command throws and fails the test instead of
    /// printing.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Command(line);
    }

    /// <summary>
    /// Find sees only active objects, so Get throws an ArgumentException for a hidden one; Any
    /// covers hidden objects.
    /// </summary>
    static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

    /// <summary>The object of that name, active or not.</summary>
    static GameObject Any(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>
    /// Counts backgrounds by their own active flag, so the checks below mean that LevelSetup leaves
    /// exactly one of the three switched on.
    /// </summary>
    static List<GameObject> Backgrounds() => Engine.objects.Where(o => o.name.StartsWith("Background") && o.activeSelf).ToList();

    /// <summary>Runs frames until the spawner's next item appears.</summary>
    static GameObject NextSpawn()
    {
        // The snapshot makes anything in objects afterwards that is missing from it a new object.
        // Rocks from the level generator also carry a Mover, so they are excluded by name.
        var before = Engine.objects.ToList();
        // 1000 frames of 0.02 s make the 20 s in the message.
        for (int n = 0; n < 1000; n++)
        {
            Do("wait 0.02");
            var spawned = Engine.objects.Except(before).FirstOrDefault(o => o.GetComponent<Mover>() && o.name != "Rock(Clone)");
            if (spawned)
                return spawned;
        }
        throw new Exception("nothing spawned in 20 s");
    }

    [Fact]
    public void MenuFadesInAfterFiveSilentSeconds()
    {
        // The menu starts at Time.time 0.02 after Setup. "wait 4.9" is 245 frames and reaches 4.92
        // s, with the overlay still fully opaque and no music; "wait 0.1" adds 5 frames and passes
        // 5 s, by when the music must be playing.
        var music = Get<AudioSource>("Fade Screen");
        Do("wait 4.9");
        Assert.Equal(1f, GUI.drawnColor.a);
        Assert.False(music.isPlaying);
        Do("wait 0.1");
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(("menu music", 0.3f), (music.clip.name, music.volume));
        // With fadespeed 0.5, the overlay's alpha must drop by 0.5 over one second of frames, and
        // Show must print the same value to two decimals; one more second clamps it at 0.
        float alpha = GUI.drawnColor.a;
        Do("wait 1");
        Assert.Equal(alpha - 0.5f, GUI.drawnColor.a, 3);
        Assert.Contains($"overlay alpha {alpha - 0.5f:0.##}", Command("show"));
        Do("wait 1");
        Assert.Equal(0f, GUI.drawnColor.a);
    }

    [Fact]
    public void AccessibilityToggleDecidesTheInputIcons()
    {
        var button = Get<Image>("Accessibility Button");
        Assert.Equal("accessibility off", button.sprite.name);
        Do("click SetAccessibility");
        Assert.Equal(("accessibility on", 1), (button.sprite.name, PlayerPrefs.GetInt("accessible")));
        Do("click SetAccessibility");
        Assert.Equal(("accessibility off", 0), (button.sprite.name, PlayerPrefs.GetInt("accessible")));
        // The choice is kept in PlayerPrefs, which scene loads leave alone, since only Setup's
        // Reset clears it. Setting it to 1 and reloading the menu (built by the next wait's frame)
        // checks that the menu reads the stored value and the game then shows the icons.
        Do("click StartGame");
        Assert.False(Any("Accessibility Icons").activeSelf);

        PlayerPrefs.SetInt("accessible", 1);
        SceneManager.LoadScene("Menu");
        Do("wait 0.02");
        Assert.Equal("accessibility on", Get<Image>("Accessibility Button").sprite.name);
        Do("click StartGame");
        Assert.True(Find("Accessibility Icons").activeInHierarchy);
    }

    [Fact]
    public void StoryStepsThroughItsImagesIntoTheGame()
    {
        // PlayMenu plays clip 0, and each of the six advances then shows image i with clip i + 1;
        // the seventh advance loads the game.
        Do("click PlayMenu");
        var audio = Get<AudioSource>("Story Audio");
        Assert.True(Find("Play Menu").activeSelf);
        Assert.False(Any("Main Menu").activeSelf || Any("Main Menu Image").activeSelf);
        Assert.Equal("story 0", audio.clip.name);
        Assert.True(audio.isPlaying);
        var texts = new HashSet<string>();
        for (int i = 0; i < 6; i++)
        {
            Do("click StoryAdvance");
            Assert.Equal("story image " + i, Get<Image>("Story Button").sprite.name);
            Assert.Equal("story " + (i + 1), audio.clip.name);
            // HashSet.Add returns false on a repeat, so every page must bring two texts not seen
            // before.
            Assert.True(texts.Add(Get<Text>("Story Text Left").text) && texts.Add(Get<Text>("Story Text Right").text));
        }
        Assert.Equal("You have just received your call from the king.", Get<Text>("Story Text Left").text);
        Assert.Equal("Menu", Engine.scene);
        Do("click StoryAdvance");
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void MenuScreensOpenCloseSoundAndQuit()
    {
        Do("click ControlsMenu");
        Assert.True(Find("Controls Menu").activeSelf);
        Assert.False(Any("Main Menu").activeSelf);
        Do("click Back", "click CreditsMenu");
        Assert.True(Find("Credits Image").activeInHierarchy);
        Assert.False(Any("Main Menu").activeSelf || Any("Main Menu Image").activeSelf);
        Do("click Back");
        Assert.True(Find("Main Menu").activeSelf && Find("Main Menu Image").activeSelf);
        Assert.False(Any("Credits Menu").activeSelf);
        Do("click PlayAudio");
        Assert.True(Get<AudioSource>("Button Sound").isPlaying);

        // Quit only sets a flag. Run stops reading before "show", and a click prints nothing, so
        // the output stays empty.
        var output = new StringWriter();
        Run(new StringReader("click Quit\nshow\n"), output);
        Assert.True(Application.quitRequested);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void CommandsSayWhatTheyCannotDoAndGoOn()
    {
        var output = new StringWriter();
        // One bad line of each kind: "jump" hits default, "hit Nobody" fails in Find before any
        // frame, and "axis Sideways 1" fails the axis guard and falls to default. Only "click
        // StartGame" runs a frame, so show reports 0.04 s.
        Run(new StringReader("jump\nclick StartGame\nhit Nobody\naxis Sideways 1\nshow\n"), output);
        var lines = output.ToString().Split('\n');
        Assert.Equal("can't read 'jump': try click, axis, wait, hit, pickup or show", lines[0]);
        Assert.Equal("no active object named 'Nobody'", lines[1]);
        Assert.StartsWith("can't read 'axis Sideways 1'", lines[2]);
        Assert.StartsWith("Game time 0.04s, cursor hidden, no overlay", lines[3]);
        Assert.Contains(lines, line => line.StartsWith("  Player [Untagged] at (0, 0, 0) scale (10, 10, 10); velocity (0, 0)"));
    }

    [Fact]
    public void LevelSetupPicksOneBackgroundAndTrackUntilTheTrackEnds()
    {
        Do("click StartGame");
        var music = Get<AudioSource>("Main Camera");
        Assert.False(Cursor.visible);
        Assert.Single(Backgrounds());
        Assert.True(music.isPlaying);
        Cursor.visible = true;
        // The test shows the cursor so it can see the script hide it again when the track ends:
        // still shown 0.1 s before the clip's length runs out, hidden 0.1 s after, with still one
        // background. The wait string relies on Setup's invariant culture to print a dot.
        Do($"wait {music.clip.length - 0.1f}");
        Assert.True(Cursor.visible);
        Do("wait 0.2");
        Assert.False(Cursor.visible);
        Assert.Single(Backgrounds());
        Assert.StartsWith("track", music.clip.name);
    }

    [Fact]
    public void SteeringPushesEachWayAndLightsItsIcon()
    {
        Do("click StartGame");
        var body = Get<Rigidbody2D>("Player");
        // Each push holds the axis for one frame and then releases it, so only that frame's input
        // shows: the pushed direction's icon at alpha 1, the other three at 0.5.
        void Push(string axis, int value, string icon)
        {
            Do($"axis {axis} {value}", "wait 0.02", $"axis {axis} 0");
            foreach (var name in new[] { "Up Icon", "Down Icon", "Right Icon", "Left Icon" })
                Assert.Equal(name == icon ? 1f : 0.5f, Any(name).GetComponent<SpriteRenderer>().color.a);
        }
        Push("Horizontal", 1, "Right Icon");
        var first = body.velocity;
        Assert.True(first.x > 0 && first.y == 0 && body.transform.position.x > 0);
        // A one-frame left push must cancel the right push exactly, while an up push must give
        // twice the horizontal speed; both are checked to four places.
        Push("Horizontal", -1, "Left Icon");
        Assert.Equal(0f, body.velocity.x, 4);
        Push("Vertical", 1, "Up Icon");
        Assert.Equal(2 * first.x, body.velocity.y, 4);
        Push("Vertical", -1, "Down Icon");
        Assert.Equal(0f, body.velocity.y, 4);
    }

    [Fact]
    public void DifficultyRisesEveryMinute()
    {
        Do("click StartGame");
        var player = Get<PlayerController>("Player");
        // After Setup and the click, the clock stands at 0.04 s, so 59.9 s more stops at 59.94 s,
        // just short of a minute. Another 0.2 s crosses the minute to difficulty 1.1, and the next
        // minute brings 1.2.
        Do("wait 59.9");
        Assert.Equal(1f, player.difficulty);
        Do("wait 0.2");
        Assert.Equal(1.1f, player.difficulty, 4);
        Do("wait 60");
        Assert.Equal(1.2f, player.difficulty, 4);
    }

    [Fact]
    public void ObstaclesComeFromTheRightMoveLeftAndGo()
    {
        Do("click StartGame");
        var first = NextSpawn();
        float born = Time.time;
        var mover = first.GetComponent<Mover>();
        // A spawned item starts at x 150 and, by the next check, moves by its whole speed every
        // frame, not by speed times deltaTime.
        Assert.Equal(150f, first.transform.position.x);
        Assert.InRange(mover.speed, -2f, -0.5f);
        Do("wait 0.02");
        Assert.Equal(150f + mover.speed, first.transform.position.x, 3);
        // Waits until 29.9 s after the item appeared: it must still exist then and test false, as
        // destroyed, 0.2 s later.
        Do($"wait {born + 29.9f - Time.time}");
        Assert.True(first);
        Do("wait 0.2");
        Assert.False(first);
        var spawn = first;
        // Keeps taking spawns, each from the right, until the seaweed prop comes; props sit lower,
        // at y -70.
        while (!spawn.name.Contains("prop"))
        {
            spawn = NextSpawn();
            Assert.Equal(150f, spawn.transform.position.x);
        }
        Assert.Equal(-70f, spawn.transform.position.y);
    }

    [Fact]
    public void ObstaclesComeFromEitherSideFromDifficultyTwo()
    {
        Do("click StartGame");
        Get<PlayerController>("Player").difficulty = 2;
        NextSpawn(); // the item already waiting read the old difficulty
        var sides = new HashSet<float>();
        for (int n = 0; n < 24; n++)
        {
            var item = NextSpawn();
            float x = item.transform.position.x, speed = item.GetComponent<Mover>().speed;
            sides.Add(x);
            // At difficulty 2, items may start at x 150 or -150 but must always head toward the
            // middle, so x and speed have opposite signs; the 24 items are expected to cover both
            // sides.
            Assert.True(Math.Abs(x) == 150f && x * speed < 0);
            Assert.InRange(Math.Abs(speed), 1f, 4.2f); // 0.5 to 2 times difficulty 2, or 2.1 after a minute

        }
        Assert.Equal(2, sides.Count);
    }

    [Fact]
    public void PickupsGrowTheBubbleToACapThatRises()
    {
        Do("click StartGame");
        var player = Find("Player").transform;
        // Any active object can stand in for the particle source, so pickup passes the Spawner
        // object itself. The first pickup grows the player from 10 to 15 and plays the pop; after
        // 26 pickups it is at 25, the 27th makes 30, and a 28th leaves it there.
        Do("pickup Spawner");
        Assert.Equal(15f, player.localScale.x);
        Assert.True(Get<AudioSource>("Player").isPlaying);
        for (int n = 2; n <= 26; n++)
            Do("pickup Spawner");
        Assert.Equal(25f, player.localScale.x);
        Do("pickup Spawner");
        Assert.Equal(30f, player.localScale.x);
        Do("pickup Spawner");
        Assert.Equal(30f, player.localScale.x);
    }

    [Fact]
    public void EnemyHitsShrinkBlinkAndFinallyEndTheGame()
    {
        // Waiting 1.1 s lets the level generator put a rock clone in the scene, which hit needs by
        // name.
        Do("click StartGame", "wait 1.1");
        var player = Find("Player");
        var sprite = player.GetComponent<SpriteRenderer>();
        // The spawner is untagged, so hitting it changes nothing.
        Do("hit Spawner");
        Assert.Equal(10f, player.transform.localScale.x);
        Assert.True(sprite.enabled);
        // A rock hit shrinks the player by 5 and hides its sprite, which is back 0.1 s later. A
        // second rock hit straight after changes nothing, while one after 2.5 s ends the game: the
        // menu load the script requests happens in the frame that hit runs.
        Do("hit Rock(Clone)");
        Assert.Equal(5f, player.transform.localScale.x);
        Assert.False(sprite.enabled);
        Do("wait 0.1");
        Assert.True(sprite.enabled);
        Do("hit Rock(Clone)");
        Assert.Equal(("Game", 5f), (Engine.scene, player.transform.localScale.x));
        Do("wait 2.5");
        Assert.True(sprite.enabled);
        Do("hit Rock(Clone)");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void BackgroundScrollsLeftAndJumpsBackEachTile()
    {
        Do("click StartGame");
        var background = Assert.Single(Backgrounds());
        var scroller = background.GetComponent<Done_BGScroller>();
        // Tracks x frame by frame: each frame it must drop by scrollSpeed times 0.02 or, on
        // passing a tile, jump right by tileWidth, and it must never leave the range from
        // -tileWidth to 0. The 1250 frames make 25 s.
        float last = background.transform.position.x, step = scroller.scrollSpeed * Time.deltaTime;
        int jumps = 0;
        for (int n = 0; n < 1250; n++)
        {
            Do("wait 0.02");
            float x = background.transform.position.x;
            Assert.InRange(x, -scroller.tileWidth, 0f);
            if (x > last)
                jumps++;
            Assert.Equal(last - step + (x > last ? scroller.tileWidth : 0), x, 2);
            last = x;
        }
        Assert.True(jumps > 0);
    }

    [Fact]
    public void ArcadePathSpawnsOnceASecondForFifteenSeconds()
    {
        Do("click StartGame");
        var seen = new List<(GameObject rock, float born)>();
        // About 20.2 s of frames. Each new rock is stamped with the time it was first seen and
        // must appear at x 200 with y from -80 to 0; 20 rocks must come in all.
        for (int n = 0; n < 1010; n++)
        {
            Do("wait 0.02");
            foreach (var rock in Engine.objects.Where(o => o.name == "Rock(Clone)").Except(seen.Select(s => s.rock)).ToList())
            {
                Assert.Equal(200f, rock.transform.position.x);
                Assert.InRange(rock.transform.position.y, -80f, 0f);
                seen.Add((rock, Time.time));
            }
        }
        Assert.Equal(20, seen.Count);
        // The bool conversion tests false for a destroyed rock, so each rock must live while under
        // 15 s old and be gone after that.
        Assert.All(seen, s => Assert.Equal(Time.time - s.born < 15f, (bool)s.rock));
    }

    [Fact]
    public void SandPiecesGetRandomSizes()
    {
        Do("click StartGame");
        foreach (var sand in new[] { "Sand 1", "Sand 2" })
        {
            var size = Get<SpriteRenderer>(sand).size;
            // InRange includes both ends: 5 to 19 wide and 1 to 4 high.
            Assert.InRange(size.x, 5, 19);
            Assert.InRange(size.y, 1, 4);
        }
    }

    [Fact]
    public void CameraSortsOrthographically()
    {
        Do("click StartGame");
        // Perspective2DSortMode on the camera object must switch the camera to orthographic
        // sorting.
        Assert.Equal(TransparencySortMode.Orthographic, Get<Camera>("Main Camera").transparencySortMode);
    }
}
