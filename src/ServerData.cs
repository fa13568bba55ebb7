using System.Collections.Generic;

/// <summary>
/// One patient of the clinic as the server lists it.
/// </summary>
public class PlayerData
{
    public string objectId;
    public string username;
    public string telPhone;
    //剩余训练次数
    public int residueCount;
}

/// <summary>
/// One doctor of the clinic.
/// </summary>
public class DoctorData
{
    public string doctorid;
    public string szname;
}

/// <summary>
/// The clinic's doctors in the order of the doctor dropdown.
/// </summary>
public class DoctorDataList
{
    public static List<DoctorData> doctorDataList = new List<DoctorData>();
}

/// <summary>
/// One game of the game list: ids from 2000 up are 3D games, the rest 2D.
/// </summary>
public class GameListDate
{
    public int gameId;
    public string gameProcess;
    public string gamename;
}

/// <summary>
/// The account the program runs under; it names the log folder on the upload server.
/// </summary>
public class UserData
{
    public static string account;
}

/// <summary>
/// The signed-in account (MenuScene._USER).
/// </summary>
public class _User
{
}

/// <summary>
/// A patient's drill settings: minutes of 2D and 3D training, flicker and spatial frequency indexes.
/// </summary>
public class UserDrillSetting
{
    public int trainingTime;
    public int dyTrainingTime;
    public int flickerFrequency;
    public int spaceFrequency;
}

/// <summary>
/// One examination record of a patient. The server fields are the ';'-joined strings that
/// UIUserEditPage reads and builds; the fields after them hold the edit form's values.
/// </summary>
public class UserCheckData
{
    public string objectId;
    public string username;
    //"0" 女, "1" 男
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
    //既往史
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

    //同时视
    public string tss;
    public bool isLEyeYZ;
    public bool isREyeYZ;
    public string sppc;
    public string czpc;
    public string yw;
    //眼位
    public bool isgtxnx;
    public bool isgtxwx;
    public bool isywzc;
    public string mabxxs;
    //融合
    public string rh;
    public string fk1;
    public string fk2;
    //立体视
    public string lts;
    //对比敏感度
    public string dbmgd;
    public string sjlk;
    public string kjfx;
    public string sjjx;
    public string sjlksbdx;
    public string kjfxsbdx;
    public string sjjxsbdx;
    public string sj;
    public string jy;
}
