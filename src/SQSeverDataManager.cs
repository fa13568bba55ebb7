using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Scripts.Common;
using Scripts.Entity;
using UnityEngine;

/// <summary>
/// What the next user-history reply is for: the sessions left before a drill starts (Number), or
/// the records shown by the edit page with its doctor list (UserDataDoctor).
/// </summary>
public enum GetUserCheckListHistory
{
    Number,
    UserDataDoctor
}

/// <summary>
/// The client of the clinic server. Each request is an HTTP POST of a JSON body to ServerUrl +
/// action, sent off the main thread; a coroutine waits for it and hands the reply to its page on
/// the main thread. A failed request is logged and shown with UIHintPage.
/// </summary>
public class SQSeverDataManager : UnitySingleton<SQSeverDataManager>
{
    //服务器地址
    public static string ServerUrl = "http://127.0.0.1:18080/";
    //医院账号id
    public string UserID = "1001";
    public GetUserCheckListHistory getUserCheckListHistory;

    private static readonly HttpClient http = new HttpClient();
    private int pending;

    /// <summary>
    /// Requests whose answer has not come back yet; the host lets them arrive before it runs a frame.
    /// </summary>
    public static int InFlight;

    /// <summary>
    /// True from sending a request until its reply has been handled or its failure shown.
    /// </summary>
    public bool IsWaiting
    {
        get { return pending > 0; }
    }

    /// <summary>
    /// 获取医院的用户列表(按姓名或电话模糊查询，分页)
    /// </summary>
    public void OnGetUserList(string userId, string query, uint page, uint pageSize)
    {
        JsonData body = new JsonData();
        body["userId"] = userId;
        body["query"] = query;
        body["page"] = (long)page;
        body["pageSize"] = (long)pageSize;
        Send<UserListReply>("GetUserList", body, reply =>
        {
            UIUserListViewPage.queryList = reply.users;
            UIUserListViewPage.INSTANCE.GetAllPageNumber(reply.total);
            UIUserListViewPage.INSTANCE.GetAllUserData(true);
        });
    }

    /// <summary>
    /// 开始训练前查询用户剩余次数
    /// </summary>
    public void OnStartTrainStatus(string userId)
    {
        GetUserCheckList(userId);
    }

    /// <summary>
    /// 获取用户的训练设置
    /// </summary>
    public void OnUserRarg(string userId)
    {
        JsonData body = new JsonData();
        body["objectId"] = userId;
        Send<UserDrillSetting>("GetUserDrillSetting", body, setting =>
        {
            DrillSettingData.INSTANCE.TranningData(setting.trainingTime, setting.dyTrainingTime,
                setting.flickerFrequency, setting.spaceFrequency);
        });
    }

    /// <summary>
    /// 开始训练：服务器记录一次训练并扣除一次
    /// </summary>
    public void OnStartTrain(string userId)
    {
        JsonData body = new JsonData();
        body["objectId"] = userId;
        Send<PlayerData>("StartTrain", body, player =>
        {
            Debug.Log("训练已记录：" + player.username + " 剩余次数：" + player.residueCount);
        });
    }

    /// <summary>
    /// 获取医院的医生列表；用于编辑页时再取当前用户的检查记录
    /// </summary>
    public void OnGetDoctorList(string userId)
    {
        JsonData body = new JsonData();
        body["userId"] = userId;
        Send<DoctorListReply>("GetDoctorList", body, reply =>
        {
            DoctorDataList.doctorDataList = reply.doctors;
            if (getUserCheckListHistory == GetUserCheckListHistory.UserDataDoctor)
            {
                GetUserCheckList(UIUserListViewPage.CURPLAYERDATA.objectId);
            }
        });
    }

