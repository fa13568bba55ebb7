/*
 * Drives the bowling ball through the round that GameManager broadcasts as events. The ball waits
 * at a start point, glides to a left or right ready point, and follows the tracked hand sideways
 * and up during Ready. It is then launched by force in Play and reset on Result. Update also
 * counts four seconds after the ball passes z 50 before raising the result event, and LateUpdate
 * keeps the camera trailing the ball. GameManager's isMove flag pauses hand control and camera
 * follow while tweens run.
 */
using DG.Tweening;
using UnityEngine;

namespace PlayBowing
{
    public class BallControler : MonoBehaviour
    {
        /// <summary>
        /// Duration in seconds of the DOTween move to a ready point, not a per-frame speed.
        /// </summary>
        private float speed = 0.6f;
        private Vector3 beginPos, topReadyPos, leftReadyPos, rightReadyPos;

        [SerializeField]
        private Material mRedMat;
        [SerializeField]
        private Material mBlueMat;
        [SerializeField]
        private Transform mRedTraining;
        [SerializeField]
        private Transform mBlueTraining;


        private Rigidbody mRigidbody;
        private GameManager mGameManage;

        private bool isleft;
        private ZEDGestureCheck mZEDGestureCheck;
        private Transform mCamera;

        /// <summary>
        /// Countdown in seconds to the result event; 0 means no countdown is running.
        /// </summary>
        private float mResultTm;

        /// <summary>
        /// Chooses which training object appears at launch; kept in step with ChangeMatAction.
        /// </summary>
        private bool mIsRed = true;

        /// <summary>
        /// Hand position from the previous Ready frame; Vector3.zero means there is no sample yet,
        /// so the first frame only records the hand.
        /// </summary>
        private Vector3 lastHandPos = Vector3.zero;

        /// <summary>
        /// Lets the pin collision sound play once per throw; cleared on Result.
        /// </summary>
        private bool mIsPayAudio = false;


        // Use this for initialization
        void Start()
        {
            beginPos = new Vector3(0f, -0.23f, -48.95f);
            topReadyPos = new Vector3(0f, 1.2f, -48.95f);
            leftReadyPos = new Vector3(-2.27f, 1.2f, -48.95f);
            rightReadyPos = new Vector3(2.27f, 1.2f, -48.95f);

            if (!mGameManage) mGameManage = UnitySingleton<GameManager>.Instance;
            if (!mZEDGestureCheck) mZEDGestureCheck = ZEDGestureCheck.instance;

            if (!mRigidbody) mRigidbody = transform.GetComponent<Rigidbody>();

            if (mGameManage)
            {
                mGameManage.NormalAction += OnNormal;
                mGameManage.ResultAction += OnResult;
                mGameManage.ReadyAction += OnReady;
                mGameManage.PlayAction += OnPlay;
                mGameManage.ChangeMatAction += OnChangeMat;
            }

            // Finds the camera by its scene name; without an object named Main Camera this line
            // throws.
            mCamera = GameObject.Find("Main Camera").transform;
            mRedTraining.gameObject.SetActive(false);
            mBlueTraining.gameObject.SetActive(false);

            transform.position = beginPos;
            mResultTm = 0f;
            mIsRed = true;
            mIsPayAudio = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (mGameManage.CurGameStatus == GameManager.GameStatus.Ready && !mGameManage.GetIsMove())
            {
                // Returning here skips the rest of Update, including the result countdown and the
                // training object positions, until a user is detected.
                if (!mZEDGestureCheck || !mZEDGestureCheck.IsUserDetected) return;

                // Reads joint 7 when the left side was chosen in OnReady, otherwise joint 14.
                Vector3 curHandPos = isleft ? mZEDGestureCheck.SkeletonJointPos[7]
                    : mZEDGestureCheck.SkeletonJointPos[14];
                if (lastHandPos != Vector3.zero)
                {
                    Vector3 deltaPos = curHandPos - lastHandPos;
                    // Negating x and dropping z means the hand only shifts the ball sideways and
                    // up, never along the lane.
                    deltaPos = new Vector3(deltaPos.x * -1f, deltaPos.y, 0f);
                    // Hand motion is scaled eightfold: a hand move of +0.1 in x becomes -0.1 and
                    // then moves the ball by -0.8.
                    Vector3 tempPos = transform.position + deltaPos * 8f;
                    // Y is clamped below at 0 with no upper bound, and x is clamped to -4..4.
                    if (tempPos.y < 0)
                    {
                        tempPos = new Vector3(tempPos.x, 0f, tempPos.z);
                    }
                    else
                    {
                        tempPos = new Vector3(tempPos.x, tempPos.y, tempPos.z);
                    }
                    if (tempPos.x > 4.0f)
                    {
                        tempPos = new Vector3(4.0f, tempPos.y, tempPos.z);
                    }
                    else if (tempPos.x < -4.0f)
                    {
                        tempPos = new Vector3(-4.0f, tempPos.y, tempPos.z);
                    }
                    transform.position = tempPos;
                }
                lastHandPos = curHandPos;
            }
            else
            {
                // Leaving Ready clears the sample, so the next Ready starts from where the hand is
                // then instead of jumping by the gap.
                if (lastHandPos != Vector3.zero)
                {
                    lastHandPos = Vector3.zero;
                }
            }

            if (mGameManage.CurGameStatus == GameManager.GameStatus.Play && transform.position.z > 50.0f)
            {
                // The 0 sentinel starts a four-second countdown once the ball is past z 50 in
                // Play. When it runs out, ResultAction fires and the sentinel returns to 0.
                if (mResultTm == 0f)
                {
                    mResultTm = 4.0f;
                }
                if (mResultTm > 0f)
                {
                    mResultTm -= Time.deltaTime;
                    if (mResultTm <= 0f)
                    {
                        // Subscribers include GameManager.OnResult, which sets status to Result so
                        // this block stops running.
                        mGameManage.ResultAction();
                        mResultTm = 0f;
                    }
                }
            }

            // Both training objects trail 3.6 units behind the ball every frame, whether they are
            // shown or hidden.
            mRedTraining.position = transform.position - Vector3.forward * 3.6f;
            mBlueTraining.position = transform.position - Vector3.forward * 3.6f;
        }

