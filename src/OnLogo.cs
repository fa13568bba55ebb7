/*
 * Keeps this object alive across scene loads from its first frame.
 */
using UnityEngine;

public class OnLogo : MonoBehaviour {

    void Start () {
        DontDestroyOnLoad(this);
	}
}