    /// <summary>
    /// 保存用户的检查记录
    /// </summary>
    public void OnUpdateUserAtHospital(string objectId, string username, string gender, string dateOfBirth,
        string telPhone, string doctorid, string address, string visionState,
        string UCVAR, string UCVAL, string CVAR, string CVAL,
        string sphR, string sphL, string columnMirrorR, string columnMirrorL,
        string axialDirectionR, string axialDirectionL, string medicalHistory,
        string simultaneous, string eyepos, string eyeresult, string fusion, string stereopsis,
        string contrastsensitivity, string visualoutline, string visualdirection, string Visualfine,
        string colourvision, string suggest)
    {
        JsonData body = new JsonData();
        body["objectId"] = objectId;
        body["username"] = username;
        body["gender"] = gender;
        body["dateOfBirth"] = dateOfBirth;
        body["telPhone"] = telPhone;
        body["doctorid"] = doctorid;
        body["address"] = address;
        body["visionState"] = visionState;
        body["UCVAR"] = UCVAR;
        body["UCVAL"] = UCVAL;
        body["CVAR"] = CVAR;
        body["CVAL"] = CVAL;
        body["sphR"] = sphR;
        body["sphL"] = sphL;
        body["columnMirrorR"] = columnMirrorR;
        body["columnMirrorL"] = columnMirrorL;
        body["axialDirectionR"] = axialDirectionR;
        body["axialDirectionL"] = axialDirectionL;
        body["medicalHistory"] = medicalHistory;
        body["simultaneous"] = simultaneous;
        body["eyepos"] = eyepos;
        body["eyeresult"] = eyeresult;
        body["fusion"] = fusion;
        body["stereopsis"] = stereopsis;
        body["contrastsensitivity"] = contrastsensitivity;
        body["visualoutline"] = visualoutline;
        body["visualdirection"] = visualdirection;
        body["Visualfine"] = Visualfine;
        body["colourvision"] = colourvision;
        body["suggest"] = suggest;
        Send<PlayerData>("UpdateUserAtHospital", body, player =>
        {
            Debug.Log("用户信息已保存：" + player.username + " " + player.telPhone);
        });
    }

    /// <summary>
    /// 统计医院在[start, end](Unix秒)内的训练次数和充值金额
    /// </summary>
    public void OnGetHospitalArg(string userId, uint start, uint end)
    {
        JsonData body = new JsonData();
        body["userId"] = userId;
        body["start"] = (long)start;
        body["end"] = (long)end;
        Send<HospitalArgReply>("GetHospitalArg", body, reply =>
        {
            HospitalDrillAndTopUpData.Instance.GetUserDrillTopUpCount(reply.drillCount.ToString(), reply.topUpTotal.ToString());
        });
    }

    /// <summary>
    /// 获取游戏排行榜的一页
    /// </summary>
    public void OnUserGameTop(string gameId, uint page, uint pageSize)
    {
        JsonData body = new JsonData();
        body["gameId"] = gameId;
        body["page"] = (long)page;
        body["pageSize"] = (long)pageSize;
        Send<GameTopReply>("GetUserGameTop", body, reply =>
        {
            RankController.Instance.RankItems = reply.items;
            RankController.Instance.UpdateRankList();
        });
    }

    /// <summary>
    /// 获取用户在游戏中的最好成绩和排名
    /// </summary>
    public void OnUserGameRank(string playerId, string gameId)
    {
        JsonData body = new JsonData();
        body["objectId"] = playerId;
        body["gameId"] = gameId;
        Send<GameHistoryData>("GetUserGameRank", body, history =>
        {
            RankController.Instance.HistoryGameData = history;
            RankController.Instance.UpdateSelfGrade();
        });
    }

