/*
 * Plays the bowling scene, which the base constructor opens before each test, by queuing body
 * frames on the ZEDManager and stepping the host frame by frame. Each test first picks an eye on
 * the EyeChoose panel or sets pins by host commands. It then checks the game state, materials,
 * texts and transforms. At the 50 frames a second implied by the dragon patrol test's timings,
 * 1000 frames is 20 s. Because ZEDManager holds its last frame, a pose stays in view until the
 * next one is pushed.
 */
using System.IO;
using Example;
using PlayBowing;
using UnityEngine;
using Xunit;

public class BowlingTests : SceneTest
{
    static readonly string BodyFile = Input("bowling-body.txt");

    public BowlingTests() : base("bowling") { }

    static string Material(string path) { return Host.Find(path).GetComponent<MeshRenderer>().sharedMaterial.name; }
    static GameManager Game { get { return UnitySingleton<GameManager>.Instance; } }

    /// <summary>A standing body whose left wrist is at (x, y) (shoulder 1.45, head 1.7).</summary>
    static Vector3[] Body(float x, float y)
    {
        // Eighteen joints in ZED order; only the head (3), shoulders (5, 12) and wrists (7, 14)
        // are set, and the rest are filler. Joint 7 rises above the shoulders at 1.45 in the
        // raised poses (y 1.6), while joint 14 stays low at 0.9.
        var joints = new Vector3[18];
        for (int i = 0; i < joints.Length; i++) joints[i] = new Vector3(0f, 1f, 2f);
        joints[3] = new Vector3(0f, 1.7f, 2f);
        joints[5] = new Vector3(0.2f, 1.45f, 2f);
        joints[12] = new Vector3(-0.2f, 1.45f, 2f);
        joints[7] = new Vector3(x, y, 2f);
        joints[14] = new Vector3(-0.25f, 0.9f, 2f);
        return joints;
    }

    static void Push(float x, float y, int frames = 1)
    {
        // PushFrame appends frames and ZEDManager.Update takes one per frame, so pushing n frames
        // and running n frames plays exactly those poses, with none left queued.
        var zed = UnityEngine.Object.FindObjectOfType<ZEDManager>();
        for (int i = 0; i < frames; i++) zed.PushFrame(Body(x, y));
        Host.Frames(frames);
    }

    static void ChooseEye(int toggle)
    {
        // Eye choice goes through the UI the way a user would: switch the toggle on, then confirm
        // with the button.
        Run("toggle Canvas/EyeChoose/toggles/Toggle_" + toggle + " on");
        Run("click Canvas/EyeChoose/EyeChooseBtn");
    }

    /// <summary>No eye chosen (no countdown): the left wrist rises, the ball slides to the left and the tween ends.</summary>
    static void ToReady()
    {
        // The first frame has the wrist below the shoulder, so the next 35 raised frames count as
        // one new raise rather than an arm already held up.
        Push(0.25f, 0.9f);
        Push(0.25f, 1.6f, 35);
        Assert.Equal(GameManager.GameStatus.Ready, Game.CurGameStatus);
    }

