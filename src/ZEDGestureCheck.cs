using sl;
using UnityEngine;

/// <summary>
/// Reads the body of the ZED camera (the scene's ZEDManager) each frame and turns it into the
/// gestures the games ask for. Joints: 3 head, 5/12 left/right shoulder, 7/14 left/right wrist.
/// Rules:
/// - A wrist is up while it is higher (y) than its shoulder. GetIsLeftWristUp/GetIsRightWristUp
///   report each raise once: true on the first call while the wrist is up, then false until the
///   wrist has gone below its shoulder and up again.
/// - A swipe up is a wrist rising from below its shoulder to above the head within SwipeTime
///   seconds. It stays pending (IsSwipeUp) until it is taken, by GetIsSwipeUp() or by a caller
///   setting IsGetSwipeUped, or until that wrist drops below its shoulder again. Taking it also
///   uses up that arm's raise.
/// - With no body in view nothing is up and any pending swipe is dropped; ObjectData keeps the
///   last body seen.
/// </summary>
public class ZEDGestureCheck : MonoBehaviour
{
    public static ZEDGestureCheck instance;

    private const int Head = 3, LeftShoulder = 5, LeftWrist = 7, RightShoulder = 12, RightWrist = 14;
    /// <summary>Longest time in seconds from below the shoulder to above the head for a swipe.</summary>
    private const float SwipeTime = 0.5f;

    private class Arm
    {
        public int shoulder, wrist;
        public bool up;             // wrist above the shoulder now
        public bool raiseTaken;     // this raise was already reported
        public float sinceBelow = float.MaxValue; // seconds since the wrist was last seen below the shoulder
        public bool swiped;         // this rise already made a swipe

        public void Reset()
        {
            up = false;
            raiseTaken = false;
            sinceBelow = float.MaxValue;
            swiped = false;
        }
    }

    private readonly Arm left = new Arm { shoulder = LeftShoulder, wrist = LeftWrist };
    private readonly Arm right = new Arm { shoulder = RightShoulder, wrist = RightWrist };
    private Arm swipeArm;
    private ZEDManager zedManager;

    public bool IsUserDetected { get; private set; }
    public ObjectDataSDK ObjectData { get; private set; }

    public Vector3[] SkeletonJointPos
    {
        get { return ObjectData.skeletonJointPosition; }
    }

    /// <summary>True once the last swipe is taken (or dropped by a caller); a new swipe clears it.</summary>
    public bool IsGetSwipeUped = true;

    /// <summary>A swipe up is pending (read without taking it).</summary>
    public bool IsSwipeUp
    {
        get { return swipeArm != null && !IsGetSwipeUped; }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (zedManager == null) zedManager = FindObjectOfType<ZEDManager>();
        IsUserDetected = zedManager != null && zedManager.HasBody;
        if (!IsUserDetected)
        {
            left.Reset();
            right.Reset();
            swipeArm = null;
            return;
        }
        ObjectData = zedManager.CurrentBody;
        Track(left, ObjectData.skeletonJointPosition);
        Track(right, ObjectData.skeletonJointPosition);
    }

    private void Track(Arm arm, Vector3[] joints)
    {
        float wristY = joints[arm.wrist].y;
        float shoulderY = joints[arm.shoulder].y;
        arm.up = wristY > shoulderY;
        if (wristY < shoulderY)
        {
            arm.sinceBelow = 0f;
            arm.raiseTaken = false;
            arm.swiped = false;
            if (swipeArm == arm) swipeArm = null;
            return;
        }
        arm.sinceBelow += Time.deltaTime;
        if (!arm.swiped && wristY > joints[Head].y && arm.sinceBelow <= SwipeTime)
        {
            arm.swiped = true;
            swipeArm = arm;
            IsGetSwipeUped = false;
        }
    }

    public bool GetIsLeftWristUp()
    {
        return TakeRaise(left);
    }

    public bool GetIsRightWristUp()
    {
        return TakeRaise(right);
    }

    private bool TakeRaise(Arm arm)
    {
        if (!arm.up || arm.raiseTaken) return false;
        arm.raiseTaken = true;
        return true;
    }

    /// <summary>Takes the pending swipe up: true once per swipe.</summary>
    public bool GetIsSwipeUp()
    {
        if (!IsSwipeUp) return false;
        IsGetSwipeUped = true;
        swipeArm.raiseTaken = true;
        return true;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
