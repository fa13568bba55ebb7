// Stand-in for the clinic server: answers the JSON POST requests of SQSeverDataManager over
// HttpListener on loopback, with the clinic's patients, doctors, examination records, training
// sessions, top-ups and game scores held in memory (loaded from a JSON file at start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace SQServer
{
    public class Server
    {
        private readonly Store store;
        private HttpListener listener;
        private Thread thread;

        public Server(string dataFile)
        {
            store = JsonMapper.ToObject<Store>(File.ReadAllText(dataFile, Encoding.UTF8));
            foreach (Record record in store.records)
            {
                record.SetHistory(record.medicalHistory);
                record.doctorName = DoctorName(record.doctorid);
            }
        }

        /// <summary>
        /// Starts answering on prefix (e.g. "http://127.0.0.1:18080/") on a background thread.
        /// </summary>
        public void Start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string action = context.Request.Url.AbsolutePath.Trim('/');
            int status = 200;
            JsonData reply;
            try
            {
                string text;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                JsonData request = JsonMapper.ToObject(text);
                reply = Handle(action, request);
            }
            catch (RequestError e)
            {
                status = e.Status;
                reply = Error(e.Message);
            }
            catch (Exception e)
            {
                status = 400;
                reply = Error("请求有误：" + e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJson());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JsonData Handle(string action, JsonData request)
        {
            switch (action)
            {
                case "GetUserList": return GetUserList(request);
                case "GetUserCheckListHistory": return GetUserCheckListHistory(request);
                case "GetUserDrillSetting": return GetUserDrillSetting(request);
                case "StartTrain": return StartTrain(request);
                case "GetDoctorList": return GetDoctorList(request);
                case "UpdateUserAtHospital": return UpdateUserAtHospital(request);
                case "GetHospitalArg": return GetHospitalArg(request);
                case "GetUserGameTop": return GetUserGameTop(request);
                case "GetUserGameRank": return GetUserGameRank(request);
                default: throw new RequestError(404, "没有此接口：" + action);
            }
        }

        /// <summary>
        /// {userId, query, page, pageSize} -> {total, users}: the clinic's patients whose name or
        /// phone contains query (all when empty), one page of them.
        /// </summary>
        private JsonData GetUserList(JsonData request)
        {
            string clinicId = Str(request, "userId");
            string query = Str(request, "query") ?? "";
            int page = (int)Num(request, "page");
            int pageSize = (int)Num(request, "pageSize");
            List<Patient> found = store.patients
                .Where(p => p.clinicId == clinicId && (p.username.Contains(query) || p.telPhone.Contains(query)))
                .ToList();
            JsonData users = NewArray();
            foreach (Patient patient in found.Skip((page - 1) * pageSize).Take(pageSize))
            {
                users.Add(PlayerJson(patient));
            }
            JsonData reply = new JsonData();
            reply["total"] = found.Count;
            reply["users"] = users;
            return reply;
        }

        /// <summary>
        /// {objectId} -> {objectId, username, telPhone, residueCount, records}: the patient and
        /// the examination records, oldest first.
        /// </summary>
        private JsonData GetUserCheckListHistory(JsonData request)
        {
            Patient patient = FindPatient(Str(request, "objectId"));
            JsonData records = NewArray();
            foreach (Record record in store.records.Where(r => r.objectId == patient.objectId))
            {
                records.Add(JsonMapper.ToObject(JsonMapper.ToJson(record)));
            }
            JsonData reply = PlayerJson(patient);
            reply["records"] = records;
            return reply;
        }

        /// <summary>
        /// {objectId} -> {trainingTime, dyTrainingTime, flickerFrequency, spaceFrequency}.
        /// </summary>
        private JsonData GetUserDrillSetting(JsonData request)
        {
            Patient patient = FindPatient(Str(request, "objectId"));
            return JsonMapper.ToObject(JsonMapper.ToJson(patient.drill));
        }

        /// <summary>
        /// {objectId} -> the patient: uses one session up and records it with the time now.
        /// </summary>
        private JsonData StartTrain(JsonData request)
        {
            Patient patient = FindPatient(Str(request, "objectId"));
            if (patient.residueCount <= 0)
            {
                throw new RequestError(409, "剩余训练次数不足，请先充值！");
            }
            patient.residueCount--;
            Session session = new Session();
            session.clinicId = patient.clinicId;
            session.objectId = patient.objectId;
            session.time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            store.sessions.Add(session);
            return PlayerJson(patient);
        }

        /// <summary>
        /// {userId} -> {doctors: [{doctorid, szname}]}.
        /// </summary>
        private JsonData GetDoctorList(JsonData request)
        {
            string clinicId = Str(request, "userId");
            JsonData doctors = NewArray();
            foreach (Doctor doctor in store.doctors.Where(d => d.clinicId == clinicId))
            {
                JsonData item = new JsonData();
                item["doctorid"] = doctor.doctorid;
                item["szname"] = doctor.szname;
                doctors.Add(item);
            }
            JsonData reply = new JsonData();
            reply["doctors"] = doctors;
            return reply;
        }

        /// <summary>
        /// {objectId and the 29 record fields} -> the patient: stores them in the patient's latest
        /// record (a new one if there is none); name and phone go to the patient too.
        /// </summary>
        private JsonData UpdateUserAtHospital(JsonData request)
        {
            Patient patient = FindPatient(Str(request, "objectId"));
            Record record = store.records.LastOrDefault(r => r.objectId == patient.objectId);
            if (record == null)
            {
                record = new Record();
                record.objectId = patient.objectId;
                store.records.Add(record);
            }
            record.username = Str(request, "username");
            record.gender = Str(request, "gender");
            record.dateOfBirth = Str(request, "dateOfBirth");
            record.telPhone = Str(request, "telPhone");
            record.doctorid = Str(request, "doctorid");
            record.doctorName = DoctorName(record.doctorid);
            record.address = Str(request, "address");
            record.visionState = Str(request, "visionState");
            record.UCVAR = Str(request, "UCVAR");
            record.UCVAL = Str(request, "UCVAL");
            record.CVAR = Str(request, "CVAR");
            record.CVAL = Str(request, "CVAL");
            record.sphR = Str(request, "sphR");
            record.sphL = Str(request, "sphL");
            record.columnMirrorR = Str(request, "columnMirrorR");
            record.columnMirrorL = Str(request, "columnMirrorL");
            record.axialDirectionR = Str(request, "axialDirectionR");
            record.axialDirectionL = Str(request, "axialDirectionL");
            record.SetHistory(Str(request, "medicalHistory"));
            record.simultaneous = Str(request, "simultaneous");
            record.eyepos = Str(request, "eyepos");
            record.eyeresult = Str(request, "eyeresult");
            record.fusion = Str(request, "fusion");
            record.stereopsis = Str(request, "stereopsis");
            record.contrastsensitivity = Str(request, "contrastsensitivity");
            record.visualoutline = Str(request, "visualoutline");
            record.visualdirection = Str(request, "visualdirection");
            record.Visualfine = Str(request, "Visualfine");
            record.colourvision = Str(request, "colourvision");
            record.suggest = Str(request, "suggest");
            patient.username = record.username;
            patient.telPhone = record.telPhone;
            return PlayerJson(patient);
        }

        /// <summary>
        /// {userId, start, end} -> {drillCount, topUpTotal}: the clinic's training sessions and
        /// the sum of its top-ups with start &lt;= time &lt;= end (Unix seconds).
        /// </summary>
        private JsonData GetHospitalArg(JsonData request)
        {
            string clinicId = Str(request, "userId");
            long start = Num(request, "start");
            long end = Num(request, "end");
            JsonData reply = new JsonData();
            reply["drillCount"] = store.sessions.Count(s => s.clinicId == clinicId && s.time >= start && s.time <= end);
            reply["topUpTotal"] = store.topUps.Where(t => t.clinicId == clinicId && t.time >= start && t.time <= end).Sum(t => t.amount);
            return reply;
        }

        /// <summary>
        /// {gameId, page, pageSize} -> {total, items: [{rank, userid, name, userscore}]}: each
        /// player's best score, highest first, one page of them.
        /// </summary>
        private JsonData GetUserGameTop(JsonData request)
        {
            int page = (int)Num(request, "page");
            int pageSize = (int)Num(request, "pageSize");
            List<Score> board = Board(Str(request, "gameId"));
            JsonData items = NewArray();
            int rank = (page - 1) * pageSize;
            foreach (Score score in board.Skip((page - 1) * pageSize).Take(pageSize))
            {
                rank++;
                JsonData item = new JsonData();
                item["rank"] = rank;
                item["userid"] = score.objectId;
                item["name"] = FindPatient(score.objectId).username;
                item["userscore"] = score.score;
                items.Add(item);
            }
            JsonData reply = new JsonData();
            reply["total"] = board.Count;
            reply["items"] = items;
            return reply;
        }

        /// <summary>
        /// {objectId, gameId} -> {userid, rank, score}: the player's best score and its place on
        /// the board (0 and 0 before the first game).
        /// </summary>
        private JsonData GetUserGameRank(JsonData request)
        {
            string objectId = Str(request, "objectId");
            List<Score> board = Board(Str(request, "gameId"));
            int index = board.FindIndex(s => s.objectId == objectId);
            JsonData reply = new JsonData();
            reply["userid"] = objectId;
            reply["rank"] = index + 1;
            reply["score"] = index < 0 ? 0 : board[index].score;
            return reply;
        }

        /// <summary>
        /// The best score of each player of the game, highest first (the earlier one first on a tie).
        /// </summary>
        private List<Score> Board(string gameId)
        {
            return store.scores
                .Where(s => s.gameId == gameId)
                .GroupBy(s => s.objectId)
                .Select(g => g.OrderByDescending(s => s.score).ThenBy(s => s.time).First())
                .OrderByDescending(s => s.score)
                .ThenBy(s => s.time)
                .ToList();
        }

        private Patient FindPatient(string objectId)
        {
            Patient patient = store.patients.FirstOrDefault(p => p.objectId == objectId);
            if (patient == null)
            {
                throw new RequestError(404, "没有此用户：" + objectId);
            }
            return patient;
        }

        private string DoctorName(string doctorid)
        {
            Doctor doctor = store.doctors.FirstOrDefault(d => d.doctorid == doctorid);
            return doctor == null ? "" : doctor.szname;
        }

        private static JsonData PlayerJson(Patient patient)
        {
            JsonData player = new JsonData();
            player["objectId"] = patient.objectId;
            player["username"] = patient.username;
            player["telPhone"] = patient.telPhone;
            player["residueCount"] = patient.residueCount;
            return player;
        }

        private static JsonData NewArray()
        {
            JsonData array = new JsonData();
            array.SetJsonType(JsonType.Array);
            return array;
        }

        private static JsonData Error(string message)
        {
            JsonData error = new JsonData();
            error["error"] = message;
            return error;
        }

        private static string Str(JsonData request, string key)
        {
            JsonData value = request[key];
            return value == null ? null : (string)value;
        }

        private static long Num(JsonData request, string key)
        {
            JsonData value = request[key];
            if (value.IsLong)
            {
                return (long)value;
            }
            if (value.IsDouble)
            {
                return (long)(double)value;
            }
            return (int)value;
        }

        private class RequestError : Exception
        {
            public readonly int Status;

            public RequestError(int status, string message) : base(message)
            {
                Status = status;
            }
        }
    }

    /// <summary>
    /// Everything the server keeps, as in the data file.
    /// </summary>
    public class Store
    {
        public List<Clinic> clinics;
        public List<Patient> patients;
        public List<Doctor> doctors;
        public List<Record> records;
        public List<Session> sessions;
        public List<TopUp> topUps;
        public List<Score> scores;
    }

    public class Clinic
    {
        public string id;
        public string name;
    }

    public class Patient
    {
        public string objectId;
        public string clinicId;
        public string username;
        public string telPhone;
        public int residueCount;
        public DrillSetting drill;
    }

    public class DrillSetting
    {
        public int trainingTime;
        public int dyTrainingTime;
        public int flickerFrequency;
        public int spaceFrequency;
    }

    public class Doctor
    {
        public string doctorid;
        public string clinicId;
        public string szname;
    }

    /// <summary>
    /// One examination record of a patient (objectId), in the string formats of the edit page.
    /// </summary>
    public class Record
    {
        public string objectId;
        public string username;
        public string gender;
        public string dateOfBirth;
        public string telPhone;
        public string doctorid;
        public string doctorName;
        public string address;
        public string visionState;
        public string UCVAR;
        public string UCVAL;
        public string CVAR;
        public string CVAL;
        public string sphR;
        public string sphL;
        public string columnMirrorR;
        public string columnMirrorL;
        public string axialDirectionR;
        public string axialDirectionL;
        // The digits of the history toggles: 0 amblyopia, 1 strabotomy, 2 excimer surgery,
        // 3 lens implantation, 4 RGP ("04" = amblyopia and RGP).
        public string medicalHistory;
        public bool isAmblyopia;
        public bool isStrabotomy;
        public bool isExcimerSurgery;
        public bool isLensImplantation;
        public bool isRGP;
        public string simultaneous;
        public string eyepos;
        public string eyeresult;
        public string fusion;
        public string stereopsis;
        public string contrastsensitivity;
        public string visualoutline;
        public string visualdirection;
        public string Visualfine;
        public string colourvision;
        public string suggest;

        public void SetHistory(string history)
        {
            medicalHistory = history ?? "";
            isAmblyopia = medicalHistory.Contains("0");
            isStrabotomy = medicalHistory.Contains("1");
            isExcimerSurgery = medicalHistory.Contains("2");
            isLensImplantation = medicalHistory.Contains("3");
            isRGP = medicalHistory.Contains("4");
        }
    }

    public class Session
    {
        public string clinicId;
        public string objectId;
        public long time;
    }

    public class TopUp
    {
        public string clinicId;
        public string objectId;
        public int amount;
        public long time;
    }

    public class Score
    {
        public string gameId;
        public string objectId;
        public int score;
        public long time;
    }
}
