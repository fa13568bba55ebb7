namespace cyvino
{
    /// <summary>
    /// 不会变动的常量
    /// </summary>
    public static class Constants
    {
        //同类攻击药丸产生效果所需时间
        public const float DRAGON_FREEZING_TIME = 0.2f;

        //玩家攻击间隔冷却时间
        public const float PLAYER_ATTACK_CD = 0.5f;

        //玩家踩龙未触发第二次战斗持续最大时间
        public const float NO_PLAYER_MAX_TIME = 2f;

        //玩家MapPlayer运动速度
        public const float MAP_PLAYER_MOVE_SPEED = 50f;

        //玩家FightPlayer运动速度
        public const float FIGHT_PLAYER_MOVE_SPEED = 50f;

        //玩家跟随运动速度
        public const float SPLINE_FOLLOWER_SPEED = 3;

        //重开时间（失败/通关）
        public const float RESTART_TIME = 3;

        /// <summary>
        /// 治愈雪瓶效果
        /// </summary>
        public const int CURE_HP = 50;

        /// <summary>
        /// 毒药效果
        /// </summary>
        public const int DU_HP = 5;

        /// <summary>
        /// 玩家升级系数
        /// </summary>
        public const float PLAYER_UP_LV_FACTOR = 1.2f;

        /// <summary>
        /// 龙升级系数
        /// </summary>
        public const float DRAGON_UP_LV_FACTOR = 1.2f;

        /// <summary>
        /// 龙移动速度
        /// </summary>
        public static readonly float[] DRAGON_MOVE_SPEED = { 1, 1.1f, 1.2f, 1.3f, 1.4f };

        /// <summary>
        /// 龙攻击速度
        /// </summary>
        public static readonly float[] DRAGON_ATTACK_SPEED = { 3, 3, 2, 1.5f, 1 };

        /// <summary>
        /// 龙最大血量
        /// </summary>
        public static readonly int[] DRAGON_MAX_HP = { 100, 150, 200, 300, 400 };

        /// <summary>
        /// 龙攻击力
        /// </summary>
        public static readonly int[] DRAGON_ATTACK = { 2, 4, 6, 8, 10 };

        /// <summary>
        /// 玩家攻击力
        /// </summary>
        public static int PLAYER_ATTACK = 5;

        /// <summary>
        /// 玩家最大血量
        /// </summary>
        public static int PLAYER_MAX_HP = 100;

        /// <summary>
        /// 每种龙的分数
        /// </summary>
        public static readonly int[] DRAGON_SCORE = { 5, 10, 15, 20, 25 };
    }
}