        void LateUpdate()
        {
            // The camera follows only while the ball is between z -40 and 50, staying 21.21 units
            // behind on z; x and y are left alone.
            if (mGameManage.CurGameStatus == GameManager.GameStatus.Play && !mGameManage.GetIsMove()
                && transform.position.z > -40f && transform.position.z < 50f)
            {
                mCamera.position = new Vector3(mCamera.position.x, mCamera.position.y,
                    transform.position.z - 21.21f);
            }
        }

        /// <summary>
        /// Turns off gravity and zeroes the velocity so the ball stays put at the start point.
        /// </summary>
        private void OnNormal()
        {
            mRigidbody.useGravity = false;
            transform.position = beginPos;
            mRigidbody.velocity = Vector3.zero;
        }

        /// <summary>
        /// Tweens to the chosen side's ready point and clears GameManager's isMove flag when the
        /// tween ends.
        /// </summary>
        private void OnReady(bool isLeft)
        {
            mRigidbody.useGravity = false;

            isleft = isLeft;
            if (isLeft)
            {
                transform.DOMove(leftReadyPos, speed).OnComplete(delegate ()
                {
                    mGameManage.SetIsMove(false);
                });
            }
            else
            {
                transform.DOMove(rightReadyPos, speed).OnComplete(delegate ()
                {
                    mGameManage.SetIsMove(false);
                });
            }
        }

        /// <summary>
        /// Turns on gravity and pushes the ball down the lane with one AddForce of 9000 along +z.
        /// </summary>
        private void OnPlay(int guide)
        {
            UnitySingleton<AudioManager>.Instance.PayPayBallClip();
            mRigidbody.useGravity = true;
            mRigidbody.AddForce(Vector3.forward * 9000f);


            // Shows only the training object that matches the current colour.
            mRedTraining.gameObject.SetActive(mIsRed);
            mBlueTraining.gameObject.SetActive(!mIsRed);
        }

        /// <summary>
        /// Sets isMove so hand control and camera follow pause while the camera tweens back over
        /// one second. The ball is reset at once, and when the tween ends NormalAction is raised
        /// and isMove cleared.
        /// </summary>
        private void OnResult()
        {
            mGameManage.SetIsMove(true);
            mCamera.DOMove(new Vector3(0.3f, 5f, -61.21f), 1f).OnComplete(delegate ()
            {
                mGameManage.SetCurGameStatusToNormal();
                mGameManage.SetIsMove(false);
            });
            transform.position = beginPos;
            mRigidbody.velocity = Vector3.zero;
            mRigidbody.angularVelocity = Vector3.zero;

            mRedTraining.gameObject.SetActive(false);
            mBlueTraining.gameObject.SetActive(false);


            mIsPayAudio = false;
        }

        /// <summary>
        /// Swaps the ball material and, if a training object is showing, swaps which one is shown.
        /// If neither is showing before launch, OnPlay later picks one from mIsRed.
        /// </summary>
        private void OnChangeMat(bool isRed)
        {
            transform.GetComponent<MeshRenderer>().material = isRed ? mRedMat : mBlueMat;

            if (mRedTraining.gameObject.activeSelf && !isRed)
            {
                mRedTraining.gameObject.SetActive(false);
                mBlueTraining.gameObject.SetActive(true);
            }
            else if (mBlueTraining.gameObject.activeSelf & isRed)
            {
                mRedTraining.gameObject.SetActive(true);
                mBlueTraining.gameObject.SetActive(false);
            }

            mIsRed = isRed;
        }

        void OnCollisionEnter(Collision collision)
        {
            // Only objects tagged Stone trigger the sound, and only the first such hit per throw.
            if (collision.gameObject.tag == "Stone" && !mIsPayAudio)
            {
                UnitySingleton<AudioManager>.Instance.PayCollisionBottlesClip();
                mIsPayAudio = true;
            }
        }

        private void OnDestroy()
        {
            if (mGameManage)
            {
                mGameManage.NormalAction -= OnNormal;
                mGameManage.ResultAction -= OnResult;
                mGameManage.ReadyAction -= OnReady;
                mGameManage.PlayAction -= OnPlay;
                mGameManage.ChangeMatAction -= OnChangeMat;
            }
        }
    }
}
