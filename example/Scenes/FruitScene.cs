using System.IO;
using FruitSlice;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The fruit game (Unity scene "FruitSlice"), beside GameCommon's shared objects:
    /// AllMap (MapControl) with Map, Map1, Map2 each holding yeshu (PlayerControl's Awake adds
    /// AllMap/FruitManager and AllMap/HalfFruitManager); Player (PlayerControl) with left and Right
    /// blades (BoxCollider tagged "Fx", children jianhuo (off), guang, jiguang); Main Camera; Trail
    /// (TrailControl, LineRenderer of 10 points); MyEffectManager; ClickAudio; Canvas/GameView with
    /// GameOver, guideImage and goodSprite/2..6. The fruit placeholders carry a BoxCollider, a
    /// renderer and the "PlayerFruit" tag, the halves a renderer; the game-over clip lasts 2 s. The
    /// random generator starts from Seed, so a body recording replays the same game.
    /// </summary>
    public static class FruitScene
    {
        public const string GameId = "1001";
        public const int Seed = 17;

        public static void Build()
        {
            GameCommon.Build("FruitSlice");
            DrillSettingData.INSTANCE.GameId = GameId;
            Random.InitState(Seed);
            Placeholders("FruitSlice/Prefab/fullFruit", true);
            Placeholders("FruitSlice/Prefab/HlafFruit", false);

            var allMap = new GameObject("AllMap");
            var map = allMap.AddComponent<MapControl>();
            map.map0 = Tile(allMap, "Map", 0);
            map.map1 = Tile(allMap, "Map1", 760);
            map.map2 = Tile(allMap, "Map2", 1520);

            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 6, -15);

            var player = new GameObject("Player");
            player.transform.position = new Vector3(5.17f, 0, -8);
            var control = player.AddComponent<PlayerControl>();
            control.Materials = new[] { new Material { name = "guang" }, new Material { name = "huo" } };
            Blade(player, "left", -7);
            Blade(player, "Right", -3);

            var trail = new GameObject("Trail");
            var line = trail.AddComponent<LineRenderer>();
            line.positionCount = 10;
            trail.AddComponent<TrailControl>().mCamera = camera.GetComponent<Camera>();
            ResPoolManager.Instance.gameover.length = 2;

            new GameObject("MyEffectManager").AddComponent<MyEffectManager>();
            var click = new GameObject("ClickAudio");
            click.AddComponent<AudioSource>();
            click.AddComponent<ClickAudio>();

            var view = GameCommon.Child(GameObject.Find("Canvas"), "GameView");
            GameCommon.Child(view, "GameOver");
            GameCommon.Child(view, "guideImage");
            var good = GameCommon.Child(view, "goodSprite");
            for (int i = 2; i <= 6; i++) GameCommon.Child(good, i.ToString());
            view.AddComponent<GameView>();
        }

        static Transform Tile(GameObject allMap, string name, float z)
        {
            var tile = GameCommon.Child(allMap, name);
            tile.transform.position = new Vector3(0, 0, z);
            GameCommon.Child(tile, "yeshu");
            return tile.transform;
        }

        static void Blade(GameObject player, string name, float x)
        {
            var blade = GameCommon.Child(player, name);
            blade.transform.localPosition = new Vector3(x, 0, 0);
            blade.tag = "Fx";
            blade.AddComponent<BoxCollider>().size = Config.BoxSizes[0];
            GameCommon.Child(blade, "jianhuo").SetActive(false);
            GameCommon.Child(blade, "guang").AddComponent<MeshRenderer>().sharedMaterial = player.GetComponent<PlayerControl>().Materials[0];
            GameCommon.Child(blade, "jiguang").AddComponent<MeshRenderer>().sharedMaterial = player.GetComponent<PlayerControl>().Materials[0];
        }

        /// <summary>Each prefab under that Resources folder as the host gives it: a renderer, and for a whole fruit a BoxCollider and the "PlayerFruit" tag.</summary>
        static void Placeholders(string folder, bool whole)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(Resources.Root, folder), "*.prefab"))
            {
                var prefab = EngineHost.MakeAsset(new GameObject(Path.GetFileNameWithoutExtension(file)));
                prefab.AddComponent<MeshRenderer>();
                if (whole)
                {
                    prefab.tag = "PlayerFruit";
                    prefab.AddComponent<BoxCollider>();
                }
                Resources.Prefabs[folder + "/" + prefab.name] = prefab;
            }
        }
    }
}
