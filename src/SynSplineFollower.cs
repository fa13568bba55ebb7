using Dreamteck.Splines;
using UnityEngine;

/// <summary>
/// Copies the speed of connectSplineFollower every frame so both followers move at the same rate.
/// </summary>
public class SynSplineFollower : MonoBehaviour
{
    public SplineFollower connectSplineFollower;
    SplineFollower mSplineFollower;
    // Start is called before the first frame update
    void Start()
    {
        mSplineFollower = GetComponent<SplineFollower>();
        
    }

    // Update is called once per frame
    void Update()
    {
        mSplineFollower.followSpeed = connectSplineFollower.followSpeed;


    }
}
