/*
 * Singleton ranking model built on BaseModel. Init runs AddCallBack, then RegisterCallBack, which
 * logs a message, and then stores the RankController singleton. The request and callback methods
 * take page and game arguments or raw data strings, and the nested RankList type holds a total
 * count.
 */
#region

using モ.Sdk;
using LitJson;
using UnityEngine;

#endregion

namespace Scripts.Home.Recharge
{
    public class RankModel : BaseModel
    {
        public static RankModel Instance
        {
            get { return singleInstance; }
        }

        /// <summary>
        /// Created once, when the type is first used; Instance always returns this object.
        /// </summary>
        private static readonly RankModel singleInstance = new RankModel();
        private Scripts.Common.RankController rankController;
        public override void Init()
        {
            AddCallBack();
            RegisterCallBack();
            rankController = Scripts.Common.RankController.Instance;
        }


        /// <summary>
        ///  获取的 排行榜数据 回调
        /// </summary>
        /// <param name="data"></param>
        public void RankListCallBack(string data)
        {
        }

        public void ReqRanklist(uint gameId, uint curpage, uint pagecon) { }


        /// <summary>
        /// 请求当前用户最高分
        /// </summary>
        public void ReqGameData()
        {

        }
        /// <summary>
        /// 返回的当前用户的游戏记录
        /// </summary>
        /// <param name="data"></param>
        public void UserGameDataCallBack(string data)
        {
        }

        public override void AddCallBack()
        {
        }


        public override void RegisterCallBack()
        {
            Debug.Log("注册-----");
        }

        public override void UnRegisterCallBack()
        {
        }


        #region My Code

        /// <summary>
        /// Nested type with a single field holding a total count.
        /// </summary>
        public class RankList
        {
            public int totalnum;
        }
        #endregion
    }
}
