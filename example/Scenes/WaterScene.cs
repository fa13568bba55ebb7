using System.Reflection;
using UnityEngine;
using WaterGame;

namespace Example
{
    /// <summary>
    /// WaterGame (`water`), Unity scene "WaterSlide": roots "Main Camera" (Camera, Skybox,
    /// SkyMaterial with the sky materials Sky0..Sky5, the track materials Track0..Track5 and
    /// TrackSideLit), "Effects" with Effect0..Effect3 (off), "Track" (MeshRenderer: TrackBase,
    /// TrackSide) and "AudioManager" (AudioSource, WaterGame.AudioManager with its clips Obs 0.5 s,
    /// Gold 1 s, GameOver 2 s, ThreeTime 3 s). Scene "WaterSlide3D" (`call SceneManager.LoadScene
    /// WaterSlide3D`) is the same with the stereo rig "Main Camera/Stereoscopic Main Camera/Camera R"
    /// and ".../Camera L" (Camera, Skybox each) in place of the camera's own Skybox.
    /// A material's float "_Index" stands for its texture: Track i holds i, TrackSideLit 6.
    /// </summary>
    public static class WaterScene
    {
        public static void Build()
        {
            EngineHost.SceneBuilders["WaterSlide"] = () => Objects(false);
            EngineHost.SceneBuilders["WaterSlide3D"] = () => Objects(true);
            EngineHost.SceneName = "WaterSlide";
            Objects(false);
        }

        static void Objects(bool stereo)
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            if (stereo)
            {
                var rig = GameCommon.Child(camera, "Stereoscopic Main Camera");
                foreach (var eye in new[] { "Camera R", "Camera L" })
                {
                    var cam = GameCommon.Child(rig, eye);
                    cam.AddComponent<Camera>();
                    cam.AddComponent<Skybox>();
                }
            }
            else
            {
                camera.AddComponent<Camera>();
                camera.AddComponent<Skybox>();
            }
            var sky = camera.AddComponent<SkyMaterial>();
            sky.materials = new Material[6];
            sky.daoluMaterials = new Material[6];
            for (int i = 0; i < 6; i++)
            {
                sky.materials[i] = new Material { name = "Sky" + i };
                sky.daoluMaterials[i] = new Material { name = "Track" + i };
                sky.daoluMaterials[i].SetFloat("_Index", i);
            }
            sky.mm = new Material { name = "TrackSideLit" };
            sky.mm.SetFloat("_Index", 6);
            var effects = new GameObject("Effects");
            sky.effects = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                sky.effects[i] = GameCommon.Child(effects, "Effect" + i);
                sky.effects[i].SetActive(false);
            }
            var track = new GameObject("Track").AddComponent<MeshRenderer>();
            track.sharedMaterials = new[] { new Material { name = "TrackBase" }, new Material { name = "TrackSide" } };
            sky.mMeshRenderer = track;

            var audio = new GameObject("AudioManager");
            audio.AddComponent<AudioSource>();
            var manager = audio.AddComponent<AudioManager>();
            Inspector(manager, "mobsClip", new AudioClip { name = "Obs", length = 0.5f });
            Inspector(manager, "mGoldClip", new AudioClip { name = "Gold", length = 1f });
            Inspector(manager, "gameoverClip", new AudioClip { name = "GameOver", length = 2f });
            Inspector(manager, "mThreeTimeClip", new AudioClip { name = "ThreeTime", length = 3f });
        }

        /// <summary>Sets a [SerializeField] field, as the Inspector does.</summary>
        static void Inspector(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
