using UnityEngine;

/// <summary>
/// Holds the object whose AudioSource plays the game sound; AudioPlay keeps the background music
/// off while that source plays.
/// </summary>
public class SoundManager : UnitySingleton<SoundManager>
{
    public GameObject go;
}
