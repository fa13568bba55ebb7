/*
 * Holds the ranking panel's widget references. Start sets the static Instance and finds the close
 * button, own-score area, paging controls and row slots by child path. It then passes itself to
 * RankController, which wires the buttons and fills the texts, and hides the panel until Show is
 * called.
 */
#region

using System.Collections.Generic;
using モ.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Scripts.Common
{
    public class RankView : BaseView
    {
        ///UI控件
        public static RankView Instance;
        [HideInInspector]
        public Button CloseButton;
        [HideInInspector]
        public List<Transform> RankList;
        [HideInInspector]
        public Transform MyScoreTransform;

        public RankController rankController;

        [HideInInspector]
        public Button PrePageButton;

        [HideInInspector]
        public Button NextPageButton;

        [HideInInspector]
        public Text PageText;
        private RankView() { }

        private void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            Instance = this;
            InitUI();
            rankController = RankController.Instance;
            rankController.InitWithView(this);
            gameObject.SetActive(false);
        }

        public void InitUI()
        {
            CloseButton = transform.Find("CloseBtn").GetComponent<Button>();
            RankList = new List<Transform>();
            MyScoreTransform = transform.Find("MyScore");
            // Slots come from the children of Rank5 in hierarchy order, so that order decides
            // which row each slot shows.
            for (var i = 0; i < transform.Find("Rank5").childCount; i++)
            {
                RankList.Add(transform.Find("Rank5").GetChild(i));
            }

            PrePageButton = transform.Find("Paging/PrePageButton").GetComponent<Button>();
            PageText = transform.Find("Paging/PageText").GetComponent<Text>();
            NextPageButton = transform.Find("Paging/NextPageButton").GetComponent<Button>();
            // Hides the panel as soon as the references are found; Start hides it again after
            // handing over to the controller.
            transform.gameObject.SetActive(false);
        }
    }
}
