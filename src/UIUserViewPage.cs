using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chosen patient's examination records, as the server last sent them. The last record is
/// the one shown and edited.
/// </summary>
public class UIUserViewPage : MonoBehaviour
{
    public static List<UserCheckData> LPQD = new List<UserCheckData>();
    public static UserCheckData curPlayer;
}
