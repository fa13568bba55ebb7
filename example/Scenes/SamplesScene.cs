using System.IO;
using Dreamteck.Splines;
using TFHC_ForceShield_Shader_Sample;
using TFHC_Shader_Samples;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The sample and helper scripts (`samples`, Unity scene "Samples"): roots "SoundManager"
    /// (SoundManager; its AudioSource, the game sound, plays from the start), "AudioPlay" (AudioPlay)
    /// with "BGM" (AudioSource, off), "Speaker" (AudioSource, AudioPlayController with Clip1..Clip4),
    /// "Logo" (OnLogo), "LoadImage" (LoadImageRotate), "Main Camera" (Camera, ForceShieldShootBall
    /// with the prefab "Ball": Rigidbody, ForceShieldDestroyBall), "ForceShield" 10 units ahead
    /// (MeshRenderer, ForceShieldImpactDetection), "HighlightCube" (MeshRenderer, highlightAnimated),
    /// "Leader" (SplineFollower, 2 units/s) and "Our" (SplineFollower, SynSplineFollower of Leader)
    /// with "Left" and "Right", "PointData" (GetPointData of Left, Right, Our), "KinectController"
    /// (HotWaterSceneData, LoadHotGameSceneData), "KeyBoard" (KeyBoardSet), "AudioMag" and
    /// "SpawnRoot" (a parent for SgtSpawnList.Create).
    /// First it copies example/input/samples-hot-scenes.txt to where LoadHotGameSceneData reads it.
    /// </summary>
    public static class SamplesScene
    {
        /// <summary>The Windows paths of LoadHotGameSceneData and GetPointData: on Linux, names in the working folder.</summary>
        public const string HotScenesFile = @"E:\test\test.txt";
        public static readonly string PointsFile = Path.Combine(@"D:\Unity_Project\sqrsxt_zed_4.0\PointsData", "data.txt");

        public static void Build()
        {
            File.Copy(Input("samples-hot-scenes.txt"), HotScenesFile, true);
            EngineHost.SceneBuilders["Samples"] = Objects;
            EngineHost.SceneName = "Samples";
            Objects();
        }

        static void Objects()
        {
            var sound = new GameObject("SoundManager");
            sound.AddComponent<AudioSource>().Play();
            sound.AddComponent<SoundManager>().go = sound;
            var audioPlay = new GameObject("AudioPlay").AddComponent<AudioPlay>();
            var bgm = GameCommon.Child(audioPlay.gameObject, "BGM");
            audioPlay.bgm = bgm.AddComponent<AudioSource>();
            bgm.SetActive(false);
            var speaker = new GameObject("Speaker");
            speaker.AddComponent<AudioSource>();
            speaker.AddComponent<AudioPlayController>().audioClips = new[] { Clip("Clip1"), Clip("Clip2"), Clip("Clip3"), Clip("Clip4") };
            new GameObject("Logo").AddComponent<OnLogo>();
            new GameObject("LoadImage").AddComponent<LoadImageRotate>();

            var ball = EngineHost.MakeAsset(new GameObject("Ball"));
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<ForceShieldDestroyBall>();
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var shoot = camera.AddComponent<ForceShieldShootBall>();
            shoot.bullet = ball.GetComponent<Rigidbody>();
            shoot.origshoot = camera.transform;
            var shield = new GameObject("ForceShield");
            shield.transform.position = new Vector3(0, 0, 10);
            shield.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "ForceShield" };
            shield.AddComponent<ForceShieldImpactDetection>();
            var cube = new GameObject("HighlightCube");
            cube.transform.position = new Vector3(3, 0, 10);
            cube.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Highlight" };
            cube.AddComponent<highlightAnimated>();

            var leader = new GameObject("Leader");
            leader.transform.position = new Vector3(0, 0, 2);
            leader.AddComponent<SplineFollower>().followSpeed = 2;
            var our = new GameObject("Our");
            our.transform.position = new Vector3(0, 1, 2);
            var left = GameCommon.Child(our, "Left");
            left.transform.localPosition = new Vector3(-1, 0, 0);
            var right = GameCommon.Child(our, "Right");
            right.transform.localPosition = new Vector3(1, 0, 0);
            our.AddComponent<SplineFollower>();
            our.AddComponent<SynSplineFollower>().connectSplineFollower = leader.GetComponent<SplineFollower>();
            var points = new GameObject("PointData").AddComponent<GetPointData>();
            points.left = left.transform;
            points.right = right.transform;
            points.our = our.transform;

            var kinect = new GameObject("KinectController");
            kinect.AddComponent<HotWaterSceneData>();
            kinect.AddComponent<LoadHotGameSceneData>();
            new GameObject("KeyBoard").AddComponent<KeyBoardSet>();
            var audioMag = new GameObject("AudioMag");
            audioMag.AddComponent<AudioSource>();
            audioMag.AddComponent<AudioMag>();
            // The button sound (a blank placeholder) lasts 0.3 s, so it can be seen playing.
            Resources.Load<AudioClip>("Audio/MenuSelectionButtonSoundEffects").length = 0.3f;
            new GameObject("SpawnRoot").transform.position = new Vector3(0, 5, 0);
        }

        static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>example/input/NAME, looked up from the working folder upwards.</summary>
        public static string Input(string name)
        {
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string file = Path.Combine(dir.FullName, "example", "input", name);
                if (File.Exists(file)) return file;
            }
            return Path.Combine("example", "input", name);
        }
    }
}
