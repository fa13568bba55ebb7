/*
 * Drives the player on the small map. It moves the player sideways from body tracking, runs the
 * timed flight state, plays pickup and poison effects and draws the hp bar. Awake finds the
 * mapPlayer object and caches its animator, bar material, bar text and audio source, and every
 * other member depends on those. OnUpdate is not a Unity message, so it runs only when something
 * calls it. HP changes go to the shared PlayerData singleton, and RefreshBoold redraws the bar
 * from it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

namespace cyvino
{
    public class MapPlayerController : MonoBehaviour
    {

        GameObject playerGo;
        Animator animator;
        PlayerData mPlayerData;
        Material bloodMaterial;
        TextMesh bloodText;
        AudioSource audioSource;
        bool isFly;
        float flyTimeLeft;

        public void SetFlyTimeLeft(float tm)
        {
            flyTimeLeft = tm;
        }

        /// <summary>
        /// Setting this toggles the trail effect, the Fly animator bool and the sword model
        /// together. Turning it off also returns every Sword under the map scene to its start
        /// position.
        /// </summary>
        public bool IsFly
        {
            get
            {
                return isFly;
            }

            set
            {
                isFly = value;
                GameController.Instance.mapScene.transform.Find("zijidiziyuan/Player/mapPlayer/PlayerEffect/madaxia_yujianfeixing_tuowei").gameObject.SetActive(isFly);
                animator.SetBool("Fly", isFly);
                playerGo.transform.Find("Bip001/shangguanjin_w").gameObject.SetActive(isFly);
                if (!isFly)
                {
                    foreach (var c in GameController.Instance.mapScene.GetComponentsInChildren<Sword>()) {
                        c.ResetPos();
                    }
                }
            }
        }

        void Awake()
        {
            playerGo = GameObject.Find("mapPlayer");
            animator = playerGo.GetComponent<Animator>();
            bloodMaterial = playerGo.transform.Find("xuetiao").GetComponent<MeshRenderer>().materials[0];
            bloodText = playerGo.transform.Find("xuetiao/text").GetComponent<TextMesh>();
            audioSource = playerGo.GetComponent<AudioSource>();
            mPlayerData = PlayerData.Instance;
        }

        void Start()
        {
            RefreshBoold();
        }


        /// <summary>
        /// lastPosX is the reference x that tracked movement is measured from. isResetLastPosX says
        /// whether that reference has been taken since the user was last detected.
        /// </summary>
        float lastPosX = 0;
        bool isResetLastPosX = false;
        float moveX;
        float posX;


        public void OnUpdate()
        {
            // Losing the user clears the reference, so the next detected frame only records a new
            // one instead of treating the gap as a swipe.
            if (ZEDGestureCheck.instance == null || !ZEDGestureCheck.instance.IsUserDetected)
            {
                isResetLastPosX = false;
                return;
            }

            posX = ZEDGestureCheck.instance.ObjectData.skeletonJointPosition[0].x;
            if (!isResetLastPosX)
            {
                lastPosX = posX;
                isResetLastPosX = true;
            }
            else
            {
                // The reference moves only when a shift of more than 0.02 is seen, so slow drift
                // adds up until it crosses that threshold.
                moveX = posX - lastPosX;

                if (Mathf.Abs(moveX) > 0.02f)
                {
                    lastPosX = posX;
                    // The direction is inverted: a positive shift moves the player 0.6 toward −1
                    // and a negative one moves it 0.6 toward +1. The target is clamped to the −1
                    // to 1 range and tweened over 0.4 seconds. For example, at x 0.7 a negative
                    // shift aims for 1.3, which is clamped to 1. posX is reused to hold the
                    // target.
                    if (moveX > 0)
                    {
                        if (playerGo.transform.localPosition.x > -1)
                        {
                            posX = playerGo.transform.localPosition.x - 0.6f;
                            playerGo.transform.DOLocalMoveX(posX < -1 ? -1 : posX, 0.4f);
                        }
                    }
                    else
                    {
                        if (playerGo.transform.localPosition.x < 1)
                        {
                            posX = playerGo.transform.localPosition.x + 0.6f;
                            playerGo.transform.DOLocalMoveX(posX > 1 ? 1 : posX, 0.4f);
                        }
                    }
                }
            }

            // Flight time drains only while flying. When it reaches zero, the IsFly setter undoes
            // the flight visuals.
            if (IsFly) {
                flyTimeLeft -= Time.deltaTime;

                if (flyTimeLeft <= 0)
                {
                    IsFly = false;
                }
            }
        }

        /// <summary>
        /// 受到龙攻击
        /// </summary>
        /// <param name="hpLoss"></param>
        public void Injuried(int hpLoss)
        {
            mPlayerData.CostHp(hpLoss);
        }

        /// <summary>
        /// 受到雪瓶治疗
        /// </summary>
        /// <param name="hp"></param>
        public void Cure(int hp)
        {
            mPlayerData.AddHp(hp);
        }

        public void PlayAudio(AudioClip ac)
        {
            audioSource.PlayOneShot(ac);
        }


        /// <summary>
        /// 中毒
        /// </summary>
        /// <param name="hpLoss"></param>
        public void Poisoned(List<int>hpLoss)
        {
            StartCoroutine(PlayPoisonEff(hpLoss));
        }

        /// <summary>
        /// For each entry it plays the poison sound, shows the effect for 0.2 seconds and then
        /// deals that hp. It stops early once hp is at or below zero; otherwise it waits 0.3
        /// seconds. Three ticks of DU_HP land at 0.2, 0.7 and 1.2 seconds, 15 hp in all.
        /// </summary>
        IEnumerator PlayPoisonEff(List<int> hpLoss)
        {
            GameObject eff = GameObject.Find("PlayerEffect").transform.Find("eff_duyao").gameObject;

            for (int i = 0; i < hpLoss.Count; i++)
            {
                PlayAudio(GameController.Instance.audios[(int)AudioType.du]);
                eff.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                eff.SetActive(false);
                Injuried(hpLoss[i]);
                if (mPlayerData.CurHp <= 0)
                {
                    break;
                }
                yield return new WaitForSeconds(0.3f); ;
            }
        }


        #region 拾取效果
        public void PickedUpXuePing()
        {
            StartCoroutine(PlayXuePingEff());
        }

        /// <summary>
        /// Healing happens at once, before the one-second effect. The pill coroutines below use the
        /// same order: sound, data change, then the effect shown for one second.
        /// </summary>
        IEnumerator PlayXuePingEff()
        {
            GameObject eff = GameObject.Find("PlayerEffect").transform.Find("eff_chidao_xueping").gameObject;
            PlayAudio(GameController.Instance.audios[(int)AudioType.pick]);
            Cure(Constants.CURE_HP);
            eff.SetActive(true);
            yield return new WaitForSeconds(1); ;
            eff.SetActive(false);
        }

        public void PickedUpDuPing()
        {
            List<int> mhpLoss = new List<int>() { Constants.DU_HP, Constants.DU_HP, Constants.DU_HP };

            Poisoned(mhpLoss);
        }

        public void PickedUpFirePill()
        {
            StartCoroutine(PlayFirePillEff());
        }

        IEnumerator PlayFirePillEff()
        {
            GameObject eff = GameObject.Find("chidao_xiandan_texiao").transform.Find("eff_chidao_huo_xiandan").gameObject;
            PlayAudio(GameController.Instance.audios[(int)AudioType.huo]);
            mPlayerData.AddAttackPill(PlayerData.PillType.FirePill);
            eff.SetActive(true);
            yield return new WaitForSeconds(1); ;
            eff.SetActive(false);
        }

        public void PickedUpThunderPill()
        {
            StartCoroutine(PlayThunderPillEff());
        }

        IEnumerator PlayThunderPillEff()
        {
            GameObject eff = GameObject.Find("chidao_xiandan_texiao").transform.Find("eff_chidao_laidian_xiandan").gameObject;
            PlayAudio(GameController.Instance.audios[(int)AudioType.lei]);
            mPlayerData.AddAttackPill(PlayerData.PillType.ThunderPill);
            eff.SetActive(true);
            yield return new WaitForSeconds(1); ;
            eff.SetActive(false);
        }

        public void PickedUpPoisonPill()
        {
            StartCoroutine(PlayPoisonPillEff());
        }

        IEnumerator PlayPoisonPillEff()
        {
            GameObject eff = GameObject.Find("chidao_xiandan_texiao").transform.Find("eff_chidao_zise_xiandan").gameObject;
            PlayAudio(GameController.Instance.audios[(int)AudioType.zise]);
            mPlayerData.AddAttackPill(PlayerData.PillType.PoisonPill);
            eff.SetActive(true);
            yield return new WaitForSeconds(1); ;
            eff.SetActive(false);
        }

        #endregion

        /// <summary>
        /// 刷新玩家血量显示
        /// </summary>
        public void RefreshBoold()
        {
            // The bar texture offset slides from −0.5 at empty to 0 at full, so 50 of 100 gives
            // −0.25. The float cast keeps the ratio from being integer division, and MaxHp must
            // not be 0.
            bloodMaterial.mainTextureOffset = new Vector2(-0.5f + mPlayerData.CurHp / (float)mPlayerData.MaxHp * 0.5f, 0);
            bloodText.text = mPlayerData.CurHp.ToString() + "/" + mPlayerData.MaxHp.ToString();
        }

        public void HidePlayer()
        {
            playerGo.SetActive(false);
        }

        public void ShowPlayer()
        {
            playerGo.SetActive(true);
        }

        public GameObject GetPlayerGo()
        {
            return playerGo;
        }

        public void PlayAnimal(string key, bool isTure)
        {
            animator.SetBool(key, isTure);
        }
    }
}
