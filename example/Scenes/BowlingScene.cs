using System.Reflection;
using PlayBowing;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// PlayBowing (`bowling`): the shared game objects (GameCommon) and
    /// "GameManager" (GameManager), "Canvas" with GameOver/EndScoreText, HintMsg/Text,
    /// EyeChoose/{toggles/Toggle_1..3, EyeChooseBtn} (hidden until the ZED is ready) and
    /// HandStateControler/{LeftHand,RightHand}/{state1,state2}; "Main Camera"; "Ball" (Rigidbody,
    /// MeshRenderer, BallControler) with the trails RedTrail and BlueTrail; "BottlesControler" with
    /// the pins Pin1..Pin10 (Rigidbody, MeshRenderer, tag "Stone") and the board "DangBan";
    /// "GuideControler" with the lane guides Guide0..Guide6 (MeshRenderer, in GetGuideIdx's
    /// order: centre, right, left, left, right, left, right); "AudioManager" (AudioSource).
    /// Materials are named Red, Blue, GuideNormal and GuideLit.
    /// </summary>
    public static class BowlingScene
    {
        /// <summary>The leaderboard game of the server stand-in that holds the bowling scores.</summary>
        public const string GameId = "1002";

        public static void Build()
        {
            GameCommon.Build("PlayBowing");
            DrillSettingData.INSTANCE.GameId = GameId;
            var red = new Material { name = "Red" };
            var blue = new Material { name = "Blue" };
            var canvas = Host.Find("Canvas");

            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            var over = GameCommon.Child(canvas, "GameOver");
            GameCommon.Child(over, "EndScoreText").AddComponent<Text>();
            var hint = GameCommon.Child(canvas, "HintMsg");
            GameCommon.Child(hint, "Text").AddComponent<Text>();
            var eye = GameCommon.Child(canvas, "EyeChoose");
            var toggles = GameCommon.Child(eye, "toggles");
            for (int i = 1; i <= 3; i++) GameCommon.Child(toggles, "Toggle_" + i).AddComponent<Toggle>();
            Inspector(manager, "mEyeChooseBtn", GameCommon.Child(eye, "EyeChooseBtn").AddComponent<Button>());
            eye.SetActive(false);
            Inspector(manager, "mGameOver", over);
            Inspector(manager, "mHintMsg", hint);
            Inspector(manager, "mEyeChooseGo", eye);

            var hands = GameCommon.Child(canvas, "HandStateControler");
            foreach (var side in new[] { "LeftHand", "RightHand" })
            {
                var hand = GameCommon.Child(hands, side);
                GameCommon.Child(hand, "state1").SetActive(false);
                GameCommon.Child(hand, "state2");
            }
            hands.AddComponent<HandStateControler>();

            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0.3f, 5f, -61.21f);

            var ball = new GameObject("Ball");
            ball.AddComponent<Rigidbody>().useGravity = false;
            ball.AddComponent<MeshRenderer>().sharedMaterial = red;
            var ballControler = ball.AddComponent<BallControler>();
            Inspector(ballControler, "mRedMat", red);
            Inspector(ballControler, "mBlueMat", blue);
            Inspector(ballControler, "mRedTraining", GameCommon.Child(ball, "RedTrail").transform);
            Inspector(ballControler, "mBlueTraining", GameCommon.Child(ball, "BlueTrail").transform);

            // The pins stand in a triangle before z 50, the head pin nearest the ball.
            var bottles = new GameObject("BottlesControler");
            int pin = 0;
            for (int row = 0; row < 4; row++)
                for (int i = 0; i <= row; i++)
                {
                    var go = GameCommon.Child(bottles, "Pin" + ++pin);
                    go.tag = "Stone";
                    go.transform.position = new Vector3((i - row / 2f) * 0.9f, 0f, 47.5f + row * 0.8f);
                    go.AddComponent<Rigidbody>();
                    go.AddComponent<MeshRenderer>().sharedMaterial = blue;
                }
            var board = new GameObject("DangBan");
            board.transform.position = new Vector3(0f, 0f, 46.39f);
            var bottlesControler = bottles.AddComponent<BottlesControler>();
            Inspector(bottlesControler, "mDangBan", board.transform);
            Inspector(bottlesControler, "mRedMat", red);
            Inspector(bottlesControler, "mBlueMat", blue);

            var guides = new GameObject("GuideControler");
            var normal = new Material { name = "GuideNormal" };
            float[] laneX = { 0f, 1.3f, -1.3f, -2.6f, 2.6f, -3.9f, 3.9f };
            for (int i = 0; i < laneX.Length; i++)
            {
                var go = GameCommon.Child(guides, "Guide" + i);
                go.transform.position = new Vector3(laneX[i], 0f, -40f);
                go.AddComponent<MeshRenderer>().sharedMaterial = normal;
            }
            var guideControler = guides.AddComponent<GuideControler>();
            Inspector(guideControler, "mats", new[] { normal, new Material { name = "GuideLit" } });
            Inspector(guideControler, "mBall", ball.transform);

            var audio = new GameObject("AudioManager");
            audio.AddComponent<AudioSource>();
            var audioManager = audio.AddComponent<AudioManager>();
            Inspector(audioManager, "mPayBallClip", new AudioClip { name = "PayBall", length = 0.5f });
            Inspector(audioManager, "mCollisionBottlesClip", new AudioClip { name = "CollisionBottles", length = 1f });
        }

        /// <summary>Sets a [SerializeField] field as the Inspector would.</summary>
        static void Inspector(Component target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
