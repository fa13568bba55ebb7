namespace WaterGame
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    public static class  GameData 
    {
        /// <summary>
        /// 判断这局游戏是否结束
        /// </summary>
        public static bool GameOver=true;
        /// <summary>
        /// 判断玩家是否拾取了盾牌
        /// </summary>
        public static bool OpenShield = false;
        /// <summary>
        /// 判断玩家是否拾取了加速的道具
        /// </summary>
        public static bool OpenSPEEDEffect = false;
        /// <summary>
        /// 判断玩家是否拾取了障碍移除道具（云）
        /// </summary>
        public static bool OpenYun = false;
        /// <summary>
        /// 判断这局游戏是否开始
        /// </summary>
        public static bool IsCreateObs = false;
        /// <summary>
        /// Seconds between sky and track changes in SkyMaterial.
        /// </summary>
        public const float changeTime = 60.0f;
        /// <summary>
        /// 初始化各种数据的状态
        /// </summary>
        public static void InitData()
        {
            GameOver = true;
            OpenShield = false;
            OpenSPEEDEffect = false;
            OpenYun = false;
            IsCreateObs = false;
        }
    }
}
