/*
 * Holds the stats of the one dragon currently being fought, as a lazily created singleton.
 * InitData derives the stats from the type's entries in Constants and the current Lv. It writes
 * the fields directly, so no fight callbacks fire. After that, hp changes go through AddHp and
 * CostHp, and their CurHp writes refresh the boss bar and finish the fight at zero.
 */
namespace cyvino
{
    /// <summary>
    /// 龙数据
    /// </summary>
    public class EnemyData
    {
        private static EnemyData instance;

        /// <summary>
        /// The ordinal of each value indexes the five-element dragon arrays in Constants.
        /// </summary>
        public enum DragonType
        {
            Dragon_1,
            Dragon_2,
            Dragon_3,
            Dragon_4,
            Dragon_5,
        }

        private EnemyData() { }

        public static EnemyData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnemyData();
                }
                return instance;
            }
        }

        DragonType dragonType;
        int lv;
        int maxHp;
        int curHp;
        int attack;
        float moveSpeed;
        float attackSpeed;

        /// <summary>
        /// 龙等级
        /// </summary>
        public int Lv
        {
            get { return lv; }
            set { lv = value; }
        }

        /// <summary>
        /// 龙最大血量
        /// </summary>
        public int MaxHp
        {
            get { return maxHp; }
            set { maxHp = value; }
        }

        /// <summary>
        /// 龙当前血量
        /// </summary>
        public int CurHp
        {
            get { return curHp; }
            set
            {
                curHp = value;
                // FightFinish runs before the bar refresh, and it runs again on any later write at
                // or below zero.
                if (curHp <= 0)
                {
                    GameController.Instance.fightController.FightFinish();
                }
                //刷新血条显示
                GameController.Instance.fightController.RefreshBossBlod();
            }
        }

        /// <summary>
        /// 攻击力
        /// </summary>
        public int Attack
        {
            get { return attack; }
            set { attack = value; }
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        public float MoveSpeed
        {
            get { return moveSpeed; }
            set { moveSpeed = value; }
        }

        /// <summary>
        /// 攻击速度
        /// </summary>
        public float AttackSpeed
        {
            get { return attackSpeed; }
            set { attackSpeed = value; }
        }

        /// <summary>
        /// Returns the hp actually gained. For example, 80 of 100 plus 50 sets CurHp to 100 and
        /// returns 20. At or above max, nothing is written and 0 comes back.
        /// </summary>
        public int AddHp(int hp)
        {
            if (CurHp >= maxHp)
            {
                return 0;
            }
            else
            {
                if (CurHp + hp < maxHp)
                {
                    CurHp += hp;
                    return hp;
                }
                else
                {
                    int add = maxHp - curHp;
                    CurHp = maxHp;
                    return add;
                }
            }
        }

        /// <summary>
        /// Returns the hp actually lost, and CurHp never goes below zero. For example, 12 minus 5
        /// leaves 7 and returns 5, while 3 minus 5 leaves 0 and returns 3. At exactly 0 it returns
        /// without writing, so FightFinish is not called again.
        /// </summary>
        public int CostHp(int hp)
        {
            if (CurHp == 0) { 
                return 0;
            }

            if (CurHp > hp)
            {
                CurHp -= hp;
                return hp;
            }
            else
            {
                int cost = curHp;
                CurHp = 0;
                return cost;
            }
        }

        public DragonType GetDragonType()
        {
            return dragonType;
        }

        public void InitData(DragonType dt)
        {
            dragonType = dt;

            // Lv must be set before this call. Dragon_3 at Lv 2 gives max hp 200 × 1.2 = 240,
            // attack 6 × 1.2 = 7.2 truncated to 7 and move speed 1.2 × 1.2 = 1.44. Attack speed
            // stays 2 at any level. With Lv still 0 the exponent is −1, so 100 becomes 83.
            maxHp = curHp = (int)(Constants.DRAGON_MAX_HP[(int)dragonType] * System.Math.Pow(Constants.DRAGON_UP_LV_FACTOR, Lv - 1));
            attack = (int)(Constants.DRAGON_ATTACK[(int)dragonType] * System.Math.Pow(Constants.DRAGON_UP_LV_FACTOR, Lv - 1));
            moveSpeed = Constants.DRAGON_MOVE_SPEED[(int)dragonType] * (float)System.Math.Pow(Constants.DRAGON_UP_LV_FACTOR, Lv - 1);
            attackSpeed = Constants.DRAGON_ATTACK_SPEED[(int)dragonType];
        }
    }
}
