/*
 * Drives the game screen: combo banners, game-over panel, guide image, elapsed-time display and
 * restart. Awake publishes the component in the static Instance, which Fruit calls through
 * Instance? for banners and game over. Update adds time while playing and, on the first game,
 * counts down Config.BackCd before hiding the guide. After game over, Update waits for a ZED
 * gesture to call GameStart. Each OnShowGn shows its banner and starts a coroutine that hides it
 * one second later; the handles are kept so OnDestroy can stop them.
 */
using System.Collections;
using UnityEngine;

namespace FruitSlice
{
    public class GameView : MonoBehaviour
    {
        public static GameView Instance;
        private GameObject gameOver;
        private GameObject guiUI;
        private float time;
        private GameObject g2;
        private GameObject g3;
        private GameObject g4;
        private GameObject g5;
        private GameObject g6;
        private void Awake()
        {
           Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            // Children are looked up by path, so a missing "GameOver", "guideImage" or
            // "goodSprite/n" child throws here.
            IsThreeStart = false;
            gameOver = transform.Find("GameOver").gameObject;
            guiUI = transform.Find("guideImage").gameObject;
            time = 0;
            g2 = transform.Find("goodSprite/2").gameObject;
            g3 = transform.Find("goodSprite/3").gameObject;
            g4 = transform.Find("goodSprite/4").gameObject;
            g5 = transform.Find("goodSprite/5").gameObject;
            g6 = transform.Find("goodSprite/6").gameObject;


            g2.SetActiveSelf(false);
            g3.SetActiveSelf(false);
            g4.SetActiveSelf(false);
            g5.SetActiveSelf(false);
            g6.SetActiveSelf(false);

            DrillSettingData.INSTANCE.Score = Config.Score;
            // TopListShow.inst is checked only here; Update and GameStart use it without a check.
            if (TopListShow.inst)
            {
                TopListShow.inst.ShowRankListBtn();
                TopListShow.inst.ShowLife();
                TopListShow.inst.ShowScoreGo();
                TopListShow.inst.ShowTimeGo();
                TopListShow.inst.SetScoreText(0);
                TopListShow.inst.SetTimeText(0);
                TopListShow.inst.LifeReduce(5);
            }
            OnShowGameOver(false);
        }
        private Coroutine c2=null;
        private Coroutine c3 = null;
        private Coroutine c4 = null;
        private Coroutine c5 = null;
        private Coroutine c6 = null;
        public void OnShowG2()
        {
            // A banner already showing is left alone, so repeated calls within the second neither
            // restart nor extend its timer.
            if (!g2.activeSelf)
            {
                g2.SetActiveSelf(true);
                c2 = StartCoroutine(HideG2());
            }
     
        }

        IEnumerator HideG2()
        {
            // WaitForSeconds runs on scaled time and ignores Config.PuaseGame, so banners still
            // disappear while the game is paused.
            yield return new WaitForSeconds(1f);
            g2.SetActiveSelf(false);
        }

        public void OnShowG3()
        {
            if (!g3.activeSelf)
            {
                g3.SetActiveSelf(true);
                c3 = StartCoroutine(HideG3());
            }
          
        }

        IEnumerator HideG3()
        {
            yield return new WaitForSeconds(1f);
            g3.SetActiveSelf(false);
        }
        public void OnShowG4()
        {
            if (!g4.activeSelf)
            {
                g4.SetActiveSelf(true);
                c4=StartCoroutine(HideG4());
            }
         
        }

        IEnumerator HideG4()
        {
            yield return new WaitForSeconds(1f);
            g4.SetActiveSelf(false);
        }
        public void OnShowG5()
        {
            if (!g5.activeSelf)
            {
                g5.SetActiveSelf(true);
                c5=StartCoroutine(HideG5());
            }
      
        }

        IEnumerator HideG5()
        {
            yield return new WaitForSeconds(1f);
            g5.SetActiveSelf(false);
        }
        public void OnShowG6()
        {
            if (!g6.activeSelf)
            {
                g6.SetActiveSelf(true);
                c6=StartCoroutine(HideG6());
            }
         
        }

