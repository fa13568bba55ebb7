/*
 * Loads the game's prefabs and some audio clips from Resources into public lists, behind a
 * singleton created on first use. Init fills every list in one pass. Each loader builds a new list
 * in a fixed order, so a prefab's position in its list is the index callers use; MyEffectManager,
 * for instance, makes one pool per Effects entry and looks pools up by that index. The full and
 * half fruit lists are laid out in step, with the two halves of full entry i at 2i and 2i+1 for i
 * up to 21.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using FruitSlice;
using JetBrains.Annotations;
using UnityEngine;

namespace FruitSlice
{
    public class ResPoolManager : MonoBehaviour
    {
        private static ResPoolManager mInstance;
        //物体预制体
        public List<GameObject> fullFriuts;
        /// <summary>
        /// Init replaces fullFriuts, HalfFriuts, Effects and yeshuGos with new lists, so anything
        /// assigned to them beforehand is discarded; Sprites is left as assigned.
        /// </summary>
        public List<GameObject> HalfFriuts;
        public List<GameObject> Effects;
        public List<Sprite> Sprites;
        public List<GameObject> yeshuGos;
        //创建实例
        public static ResPoolManager Instance
        {
            get
            {
                // The first read builds a GameObject named ResPoolManager with this component and
                // caches it. Unity's null check also reports true once that object is destroyed,
                // so a later read builds a fresh instance that holds nothing loaded until Init
                // runs on it.
                if (mInstance == null)
                {
                    mInstance = GameObjectTool.GetOrAddComponent<ResPoolManager>(new GameObject("ResPoolManager"));
                }

                return mInstance;
            }
        }
        //加载声音
        public AudioClip ButtonClickAC { get; private set; }
        public AudioClip swing { get; private set; }
        public AudioClip bomb_explode { get; private set; }
        public AudioClip splat2 { get; private set; }
        public AudioClip DeadAC { get; private set; }
        public AudioClip Bgm { get; private set; }
        public AudioClip bomb { get; private set; }
        public AudioClip gameover { get; private set; }
        public AudioClip cutFruit { get; private set; }
        public AudioClip threeTime { get; private set; }

        /// <summary>
        /// Init is called from PlayerControl.Awake. Each loader fills only its own list, so the
        /// order of these calls does not matter, and a second call reloads everything into new list
        /// objects.
        /// </summary>
        public void Init()
        {
            InItAudio();
            FullFriuts();
            CloneHalfFriuts();
            OnEffects();
            OnYeshuGos();
        }


        void InItAudio()
        {
            // Property names differ from clip names: bomb loads bomb_explode, gameover loads
            // gameover2 and cutFruit loads splat3. A clip that fails to load leaves its property
            // null.
            bomb = Resources.Load<AudioClip>("FruitSlice/Audio/bomb_explode");
            gameover = Resources.Load<AudioClip>("FruitSlice/Audio/gameover2");
            cutFruit = Resources.Load<AudioClip>("FruitSlice/Audio/splat3");
            threeTime = Resources.Load<AudioClip>("FruitSlice/Audio/ThreeTime");
        }
        void OnYeshuGos()
        {
            yeshuGos = new List<GameObject>();
            // Indices do not follow the file suffixes: index 0 is yezishu_1, index 1 is yezishu_3
            // and index 2 is yezishu_4.
            yeshuGos.Add(Resources.Load<GameObject>("FruitSlice/Prefab/yeshu/yezishu_1"));
            yeshuGos.Add(Resources.Load<GameObject>("FruitSlice/Prefab/yeshu/yezishu_3"));
            yeshuGos.Add(Resources.Load<GameObject>("FruitSlice/Prefab/yeshu/yezishu_4"));
        }
        void OnEffects()
        {
            Effects = new List<GameObject>();
            // Paths are relative to a Resources folder and given without an extension. A path that
            // fails to load adds null, so counts and indices never shift. Indices run from 0 for
            // FruitPt to 10 for zhadanbaozha, 11 entries in all.
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/FruitPt"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_baise_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_chengse_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_danhuang_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_fenhong_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_hongse_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_hungse_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/shuiguo_baozha_lvse_xinjia"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/bingxiangjiao_baozha"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/caidai"));
            Effects.Add(Resources.Load<GameObject>("FruitSlice/Prefab/texiao/zhadanbaozha"));
        }
        void FullFriuts()
        {
            fullFriuts = new List<GameObject>();
            // Entries 0 to 19 are the plain fruits in this order; each one's halves sit at twice
            // its index and the next slot in HalfFriuts.
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Apple_G"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Apple_R"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Banana"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Coconut"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/HoneydewMelon"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Kiwi"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Lemon"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Lime"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Orange"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pear"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pepper_G"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pepper_Pointed"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pepper_R"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pepper_Y"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pineapple"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Plum"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Pomegranate"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Strawberry"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Tomato"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/Watermelon"));
            
            // These four follow the plain fruits at indices 20 to 23, giving 24 entries. Only
            // BananaHuo and BinBanana have half prefabs; caiqiu and zhadan have none.
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/BananaHuo"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/BinBanana"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/caiqiu"));
            fullFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/fullFruit/zhadan"));
            // The logged count includes any null entries from failed loads, so it stays 24 even
            // when prefabs are missing.
            Debug.Log("fullFriuts====" + fullFriuts.Count);
        }

        void CloneHalfFriuts()
        {
            // Halves come in pairs in the same order as fullFriuts, Back or Bottom first. For
            // example, Kiwi is full index 5 and its halves are at 10 and 11. The list ends with 44
            // entries.
            HalfFriuts = new List<GameObject>();
            // The folder segment is spelled HlafFruit in every path here and must match the asset
            // folder exactly for the loads to succeed.
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Apple_G_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Apple_G_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Apple_R_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Apple_R_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Banana_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Banana_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Coconut_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Coconut_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/HoneydewMelon_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/HoneydewMelon_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Kiwi_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Kiwi_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Lemon_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Lemon_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Lime_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Lime_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Orange_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Orange_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pear_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pear_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_G_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_G_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_Pointed_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_Pointed_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_R_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_R_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_Y_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pepper_Y_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pineapple_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pineapple_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Plum_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Plum_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pomegranate_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Pomegranate_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Strawberry_Half_Back"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Strawberry_Half_Front"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Tomato_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Tomato_Half_Top"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Watermelon_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Watermelon_Half_Top"));
            // The Z-prefixed halves keep the pairing: ZBanana_Half_*_huo at 40 and 41 match
            // BananaHuo at 20, and Z_binBanana halves at 42 and 43 match BinBanana at 21.
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/ZBanana_Half_Bottom_huo"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/ZBanana_Half_Top_huo"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Z_binBanana_Half_Bottom"));
            HalfFriuts.Add(Resources.Load<GameObject>("FruitSlice/Prefab/HlafFruit/Z_binBanana_Half_Top"));
            Debug.Log("HalfFriuts===" + HalfFriuts.Count);
        }


    }
}
