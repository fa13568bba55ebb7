/*
 * Drives the fruit scene by pushing joint sets into ZEDManager and stepping frames, then checks
 * cuts, combos, lives, pools, fruit waves, item timers and the wrist trail through scene objects
 * and Config. A cut either hands the left blade's collider to a fruit directly, or raises the
 * right wrist above joint 16 so that its trail ray crosses a fruit placed in front of the camera.
 * Three tests instead replay command scripts from example/input and search their printed output.
 * Frame counts work out to about 50 a second: 50 frames to the first wave, 100 between later ones.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using FruitSlice;
using UnityEngine;
using Xunit;

public class FruitTests : SceneTest
{
    public FruitTests() : base("fruit") { }

    /// <summary>Runs one of example/input's command scripts as the start would and returns what it printed.</summary>
    static string Script(string name)
    {
        // Walks up from the test binary's folder until example/input holds the named script.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "example", "input", name))) dir = dir.Parent;
        var output = new StringWriter();
        foreach (string line in File.ReadAllLines(Path.Combine(dir.FullName, "example", "input", name)))
            Host.Execute(line.Replace("example/input/", Path.Combine(dir.FullName, "example", "input") + "/"), output);
        return output.ToString();
    }


    /// <summary>A standing body (joints 3 head, 5/12 shoulders at 0.5, 6/13 elbows, 7/14 wrists, 16 read as the right shoulder).</summary>
    static Vector3[] Body(float hx = 0, float rx = -0.25f, float ry = 0, float ly = 0)
    {
        // 18 joints; any joint not set stays at zero.
        var j = new Vector3[18];
        j[3] = new Vector3(hx, 0.7f, 2);
        j[5] = new Vector3(hx + 0.2f, 0.5f, 2);
        // An elbow sits 0.12 below its wrist when the wrist is above 0.3, and at 0.25 otherwise.
        j[6] = new Vector3(hx + 0.25f, ly > 0.3f ? ly - 0.12f : 0.25f, 2);
        j[7] = new Vector3(hx + 0.25f, ly, 2);
        // Vector3 is a struct, so joints 12 and 16 get equal but separate values.
        j[12] = j[16] = new Vector3(hx - 0.2f, 0.5f, 2);
        j[13] = new Vector3(hx + rx - 0.05f, ry > 0.3f ? ry - 0.12f : 0.25f, 2);
        j[14] = new Vector3(hx + rx, ry, 2);
        return j;
    }

    static void Pose(Vector3[] joints, int frames = 1)
    {
        // A null array means no body, as one test pushes.
        UnityEngine.Object.FindObjectOfType<ZEDManager>().PushFrame(joints);
        Host.Frames(frames);
    }

    /// <summary>A fruit of that type as FruitManager makes one.</summary>
    static GameObject NewFruit(int type)
    {
        var fruit = UnityEngine.Object.Instantiate(ResPoolManager.Instance.fullFriuts[type]);
        fruit.AddComponent<Fruit>().type = type;
        fruit.transform.SetParent(FruitManager.Instance.transform);
        return fruit;
    }

    /// <summary>
    /// Its parity shifts the raised wrist's x by 0.002 between the two poses of a trail cut, so the
    /// wrist moves from one frame to the next.
    /// </summary>
    static int jiggle;

    /// <summary>The left blade touches it, or the raised right wrist's trail ray crosses it in front of the camera.</summary>
    static void Cut(GameObject fruit, bool trail)
    {
        if (!trail)
        {
            // Calls the trigger handler directly instead of waiting for physics;
            // DontRequireReceiver stops a fruit without that handler from raising an error.
            fruit.SendMessage("OnTriggerEnter", Host.Find("Player/left").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            return;
        }
        // Placed in front of the camera at the height the trail draws for a wrist at 0.6, which is
        // y 6 as the trail test shows.
        fruit.transform.position = new Vector3(0, 6, 5);
        for (int i = 0; i < 2; i++) Pose(Body(rx: (jiggle++ % 2) * 0.002f, ry: 0.6f));
    }

    [Fact]
    public void GesturesFromTheRecording()
    {
        string output = Script("fruit-gestures.txt");
        // Splitting on \n and trimming \r lets the line checks work with either line ending.
        string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        Assert.Equal("Player", lines[1]);                               // no body: blades hidden
        Assert.Equal("  left", lines[3]);                               // a body: blades shown
        Assert.Equal(2, lines.Count(l => l.StartsWith("Player at (4.17,")));
        Assert.Contains("left at (-1.83, 0.00, -8.00) turned (14.04, 284.03, 349.02)", output);
        Assert.Contains("line (2.60, 6.00, 0.00) (2.20, 6.00, 0.00)", output);
        Assert.Contains("line (0.00, 0.00, 0.00)", output);
        Assert.Equal("Player", lines[lines.Length - 2]);
        Assert.True(Config.PuaseGame);
    }

    [Fact]
    public void PlayFromTheRecording()
    {
        string output = Script("fruit-play.txt");
        foreach (string seen in new[] { "guideImage", "ScoreText: \"11\"", "      2\n", "Apple_R_Half_Front(Clone)", "shuiguo_baozha_hongse_xinjia(Clone)",
            "ScoreText: \"18\"", "(-3.68, 6.55, 25.60)", "material huo", "    GameOver", "(sound playing)" })
            Assert.Contains(seen, output);
        Assert.Equal("0", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        // GetComponentsInChildren includes LifeGo's own Transform, so one is subtracted to count
        // five lives.
        Assert.Equal(5, Host.Find("Canvas/TopListShow/LifeGo").GetComponentsInChildren<Transform>().Length - 1);
        Assert.False(Config.IsGameOver);
    }

    [Fact]
    public void LeaderboardFromTheStart()
    {
        string output = Script("fruit-rank.txt");
        foreach (string seen in new[] { "bestGrade: \"历史:95\"", "historyRank: \"总排名：4\"", "RankIcon\n      NameText: \"王浩然\"",
            "RankValueText: \"5\"", "MessageText: \"已经是最开始了！\"", "RankValueText: \"6\"", "RankValueText: \"7\"",
            "MessageText: \"没有更多了！\"", "PageText: \"2\"", "TimeText: \"0\"\nTimeGo\n  TimeText: \"0\"\nTimeGo\n  TimeText: \"2\"" })
            Assert.Contains(seen, output.Replace("\r", ""));
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ComboScoresAndBanners(bool trail)
    {
        Pose(Body());
        // The increments are 5, 6, 7, 8, 9, 10, 10: each cut in a combo adds one more than the
        // last, up to 10.
        int[] totals = { 5, 11, 18, 26, 35, 45, 55 };
        for (int i = 0; i < totals.Length; i++)
        {
            var fruit = NewFruit(0);
            Cut(fruit, trail);
            Assert.Equal(totals[i], Config.Score);
            Assert.Equal(totals[i].ToString(), Text("Canvas/TopListShow/ScoreGo/ScoreText"));
            Assert.False(fruit.activeSelf);
            // From the second cut on, a banner shows, named by the combo count and capped at 6, so
            // cut 7 still shows banner 6.
            if (i >= 1) Assert.True(On("Canvas/GameView/goodSprite/" + Math.Min(i + 1, 6)));
        }
        // 51 frames, just over a second, hide the last banner.
        Host.Frames(51);
        Assert.False(On("Canvas/GameView/goodSprite/6"));
    }

    /// <summary>A banner hidden while its parent is hidden stays hidden once the parent shows again.</summary>
    [Fact]
    public void BannerHidesWhileItsParentIsHidden()
    {
        Pose(Body());
        Cut(NewFruit(0), false);
        Cut(NewFruit(0), false);
        Assert.True(On("Canvas/GameView/goodSprite/2"));
        Host.Find("Canvas/GameView/goodSprite").SetActive(false);
        // The banner's hide timer runs out while its parent is inactive.
        Host.Frames(51);
        Host.Find("Canvas/GameView/goodSprite").SetActive(true);
        Assert.False(On("Canvas/GameView/goodSprite/2"));
    }

    /// <summary>A half that fell out of view comes back from its pool with only the new cut's push.</summary>
    [Fact]
    public void ReusedHalvesStartFromTheNewCutsPush()
    {
        Pose(Body());
        Cut(NewFruit(0), false);
        var halves = Host.Find("AllMap/HalfFruitManager").GetComponentsInChildren<HalfFruit>();
        // A fast downward speed takes the halves out of view within 50 frames.
        foreach (var half in halves) half.GetComponent<Rigidbody>().velocity = new Vector3(0, -40, 0);
        Host.Frames(50);                                              // falling out of view
        Assert.All(halves, h => Assert.False(h.gameObject.activeSelf));
        Cut(NewFruit(0), false);
        // The reused halves' upward speed comes only from the new cut, not from the -40 they had
        // before.
        Assert.All(halves, h => Assert.InRange(h.GetComponent<Rigidbody>().velocity.y, 3f, 8f));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BombCostsALifeAndTheCombo(bool trail)
    {
        Pose(Body());
        Cut(NewFruit(0), trail);
        Cut(NewFruit(0), trail);
        Cut(NewFruit(22), trail);                                     // the bonus: 20, combo kept
        // 5 + 6 from the first two cuts, plus 20 for the bonus, makes 31.
        Assert.Equal(31, Config.Score);
        Cut(NewFruit(23), trail);                                     // the bomb
        Assert.Equal(4, Config.lifeNum);
        Assert.False(On("Canvas/TopListShow/LifeGo/Life4"));
        Assert.True(On("Canvas/TopListShow/LifeGo/Life3"));
        Cut(NewFruit(0), trail);
        Assert.Equal(36, Config.Score);                               // the combo starts again at 5
        // Three more bombs leave one life; the fifth bomb in all ends the game.
        for (int i = 0; i < 3; i++) Cut(NewFruit(23), trail);
        Assert.False(Config.IsGameOver);
        Cut(NewFruit(23), trail);
        Assert.True(Config.IsGameOver);
        Assert.True(On("Canvas/GameView/GameOver"));
        Assert.True(Host.Find("ClickAudio").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SwipeRestartsOnlyAfterTheWait()
    {
        // 149 frames still show the guide and 151 do not, so it lasts 150 frames, or 3 s.
        Pose(Body(), 149);
        Assert.True(On("Canvas/GameView/guideImage"));                // the first game's guide: 3 s
        Pose(Body(), 2);
        Assert.False(On("Canvas/GameView/guideImage"));
        Pose(Body(ly: 0.9f), 5);                                      // a swipe during play, arm held up
        Assert.True(ZEDGestureCheck.instance.IsSwipeUp);
        for (int i = 0; i < 5; i++) Cut(NewFruit(23), false);
        Assert.False(ZEDGestureCheck.instance.IsSwipeUp);             // game over drops it
        Pose(Body(), 10);
        Pose(Body(ly: 0.9f), 10);                                     // too early: it stays pending, then drops
        Pose(Body(), 10);
        // These 200 bodyless frames add nothing; the body frames after game over total 10 + 10 +
        // 10 + 140 = 170 before the swipe that restarts.
        Pose(null, 200);                                              // no body: the wait does not run
        Pose(Body(), 140);
        Assert.True(Config.IsGameOver);
        Pose(Body(ly: 0.9f), 2);
        Assert.False(Config.IsGameOver);
        Assert.Equal(5, Config.lifeNum);
        Assert.True(On("Canvas/TopListShow/LifeGo/Life4"));
        Assert.Equal("0", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Assert.False(On("Canvas/GameView/guideImage"));
        // Reading the swipe consumes it, so a second read returns false.
        Assert.True(ZEDGestureCheck.instance.GetIsSwipeUp());
        Assert.False(ZEDGestureCheck.instance.GetIsSwipeUp());
    }

    [Fact]
    public void WavesOfOneToThreeInTheirLanes()
    {
        Pose(Body());
        var manager = Host.Find("AllMap/FruitManager").transform;
        int waves = 0, frames = 0, last = 0;
        Transform[] wave = null;
        while (waves < 25)
        {
            Host.Frames(1);
            frames++;
            wave = Enumerable.Range(0, manager.childCount).Select(manager.GetChild)
                .Where(f => f.gameObject.activeSelf && f.position.z == 100).OrderBy(f => f.position.x).ToArray();
            if (wave.Length == 0) continue;
            Assert.InRange(frames - last, waves == 0 ? 50 : 100, waves == 0 ? 51 : 101);   // 1 s, then every 2 s
            last = frames;
            waves++;
            float[][] lanes = wave.Length == 1 ? new[] { new[] { -4f, 4f } }
                : wave.Length == 2 ? new[] { new[] { -4f, -1f }, new[] { -1f, 4f } }
                : new[] { new[] { -4f, -2.4f }, new[] { -0.8f, 0.8f }, new[] { 2.4f, 4f } };
            Assert.Equal(lanes.Length, wave.Length);
            for (int i = 0; i < wave.Length; i++)
            {
                Assert.InRange(wave[i].position.x, lanes[i][0], lanes[i][1]);
                Assert.InRange(wave[i].position.y, 4, 8);
            }
        }
        Host.Frames(2);
        // Two frames after spawning they are at 99.2, so fruits move 0.4 a frame.
        Assert.All(wave, f => Assert.Equal(99.2f, f.position.z, 3));       // they fly toward the player
        float Z(string tile) { return Host.Find("AllMap/" + tile).transform.position.z; }
        Assert.Equal(760f, Z("Map") - Z("Map2"), 0);                        // Map passed -800 after 40 s: on past Map2
    }

    [Fact]
    public void PoolsReuseFruitsAndEffects()
    {
        Pose(Body(), 51);                                             // seed 17: the first wave is a bomb
        var bomb = Host.Find("AllMap/FruitManager/zhadan(Clone)");
        Cut(bomb, false);
        var effect = Host.Find("MyEffectManager/zhadanbaozha(Clone)");
        Assert.True(effect.activeSelf);
        Host.Frames(100);
        Assert.False(effect.activeSelf);                              // back in its pool after 2 s
        Host.Frames(708);                                             // the next bomb comes from the pool
        Assert.True(bomb.activeSelf);
        // The true flag counts inactive fruits too, so a single type 23 fruit means the same
        // object was reused.
        Assert.Single(Host.Find("AllMap/FruitManager").GetComponentsInChildren<Fruit>(true), f => f.type == 23);
        Cut(bomb, false);
        Assert.True(effect.activeSelf);
        Assert.Single(Host.Find("MyEffectManager").GetComponentsInChildren<Effect>(true));
    }

    [Fact]
    public void UncutFruitGoesBackToItsPoolOncePastTheCamera()
    {
        Pose(Body(), 51);                                             // seed 17: the first wave is a bomb, left uncut
        var bomb = Host.Find("AllMap/FruitManager/zhadan(Clone)");
        // At 0.4 a frame, 270 frames move it 108, from z 100 to -8; 20 more take it to -16.
        Host.Frames(270);                                             // z 100 to -8: still in view
        Assert.True(bomb.activeSelf);
        Host.Frames(20);                                              // past the camera (z -15)
        Assert.False(bomb.activeSelf);
        Host.Frames(518);                                             // the next bomb comes from the pool
        Assert.True(bomb.activeSelf);
        Assert.Single(Host.Find("AllMap/FruitManager").GetComponentsInChildren<Fruit>(true), f => f.type == 23);
    }

    [Fact]
    public void ItemsSetTimersForTenSeconds()
    {
        Pose(Body());
        // Measures how far a fresh fruit moves in z over one frame: 0.4 normally, 0.2 after a type
        // 21 cut and 0.6 after a type 20 cut, each for 500 frames.
        float Step() { var fruit = NewFruit(0); float z = fruit.transform.position.z; Host.Frames(1); return z - fruit.transform.position.z; }
        Cut(NewFruit(21), false);
        Assert.Equal(0.2f, Step(), 3);
        Host.Frames(500);
        Assert.Equal(0.4f, Step(), 3);
        Cut(NewFruit(20), false);
        Host.Frames(1);
        Assert.True(On("Player/left/jianhuo"));
        // Type 20 also sets the right blade's box to the second size and gives the left blade's
        // guang child the huo material until its timer ends.
        Assert.Equal(Config.BoxSizes[1], Host.Find("Player/Right").GetComponent<BoxCollider>().size);
        Assert.Equal("huo", Host.Find("Player/left/guang").GetComponent<Renderer>().sharedMaterial.name.Split(' ')[0]);
        Assert.Equal(0.6f, Step(), 3);
        Host.Frames(500);
        Assert.False(On("Player/left/jianhuo"));
        Assert.Equal(Config.BoxSizes[0], Host.Find("Player/Right").GetComponent<BoxCollider>().size);
        Assert.Equal(0.4f, Step(), 3);
        Cut(NewFruit(11), false);
        var manager = Host.Find("AllMap/FruitManager").transform;
        // Takes the highest id among all fruits, active or not; its rise over a span is taken as
        // the number thrown.
        int Thrown() { return manager.GetComponentsInChildren<Fruit>(true).Max(f => f.id); }
        int before = Thrown();
        Host.Frames(100);
        Assert.InRange(Thrown() - before, 4, 12);                      // four waves in 2 s
        Host.Frames(450);
        before = Thrown();
        Host.Frames(100);
        // Once the 10 s are over, 2 s again hold one wave of one to three fruits.
        Assert.InRange(Thrown() - before, 1, 3);
    }

    [Fact]
    public void TrailKeepsTheNewestTenPoints()
    {
        var line = Host.Find("Trail").GetComponent<LineRenderer>();
        Pose(Body());
        // The trail's x is -20 times the wrist's rx, so -0.01 gives 0.2 and -0.02 gives 0.4; ry
        // 0.6 gives y 6.
        for (int i = 0; i < 3; i++) Pose(Body(rx: -0.01f * i, ry: 0.6f));   // the first frame starts the stroke
        Near(new Vector3(0.2f, 6, 0), line.GetPosition(0));
        Near(new Vector3(0.4f, 6, 0), line.GetPosition(1));
        Near(new Vector3(0.4f, 6, 0), line.GetPosition(9));              // the newest point fills the rest
        for (int i = 3; i < 13; i++) Pose(Body(rx: -0.01f * i, ry: 0.6f));
        // After 13 poses the oldest points are dropped: index 0 holds point 3 (3 × 0.2 = 0.6) and
        // index 9 holds point 12 (2.4).
        Near(new Vector3(0.6f, 6, 0), line.GetPosition(0));              // points 3..12 remain
        Near(new Vector3(2.4f, 6, 0), line.GetPosition(9));
        Pose(Body(rx: -0.13f, ry: 0.55f));                               // still above joint 16: the stroke holds
        // y is 20 times ry minus 6, so ry 0.55 gives y 5.
        Near(new Vector3(2.6f, 5, 0), line.GetPosition(9));
        Pose(Body(rx: -0.13f, ry: 0.45f));                               // below joint 16: it ends
        Near(Vector3.zero, line.GetPosition(9));
        Pose(Body(rx: 0.1f, ry: 0.6f));                                  // a new stroke starts from its first point
        Near(Vector3.zero, line.GetPosition(9));
        Pose(Body(rx: 0.11f, ry: 0.6f));
        // rx 0.11 gives x -2.2; the pose at 0.1 only started the stroke, which is why index 9 was
        // still zero.
        Near(new Vector3(-2.2f, 6, 0), line.GetPosition(0));
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors are compared within a distance of 0.001 to allow for float rounding.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
    }
}