        IEnumerator HideG6()
        {
            yield return new WaitForSeconds(1f);
            g6.SetActiveSelf(false);
        }
        public void OnShowGameOver(bool game)
        {
            gameOver.SetActiveSelf(game);
        }
        public void OnShowGUI(bool gui)
        {
            guiUI.SetActiveSelf(gui);
        }
        /// <summary>
        /// Makes PayStartClip run once per GameView instead of every frame of the first game.
        /// </summary>
        private bool IsThreeStart=false;
        // Update is called once per frame
        void Update()
        {
            if (!Config.IsGameOver)
            {
                if (Config.PuaseGame)
                {
                    return;
                }
                // Elapsed time grows only while playing and not paused.
                time += Time.deltaTime;
                // Mathf.Round sends halves to the even integer, e.g. 2.5 shows 2 and 3.5 shows 4.
                TopListShow.inst.SetTimeText((int)Mathf.Round(time));
                if (Config.IsFristGame)
                {

                    if (!IsThreeStart)
                    {
                        UnitySingleton<ClickAudio>.Instance.PayStartClip();
                        IsThreeStart = true;

                    }
                    Config.BackCd -= Time.deltaTime;
                    // The guide stays until BackCd drops below zero; IsFristGame is then cleared,
                    // so this block runs only during the first game.
                    if (Config.BackCd < 0)
                    {
                        OnShowGUI(false);
                        Config.IsFristGame = false;
                    }

                }
            }

            if (Config.IsGameOver)
            {
                // Called every frame after game over; UseHandBack decides when a restart is
                // allowed.
                UseHandBack(ZEDGestureCheck.instance.ObjectData);
            }
        }

        public void OnGameOver()
        {
         UnitySingleton<ClickAudio>.Instance.PayGameOverClip();
            // IsGameOver halts Fruit movement, FruitManager spawning and the timer in Update.
            ZEDGestureCheck.instance.IsGetSwipeUped=true;
            Config.IsGameOver = true;
            OnShowGameOver(true);
        }
        public  void GameStart( )
        {
            PlayerControl.Instance.OnOriginPlayer();
            OnShowGameOver(false);
            // Score and lives are read back from Config after InitData so the display matches the
            // reset values.
            Config.InitData();
            gameOver.SetActive(false);
            TopListShow.inst.LifeReduce(Config.lifeNum);
            DrillSettingData.INSTANCE.Score = Config.Score;
            TopListShow.inst.SetScoreText((int)Mathf.Round(Config.Score));
            time = 0;
            TopListShow.inst.SetTimeText((int)Mathf.Round(time));
            // Set after InitData, so a later game over waits for 3 s of detected user before a
            // restart gesture counts.
            Config.ContinueCd = 3;
        }


        public void UseHandBack(sl.ObjectDataSDK obj)
        {
            if (ZEDGestureCheck.instance == null ||! ZEDGestureCheck.instance.IsUserDetected)
                return;
            // The countdown runs only while a user is detected. Example: with ContinueCd at 3, a
            // swipe up is accepted after about 3 s of detection.
            Config.ContinueCd -= Time.deltaTime;
            if (Config.ContinueCd<0)
            {
                if (ZEDGestureCheck.instance.IsSwipeUp)
                {
                    GameStart();
                }
            }
        }

        private void OnDestroy()
        {
           // Stops any hide coroutine still waiting so it doesn't touch the banners after the view
           // is destroyed.
           if( c2!=null)
            {
                StopCoroutine(c2);
                c2 = null;
            }
          
           if( c3!=null)
            {
                StopCoroutine(c3);
                c3 = null;
            }
          
            if(c4!=null)
            {
                StopCoroutine(c4);
                c4 = null;
            }
         
            if(c5!=null)
            {
                StopCoroutine(c5);
                c5 = null;
            }
         
            if(c6!=null)
            {
                StopCoroutine(c6);
                c6 = null;
            }            
           
        }
    }
}
