/*
 * Tests for the "samples" scene: a shot ball, the force-shield hit fade, the mouse highlight,
 * audio slots and background music, objects that survive a scene load, the spline points file, the
 * log file and its rotation, the game-name lists, the on-screen keyboard call and spawn lists.
 * DeletePoints runs before the scene opens, so no earlier points folder exists when the scene
 * starts. The constructor then deletes the Logs folder under persistentDataPath. Run gathers
 * everything the host commands print, and WaitFor polls for file contents that a frame advance
 * does not settle.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using SpaceGraphicsToolkit;
using UnityEngine;
using Xunit;

public class SamplesTests : SceneTest
{
    /// <summary>
    /// This is 5 MiB, or 5,242,880 bytes. The rotation theory writes a file 1,000 bytes under this
    /// size and one exactly at it.
    /// </summary>
    const int MaxLog = 5 * 1024 * 1024;
    readonly string logs;

    public SamplesTests() : base("samples", DeletePoints)
    {
        logs = Path.Combine(Application.persistentDataPath, "Logs");
        if (Directory.Exists(logs)) Directory.Delete(logs, true);
    }

    static void DeletePoints()
    {
        string points = Path.GetDirectoryName(SamplesScene.PointsFile);
        if (Directory.Exists(points)) Directory.Delete(points, true);
    }

    /// <summary>
    /// Unlike SceneTest.Run, which requires empty output, this returns all printed output, joined
    /// in order across the lines.
    /// </summary>
    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) Host.Execute(line, output);
        return output.ToString();
    }

    /// <summary>
    /// This reads a float property of the renderer's material instance.
    /// </summary>
    static float Mat(string path, string property)
    {
        return Host.Find(path).GetComponent<Renderer>().material.GetFloat(property);
    }

    static void WaitFor(Func<bool> done)
    {
        // The loop polls up to 500 times with 10 ms sleeps, about five seconds, and then asserts
        // the condition once more, so a timeout fails the test.
        for (int i = 0; i < 500 && !done(); i++) Thread.Sleep(10);
        Assert.True(done());
    }

    [Fact]
    public void Fire1ShootsABallAtTheAimThatDiesAfterItsLifetime()
    {
        // With the mouse at screen point (1440, 540), Fire1 must spawn Ball(Clone) facing the
        // normalized world direction of that point 10 units deep, at speed 20. It is alive after
        // 240 frames and destroyed by frame 255; a destroyed Unity object tests false.
        Run("set Input.mousePosition 1440,540", "key Fire1");
        var ball = Host.Find("Ball(Clone)");
        Vector3 aim = Camera.main.ScreenToWorldPoint(new Vector3(1440, 540, 10)).normalized;
        Assert.True(Vector3.Distance(aim, ball.transform.forward) < 1e-4f);
        Assert.True(Vector3.Distance(aim * 20, ball.GetComponent<Rigidbody>().velocity) < 1e-3f);
        Host.Frames(240);
        Assert.True(ball);
        Host.Frames(15);
        Assert.False(ball);
    }

    [Fact]
    public void ShieldHitSetsPositionAndFadesToZero()
    {
        // A hit sets _HitPosition to (3,0,0,0) and _HitTime to 500. Ten frames later it is 300, so
        // it falls 20 per frame and reaches 0 by frame 25. At frame 30 it is still exactly 0,
        // never below.
        Run("send ForceShield OnCollisionEnter HighlightCube");
        var mat = Host.Find("ForceShield").GetComponent<Renderer>().material;
        Assert.Equal(new Vector4(3, 0, 0, 0), mat.GetVector("_HitPosition"));
        Assert.Equal(500, mat.GetFloat("_HitTime"));
        Host.Frames(10);
        Assert.Equal(300, mat.GetFloat("_HitTime"), 2);
        Host.Frames(20);
        Assert.Equal(0, mat.GetFloat("_HitTime"));
    }

    [Fact]
    public void HighlightFollowsTheMouse()
    {
        Run("send HighlightCube OnMouseEnter");
        Assert.Equal(1, Mat("HighlightCube", "_Highlighted"));
        Run("send HighlightCube OnMouseExit");
        Assert.Equal(0, Mat("HighlightCube", "_Highlighted"));
    }

    [Fact]
    public void BgmStartsOnceTheGameSoundIsSilent()
    {
        // BGM stays inactive through the first five frames. Once the playing AudioSources are
        // stopped, it plays one frame later.
        Host.Frames(5);
        Assert.False(Host.Find("AudioPlay/BGM").activeSelf);
        Run("call AudioSource.Stop", "frames 1");
        Assert.True(Host.Find("AudioPlay/BGM").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AudioPlayControllerPlaysEachSlot()
    {
        var source = Host.Find("Speaker").GetComponent<AudioSource>();
        for (int i = 1; i <= 4; i++)
        {
            // Slot i must load the clip named "Clip" + i on Speaker and start it, for i from 1 to
            // 4.
            Run("call AudioPlayController._playAudioClip" + i);
            Assert.Equal("Clip" + i, source.clip.name);
            Assert.True(source.isPlaying);
        }
    }

    [Fact]
    public void LogoSurvivesASceneLoadAndImageTurns()
    {
        var logo = Host.Find("Logo");
        Host.Frames(10);
        // After ten frames LoadImage has turned to 55 degrees around z.
        Assert.Equal(55, Host.Find("LoadImage").transform.localEulerAngles.z, 3);
        // The old Logo must still exist after the scene reloads, and the new scene adds another,
        // which gives two Logo roots but exactly one Speaker.
        Run("call SceneManager.LoadScene Samples");
        Assert.True(logo);
        Assert.Equal(2, EngineHost.Roots.Count(r => r.name == "Logo"));
        Assert.Single(EngineHost.Roots, r => r.name == "Speaker");
    }

    [Fact]
    public void PointsAreWrittenOnceWhenOurStops()
    {
        Host.Frames(100);
        // After 100 frames Our follows the spline at speed 2; setting the speed to 0 lets it stop.
        Assert.Equal(2, Host.Find("Our").GetComponent<Dreamteck.Splines.SplineFollower>().followSpeed);
        Run("set SplineFollower.followSpeed 0", "frames 60");
        string[] lines = File.ReadAllLines(SamplesScene.PointsFile);
        // The file has three lines keyed lStr, rStr and oStr. Substring(5) drops "oStr:", and each
        // point is "x,y,z" with two decimals.
        Assert.Equal(new[] { "lStr", "rStr", "oStr" }, lines.Select(l => l.Split(':')[0]));
        string[] our = lines[2].Substring(5).Split('|');
        Assert.All(our, p => Assert.Matches(@"^-?\d+\.\d\d,-?\d+\.\d\d,-?\d+\.\d\d$", p));
        Vector3 stop = Host.Find("Our").transform.position;
        // The last point of Our is its stop position, x 0.00 and y 1.00, and appears only once.
        // The lStr and oStr lines hold the same number of points.
        Assert.Equal("0.00,1.00," + stop.z.ToString("0.00"), our.Last());
        Assert.Single(our, p => p == our.Last());
        Assert.Equal(our.Length, lines[0].Split('|').Length);
        // After the file is deleted, 100 more frames must not recreate it, so the points are
        // written only once.
        File.Delete(SamplesScene.PointsFile);
        Host.Frames(100);
        Assert.False(File.Exists(SamplesScene.PointsFile));
    }

    [Fact]
    public void PointsOfAnOurStandingAtTheOriginAreWrittenOnTheSecondTick()
    {
        Run("set SplineFollower.followSpeed 0", "frames 1");
        // With Our stopped at the origin, no file exists after 30 frames. After 60 frames the file
        // holds a single point per line: (-1,0,0), (1,0,0) and (0,0,0).
        Host.Find("Our").transform.position = Vector3.zero;
        Host.Frames(30);
        Assert.False(File.Exists(SamplesScene.PointsFile));
        Host.Frames(30);
        Assert.Equal(new[] { "lStr:-1.00,0.00,0.00", "rStr:1.00,0.00,0.00", "oStr:0.00,0.00,0.00" }, File.ReadAllLines(SamplesScene.PointsFile));
    }

    /// <summary>A write that fails is logged as an error and tried again on the next tick.</summary>
    [Fact]
    public void AFailedPointsWriteIsShownAndTriedAgain()
    {
        // The blocking file is removed in finally even if the assertion fails; the next 30 frames
        // must then produce the file.
        string folder = Path.GetDirectoryName(SamplesScene.PointsFile);
        File.WriteAllText(folder, "");                                 // a file where the folder goes
        try
        {
            Run("set SplineFollower.followSpeed 0", "frames 60");
            Assert.Contains(log, l => l.StartsWith("An error occurred"));
        }
        finally { File.Delete(folder); }
        Host.Frames(30);
        Assert.True(File.Exists(SamplesScene.PointsFile));
    }

    [Fact]
    public void LoggerWritesEachMessageWithItsLevel()
    {
        // The logger is opened first. The game list call logs a name, and the warning and error go
        // through Debug. Each entry has the form "[Level][fourteen digits]message". The Log entry
        // ends in "\r\n", while the Warning and Error entries end in "\n".
        Run("call LoggerTool.Open");
        Run("call HotWaterSceneData.GetGameNameAndProcess " + SamplesScene.Input("samples-game-list.json"));
        Debug.LogWarning("careful");
        Debug.LogError("broken");
        string file = Path.Combine(logs, "ZED_log.log");
        WaitFor(() => File.ReadAllText(file).Contains("broken"));
        Run("call LoggerTool.Close");
        string text = File.ReadAllText(file);
        Assert.Matches(@"\[Log\]\[\d{14}\]飞龙\r\n", text);
        Assert.Matches(@"\n\[Warning\]\[\d{14}\]careful\n", text);
        Assert.Matches(@"\n\[Error\]\[\d{14}\]broken\n", text);
    }

    [Theory]
    [InlineData(MaxLog - 1000, false)]
    [InlineData(MaxLog, true)]
    public void LoggerMovesAFullFileToBak(int size, bool rotates)
    {
        // The log is pre-filled with size characters before the logger opens. At MaxLog it must be
        // moved to ZED_log_<fourteen digits>.log.bak and a smaller file begun. At MaxLog - 1000 no
        // .bak appears and the file only grows.
        Directory.CreateDirectory(logs);
        string file = Path.Combine(logs, "ZED_log.log");
        File.WriteAllText(file, new string('x', size));
        Run("call LoggerTool.Open");
        Debug.Log("first");
        // This waits for either outcome: a rotation, or the first message written into the old
        // file.
        WaitFor(() => Directory.GetFiles(logs, "*.bak").Length > 0 || File.ReadAllText(file).Contains("first"));
        // A message may meet the writer between two files: it is logged again until it lands.
        WaitFor(() => { Debug.Log("second"); return File.Exists(file) && File.ReadAllText(file).Contains("second"); });
        Run("call LoggerTool.Close");
        string[] bak = Directory.GetFiles(logs, "*.bak");
        Assert.Equal(rotates ? 1 : 0, bak.Length);
        Assert.Equal(rotates, new FileInfo(file).Length < size);
        if (rotates) Assert.Matches(@"ZED_log_\d{14}\.log\.bak$", bak[0]);
    }

    [Fact]
    public void GameNamesAreFiledBy2000AndCutAtTheParenthesis()
    {
        var data = Host.Find("KinectController").GetComponent<HotWaterSceneData>();
        // Before loading, the scene holds two 3D and two 2D names. Loading samples-game-list.json
        // replaces the second 3D entry and leaves the 2D pair unchanged.
        Assert.Equal(new[] { "WaterSlide=水上滑梯", "WaterSlide3D=立体水上滑梯" }, data.GameSceneName3D.Select(p => p.Key + "=" + p.Value));
        Assert.Equal(new[] { "FruitSlice=切水果", "PlayBowing=保龄球" }, data.GameSceneName2D.Select(p => p.Key + "=" + p.Value));
        Run("call HotWaterSceneData.GetGameNameAndProcess " + SamplesScene.Input("samples-game-list.json"));
        Assert.Equal(new[] { "WaterSlide=水上滑梯", "cyvino=飞龙" }, data.GameSceneName3D.Select(p => p.Key + "=" + p.Value));
        Assert.Equal(new[] { "FruitSlice=切水果", "PlayBowing=保龄球" }, data.GameSceneName2D.Select(p => p.Key + "=" + p.Value));
    }

    [Fact]
    public void KeyBoardPlaysTheSoundThenFailsToStartOsk()
    {
        // OpenKeyBoard must start the AudioMag sound and print output that mentions osk.exe.
        string output = Run("call KeyBoardSet.OpenKeyBoard");
        Assert.Contains("osk.exe", output);
        Assert.True(Host.Find("AudioMag").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SpawnListIsCreatedUnderTheParentWithThePose()
    {
        // The full call gives layer 3, parent SpawnRoot, position 1,2,3, Euler rotation 0,90,0 and
        // scale 2,2,2, and prints the new object's name and type. The call with only a layer and a
        // parent leaves an identity local pose. Quaternion == compares within Unity's tolerance.
        Assert.Equal("Spawn List (SpaceGraphicsToolkit.SgtSpawnList)\n", Run("call SgtSpawnList.Create 3 SpawnRoot 1,2,3 0,90,0 2,2,2").Replace("\r", ""));
        Run("call SgtSpawnList.Create 0 SpawnRoot");
        var lists = Host.Find("SpawnRoot").GetComponentsInChildren<SgtSpawnList>();
        var posed = lists[0].transform;
        Assert.Equal(new object[] { "Spawn List", 3, new Vector3(1, 2, 3), new Vector3(2, 2, 2) }, new object[] { posed.name, posed.gameObject.layer, posed.localPosition, posed.localScale });
        Assert.True(posed.localRotation == Quaternion.Euler(0, 90, 0));
        var plain = lists[1].transform;
        Assert.True(plain.localPosition == Vector3.zero && plain.localRotation == Quaternion.identity && plain.localScale == Vector3.one);
    }
}
