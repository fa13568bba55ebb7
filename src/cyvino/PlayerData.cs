/*
 * Holds the player's level, hp, attack and queue of attack pills as a lazily created singleton.
 * The constructor and ResetData set the starting values from Constants. Every write to CurHp
 * redraws the bar through GameController and calls GameOver at zero or below. AddHp and CostHp
 * keep changes within the 0 to max range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace cyvino
{
    /// <summary>
    /// 玩家数据
    /// </summary>
    public class PlayerData
    {
        private static PlayerData instance;

        public enum PillType
        {
            FirePill,
            ThunderPill,
            PoisonPill,
            None
        }

        /// <summary>
        /// The constructor writes the fields directly, so creating the instance makes no
        /// GameController calls.
        /// </summary>
        private PlayerData() {
            lv = 1;
            curHp = maxHp = Constants.PLAYER_MAX_HP;
            attack = Constants.PLAYER_ATTACK;
            attackPillList = new List<PillType>();
        }

        public static PlayerData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayerData();
                }
                return instance;
            }
        }

        int lv;
        int maxHp;
        int curHp;
        int attack;

        /// <summary>
        /// 玩家攻击药丸
        /// </summary>
        List<PillType> attackPillList;

        /// <summary>
        /// 玩家等级
        /// </summary>
        public int Lv
        {
            get { return lv; }
            set
            {
                lv = value;
                // Attack scales from the base with level: Lv 3 gives 5 × 1.44 = 7.2, truncated to
                // 7.
                attack = (int)(Constants.PLAYER_ATTACK * Math.Pow(Constants.PLAYER_UP_LV_FACTOR, Lv - 1));
            }
        }

        /// <summary>
        /// 玩家最大血量
        /// </summary>
        public int MaxHp
        {
            get { return maxHp; }
            set { maxHp = value; }
        }

        /// <summary>
        /// 玩家当前血量
        /// </summary>
        public int CurHp
        {
            get { return curHp; }
            set {
                curHp = value;
                GameController.Instance.PlayerRefreshBlood();

                if (curHp <= 0) {
                    GameController.Instance.GameOver();
                }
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
        /// Returns the hp actually gained. For example, 80 of 100 plus 50 sets CurHp to 100 and
        /// returns 20. At full hp it returns 0 without writing.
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
        /// Returns the hp actually lost, and CurHp never goes below zero. At 0 it returns without
        /// writing, so GameOver is not called again. For example, 3 minus 5 leaves 0 and returns 3.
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

        /// <summary>
        /// Each pickup queues two entries of the same pill, so one pickup can be spent twice.
        /// </summary>
        public void AddAttackPill(PillType pill)
        {
            if (pill == PillType.None) {
                return;
            }

            if (attackPillList == null) {
                attackPillList = new List<PillType>();
            }
            attackPillList.Add(pill);
            attackPillList.Add(pill);
        }

        /// <summary>
        /// Pills are taken from the front, so they come out in pickup order. An empty or missing
        /// queue gives None.
        /// </summary>
        public PillType CostAttackPill()
        {
            if (attackPillList == null || attackPillList.Count ==0) {
                return PillType.None;
            }

            PillType pill = attackPillList[0];
            attackPillList.RemoveAt(0);
            return pill;
        }

        /// <summary>
        /// This returns the list itself, so changes made by the caller alter the queue.
        /// </summary>
        public List<PillType> GetAttackPill()
        {
            return attackPillList;
        }

        public void ResetData() {
            lv = 1;
            // CurHp is set through the property, so the bar redraws. With lv back to 1, attack
            // works out to the base value of 5.
            CurHp = maxHp = Constants.PLAYER_MAX_HP;
            attack = (int)(Constants.PLAYER_ATTACK * Math.Pow(Constants.PLAYER_UP_LV_FACTOR, Lv - 1));
            attackPillList = new List<PillType>();
        }
    }
}
