/*
 * Holds the fruit-slicing game's shared state as static fields that any script can read and
 * change. InitData puts the per-round values back to their starting numbers between games.
 */
using UnityEngine;

namespace FruitSlice
{
    public static class Config
    {
        /// <summary>
        /// 移动速度
        /// </summary>
        public static float[] moveSpeed = new float[3] { 20, 10, 30 };

        public static int IsNormalSpeed = 0;

        public static float SpeedCd = 10;

        /// <summary>
        /// 得分
        /// </summary>
        public static int Score = 0;
        /// <summary>
        /// 生命值
        /// </summary>
        public static int lifeNum = 5;

        /// <summary>
        /// 切水果倒计时
        /// </summary>
        public static float BackCd = 3f;

        /// <summary>
        /// 第一次游戏
        /// </summary>
        public static bool IsFristGame = true;

        /// <summary>
        /// 是否游戏结束
        /// </summary>
        public static bool IsGameOver = false;

        /// <summary>
        /// 是否暂停
        /// </summary>
        public static bool PuaseGame = false;

        public static int good = 0;

        /// <summary>
        /// Three ascending thresholds: 300, 500 and 700.
        /// </summary>
        public static int[] LevelScore = new int[3] { 300, 500, 700 };

        /// <summary>
        /// Two box sizes, the smaller (1, 1, 6) and the larger (2, 2, 8).
        /// </summary>
        public static Vector3[] BoxSizes = new Vector3[2] { new Vector3(1, 1, 6), new Vector3(2, 2, 8) };

        public static float HuoCd = 10;

        public static bool IsHuo = false;

        public static int CreateNum = 0;

        public static float createCd = 10;
        public static float ContinueCd = 3F;

        /// <summary>
        /// Resets every non-array field to the same value as its initializer, so calling it gives
        /// the same state as a fresh load. The arrays moveSpeed, LevelScore and BoxSizes are left
        /// as they are, so any changes made to their elements survive a reset.
        /// </summary>
        public static void InitData()
        {
            ContinueCd = 3f;
            BackCd = 3f;
            createCd = 10;
            CreateNum = 0;
            IsFristGame = true;
            PuaseGame = false;
            SpeedCd = 10;
            IsNormalSpeed = 0;
            IsHuo = false;
            good = 0;
            Score = 0;
            lifeNum = 5;
            IsGameOver = false;
            HuoCd = 10f;
        }
    }
}
