using System.Collections.Generic;
using System.IO;
using System.Reflection;
using cyvino;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// cyvino's dragon game (`dragon`): the shared game objects (GameCommon) and
    /// "Controller" (MapController, FightController, MapPlayerController, GameController, Start in
    /// that order: GameController's Start uses what MapController's Start finds);
    /// "mapScene" with zijidiziyuan/Player (SplineFollower round the middle line of MapController's
    /// track, its centerStr, a closed path) / mapPlayer (tag Player, BoxCollider, Animator,
    /// AudioSource, xuetiao/text, Bip001/shangguanjin_w, PlayerEffect/{eff_duyao, eff_chidao_xueping,
    /// madaxia_yujianfeixing_tuowei}, chidao_xiandan_texiao/{eff_chidao_huo_xiandan,
    /// eff_chidao_laidian_xiandan, eff_chidao_zise_xiandan}), CreatProps/{xueping, duping, firePill,
    /// thunderPill, poisonPill} (GameProp, at the origin: free in their pools),
    /// CreatDragon/konglong1..5 (MapDragon, AudioSource off, at the origin) and Sword (by the track's
    /// third waypoint, 10 s of flight); "fightScene" with fightPlayer (FightPlayerController, Animator,
    /// AudioSource, xuetiao/text, fightPlayerEffect/ its shots (tag AttackSkill) and hit bursts),
    /// enemy (AudioSource)/{dragons, enemyEffect/ the dragon's shots (tag AttackSkill) and bursts},
    /// Canvas/{mask,mask2}/grid/pill (Image); "Virtual Canvas"/Failed/{ThisScore,ThisScore2}/Text;
    /// "CameraFollower" (SplineFollower, the same line 2.5 higher)/"Main Camera"; "Floor" (MeshRenderer, FloorController).
    /// The fight dragon prefabs Dragon_1..5 (DragonController, Animator, xuetiao/text) and the 13
    /// audio slots are blank assets. The drill settings come as the menu hands them to a game:
    /// ./Game/User.txt, "flicker/spatial/" (UIUserListViewPage.OnstartDrillBtn), if it is there.
    /// </summary>
    public static class DragonScene
    {
        /// <summary>The leaderboard game of the server stand-in that holds the dragon scores.</summary>
        public const string GameId = "2001";

        public static void Build()
        {
            GameCommon.Build("cyvino");
            DrillSettingData.INSTANCE.GameId = GameId;
            ReadDrillSettings(DrillSettingData.INSTANCE);

            var failedCanvas = Root("Virtual Canvas");
            var failed = GameCommon.Child(failedCanvas, "Failed");
            foreach (var name in new[] { "ThisScore", "ThisScore2" })
                GameCommon.Child(GameCommon.Child(failed, name), "Text").AddComponent<Text>();

            var mapScene = Root("mapScene");
            var player = GameCommon.Child(GameCommon.Child(mapScene, "zijidiziyuan"), "Player");
            player.transform.position = new Vector3(20f, 5.5f, 15f);
            player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            var playerFollower = player.AddComponent<SplineFollower>();
            var mapPlayer = GameCommon.Child(player, "mapPlayer");
            mapPlayer.tag = "Player";
            mapPlayer.AddComponent<BoxCollider>();
            mapPlayer.AddComponent<Animator>();
            mapPlayer.AddComponent<AudioSource>();
            Bar(mapPlayer);
            GameCommon.Child(GameCommon.Child(mapPlayer, "Bip001"), "shangguanjin_w").SetActive(false);
            Effects(GameCommon.Child(mapPlayer, "PlayerEffect"), null, "eff_duyao", "eff_chidao_xueping", "madaxia_yujianfeixing_tuowei");
            Effects(GameCommon.Child(mapPlayer, "chidao_xiandan_texiao"), null,
                "eff_chidao_huo_xiandan", "eff_chidao_laidian_xiandan", "eff_chidao_zise_xiandan");

            var props = GameCommon.Child(mapScene, "CreatProps");
            var kinds = new[] { GameProp.PropType.XuePing, GameProp.PropType.DuPing, GameProp.PropType.FirePill, GameProp.PropType.ThunderPill, GameProp.PropType.PoisonPill };
            var propNames = new[] { "xueping", "duping", "firePill", "thunderPill", "poisonPill" };
            for (int i = 0; i < kinds.Length; i++)
            {
                var prop = GameCommon.Child(props, propNames[i]);
                prop.AddComponent<BoxCollider>();
                prop.AddComponent<GameProp>().curPropType = kinds[i];
            }
            var dragons = GameCommon.Child(mapScene, "CreatDragon");
            for (int i = 0; i < 5; i++)
            {
                var dragon = GameCommon.Child(dragons, "konglong" + (i + 1));
                dragon.AddComponent<BoxCollider>();
                dragon.AddComponent<AudioSource>().enabled = false;
                dragon.AddComponent<MapDragon>().dragonType = (EnemyData.DragonType)i;
            }
            var sword = GameCommon.Child(mapScene, "Sword");
            sword.transform.position = new Vector3(40f, 6.5f, 15f);
            sword.AddComponent<BoxCollider>();
            sword.AddComponent<Sword>().holdTime = 10f;

            var fightScene = Root("fightScene");
            fightScene.transform.position = new Vector3(50.85f, 0f, -760f);
            var fightPlayer = GameCommon.Child(fightScene, "fightPlayer");
            fightPlayer.transform.localPosition = new Vector3(-50f, 0f, 40f);
            fightPlayer.AddComponent<Animator>();
            fightPlayer.AddComponent<AudioSource>();
            Bar(fightPlayer);
            var playerEffects = GameCommon.Child(fightPlayer, "fightPlayerEffect");
            Effects(playerEffects, "AttackSkill", "madaxia_huo_sheji", "madaxia_zise_sheji", "madaxia_lai_sheji", "madaxia_putong_sheji");
            Effects(playerEffects, null, "eff_enemy_attak_1_baozha", "eff_enemy_attak_2_baozha", "eff_enemy_attak_3_baozha");
            fightPlayer.AddComponent<FightPlayerController>();
            var enemy = GameCommon.Child(fightScene, "enemy");
            enemy.AddComponent<AudioSource>();
            GameCommon.Child(enemy, "dragons");
            var enemyEffects = GameCommon.Child(enemy, "enemyEffect");
            Effects(enemyEffects, "AttackSkill", "eff_enemy_attak_1", "eff_enemy_attak_2", "eff_enemy_attak_3");
            Effects(enemyEffects, null, "eff_huo_baozha", "eff_zise_baozha", "eff_lei_baozha");
            var pillCanvas = GameCommon.Child(fightScene, "Canvas");
            foreach (var mask in new[] { "mask", "mask2" })
                GameCommon.Child(GameCommon.Child(GameCommon.Child(pillCanvas, mask), "grid"), "pill").AddComponent<Image>();

            var cameraFollower = Root("CameraFollower");
            cameraFollower.transform.position = new Vector3(20f, 8f, 15f);
            cameraFollower.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            var follower = cameraFollower.AddComponent<SplineFollower>();
            var camera = GameCommon.Child(cameraFollower, "Main Camera");
            camera.AddComponent<Camera>();

            // The tiling of the 108..48 px grids, for a floor 1080 px across.
            var floor = Root("Floor");
            floor.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "floor" };
            var floorController = floor.AddComponent<FloorController>();
            for (int i = 0; i < floorController.gridUVList.Length; i++)
            {
                float tiles = 1080f / (108 - 10 * i);
                floorController.gridUVList[i] = new Vector2(tiles, tiles);
            }

            var controller = Root("Controller");
            var track = Track(controller.AddComponent<MapController>());
            playerFollower.points = track;
            float above = cameraFollower.transform.position.y - player.transform.position.y;
            follower.points = track.ConvertAll(p => p + new Vector3(0f, above, 0f));
            playerFollower.closed = follower.closed = true;
            var fight = controller.AddComponent<FightController>();
            fight.pillImgs = new List<Sprite> { new Sprite { name = "huo" }, new Sprite { name = "lei" }, new Sprite { name = "zise" } };
            controller.AddComponent<MapPlayerController>();
            var game = controller.AddComponent<GameController>();
            game.mapScene = mapScene;
            game.fightScene = fightScene;
            game.cameraTransform = camera.transform;
            game.mCameraSplineFollower = follower;
            var slots = new[] { "click", "hover", "back", "win", "fail", "whack", "countdown", "attack", "attack_huo", "attack_lei", "attack_du", "hit", "eat" };
            game.audios = new List<AudioClip>();
            foreach (var slot in slots) game.audios.Add(new AudioClip { name = slot, length = 1f });
            game.fightDragons = new List<GameObject>();
            for (int i = 0; i < 5; i++) game.fightDragons.Add(FightDragon((EnemyData.DragonType)i));

            // The scene is loaded: every object wakes, the controller last (it looks the others up).
            foreach (var root in new[] { failedCanvas, mapScene, fightScene, cameraFollower, floor, controller })
                root.SetActive(true);
        }

        /// <summary>The middle line of the track, MapController's own waypoints (its centerStr, read as it reads them).</summary>
        static List<Vector3> Track(MapController map)
        {
            const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            object centerStr = typeof(MapController).GetField("centerStr", own).GetValue(null);
            return (List<Vector3>)typeof(MapController).GetMethod("SplitStrToPos", own).Invoke(map, new[] { centerStr });
        }

        /// <summary>A root that stays asleep until the whole scene is built.</summary>
        static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>The health bar: xuetiao (its own material) with the text under it.</summary>
        static void Bar(GameObject owner)
        {
            var bar = GameCommon.Child(owner, "xuetiao");
            bar.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "xuetiao" };
            GameCommon.Child(bar, "text").AddComponent<TextMesh>();
        }

        /// <summary>Effects, off until played.</summary>
        static void Effects(GameObject parent, string tag, params string[] names)
        {
            foreach (var name in names)
            {
                var eff = GameCommon.Child(parent, name);
                if (tag != null) eff.tag = tag;
                eff.SetActive(false);
            }
        }

        static GameObject FightDragon(EnemyData.DragonType type)
        {
            var dragon = new GameObject(type.ToString());
            Bar(dragon);
            EngineHost.MakeAsset(dragon);
            dragon.AddComponent<Animator>();
            dragon.AddComponent<DragonController>().dragonType = type;
            return dragon;
        }

        /// <summary>The settings the menu leaves for the game: "flicker/spatial/" in ./Game/User.txt.</summary>
        static void ReadDrillSettings(DrillSettingData drill)
        {
            string path = Directory.GetCurrentDirectory() + "/Game/User.txt";
            if (!File.Exists(path)) return;
            string[] parts = File.ReadAllText(path).Split('/');
            drill.FlickerFrequency = int.Parse(parts[0]);
            drill.SpatialFrequency = int.Parse(parts[1]);
        }
    }
}