    [Fact]
    public void RoundFromTheRecording()
    {
        Assert.True(Host.Find("Canvas/EyeChoose").activeSelf);
        ChooseEye(1);
        Assert.Equal("Blue", Material("Ball"));
        Assert.Equal("Red", Material("BottlesControler/Pin1"));
        // The first playback lets the start-up phase pass (160 frames) so the hint is gone before
        // the real roll.
        Run("body " + BodyFile);
        Run("frames 160");
        Assert.False(Host.Find("Canvas/HintMsg").activeSelf);

        // LoadRecording resets the replay index, so loading the same file again replays the
        // gesture from its first line.
        Run("body " + BodyFile);
        Run("frames 36");
        Assert.True(Host.Find("Canvas/HandStateControler/LeftHand/state1").activeSelf);
        Assert.Equal("GuideLit", Material("GuideControler/Guide3"));
        Run("frames 6");
        // The ball has slid to its start spot on the lane; the position is compared through
        // ToString rather than by value.
        Assert.Equal(new Vector3(-0.27f, 0f, -48.95f).ToString(), Host.Find("Ball").transform.position.ToString());
        Assert.Equal(3.5f, Host.Find("DangBan").transform.position.y);    // the board rose on Ready
        Assert.Equal("GuideLit", Material("GuideControler/Guide0"));
        Run("frames 1");
        Assert.Equal(GameManager.GameStatus.Play, Game.CurGameStatus);
        Assert.Equal("9", Text("Canvas/TopListShow/BallGo/BallText"));
        Assert.False(Host.Find("Canvas/HandStateControler").activeSelf);
        Assert.True(Host.Find("Ball/BlueTrail").activeSelf);
        Assert.False(Host.Find("Ball/RedTrail").activeSelf);

        Run("frames 30");
        Assert.True(Host.Find("Ball").transform.position.z > 50f);
        var sound = Host.Find("AudioManager").GetComponent<AudioSource>();
        Assert.False(sound.isPlaying);
        // Only the first pin contact of the roll sounds; the later contact with Pin5 stays silent.
        Run("send Ball OnCollisionEnter BottlesControler/Pin1");
        Assert.True(sound.isPlaying);
        // Pin1 is pushed past the z = 50.1 limit and pins 2 to 4 are tipped 90°, so four pins
        // count as fallen.
        Run("move BottlesControler/Pin1 0,0,52");
        for (int pin = 2; pin <= 4; pin++) Run("turn BottlesControler/Pin" + pin + " 0,0,90");
        Run("frames 60");
        Run("send Ball OnCollisionEnter BottlesControler/Pin5");
        Assert.False(sound.isPlaying);

        Run("frames 200");
        Assert.Equal(GameManager.GameStatus.Normal, Game.CurGameStatus);
        // Four fallen pins score 7, the same value as the PinScore case (4, 7). After the result,
        // pins, camera and board are back in place.
        Assert.Equal("7", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Assert.Equal(7, DrillSettingData.INSTANCE.Score);
        Assert.Equal(new Vector3(0f, 0f, 47.5f), Host.Find("BottlesControler/Pin1").transform.position);
        Assert.Equal(Vector3.zero, Host.Find("BottlesControler/Pin2").transform.eulerAngles);
        Assert.Equal(new Vector3(0.3f, 5f, -61.21f), Host.Find("Main Camera").transform.position);
        Assert.Equal(0f, Host.Find("DangBan").transform.position.y);
        Assert.True(Host.Find("Canvas/HandStateControler/LeftHand/state2").activeInHierarchy);
    }

    [Fact]
    public void GameOverAndSwipeRestart()
    {
        ChooseEye(2);
        Run("body " + BodyFile);
        Run("frames 160");
        // Ten rolls, each tipping only Pin1, use up all ten balls, and each adds one point, so the
        // end score is 10.
        for (int roll = 0; roll < 10; roll++)
        {
            Run("body " + BodyFile);
            Run("frames 75");
            Run("turn BottlesControler/Pin1 0,0,90");
            Run("frames 260");
        }
        Assert.True(Host.Find("Canvas/GameOver").activeSelf);
        Assert.Equal("10", Text("Canvas/GameOver/EndScoreText"));
        Assert.Equal("0", Text("Canvas/TopListShow/BallGo/BallText"));

        // Replaying the recording on the game-over screen starts a new game: score and time are 0
        // and the ball count is back at 10.
        Run("body " + BodyFile);
        Run("frames 10");
        Assert.False(Host.Find("Canvas/GameOver").activeSelf);
        Assert.Equal("0", Text("Canvas/TopListShow/ScoreGo/ScoreText"));
        Assert.Equal("0", Text("Canvas/TopListShow/TimeGo/TimeText"));
        Assert.Equal("10", Text("Canvas/TopListShow/BallGo/BallText"));
    }

    [Fact]
    public void StatesGoNormalReadyPlayResult()
    {
        ChooseEye(1);
        Host.Frames(200);
        Assert.True(Host.Find("Canvas/HintMsg").activeSelf);   // nothing runs without a user
        Push(0.25f, 0.9f);
        Push(0.25f, 1.6f, 60);                           // raised and lowered during the countdown: not read
        Push(0.25f, 0.9f, 100);
        Assert.Equal(GameManager.GameStatus.Normal, Game.CurGameStatus);
        Assert.False(Host.Find("Canvas/HintMsg").activeSelf);
        Push(0.25f, 1.6f, 60);                           // held up: one raise, Ready only
        Assert.Equal(GameManager.GameStatus.Ready, Game.CurGameStatus);
        // Dropping to 1.4, just under the 1.45 shoulder, and rising again makes a second raise;
        // that raise turns Ready into Play.
        Push(0.25f, 1.4f);
        Push(0.25f, 1.6f);
        Assert.Equal(GameManager.GameStatus.Play, Game.CurGameStatus);
        Push(0.25f, 1.4f);
        Push(0.25f, 1.6f, 40);                           // a raise in Play does nothing
        Assert.Equal(GameManager.GameStatus.Play, Game.CurGameStatus);
        // One throw uses one of the ten balls.
        Assert.Equal(9, Game.GetBallCount());
        Push(0.25f, 0.9f, 190);
        Assert.Equal(GameManager.GameStatus.Result, Game.CurGameStatus);
        Push(0.25f, 1.6f, 10);                           // nor in Result, while the camera moves
        Assert.Equal(GameManager.GameStatus.Result, Game.CurGameStatus);
        Push(0.25f, 0.9f, 50);
        Assert.Equal(GameManager.GameStatus.Normal, Game.CurGameStatus);
    }

    [Theory]
    [InlineData(1, "Blue", "Blue")]
    [InlineData(2, "Red", "Red")]
    [InlineData(3, "Red", "Blue")]
    public void EyeChoiceSetsTheColours(int toggle, string ball, string after20s)
    {
        ChooseEye(toggle);
        // 160 frames with the body in view cover the start phase; the 1000 frames after that are
        // the 20 s in the parameter name. Toggle 3 changes the ball from red to blue in that time.
        Push(0.25f, 0.9f, 160);
        Assert.Equal(ball, Material("Ball"));
        Push(0.25f, 0.9f, 1000);
        Assert.Equal(after20s, Material("Ball"));
        // Pin10 always has a different colour from the ball.
        Assert.NotEqual(after20s, Material("BottlesControler/Pin10"));
    }

    [Theory]
    [InlineData(3, 3, 10)]
    [InlineData(4, 7, 10)]
    [InlineData(10, 31, 11)]
    public void PinScore(int fallen, int score, int balls)
    {
        // ResultAction is called directly, without a roll, so only the tipped pins decide the
        // result. Three pins score 3 and four score 7. All ten score 31 and put the ball count up
        // from 10 to 11.
        for (int pin = 1; pin <= fallen; pin++) Run("turn BottlesControler/Pin" + pin + " 0,0,90");
        Game.ResultAction();
        Assert.Equal(score, Game.GetScore());
        Assert.Equal(balls, Game.GetBallCount());
    }

    [Theory]
    [InlineData(50.2f, 0f, 0f, 1)]
    [InlineData(50.1f, 0f, 0f, 0)]
    [InlineData(49f, 11f, 0f, 1)]
    [InlineData(49f, 10f, 0f, 0)]
    [InlineData(49f, 0f, -11f, 1)]
    [InlineData(49f, 0f, -5f, 0)]
    public void FallenPin(float z, float tiltX, float tiltZ, int score)
    {
        // The limits sit between each pair of cases. A pin counts as fallen at z 50.2 but not at
        // 50.1, at x-tilt 11° but not 10°, and at z-tilt -11° but not -5°.
        var pin = Host.Find("BottlesControler/Pin10").transform;
        pin.position = new Vector3(pin.position.x, 0f, z);
        pin.eulerAngles = new Vector3(tiltX, 0f, tiltZ);
        Game.ResultAction();
        Assert.Equal(score, Game.GetScore());
    }

    [Theory]
    [InlineData(-0.1f, 0.1f, -1.47f, 2f)]
    [InlineData(-1f, 0f, 4f, 1.2f)]
    [InlineData(1f, 0f, -4f, 1.2f)]
    [InlineData(0f, -1f, -2.27f, 0f)]
    public void SteeringIsMirroredScaledAndClamped(float dx, float dy, float x, float y)
    {
        // From Ready with the wrist at (0.25, 1.6), a single frame with the wrist moved by (dx,
        // dy) steers the ball. A 0.1 rise lifts it from 1.2 to 2, and a 1 drop pins y at 0. Moving
        // the wrist ±1 pins x at ∓4, which is the mirrored side. In every case the ball keeps z
        // -48.95.
        ToReady();
        Push(0.25f + dx, 1.6f + dy);
        var ball = Host.Find("Ball").transform.position;
        Assert.Equal(x, ball.x, 3);
        Assert.Equal(y, ball.y, 3);
        Assert.Equal(-48.95f, ball.z, 3);
    }

    [Theory]
    [InlineData(0.6f, 0)]
    [InlineData(1f, 1)]
    [InlineData(-1f, 2)]
    [InlineData(-1.95f, 3)]
    [InlineData(1.95f, 4)]
    [InlineData(-3.25f, 5)]
    [InlineData(3.25f, 6)]
    public void GuideUnderTheBallLights(float ballX, int guide)
    {
        ToReady();
        var ball = Host.Find("Ball").transform;
        // The ball is moved by hand, and one more frame lets the guide controller re-read its x.
        // Bands run from the middle outwards: 0.6 → 0, ±1 → 1/2, ±1.95 → 4/3, ±3.25 → 6/5. Only
        // the chosen guide is lit.
        ball.position = new Vector3(ballX, 1.2f, ball.position.z);
        Push(0.25f, 1.6f);
        Assert.Equal(guide, UnitySingleton<GuideControler>.Instance.CurGuideIdx);
        for (int i = 0; i < 7; i++)
            Assert.Equal(i == guide ? "GuideLit" : "GuideNormal", Material("GuideControler/Guide" + i));
    }
}
