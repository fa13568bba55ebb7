using UnityEngine;

/// <summary>
/// Holds the object whose AudioSource plays the game sound; AudioPlay keeps the background music
/// off while that source plays.
/// </summary>
public class SoundManager : UnitySingleton<SoundManager>
{
    // Expects: go (an object with an AudioSource).
    public GameObject go;
}
