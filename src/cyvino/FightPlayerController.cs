/*
 * Drives the fight-scene player: each OnUpdate call reads the ZEDGestureCheck swipe and skeleton
 * position, moves the player along local x and launches attacks once the cooldown has run out. An
 * attack takes a pill from the shared PlayerData, takes a pooled particle effect for that pill
 * type, plays a sound, and hides the effect two seconds later so its pool can reuse it. Enemy
 * particles that hit the player play a matching explosion and subtract the enemy's attack from HP.
 * At zero HP it plays the death animation and ends the fight. Start seeds the pools from the
 * effect objects that Awake finds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using tg42;
using UnityEngine;

namespace cyvino
{
    public class FightPlayerController : MonoBehaviour
    {
        // 玩家的属性
        PlayerData mPlayerData;
        // 声音播放器
        AudioSource audioSource;

        // 动画
        Animator animator;

        // 人特效根节点
        GameObject effRoot;
        // 玩家将要触发的特效
        GameObject madaxia_huo_sheji;
        /// <summary>
        /// Each of these templates is also the first entry of its pool, so the object placed in the
        /// scene is reused before any clone is made.
        /// </summary>
        GameObject madaxia_zise_sheji;
        GameObject madaxia_lei_sheji;
        GameObject madaxia_putong_sheji;
        // 敌人碰撞后玩家收到的爆炸特效
        GameObject eff_enemy_attak_1_baozha;
        GameObject eff_enemy_attak_2_baozha;
        GameObject eff_enemy_attak_3_baozha;
        // 血条
        Material bloodMaterial;
        /// <summary>
        /// Updated by RefreshBoold. Nothing in this class calls it after Start, so HP shown after a
        /// hit depends on other callers.
        /// </summary>
        TextMesh bloodText;

        // 4种火药池子
        List<GameObject> huoPool;
        /// <summary>
        /// The pools only grow: CreateEff appends a clone whenever every entry is busy, and entries
        /// are never removed.
        /// </summary>
        List<GameObject> duPool;
        List<GameObject> leiPool;
        List<GameObject> puPool;

        // 攻击CD
        private float attackCd;

        // 左右移动
        private float lastPosX;
        /// <summary>
        /// False until a first skeleton sample is stored. It is reset whenever the user is lost, so
        /// the jump in position on reappearing is not read as a move.
        /// </summary>
        private bool isResetLastPosX = false;
        private float moveX;
        private float posX;

        void Awake()
        {
            // Transform.Find returns null for a missing child, so a renamed child in the prefab
            // makes Awake throw on the .gameObject access.
            effRoot = transform.Find("fightPlayerEffect").gameObject;
            animator = transform.GetComponent<Animator>();
            audioSource = transform.GetComponent<AudioSource>();
            madaxia_huo_sheji = effRoot.transform.Find("madaxia_huo_sheji").gameObject;
            madaxia_zise_sheji = effRoot.transform.Find("madaxia_zise_sheji").gameObject;
            madaxia_lei_sheji = effRoot.transform.Find("madaxia_lai_sheji").gameObject;
            madaxia_putong_sheji = effRoot.transform.Find("madaxia_putong_sheji").gameObject;
            eff_enemy_attak_1_baozha = effRoot.transform.Find("eff_enemy_attak_1_baozha").gameObject;
            eff_enemy_attak_2_baozha = effRoot.transform.Find("eff_enemy_attak_2_baozha").gameObject;
            eff_enemy_attak_3_baozha = effRoot.transform.Find("eff_enemy_attak_3_baozha").gameObject;

            // Reading materials gives this renderer's own material instances, so changing the
            // texture offset later affects only this health bar.
            bloodMaterial = transform.Find("xuetiao").GetComponent<MeshRenderer>().materials[0];
            bloodText = transform.Find("xuetiao/text").GetComponent<TextMesh>();
        }

        // Start is called before the first frame update
        void Start()
        {
            // Runs in Start rather than Awake so that GameController.Awake has already filled
            // mPlayerData.
            mPlayerData = GameController.Instance.mPlayerData;
            huoPool = new List<GameObject> { madaxia_huo_sheji };
            duPool = new List<GameObject> { madaxia_zise_sheji };
            leiPool = new List<GameObject> { madaxia_lei_sheji };
            puPool = new List<GameObject> { madaxia_putong_sheji };

            // The first attack cannot fire until one full cooldown has passed after the fight
            // object starts.
            attackCd = Constants.PLAYER_ATTACK_CD;

            RefreshBoold();
        }

        public void OnUpdate()
        {
            // Once the fight is finished (for example after Injuried drops HP to zero), no more
            // attacks or movement are processed.
            if (GameController.Instance.fightController.IsFinish)
            {
                return;
            }

            attackCd -= Time.deltaTime;

            // Without the gesture SDK (no ZEDGestureCheck.instance) there is no swipe to read.
            if (attackCd < 0 && ZEDGestureCheck.instance != null && ZEDGestureCheck.instance.GetIsSwipeUp())
            {
                // Attack resets attackCd before its first yield, and that code runs inside
                // StartCoroutine. So the cooldown is positive again before the next frame, and one
                // swipe cannot start two attacks.
                StartCoroutine(Attack());
            }

            // 是否感知到人
            if (ZEDGestureCheck.instance == null || !ZEDGestureCheck.instance.IsUserDetected)
            {
                isResetLastPosX = false;
                return;
            }

            // Joint 0's x is compared with the previous frame's value, so moveX is a per-frame
            // delta rather than an offset from a fixed origin.
            posX = ZEDGestureCheck.instance.ObjectData.skeletonJointPosition[0].x;
            if (!isResetLastPosX)
            {
                lastPosX = posX;
                isResetLastPosX = true;
            }
            else
            {
                moveX = posX - lastPosX;
                lastPosX = posX;
                // Small jitter below 0.02 is ignored. Example: lastPosX 0.10 and posX 0.13 give
                // moveX 0.03, which triggers a step, while 0.11 would not.
                if (Mathf.Abs(moveX) > 0.02f)
                {
                    lastPosX = posX;
                    // 右移
                    if (moveX > 0)
                    {
                        // A positive moveX steps the player toward more negative local x. Example:
                        // at -50 the target is -50.6, tweened over 0.3 s. Together with the other
                        // branch this keeps local x roughly within [-54, -46].
                        if (transform.localPosition.x > -53f)
                        {
                            posX = transform.localPosition.x - 0.6f;
                            transform.DOLocalMoveX(posX < -54f ? -54f : posX, 0.3f);
                        }
                    }
                    else
                    {
                        if (transform.localPosition.x < -47f)
                        {
                            posX = transform.localPosition.x + 0.6f;
                            // Example: at -47.5 the target is -46.9. The cap at -46 only takes
                            // effect when the start is above -46.6.
                            transform.DOLocalMoveX(posX > -46f ? -46f : posX, 0.3f);
                        }
                    }
                }
            }

            // sdk连接不上的测试用的左右移动
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            Vector3 dir = new Vector3(x, 0, z);

            // The keyboard fallback moves in local space at 3 units per second and is not clamped
            // to the gesture range.
            transform.Translate(dir * 3 * Time.deltaTime);
        }

        /// <summary>
        /// Returns the first entry whose activeInHierarchy is false, or null when every entry is
        /// busy. activeInHierarchy is also false when a parent is inactive.
        /// </summary>
        GameObject GetEffInPool(List<GameObject> pool)
        {
            for (int i = 0; i < pool.Count; i++)
            {
                if (!pool[i].activeInHierarchy)
                {
                    return pool[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a free effect for the pill type, cloning the template under effRoot at zero
        /// local position and rotation when the pool is exhausted. The default case uses the plain
        /// pool, the same as None.
        /// </summary>
        GameObject CreateEff(PlayerData.PillType pt)
        {
            GameObject eff;

            switch (pt)
            {
                case PlayerData.PillType.FirePill:
                    eff = GetEffInPool(huoPool);
                    if (eff == null)
                    {
                        eff = GameObject.Instantiate(madaxia_huo_sheji);
                        eff.transform.SetParent(effRoot.transform);
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.identity;
                        huoPool.Add(eff);
                    }
                    break;
                case PlayerData.PillType.ThunderPill:
                    eff = GetEffInPool(leiPool);
                    if (eff == null)
                    {
                        eff = GameObject.Instantiate(madaxia_lei_sheji);
                        eff.transform.SetParent(effRoot.transform);
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.identity;
                        leiPool.Add(eff);
                    }
                    break;
                case PlayerData.PillType.PoisonPill:
                    eff = GetEffInPool(duPool);
                    if (eff == null)
                    {
                        eff = GameObject.Instantiate(madaxia_zise_sheji);
                        eff.transform.SetParent(effRoot.transform);
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.identity;
                        duPool.Add(eff);
                    }
                    break;
                case PlayerData.PillType.None:
                    eff = GetEffInPool(puPool);
                    if (eff == null)
                    {
                        eff = GameObject.Instantiate(madaxia_putong_sheji);
                        eff.transform.SetParent(effRoot.transform);
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.identity;
                        puPool.Add(eff);
                    }
                    break;
                default:
                    eff = GetEffInPool(puPool);
                    if (eff == null)
                    {
                        eff = GameObject.Instantiate(madaxia_putong_sheji);
                        eff.transform.SetParent(effRoot.transform);
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.identity;
                        puPool.Add(eff);
                    }
                    break;
            }

            return eff;
        }

        IEnumerator Attack()
        {
            attackCd = Constants.PLAYER_ATTACK_CD;

            // 根据药粒类型播放特效
            PlayerData.PillType pt = mPlayerData.CostAttackPill();
            if (pt != PlayerData.PillType.None)
            {
                GameController.Instance.fightController.CostPill();
            }

            GameObject eff1 = null;
            GameObject eff2 = null;

            switch (pt)
            {
                case PlayerData.PillType.FirePill:
                    eff1 = CreateEff(pt);
                    if (eff1 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                        break;
                    }
                    audioSource.PlayOneShot(GameController.Instance.audios[(int)AudioType.huo]);
                    // Turning the object off first makes the activation a fresh enable even if the
                    // object was somehow already active.
                    eff1.SetActive(false);
                    eff1.SetActive(true);
                    break;
                case PlayerData.PillType.ThunderPill:
                    eff1 = CreateEff(pt);
                    if (eff1 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                    }
                    else
                    {
                        audioSource.PlayOneShot(GameController.Instance.audios[(int)AudioType.lei]);
                        eff1.SetActive(false);
                        eff1.SetActive(true);
                    }
                    // Thunder fires two effects 0.2 s apart. The second is requested after the
                    // wait, so it gets a different free entry or a new clone while the first is
                    // still active.
                    yield return new WaitForSeconds(0.2f);
                    eff2 = CreateEff(pt);
                    if (eff2 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                        break;
                    }
                    audioSource.PlayOneShot(GameController.Instance.audios[(int)AudioType.lei]);
                    eff2.SetActive(false);
                    eff2.SetActive(true);
                    break;
                case PlayerData.PillType.PoisonPill:
                    eff1 = CreateEff(pt);
                    if (eff1 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                        break;
                    }
                    audioSource.PlayOneShot(GameController.Instance.audios[(int)AudioType.zise]);
                    eff1.SetActive(false);
                    eff1.SetActive(true);
                    break;
                case PlayerData.PillType.None:
                    eff1 = CreateEff(pt);
                    if (eff1 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                        break;
                    }
                    // Index 7 is the plain feed/attack sound, per the list in GameController.
                    audioSource.PlayOneShot(GameController.Instance.audios[7]);
                    eff1.SetActive(false);
                    eff1.SetActive(true);
                    break;
                default:
                    eff1 = CreateEff(PlayerData.PillType.None);
                    if (eff1 == null)
                    {
                        Debug.Log("加载特效出问题了！");
                        break;
                    }
                    audioSource.PlayOneShot(GameController.Instance.audios[7]);
                    eff1.SetActive(false);
                    eff1.SetActive(true);
                    break;
            }

            // 爆炸特效一次绽放不了完，需要等一会，至少要等2秒
            yield return new WaitForSeconds(2f);
            if (eff1 != null)
            {
                eff1.SetActive(false);
            }

            if (eff2 != null)
            {
                eff2.SetActive(false);
            }
        }



        /// <summary>
        /// Explosions are chosen by a substring of the colliding particle object's name. Damage
        /// applies to any object tagged AttackSkill, even if no name matches. The hit sound at
        /// index 11 plays for every collision, tagged or not.
        /// </summary>
        void OnParticleCollision(GameObject other)
        {
            if (other.CompareTag("AttackSkill"))
            {
                if (other.name.Contains("eff_enemy_attak_1"))
                {
                    eff_enemy_attak_1_baozha.SetActive(false);
                    eff_enemy_attak_1_baozha.SetActive(true);
                }

                else if (other.name.Contains("eff_enemy_attak_2"))
                {
                    eff_enemy_attak_2_baozha.SetActive(false);
                    eff_enemy_attak_2_baozha.SetActive(true);
                }
                else if (other.name.Contains("eff_enemy_attak_3"))
                {
                    eff_enemy_attak_3_baozha.SetActive(false);
                    eff_enemy_attak_3_baozha.SetActive(true);
                }
                Injuried(GameController.Instance.mEnemyData.Attack);
            }
            audioSource.PlayOneShot(GameController.Instance.audios[11]);
        }

        /// <summary>
        /// CostHp does the subtraction. Reaching zero or below stops all coroutines, so a pending
        /// second thunder shot and the 2-second hide step of any running Attack are skipped.
        /// Setting IsFinish then blocks further OnUpdate work.
        /// </summary>
        public void Injuried(int hpLoss)
        {
            mPlayerData.CostHp(hpLoss);
            if (mPlayerData.CurHp <= 0)
            {
                StopAllCoroutines();
                animator.SetBool("die", true);
                GameController.Instance.fightController.IsFinish = true;
            }
        }

        public void RefreshBoold()
        {
            // The offset slides the bar texture from -0.5 when empty to 0 when full. Example: 50
            // of 100 HP gives -0.5 + 0.25 = -0.25.
            bloodMaterial.mainTextureOffset = new Vector2(-0.5f + (float)mPlayerData.CurHp / (float)mPlayerData.MaxHp * 0.5f, 0);
            bloodText.text = mPlayerData.CurHp.ToString() + "/" + mPlayerData.MaxHp.ToString();
        }

        private void ReplayEffect(ParticleSystem eff)
        {
            eff.Stop();
            eff.Clear();
            eff.Play();
        }

        public void HidePlayer()
        {
            gameObject.SetActive(false);
        }

        public void ShowPlayer()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the original template objects and the three explosions are hidden. Clones added to
        /// the pools keep their current state.
        /// </summary>
        public void ClearAllSkill()
        {
            madaxia_huo_sheji.SetActive(false);
            madaxia_zise_sheji.SetActive(false);
            madaxia_lei_sheji.SetActive(false);
            madaxia_putong_sheji.SetActive(false);

            eff_enemy_attak_1_baozha.SetActive(false);
            eff_enemy_attak_2_baozha.SetActive(false);
            eff_enemy_attak_3_baozha.SetActive(false);

        }

    }
}
