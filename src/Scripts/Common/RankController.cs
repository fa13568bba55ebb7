/*
 * Singleton that keeps the ranking page state and fills the ranking panel. RankView passes itself
 * to InitWithView, which wires the panel's close and paging buttons to this class. ReqRankList
 * records the page, score and close callback, shows the current score and asks SQSeverDataManager
 * for the player's rank and one page of the top list. UpdateRankList and UpdateSelfGrade then draw
 * whatever is stored in RankItems and HistoryGameData. The paging buttons request five rows per
 * page, and lastOperateFlag records which request ran so that an empty reply can be handled.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using モ.UI;
using LitJson;
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Scripts.Common
{
    public class RankController
    {
        public int CountNum;

        /// <summary>
        /// One-based page number; the paging buttons change it before sending the request.
        /// </summary>
        public uint CurPage;


        /// <summary>
        /// Rows for the current page; row i is drawn into view slot i.
        /// </summary>
        public List<RankItem> RankItems;

        public GameHistoryData HistoryGameData;

        /// <summary>
        /// Invoked when the panel closes, then cleared.
        /// </summary>
        private System.Action closeCallBack;

        private int curScore;

        /// <summary>
        /// Records which action sent the last top-list request; only Next changes how an empty
        /// reply is treated.
        /// </summary>
        private OperateFlag lastOperateFlag;

        private RankView rankView;

        /// <summary>
        /// Created once, when the type is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly RankController singleInstance = new RankController();

        private RankController()
        {
        }

        public static RankController Instance
        {
            get { return singleInstance; }
        }

        /// <summary>
        /// Must run before ReqRankList or the Update methods, since they all use rankView; a view
        /// that is not a RankView leaves rankView null.
        /// </summary>
        public void InitWithView(MonoBehaviour view)
        {
            rankView = view as RankView;
            InitButtonClick();
        }

        /// <summary>
        /// 返回游戏监听
        /// </summary>
        public void OnBack()
        {

        }

        /// <summary>
        /// 请求排行榜
        /// </summary>
        /// <param name="gameId">游戏Id</param>
        /// <param name="curPage">当前页数</param>
        /// <param name="pageCon">每页条数</param>
        /// <param name="callBack">关闭排行榜回调</param>
        public void ReqRankList(string gameId, uint curPage, uint pageCon, int score = 0, Action callBack = null)
        {
            // The own-rank request uses the game id from DrillSettingData, while the top-list
            // request below uses the gameId argument.
            UnitySingleton<SQSeverDataManager>.Instance.OnUserGameRank(DrillSettingData.INSTANCE.PlayerID, DrillSettingData.INSTANCE.GameId);
            CurPage = curPage;
            lastOperateFlag = OperateFlag.Search;
            curScore = score;
            closeCallBack = callBack;
            // The score passed in is only displayed here and defaults to 0.
            rankView.MyScoreTransform.Find("Score0/ScoreText").GetComponent<Text>().text = "当前：" + curScore.ToString();
            UnitySingleton<SQSeverDataManager>.Instance.OnUserGameTop(gameId, curPage, pageCon);

        }

        /// <summary>
        /// 刷新自己的排行数据
        /// </summary>
        public void UpdateSelfGrade()
        {
            // Does nothing until HistoryGameData has been set.
            if (HistoryGameData != null)
            {
                Debug.Log(HistoryGameData.rank.ToString() + "----" + HistoryGameData.score.ToString());
                rankView.MyScoreTransform.Find("Score0/bestGrade").GetComponent<Text>().text = "历史:" + HistoryGameData.score.ToString();
                rankView.MyScoreTransform.Find("Score0/historyRank").GetComponent<Text>().text = "总排名：" + HistoryGameData.rank.ToString();
            }
        }

        /// <summary>
        /// 刷新排行榜
        /// </summary>
        public void UpdateRankList()
        {
            rankView.Show();
            if (RankItems != null && RankItems.Count > 0)
            {
                Debug.Log(RankItems);
                Debug.Log(rankView.RankList.Count);
                rankView.PageText.text = CurPage.ToString();
                // Slots with no matching row are hidden, and rows beyond the number of slots are
                // not drawn.
                for (var i = 0; i < rankView.RankList.Count; i++)
                {
                    Debug.Log("RankList!!!");
                    Debug.Log("RankItemsCount" + RankItems.Count.ToString());
                    if (RankItems.Count >= i + 1)
                    {
                        (rankView.RankList[i]).gameObject.SetActive(true);
                        // On page 1 the first three slots show an icon instead of a number; other
                        // slots show (CurPage - 1) * 5 + i + 1, so page 3, slot 1 shows 12.
                        if (CurPage == 1 && i <= 2)
                        {
                            Debug.Log((rankView.RankList[i]).Find("RankIcon"));

                            Debug.Log((rankView.RankList[i]).Find("RankValueText"));
                            (rankView.RankList[i]).Find("RankIcon").gameObject.SetActive(true);
                            (rankView.RankList[i]).Find("RankValueText").gameObject.SetActive(false);
                        }
                        else
                        {
                            (rankView.RankList[i]).Find("RankIcon").gameObject.SetActive(false);
                            (rankView.RankList[i]).Find("RankValueText").gameObject.SetActive(true);
                            (rankView.RankList[i]).Find("RankValueText").GetComponent<Text>().text = ((CurPage - 1) * 5 + i + 1).ToString();
                        }
                        Debug.Log("Show Data");
                        (rankView.RankList[i]).Find("NameText").GetComponent<Text>().text = RankItems[i].name;
                        (rankView.RankList[i]).Find("ScoreText").GetComponent<Text>().text = RankItems[i].userscore.ToString();
                    }
                    else
                    {
                        (rankView.RankList[i]).Find("RankIcon").gameObject.SetActive(false);
                        (rankView.RankList[i]).Find("RankValueText").gameObject.SetActive(false);
                        (rankView.RankList[i]).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // An empty reply after Next undoes the increment, so CurPage stays on the last
                // page that had data; a new request (Search) keeps the page it asked for.
                if (lastOperateFlag == OperateFlag.Next)
                {
                    CurPage--;
                }

                // The slots keep whatever they showed before; only the message is added.
                UnitySingleton<UIHintPage>.Instance.ShowMessage("没有更多了！");
            }
        }


        #region 按钮回调

        private void OnClose()
        {

            // Restores normal time scale when the panel closes.
            Time.timeScale = 1;
            closeCallBack?.Invoke();
            // Cleared so that a later close does not call the same callback again.
            closeCallBack = null;
            curScore = 0;
            rankView.Hide();
        }

        private void OnClickPreviousPage()
        {
            // Stops at page 1, so no request ever asks for page 0.
            if (CurPage == 1)
            {
                UnitySingleton<UIHintPage>.Instance.ShowMessage("已经是最开始了！");
                return;
            }

            lastOperateFlag = OperateFlag.Previous;
            // The pre-decrement sends the new page number; the five rows per page match the rank
            // formula in UpdateRankList.
            UnitySingleton<SQSeverDataManager>.Instance.OnUserGameTop(DrillSettingData.INSTANCE.GameId, --CurPage,
                5);
        }

        private void OnClickNextPage()
        {
            lastOperateFlag = OperateFlag.Next;
            // The pre-increment sends the new page; if the reply is empty, UpdateRankList steps
            // CurPage back.
            UnitySingleton<SQSeverDataManager>.Instance.OnUserGameTop(DrillSettingData.INSTANCE.GameId, ++CurPage,
                5);
        }


        #endregion

        /// <summary>
        /// Each call adds one more listener per button; RankView calls it once, from Start.
        /// </summary>
        private void InitButtonClick()
        {
            rankView.CloseButton.onClick.AddListener(OnClose);
            rankView.PrePageButton.onClick.AddListener(OnClickPreviousPage);
            rankView.NextPageButton.onClick.AddListener(OnClickNextPage);
        }

        private enum OperateFlag
        {
            Previous,

            Next,

            Search
        }
    }
}
