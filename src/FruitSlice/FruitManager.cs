/*
 * Spawns fruit waves on a timer and recycles them through one pool list per fullFriuts entry.
 * While the game runs, Update counts spawnFruitTime down; at zero, GenerateFruits picks one, two
 * or three fruits. It chooses each type by the score tier in Config.LevelScore and places it at
 * spawnZ, reusing an inactive pooled object or instantiating a new one. The interval comes from
 * originalTime indexed by Config.CreateNum, which Fruit sets to 1 and Update returns to 0 when
 * createCd runs out. Start also lines the three map roots with objects from yeshuGos, and it
 * builds the pools, so it must run before the first spawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FruitSlice
{
    public class FruitManager : MonoBehaviour
    {
        /// <summary>
        /// Z coordinate every fruit appears at; Fruit then moves it along its back axis.
        /// </summary>
        public float spawnZ = 100;
        /// <summary>
        /// Seconds until the next wave; the first wave comes 1 s after play starts, later ones use
        /// originalTime.
        /// </summary>
        public float spawnFruitTime = 1;
        /// <summary>
        /// Wave interval indexed by Config.CreateNum: 0 gives 2 s, 1 gives 0.5 s; any other value
        /// would be out of range.
        /// </summary>
        public float[] originalTime = new float[]
        {
            2f,
            0.5f,
        };

        public List<Transform> yeshuParent;

        private static FruitManager mInstance;
        public static FruitManager Instance
        {
            get
            {
                // The first read creates a new FruitManager object under AllMap; AllMap must
                // exist, or Find returns null and reading its transform throws.
                if (mInstance == null)
                {
                    GameObject g = new GameObject("FruitManager");
                    g.transform.SetParent(GameObject.Find("AllMap").transform);
                    mInstance = g.GetOrAddComponent<FruitManager>();
                }
                return mInstance;
            }
        }
        /// <summary>
        /// fruitPools[t] holds every fruit ever created for type t, active or not; its length
        /// equals fullFriuts.Count.
        /// </summary>
        private List<GameObject>[] fruitPools; // 存储水果的对象池
        /// <summary>
        /// Wave size 1, 2 or 3, drawn by RandomX.
        /// </summary>
        private int rndX;
        /// <summary>
        /// Running spawn counter copied into Fruit.id; it is not reset here.
        /// </summary>
        private int fruitNum;

        public void MyAwake()
        {
        }

        private void Start()
        {
            yeshuParent = new List<Transform>();
            yeshuParent.Add(GameObject.Find("AllMap/Map/yeshu").transform);
            yeshuParent.Add(GameObject.Find("AllMap/Map1/yeshu").transform);
            yeshuParent.Add(GameObject.Find("AllMap/Map2/yeshu").transform);
            // 初始化对象池
            fruitPools = new List<GameObject>[ResPoolManager.Instance.fullFriuts.Count];
            for (int i = 0; i < ResPoolManager.Instance.fullFriuts.Count; i++)
            {
                fruitPools[i] = new List<GameObject>();
            }

            SpawnYeshu();
        }
        // Update is called once per frame
        void Update()
        {
            if (!Config.PuaseGame&&!Config.IsGameOver)
            {
                // The countdown is frozen while paused or after game over.
                spawnFruitTime -= Time.deltaTime;
                if (spawnFruitTime <= 0)
                {

                    GenerateFruits(this.transform);

                    // Read after the spawn, so a CreateNum change takes effect from the next
                    // interval.
                    spawnFruitTime = originalTime[Config.CreateNum];

                }
                if (Config.CreateNum>0)
                {
                    // Example: after CreateNum becomes 1, waves come every 0.5 s until createCd
                    // drops below 0; it is then set to 10 for the next burst, so the first burst
                    // lasts whatever createCd held before.
                    Config.createCd -= Time.deltaTime;
                    if (Config.createCd<0)
                    {
                        Config.createCd = 10f;
                        Config.CreateNum = 0;
                    }
                }
            }
        }
        private void SpawnYeshu()
        {
            for (int i = 0; i < yeshuParent.Count; i++)
            {
                SpawanYeshuGo(i);
            }
        }
        /// <summary>
        /// 地面粒子
        /// </summary>
        /// <param name="map"></param>
        private void SpawanYeshuGo(int map)
        {
            // 30 rows on each side at local x -15 and 15, with z from (0-2)*25 = -50 to (29-2)*25
            // = 675 in steps of 25; these objects are created once and never pooled.
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    int rand = Random.Range(0, ResPoolManager.Instance.yeshuGos.Count);
                    GameObject go = GameObject.Instantiate(ResPoolManager.Instance.yeshuGos[rand]);
                    go.transform.SetParent(yeshuParent[map]);
                    float x = j == 0 ? -15f : 15f;
                    go.transform.localPosition = new Vector3(x, 2.5f, (i - 2) * 25);
                    go.transform.localRotation = Quaternion.identity;
                }
            }

        }
        /// <summary>
        /// 生成水果
        /// </summary>
        /// <param name="mapParent">父物体</param>
        private void GenerateFruits(Transform mapParent)
        {
            RandomX();
            // Random.Range(1, 4) yields 1, 2 or 3, so exactly one of these branches runs.
            if (rndX == 1)//判断生成一个还是多个水果
            {
                int type = 0;
                // Below LevelScore[0] every entry, the last included, is equally likely. In higher
                // tiers a 1-in-12, 1-in-9 or 1-in-6 roll forces the last entry, and the uniform
                // fallback can still pick it, so its chance is 1/k + (k-1)/(k*N) for N entries.
                if (Config.Score < Config.LevelScore[0])
                {
                    type = Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                }
                else if (Config.Score < Config.LevelScore[1])
                {
                    type = Random.Range(0, 12) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                }
                else if (Config.Score < Config.LevelScore[2])
                {
                    type = Random.Range(0, 9) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                }
                else
                {
                    type = Random.Range(0, 6) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);
                }

                Vector3 pos = Vector3.zero;
                // Float Random.Range includes both ends: x in [-4, 4], y in [4, 8].
                pos = new Vector3(Random.Range(-4f, 4f), Random.Range(4f, 8f), spawnZ);
                GameObject fruit = GetFruitFromPool(type);//从对象池获取水果
                // On a pool miss the new fruit gets its Fruit component, its particle child and a
                // pool slot; Instantiate leaves it active, matching what GetFruitFromPool does for
                // reused ones.
                if (fruit == null)//生成一个新的水果并添加到对象池。 
                {
                    fruit = Instantiate(ResPoolManager.Instance.fullFriuts[type]);
                    fruit.AddComponent<Fruit>().type = type;
                    SpwanFruitPt(fruit);
                    fruitPools[type].Add(fruit);
                }
                fruitNum++;
                fruit.GetComponent<Fruit>().id = fruitNum;
                // Position is set before parenting; assigning transform.parent keeps the world
                // position, so the fruit stays at pos.
                fruit.transform.position = pos; // 设置水果位置
                fruit.transform.parent = mapParent;

            }
            else if (rndX == 3)
            {
                // Three lanes with x in [-4, -2.4], [-0.8, 0.8] and [2.4, 4]; the ranges don't
                // overlap, so the three fruits never share an x.
                for (int i = 0; i < 3; i++)
                {
                    int type = 0;
                    if (Config.Score < Config.LevelScore[0])
                    {
                        type = Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else if (Config.Score < Config.LevelScore[1])
                    {
                        type = Random.Range(0, 12) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else if (Config.Score < Config.LevelScore[2])
                    {
                        type = Random.Range(0, 9) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else
                    {
                        type = Random.Range(0, 6) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);
                    }

                    Vector3 pos = Vector3.zero;
                    switch (i)
                    {
                        case 0:
                            pos = new Vector3(Random.Range(-4f, -2.4f), Random.Range(4f, 8f), spawnZ);
                            break;
                        case 1:
                            pos = new Vector3(Random.Range(-0.8f, 0.8f), Random.Range(4f, 8f), spawnZ);
                            break;
                        case 2:
                            pos = new Vector3(Random.Range(2.4f, 4f), Random.Range(4f, 8f), spawnZ);
                            break;
                    }

                    GameObject fruit = GetFruitFromPool(type);//从对象池获取水果
                    if (fruit == null)//生成一个新的水果并添加到对象池。 
                    {
                        fruit = Instantiate(ResPoolManager.Instance.fullFriuts[type]);
                        fruit.AddComponent<Fruit>().type = type;
                        SpwanFruitPt(fruit);
                        fruitPools[type].Add(fruit);
                    }
                    fruitNum++;
                    fruit.GetComponent<Fruit>().id = fruitNum;
                    fruit.transform.position = pos; // 设置水果位置
                    fruit.transform.parent = mapParent;
                }
            }
            else if (rndX == 2)
            {
                // Two lanes meeting at x = -1: [-4, -1] and [-1, 4].
                for (int i = 0; i < 2; i++)
                {
                    int type = 0;
                    if (Config.Score < Config.LevelScore[0])
                    {
                        type = Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else if (Config.Score < Config.LevelScore[1])
                    {
                        type = Random.Range(0, 12) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else if (Config.Score < Config.LevelScore[2])
                    {
                        type = Random.Range(0, 9) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);

                    }
                    else
                    {
                        type = Random.Range(0, 6) == 0 ? ResPoolManager.Instance.fullFriuts.Count - 1 : Random.Range(0, ResPoolManager.Instance.fullFriuts.Count);
                    }

                    Vector3 pos = Vector3.zero;
                    switch (i)
                    {
                        case 0:
                            pos = new Vector3(Random.Range(-4f, -1f), Random.Range(4f, 8f), spawnZ);
                            break;
                        case 1:
                            pos = new Vector3(Random.Range(-1f, 4f), Random.Range(4f, 8f), spawnZ);
                            break;
                    }

                    GameObject fruit = GetFruitFromPool(type);//从对象池获取水果
                    if (fruit == null)//生成一个新的水果并添加到对象池。 
                    {
                        fruit = Instantiate(ResPoolManager.Instance.fullFriuts[type]);
                        fruit.AddComponent<Fruit>().type = type;
                        SpwanFruitPt(fruit);
                        fruitPools[type].Add(fruit);
                    }
                    fruitNum++;
                    fruit.GetComponent<Fruit>().id = fruitNum;
                    fruit.transform.position = pos; // 设置水果位置
                    fruit.transform.parent = mapParent;
                }
            }




        }
        /// <summary>
        /// 水果上的粒子
        /// </summary>
        /// <param name="parent"></param>
        private void SpwanFruitPt(GameObject parent)
        {
            // Effects[0] becomes a child at the fruit's origin, so it moves and is hidden together
            // with the fruit; it is added only when the fruit is first created.
            GameObject res = GameObject.Instantiate(ResPoolManager.Instance.Effects[0]);//实例化

            GameObjectTool.SetParentAndReset(res, parent);
        }

        private void RandomX()
        {
            rndX = Random.Range(1, 4);
        }
        /// <summary>
        /// 从对象池获取水果 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private GameObject GetFruitFromPool(int type)
        {
            // Linear scan for the first inactive fruit of that type. It is activated before being
            // returned, so a second call won't hand it out again. Null means all are in use; the
            // caller then grows the pool, which has no upper bound.
            foreach (GameObject fruit in fruitPools[type])
            {
                if (!fruit.activeSelf)
                {
                    fruit.SetActive(true);

                    return fruit;
                }
            }
            return null;
        }

        /// <summary>
        /// 隐藏水果 
        /// </summary>
        /// <param name="fruit"></param>
        public void ReturnFruitToPool(GameObject fruit)
        {
            // Only deactivates; position and parent stay as they are until the next spawn
            // overwrites them.
            fruit.SetActive(false);

        }

    }
}
