/*
 * Scene tests for the "water" scene drive the game through text commands run by Host, advance it
 * with Host.Frames, and check the camera skybox, the sky's effects and the AudioManager source.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using WaterGame;
using Xunit;

public class WaterTests : SceneTest
{
    public WaterTests() : base("water") { }

    public override void Dispose()
    {
        // Resets GameData before base disposal, because tests flip GameOver through "set"
        // commands.
        GameData.InitData();
        base.Dispose();
    }

    /// <summary>
    /// Hides the base Run and returns whatever Host.Execute wrote for the command as a string.
    /// </summary>
    new static string Run(string line)
    {
        var output = new StringWriter();
        Host.Execute(line, output);
        return output.ToString();
    }

    // Once a round runs, every 60 s: a random sky, only that sky's effect on, the track takes its pair.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, -1)]
    [InlineData(2, 1)]
    [InlineData(3, 3)]
    [InlineData(4, -1)]
    [InlineData(5, 2)]
    public void SkyChangesEveryMinuteOfARound(int index, int effect)
    {
        var sky = Host.Find("Main Camera").GetComponent<SkyMaterial>();
        Run("open Effects/Effect0");
        Run("open Effects/Effect2");
        Host.Frames(3100);
        // GameOver is never cleared here, so 3100 frames pass without the skybox being set.
        Assert.Null(Host.Find("Main Camera").GetComponent<Skybox>().material);

        // Finds the first seed whose first Range(0, 6) draw equals index, then re-seeds so the sky
        // change picks that index.
        int seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(0, 6) == index; });
        UnityEngine.Random.InitState(seed);
        Run("set WaterGame.GameData.GameOver false");
        Host.Frames(2990);
        // 2990 frames of play are still short of the change, and 15 more frames reach it.
        Assert.Null(Host.Find("Main Camera").GetComponent<Skybox>().material);
        Host.Frames(15);

        Assert.Same(sky.materials[index], Host.Find("Main Camera").GetComponent<Skybox>().material);
        // Exactly the effect numbered effect is active; -1 leaves all four off.
        for (int i = 0; i < 4; i++) Assert.Equal(i == effect, sky.effects[i].activeSelf);
        Assert.Equal(index, sky.mMeshRenderer.materials[0].GetFloat("_Index"));
        Assert.Equal(6, sky.mMeshRenderer.materials[1].GetFloat("_Index"));
    }

    [Fact]
    public void TimerHoldsWhileGameOverAndResumes()
    {
        Run("set WaterGame.GameData.GameOver false");
        Host.Frames(2000);
        Run("set WaterGame.GameData.GameOver true");
        Host.Frames(5000);
        Run("set WaterGame.GameData.GameOver false");
        Host.Frames(950);
        // Frames run while GameOver is true do not count: 2000 + 950 = 2950 frames leave the sky
        // unset, and 60 more reach 3010.
        Assert.Null(Host.Find("Main Camera").GetComponent<Skybox>().material);
        Host.Frames(60);
        Assert.NotNull(Host.Find("Main Camera").GetComponent<Skybox>().material);
    }

    [Fact]
    public void OutsideWaterSlideBothStereoCamerasChange()
    {
        Run("call SceneManager.LoadScene WaterSlide3D");
        Run("set WaterGame.GameData.GameOver false");
        Host.Frames(3010);
        var right = Host.Find("Main Camera/Stereoscopic Main Camera/Camera R").GetComponent<Skybox>().material;
        Assert.StartsWith("Sky", right.name);
        // Both stereo cameras get the same material object.
        Assert.Same(right, Host.Find("Main Camera/Stereoscopic Main Camera/Camera L").GetComponent<Skybox>().material);
    }

    [Theory]
    [InlineData("PayObsClip", 0.5f)]
    [InlineData("PayGoldClip", 1f)]
    [InlineData("PayGameOverClip", 2f)]
    [InlineData("PayStartClip", 3f)]
    public void AudioManagerPlaysItsClip(string method, float length)
    {
        var source = Host.Find("AudioManager").GetComponent<AudioSource>();
        Assert.False(source.isPlaying);
        Run("call WaterGame.AudioManager." + method);
        // Runs two frames fewer than the clip length in frames, so the source is still playing;
        // three more frames pass its end.
        Host.Frames((int)(length / Host.FrameTime) - 2);
        Assert.True(source.isPlaying);
        Host.Frames(3);
        Assert.False(source.isPlaying);
    }
}
