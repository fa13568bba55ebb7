/*
 * Plays the dragon scene: walking a track on the map, picking up props, meeting dragons and
 * fighting them with swipe gestures. Tests open the scene themselves because the base constructor
 * gets null. Dispose deletes the User.txt that the floor test writes. Helpers read MapController's
 * private track strings and waypoint index by reflection. They seed Random so that a prop roll has
 * a chosen value, and they trigger pickups, fights and hits by sending collision messages through
 * host commands. Standing poses are pushed one per frame so that the user stays in view.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using cyvino;
using Dreamteck.Splines;
using Example;
using UnityEngine;
using Xunit;

public class DragonTests : SceneTest
{
    const string MapPlayer = "mapScene/zijidiziyuan/Player/mapPlayer";
    const string Shots = "fightScene/fightPlayer/fightPlayerEffect/";
    /// <summary>
    /// Under the working directory, not the input folder; the floor test writes this file before
    /// opening the scene.
    /// </summary>
    static readonly string UserFile = Path.Combine(Directory.GetCurrentDirectory(), "Game", "User.txt");

    public DragonTests() : base(null) { }

    /// <summary>
    /// The base cleanup runs first, and then the settings file is removed so that later tests start
    /// without it.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        if (File.Exists(UserFile)) File.Delete(UserFile);
    }

    static ZEDManager Zed { get { return UnityEngine.Object.FindObjectOfType<ZEDManager>(); } }
    static Transform Player { get { return Host.Find("mapScene/zijidiziyuan/Player").transform; } }
    static string Bar(string path) { return Host.Find(path + "/xuetiao/text").GetComponent<TextMesh>().text; }
    static bool Shown(string path) { return Host.Find(path).activeSelf; }
    static string Dragon(int k) { return "fightScene/enemy/dragons/Dragon_" + k + "(Clone)"; }

    /// <summary>A standing body at x (head 1.55, shoulders 1.45); swipe: the right wrist above the head.</summary>
    static Vector3[] Body(float x, bool swipe = false)
    {
        // Every joint sits at x, so moving x moves the whole body sideways. The swipe pose raises
        // joint 14 to 1.85, above the 1.55 head; otherwise both wrists hang at 0.95.
        var joints = Enumerable.Repeat(new Vector3(x, 1.1f, 2f), 18).ToArray();
        joints[3] = new Vector3(x, 1.55f, 2f);
        joints[5] = joints[12] = new Vector3(x, 1.45f, 2f);
        joints[7] = new Vector3(x, 0.95f, 2f);
        joints[14] = new Vector3(x, swipe ? 1.85f : 0.95f, 2f);
        return joints;
    }

    static void Push(Vector3[] body, int frames)
    {
        for (int i = 0; i < frames; i++) Zed.PushFrame(body);
        Host.Frames(frames);
    }

    /// <summary>The scene with a user in front of the camera.</summary>
    static void Open()
    {
        Host.Open("dragon");
        // Two frames with a body in view bring up the user before any test steps.
        Push(Body(0f), 2);
    }

    static void Swipe()
    {
        // A swipe is 26 standing frames, then 3 frames with the wrist above the head, then one
        // standing frame: 30 frames in all.
        Push(Body(0f), 26);
        Push(Body(0f, true), 3);
        Push(Body(0f), 1);
    }

    /// <summary>The fight player's sound, stopped, with only the clip of that slot lasting.</summary>
    static AudioSource Only(AudioType slot)
    {
        var clips = GameController.Instance.audios;
        // Every clip gets length 0 except the one for the given slot, which gets 1. The player's
        // source is stopped, so a later isPlaying check points at that slot's clip.
        for (int i = 0; i < clips.Count; i++) clips[i].length = i == (int)slot ? 1f : 0f;
        var sound = Host.Find("fightScene/fightPlayer").GetComponent<AudioSource>();
        sound.Stop();
        return sound;
    }

    /// <summary>
    /// A pickup or a fight starts when the map player's trigger touches the object.
    /// </summary>
    static void Pick(string prop) { Run("send mapScene/CreatProps/" + prop + " OnTriggerEnter " + MapPlayer); }

    static void Fight(int k)
    {
        Run("send mapScene/CreatDragon/konglong" + k + " OnTriggerEnter " + MapPlayer);
        Host.Frames(1);
    }

    static void Hit(int k, string shot) { Run("send " + Dragon(k) + " OnParticleCollision " + Shots + shot); }

    static void Kill(int k)
    {
        while (EnemyData.Instance.CurHp > 0) Hit(k, "madaxia_zise_sheji");
        Host.Frames(101);
    }

    static List<Vector3> Points(string name)
    {
        var text = (string)typeof(MapController).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // The field holds "x,y,z|x,y,z|..." with '.' decimals, so it is parsed with
        // InvariantCulture whatever the test's culture.
        return text.Split('|').Select(p => p.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()).Select(v => new Vector3(v[0], v[1], v[2])).ToList();
    }

    /// <summary>Puts the player (path off) at `at`, with the next Random.Range(0, 100) = roll, until waypoint k is passed.</summary>
    static void Pass(int k, Vector3 at, int roll = 95)
    {
        // The loop finds the first seed whose first Range(0, 100) draw equals roll. It then
        // re-seeds with that seed so the game's next draw repeats the value.
        for (int s = 0; ; s++)
        {
            UnityEngine.Random.InitState(s);
            if (UnityEngine.Random.Range(0, 100) == roll) { UnityEngine.Random.InitState(s); break; }
        }
        // With the spline follower off, the player stays where it is put, and waypoints are passed
        // by position alone.
        Player.GetComponent<SplineFollower>().enabled = false;
        Player.position = at;
        Reach(k, 10);
    }

    /// <summary>Runs at most `frames` frames with a user in view until waypoint k is passed (after the last one the index is back at -1).</summary>
    static void Reach(int k, int frames)
    {
        var map = UnityEngine.Object.FindObjectOfType<MapController>();
        var index = typeof(MapController).GetField("curPosIndex", BindingFlags.NonPublic | BindingFlags.Instance);
        // After the last waypoint the index goes back to -1, so for the last k that is the value
        // waited for.
        int expect = k == Points("centerStr").Count - 1 ? -1 : k;
        // One standing frame is pushed at a time, stopping as soon as the index matches. The
        // assert fails if the frame budget runs out first.
        for (int i = 0; i < frames && (int)index.GetValue(map) != expect; i++) Push(Body(0f), 1);
        Assert.Equal(expect, (int)index.GetValue(map));
    }

    [Fact]
    public void MapHidesWithoutUserStepsAndPlacesTheFirstDragon()
    {
        Host.Open("dragon");
        var mapPlayer = Host.Find(MapPlayer);
        // Without a body the map player hides and the player waits at the first waypoint.
        Host.Frames(20);
        Assert.False(mapPlayer.activeSelf);
        Assert.Equal(Points("centerStr")[0], Player.position);
        Zed.LoadRecording(Input("dragon-body.txt"));
        Host.Frames(90);
        Assert.True(mapPlayer.activeSelf);
        Assert.Equal(-0.4f, mapPlayer.transform.localPosition.x, 3);
        Zed.LoadRecording(Input("dragon-away.txt"));
        // Once the away recording has played for 105 frames, the player's x stays put for 20 more
        // frames and the map player stays hidden.
        Host.Frames(105);
        float x = Player.position.x;
        Host.Frames(20);
        Assert.False(mapPlayer.activeSelf);
        Assert.Equal(x, Player.position.x);
        Zed.LoadRecording(Input("dragon-body.txt"));
        Host.Frames(820);
        Assert.True(mapPlayer.activeSelf);
        // 820 frames with the body in view walk far enough to place the first dragon, and its
        // sound is on.
        Assert.Equal(new Vector3(90.06f, 5.57f, 12.80f), Host.Find("mapScene/CreatDragon/konglong1").transform.position);
        Assert.True(Host.Find("mapScene/CreatDragon/konglong1").GetComponent<AudioSource>().enabled);
    }

    /// <summary>Where ',' is the decimal separator the track is read alike: the first waypoint is reached where it lies.</summary>
    [Fact]
    public void TheTrackIsReadAlikeWhereCommaIsTheDecimalSeparator()
    {
        // With ',' as the decimal separator, parsing without the invariant culture would misread
        // the track, and the first waypoint would not be passed where it lies.
        WithCommaDecimals(() =>
        {
            Open();
            Pass(0, Points("centerStr")[0]);
        });
    }

    /// <summary>Without the gesture SDK the fight runs on past the attack cooldown.</summary>
    [Fact]
    public void FightRunsWithoutTheGestureSdk()
    {
        Open();
        Fight(1);
        // The gesture checker's instance is null for 30 frames, and no exception is recorded. The
        // dragon keeps its full 100 HP because no throw can happen.
        ZEDGestureCheck.instance = null;
        Host.Frames(30);
        Assert.Empty(exceptions);
        Assert.Equal("100/100", Bar(Dragon(1)));
    }

    [Fact]
    public void FightThrowsPillAndWinningReturnsToTheMap()
    {
        Open();
        Pick("poisonPill");
        Fight(1);
        Assert.False(Shown("mapScene"));
        Assert.Equal("100/100", Bar(Dragon(1)));
        var sound = Only(AudioType.zise);
        Swipe();
        Assert.True(sound.isPlaying);
        Assert.True(Shown(Shots + "madaxia_zise_sheji"));
        // One poison pill is still listed after the throw.
        Assert.Equal(new[] { cyvino.PlayerData.PillType.PoisonPill }, cyvino.PlayerData.Instance.GetAttackPill());
        Kill(1);
        // Killing dragon 1 scores 5 and returns to the map.
        Assert.Equal("5", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Assert.True(Shown("mapScene"));
        Assert.False(Shown("fightScene"));
    }

    [Fact]
    public void LosingShowsTheScoreAndASwipeAfter3sRestarts()
    {
        Open();
        Fight(1);
        Kill(1);
        Fight(4);
        // Thirteen hits from attack 3 drain the player's 100 HP to 0, and the failed panel shows
        // the 5 points from dragon 1.
        for (int i = 0; i < 13; i++) Run("send fightScene/fightPlayer OnParticleCollision fightScene/enemy/enemyEffect/eff_enemy_attak_3");
        Assert.Equal("0/100", Bar("fightScene/fightPlayer"));
        Assert.True(Shown("Virtual Canvas/Failed"));
        Assert.Equal("5", Text("Virtual Canvas/Failed/ThisScore/Text"));
        var enemy = Host.Find("fightScene/enemy").transform.position;
        // A swipe right after losing is ignored: the enemy does not move and the panel stays. The
        // next swipe comes after 100 more frames, plus the 30 frames of the first swipe, and that
        // one restarts with full HP and a score of 0.
        Swipe();
        Assert.Equal(enemy, Host.Find("fightScene/enemy").transform.position);
        Assert.True(Shown("Virtual Canvas/Failed"));
        Push(Body(0f), 100);
        Swipe();
        Assert.False(Shown("Virtual Canvas/Failed"));
        Assert.True(Shown("mapScene"));
        Assert.Equal("100/100", Bar(MapPlayer));
        Assert.Equal("0", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
    }

    [Fact]
    public void FloorFlickersAtTheSettingAndTilesByTheGrid()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(UserFile));
        // The two '/'-separated fields in the settings file set the flicker and the grid. Index 3
        // of gridUVList gives the texture scale; the offset is 0.5 after 33 frames and 0 again
        // after 50. The time text reads 2 after 105 frames.
        File.WriteAllText(UserFile, "2/3/");
        Host.Open("dragon");
        var floor = Host.Find("Floor").GetComponent<FloorController>();
        var material = floor.GetComponent<MeshRenderer>().material;
        Assert.Equal(floor.gridUVList[3], material.mainTextureScale);
        Push(Body(0f), 33);
        Assert.Equal(new Vector2(0f, 0.5f), material.mainTextureOffset);
        Push(Body(0f), 17);
        Assert.Equal(new Vector2(0f, 0f), material.mainTextureOffset);
        Push(Body(0f), 55);
        Assert.Equal("2", Text("Canvas/TopListShow/TimeGo/TimeText"));
    }

    [Theory]
    [InlineData(9, GameProp.PropType.XuePing)]
    [InlineData(10, GameProp.PropType.DuPing)]
    [InlineData(14, GameProp.PropType.DuPing)]
    [InlineData(15, GameProp.PropType.FirePill)]
    [InlineData(39, GameProp.PropType.FirePill)]
    [InlineData(40, GameProp.PropType.ThunderPill)]
    [InlineData(64, GameProp.PropType.ThunderPill)]
    [InlineData(65, GameProp.PropType.PoisonPill)]
    [InlineData(90, GameProp.PropType.PoisonPill)]
    [InlineData(91, GameProp.PropType.None)]
    public void PropOddsBuckets(int roll, GameProp.PropType kind)
    {
        Open();
        var center = Points("centerStr");
        // Starting 15 units left of waypoint 0, one pass draws the roll. Rolls below 10 give
        // XuePing, 10–14 DuPing, 15–39 FirePill, 40–64 ThunderPill, 65–90 PoisonPill, and 91 or
        // more place nothing. Placed props are those away from the origin.
        Pass(0, center[0] + new Vector3(-15f, 0f, 0f), roll);
        var placed = Host.Find("mapScene/CreatProps").GetComponentsInChildren<GameProp>().Where(p => p.transform.position != Vector3.zero);
        Assert.Equal(kind == GameProp.PropType.None ? new GameProp.PropType[0] : new[] { kind }, placed.Select(p => p.curPropType));
    }

    [Fact]
    public void EveryTenthWaypointPlacesTheNextDragonAndTheTrackWraps()
    {
        Open();
        var center = Points("centerStr");
        var right = Points("rightStr");
        // The loop walks the whole track plus ten more waypoints, so it wraps round. Every tenth
        // pass places the next of the five dragons at the right-hand point of that waypoint. Pass
        // 10 places konglong1 at right[9], pass 50 places konglong5, and pass 60 places konglong1
        // again.
        for (int pass = 1; pass <= center.Count + 10; pass++)
        {
            int k = (pass - 1) % center.Count;
            Reach(k, 1000);                                            // walking the track at 3 a second
            if (pass % 10 == 0)
                Assert.Equal(right[k], Host.Find("mapScene/CreatDragon/konglong" + ((pass / 10 - 1) % 5 + 1)).transform.position);
        }
    }

    [Fact]
    public void PropsLeftBehindGoBackToTheirPoolAtTheOrigin()
    {
        Open();
        var center = Points("centerStr");
        // A roll of 20 is in the FirePill bucket, so both passes place a fire pill: the pooled one
        // and its clone.
        Pass(0, center[0], 20);
        Pass(1, center[1], 20);
        var fire = Host.Find("mapScene/CreatProps/firePill");
        var clone = Host.Find("mapScene/CreatProps/firePill(Clone)");
        Assert.NotEqual(Vector3.zero, fire.transform.position);
        Assert.NotEqual(Vector3.zero, clone.transform.position);
        // The player moves 100 units above waypoint 0, far from both pills. Within 7 frames both
        // go back to the origin.
        Player.position = center[0] + new Vector3(0f, 100f, 0f);
        Push(Body(0f), 7);
        Assert.Equal(new[] { Vector3.zero, Vector3.zero }, new[] { fire.transform.position, clone.transform.position });
        // The next fire pill reuses a pooled one. The pool stays at six children, with no new
        // clone made.
        Pass(2, center[2], 20);
        Assert.NotEqual(Vector3.zero, fire.transform.position);
        Assert.Equal(6, Host.Find("mapScene/CreatProps").transform.childCount);
    }

    [Theory]
    [InlineData(0.5f, 0.1f, -0.1f)]
    [InlineData(-0.8f, 0.1f, -1f)]
    [InlineData(-1f, 0.1f, -1f)]
    [InlineData(0.8f, -0.1f, 1f)]
    [InlineData(0f, 0.02f, 0f)]
    public void SidewaysStepsOf06StayWithinOne(float from, float move, float to)
    {
        Open();
        var mapPlayer = Host.Find(MapPlayer).transform;
        mapPlayer.localPosition = new Vector3(from, 0f, 0f);
        // A body shift of 0.1 or more steps the map player 0.6 the other way, clamped to ±1. From
        // 0.5, +0.1 gives -0.1, and from -0.8, +0.1 gives -1.4, clamped to -1. A shift of 0.02
        // makes no step.
        Push(Body(move), 25);
        Assert.Equal(to, mapPlayer.localPosition.x, 3);
    }

    [Theory]
    [InlineData(1, 100)]
    [InlineData(6, 60)]
    public void PickupsPoisonThreeTimesHealUpToMaxAndGiveTwoPills(int poisons, int healed)
    {
        Open();
        for (int i = 0; i < poisons; i++) Pick("duping");
        // Each poison takes 15 HP within these 75 frames: one leaves 85, six leave 10. A blood
        // bottle heals 50 but not past 100, so 85 becomes 100 and 10 becomes 60.
        Push(Body(0f), 75);
        Assert.Equal(100 - 15 * poisons + "/100", Bar(MapPlayer));
        Pick("xueping");
        Assert.Equal(healed + "/100", Bar(MapPlayer));
        Pick("firePill");
        Pick("thunderPill");
        var F = cyvino.PlayerData.PillType.FirePill;
        var T = cyvino.PlayerData.PillType.ThunderPill;
        // Each pill pickup adds two of its kind, in pickup order.
        Assert.Equal(new[] { F, F, T, T }, cyvino.PlayerData.Instance.GetAttackPill());
    }

    [Fact]
    public void PillsAreThrownFirstInFirstOutThenPlainAttacks()
    {
        Open();
        Pick("firePill");
        Pick("thunderPill");
        Fight(1);
        var sound = Only(AudioType.huo);
        Swipe();
        Assert.True(Shown(Shots + "madaxia_huo_sheji"));
        Assert.True(sound.isPlaying);
        Swipe();
        Assert.True(Shown(Shots + "madaxia_huo_sheji(Clone)"));
        Assert.False(Shown(Shots + "madaxia_lai_sheji"));
        Only(AudioType.lei);
        Swipe();
        Assert.True(Shown(Shots + "madaxia_lai_sheji"));
        Assert.True(sound.isPlaying);
        // Pills are thrown in the order they were picked: fire, fire, thunder, thunder. Plain
        // attacks come only after the list is empty.
        Push(Body(0f), 10);
        Assert.True(Shown(Shots + "madaxia_lai_sheji(Clone)"));
        Swipe();
        Assert.False(Shown(Shots + "madaxia_putong_sheji"));
        Only(AudioType.feixing);                                   // the plain attack's slot (7)
        Swipe();
        Assert.True(Shown(Shots + "madaxia_putong_sheji"));
        Assert.True(sound.isPlaying);
    }

    [Theory]
    [InlineData("madaxia_huo_sheji", "95/100")]
    [InlineData("madaxia_lai_sheji", "95/100")]
    [InlineData("madaxia_zise_sheji", "90/100")]
    public void PlayerShotsTakeTheAttackDoubleForPoison(string shot, string left)
    {
        Open();
        Fight(1);
        // Fire and thunder shots take 5 HP; the poison shot takes 10.
        Hit(1, shot);
        Assert.Equal(left, Bar(Dragon(1)));
    }

    [Theory]
    [InlineData(1, "5", 1, 300, 5, 8)]
    [InlineData(5, "25", 2, 360, 6, 9)]
    public void OnlyDragon5RaisesBothLevels(int k, string score, int lv, int hp4, int attack, int attack4)
    {
        Open();
        Fight(k);
        // Dragon 1 scores 5 and leaves both levels at 1. Dragon 5 scores 25 and raises the player
        // and enemy levels to 2. At level 2, dragon 4 has 360 HP instead of 300, a plain shot
        // takes 6 instead of 5, and its attack takes 9 instead of 8.
        Kill(k);
        Assert.Equal(score, Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Assert.Equal(lv, cyvino.PlayerData.Instance.Lv);
        Assert.Equal(lv, EnemyData.Instance.Lv);
        Fight(4);
        Assert.Equal(hp4 + "/" + hp4, Bar(Dragon(4)));
        Hit(4, "madaxia_putong_sheji");
        Assert.Equal(hp4 - attack + "/" + hp4, Bar(Dragon(4)));
        Run("send fightScene/fightPlayer OnParticleCollision fightScene/enemy/enemyEffect/eff_enemy_attak_3");
        Assert.Equal(100 - attack4 + "/100", Bar("fightScene/fightPlayer"));
    }

    [Fact]
    public void DragonDamageClampsAtZeroAndItDiesOnce()
    {
        Open();
        Fight(1);
        Hit(1, "madaxia_putong_sheji");
        // One plain hit (5) and eleven poison hits (10 each) make 115 damage, so the bar stops at
        // 0/100 and the kill scores 5 only once.
        for (int i = 0; i < 11; i++) Hit(1, "madaxia_zise_sheji");
        Assert.Equal("0/100", Bar(Dragon(1)));
        Assert.Equal("5", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Host.Frames(99);
        Assert.True(Shown("fightScene"));
        Host.Frames(2);
        Assert.False(Shown("fightScene"));
    }

    [Fact]
    public void DragonPatrolsFacesThePlayerAndAttacksOnItsCooldown()
    {
        Open();
        Fight(1);
        var enemy = Host.Find("fightScene/enemy").transform;
        var dragons = Host.Find("fightScene/enemy/dragons").transform;
        var shot = Host.Find("fightScene/enemy/enemyEffect/eff_enemy_attak_1");
        var sound = enemy.GetComponent<AudioSource>();
        var xs = new List<float>();
        var sounds = new List<int>();
        var shots = new List<int>();
        // 710 frames at 50 a second. The enemy patrols about ±3 around x -50, and its dragons face
        // away from the player on every frame.
        for (int f = 1; f <= 710; f++)
        {
            bool playing = sound.isPlaying, on = shot.activeSelf;
            Push(Body(0f), 1);
            if (!playing && sound.isPlaying) sounds.Add(f);
            if (!on && shot.activeSelf) shots.Add(f);
            xs.Add(enemy.localPosition.x);
            var away = dragons.position - Host.Find("fightScene/fightPlayer").transform.position;
            Assert.True(Vector3.Distance(dragons.forward, away.normalized) < 0.01f, f + ": " + dragons.forward);
        }
        Assert.InRange(xs.Min(), -53.05f, -52.9f);
        Assert.InRange(xs.Max(), -47.1f, -46.95f);
        Assert.Equal(new[] { 150, 401, 652 }, sounds);              // every 3 s of patrol; an attack stops it for 2 s
        Assert.Equal(sounds.Select(f => f + 50), shots);            // the shot comes 1 s after the sound
    }

    [Fact]
    public void SwordGivesFlightForItsTimeThenGoesBack()
    {
        Open();
        var map = GameController.Instance.mapPlayerController;
        var sword = Host.Find("mapScene/Sword").transform;
        var start = sword.position;
        GameObject[] shown = { Host.Find(MapPlayer + "/PlayerEffect/madaxia_yujianfeixing_tuowei"), Host.Find(MapPlayer + "/Bip001/shangguanjin_w") };
        Run("send mapScene/Sword OnTriggerEnter " + MapPlayer);
        // The flight lasts 500 frames, 10 s: it is still on after 499 frames and off after 501.
        // During the flight the trail and weapon are shown and the sword sits at y 0; afterwards
        // the sword is back at its start.
        Push(Body(0f), 499);
        Assert.True(map.IsFly);
        Assert.All(shown, g => Assert.True(g.activeSelf));
        Assert.Equal(0f, sword.position.y);
        Push(Body(0f), 2);
        Assert.False(map.IsFly);
        Assert.All(shown, g => Assert.False(g.activeSelf));
        Assert.Equal(start, sword.position);
    }
}
