using UnityEngine;

public class LoadImageRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns a fixed 5 degrees per frame, so the spin speed depends on frame rate.
        transform.Rotate(Vector3.forward,5);
    }
}
