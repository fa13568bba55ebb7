/*
 * Moves each spawned fruit along its own back axis every physics step and resolves a cut when a
 * collider tagged "Fx" enters its trigger. The prefab name, trimmed at "(", is matched against
 * ResPoolManager.fullFriuts. The last entry costs a life and resets the combo. The second-to-last
 * adds a flat 20. Any other matching entry advances the combo in Config.good, scores by it, asks
 * HalfFruitManager for two halves and shows a pooled effect from MyEffectManager. Score, lives and
 * speed live in the static Config and are mirrored to DrillSettingData and TopListShow. After any
 * cut the fruit goes back to FruitManager's pool.
 */
using UnityEngine;
namespace FruitSlice
{
    public class Fruit : MonoBehaviour
    {
        /// <summary>
        /// Index into fullFriuts, set by FruitManager when the fruit is first created; the cut
        /// logic below matches by name instead.
        /// </summary>
        public int type;
        /// <summary>
        /// Spawn counter value, rewritten by FruitManager each time this object is taken from the
        /// pool.
        /// </summary>
        public int id;
        private FruitManager fruitManager;
        // Start is called before the first frame update
        void Start()
        {
            fruitManager = GameObject.Find("AllMap/FruitManager").GetComponent<FruitManager>();
        }

        private void FixedUpdate()
        {
            // While paused or after game over the fruit holds its position.
            if (!Config.PuaseGame&&!Config.IsGameOver)
            {
                // Config.IsNormalSpeed indexes the moveSpeed table; cutting fullFriuts entries 20
                // or 21 below sets it to 2 or 1, so every moving fruit changes speed at once.
                transform.Translate(Vector3.back * Time.fixedDeltaTime * Config.moveSpeed[Config.IsNormalSpeed]);
            }
        }