    /// <summary>
    /// The user-history request: its reply goes where getUserCheckListHistory says.
    /// </summary>
    private void GetUserCheckList(string userId)
    {
        JsonData body = new JsonData();
        body["objectId"] = userId;
        Send<UserCheckListReply>("GetUserCheckListHistory", body, reply =>
        {
            if (getUserCheckListHistory == GetUserCheckListHistory.Number)
            {
                Debug.Log("剩余训练次数：" + reply.residueCount);
                if (reply.residueCount > 0)
                {
                    UIUserListViewPage.INSTANCE.GetPlayerNum();
                }
                else
                {
                    UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                }
            }
            else
            {
                UIUserViewPage.LPQD = reply.records;
                if (reply.records.Count > 0)
                {
                    UIUserViewPage.curPlayer = reply.records[reply.records.Count - 1];
                }
                else
                {
                    // No record yet: saving the form makes the first one.
                    UIUserViewPage.curPlayer = new UserCheckData();
                    UIUserViewPage.curPlayer.objectId = reply.objectId;
                    UIUserViewPage.curPlayer.username = reply.username;
                    UIUserViewPage.curPlayer.telPhone = reply.telPhone;
                }
                UIUserEditPage.instance.OnSetDocotersDrop(DoctorDataList.doctorDataList);
            }
        });
    }

    /// <summary>
    /// Posts body to ServerUrl + action on a worker thread and starts the coroutine that waits for
    /// the reply.
    /// </summary>
    private void Send<T>(string action, JsonData body, Action<T> onReply) where T : class
    {
        pending++;
        string url = ServerUrl + action;
        string json = body.ToJson();
        Debug.Log("请求 " + url);
        Interlocked.Increment(ref InFlight);
        Task<string> task = Task.Run(() => Post(url, json));
        task.ContinueWith(_ => Interlocked.Decrement(ref InFlight));
        StartCoroutine(WaitReply(action, task, onReply));
    }

    private static async Task<string> Post(string url, string json)
    {
        using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
        using (HttpResponseMessage response = await http.PostAsync(url, content))
        {
            string text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(ServerError(text), null, response.StatusCode);
            }
            return text;
        }
    }

    /// <summary>
    /// The "error" text of an error reply, else the reply itself.
    /// </summary>
    private static string ServerError(string text)
    {
        JsonData data;
        try
        {
            data = JsonMapper.ToObject(text);
        }
        catch (Exception)
        {
            return text;
        }
        if (data != null && data.IsObject && data.ContainsKey("error"))
        {
            return (string)data["error"];
        }
        return text;
    }

    /// <summary>
    /// Waits a frame at a time until the request is done, then, on the main thread, maps the
    /// reply and hands it on, or shows the failure. It waits at least one frame, so a fast reply
    /// is never handed on inside the request call, before the caller has set what the reply
    /// depends on (getUserCheckListHistory).
    /// </summary>
    private IEnumerator WaitReply<T>(string action, Task<string> task, Action<T> onReply) where T : class
    {
        do
        {
            yield return null;
        }
        while (!task.IsCompleted);
        try
        {
            T reply = null;
            string error = null;
            if (task.IsFaulted || task.IsCanceled)
            {
                Exception e = task.Exception == null ? null : task.Exception.GetBaseException();
                HttpRequestException httpError = e as HttpRequestException;
                if (httpError != null && httpError.StatusCode != null)
                {
                    error = httpError.Message;
                }
                else
                {
                    Debug.Log(action + " 连接服务器失败：" + (e == null ? "超时" : e.Message));
                    error = "连接服务器失败，请检查网络！";
                }
            }
            else
            {
                try
                {
                    reply = JsonMapper.ToObject<T>(task.Result);
                }
                catch (Exception e)
                {
                    Debug.Log(action + " 回复格式不对：" + e.Message);
                }
                if (reply == null)
                {
                    error = "服务器数据有误！";
                }
            }
            if (error != null)
            {
                Debug.Log(action + " 请求失败：" + error);
                UnitySingleton<UIHintPage>.Instance.ShowMessage(error);
            }
            else
            {
                onReply(reply);
            }
        }
        finally
        {
            pending--;
        }
    }

    private class UserListReply
    {
        public int total;
        public List<PlayerData> users;
    }

    private class UserCheckListReply
    {
        public string objectId;
        public string username;
        public string telPhone;
        public int residueCount;
        public List<UserCheckData> records;
    }

    private class DoctorListReply
    {
        public List<DoctorData> doctors;
    }

    private class HospitalArgReply
    {
        public int drillCount;
        public int topUpTotal;
    }

    private class GameTopReply
    {
        public List<RankItem> items;
    }
}