        private void OnBecameInvisible()
        {
            // OnBecameInvisible fires when one camera stops seeing the fruit; isVisible checks all
            // cameras, so the fruit is pooled only once none renders it.
            if (!GetComponent<Renderer>().isVisible)
            {
                FruitManager.Instance.ReturnFruitToPool(gameObject);
            }
        }
        private void CutFruit(GameObject other)
        {

            // Any other collider, including another fruit, is ignored and the fruit stays active.
            if (other.CompareTag("Fx"))
            {
                // Instantiate names copies "Name(Clone)", so cutting at the first "(" gives the
                // prefab name to compare with fullFriuts; a name without "(" makes IndexOf return
                // -1 and Substring throw.
                string res = transform.name.Substring(0, transform.name.IndexOf('('));
                Debug.Log("result===" + res);

                if (res == ResPoolManager.Instance.fullFriuts[ResPoolManager.Instance.fullFriuts.Count - 1].name)
                {
                  UnitySingleton<ClickAudio>.Instance.PayBombClip();
                    // Life is decremented before the zero check below, so with lifeNum 1 this hit
                    // ends the game; the combo in good restarts at zero.
                    Config.lifeNum--;
                    Config.good = 0;
                    TopListShow.inst.LifeReduce(Config.lifeNum);
                    //播放爆炸效果
                    GameObject bobmb = MyEffectManager.Instance.GeteffectFromPool(10);
                    // GeteffectFromPool returns null when no idle effect of index 10 exists; a new
                    // one is created, tagged with its index and added to effectPools[10] so later
                    // hits can reuse it.
                    if (bobmb == null)
                    {
                        bobmb = GameObject.Instantiate(ResPoolManager.Instance.Effects[10]);//实例化
                        bobmb.transform.parent = MyEffectManager.Instance.Go.transform;
                        bobmb.AddComponent<Effect>().type = 10;
                        MyEffectManager.Instance.effectPools[10].Add(bobmb);
                    }
                    bobmb.GetComponent<Effect>().OnActivated();
                    bobmb.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    // Only an exact zero ends the game, checked once per life-costing hit.
                    if (Config.lifeNum==0)
                    {
                        GameView.Instance?.OnGameOver();
                    }
                }
                else if (res == ResPoolManager.Instance.fullFriuts[ResPoolManager.Instance.fullFriuts.Count - 2].name)
                {
                    UnitySingleton<ClickAudio>.Instance.PayCutFruit();
                    // This branch leaves Config.good untouched, so a running combo survives it.
                    Config.Score += 20;
                    DrillSettingData.INSTANCE.Score = Config.Score; 
                    //播放爆炸效果
                    GameObject bomb = MyEffectManager.Instance.GeteffectFromPool(9);
                    if (bomb == null)
                    {
                        bomb = GameObject.Instantiate(ResPoolManager.Instance.Effects[9]);//实例化
                        bomb.transform.parent = MyEffectManager.Instance.Go.transform;
                        bomb.AddComponent<Effect>().type = 9;
                        MyEffectManager.Instance.effectPools[9].Add(bomb);
                    }
                    bomb.GetComponent<Effect>().OnActivated();
                    bomb.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                }
                else
                {
                    UnitySingleton<ClickAudio>.Instance.PayCutFruit();
                    // good counts consecutive ordinary cuts since the last life loss. Trace: after
                    // a reset, three cuts give 5, 6 and 7 points (18 in all) and show banners 2
                    // and 3; from the sixth cut on, each gives 10 and shows banner 6.
                    Config.good++;
                    Debug.Log(string.Format("Config.good====={0}",Config.good));
                    switch (Config.good)
                    {
                        case 1:
                            Config.Score += 5;
                            break;
                        case 2:
                            GameView.Instance?.OnShowG2();
                            Config.Score += 6;
                            break;
                        case 3:
                            GameView.Instance?.OnShowG3();
                            Config.Score += 7;
                            break;
                        case 4:
                            GameView.Instance?.OnShowG4();
                            Config.Score += 8;
                            break;
                        case 5:
                            GameView.Instance?.OnShowG5();
                            Config.Score += 9;
                            break;
                        case 0:
                            break;
                        default:
                            GameView.Instance?.OnShowG6();
                            Config.Score += 10;
                            break;
                    }
                    // DrillSettingData.Score is kept equal to Config.Score after every scoring
                    // branch.
                    DrillSettingData.INSTANCE.Score = Config.Score;
                    // The bound stops before the last entry, which the first branch already
                    // handled; the matching index is the fruit index passed to HalfFruitManager
                    // and selects the effect.
                    for (int i = 0; i < ResPoolManager.Instance.fullFriuts.Count - 1; i++)
                    {
                        if (ResPoolManager.Instance.fullFriuts[i].name == res)
                        {
                            // HalfFruitManager takes halves 2*i and 2*i+1 of HalfFriuts, e.g. i =
                            // 4 gives halves 8 and 9.
                            HalfFruitManager.Instance.CreateEffect(i, transform);
                            // Indices not listed in the switch keep effect index 1.
                            int effectType = 1;//弹出文字
                            switch (i)
                            {
                                case 0:
                                case 3:
                                case 9:
                                    effectType = 1;
                                    break;
                                case 8:
                                    effectType = 2;
                                    break;
                                case 2:
                                case 4:
                                case 6:
                                    effectType = 3;
                                    break;
                                case 16:
                                case 17:
                                case 18:
                                    effectType = 4;
                                    break;
                                case 1:
                                case 12:
                                case 19:
                                    effectType = 5;
                                    break;
                                case 13:
                                case 14:
                                case 15:
                                    effectType = 6;
                                    break;
                                case 5:
                                case 7:
                                case 10:
                                    effectType = 7;
                                    break;
                                case 11:
                                    // CreateNum 1 makes FruitManager use originalTime[1], 0.5 s
                                    // instead of 2 s between waves, until its createCd runs out.
                                    Config.CreateNum = 1;
                                    effectType = 5;
                                    break;
                                case 20:
                                    Config.IsHuo = true;
                                    Config.HuoCd = 10;
                                    Config.IsNormalSpeed = 2;
                                    Config.SpeedCd = 10;
                                    effectType = 8;
                                    break;
                                case 21:
                                    Config.IsNormalSpeed = 1;
                                    Config.SpeedCd = 10;
                                    effectType = 8;
                                    break;
                            }
                            // Same pool-or-create pattern as the two branches above, keyed by the
                            // chosen effect index.
                            GameObject other1 = MyEffectManager.Instance.GeteffectFromPool(effectType);
                            if (other1 == null)
                            {
                                other1 = GameObject.Instantiate(ResPoolManager.Instance.Effects[effectType]);//实例化
                                other1.transform.parent = MyEffectManager.Instance.Go.transform;
                                other1.AddComponent<Effect>().type = effectType;
                                MyEffectManager.Instance.effectPools[effectType].Add(other1);
                            }
                            other1.GetComponent<Effect>().OnActivated();
                            other1.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                            // The loop stops at the first entry with this name.
                            break;
                        }
                    }
                }
                // Runs after every "Fx" hit whatever the branch, so a fruit is scored at most once
                // per activation.
                FruitManager.Instance.ReturnFruitToPool(gameObject);
            }
    

        }
        /// <summary>
        /// Unity calls this only if one of the two colliders is a trigger and one of the objects
        /// has a Rigidbody.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            CutFruit(other.gameObject);
        }
    }
}
