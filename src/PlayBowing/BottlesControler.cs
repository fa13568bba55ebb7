/*
 * Manages the pins, which are every child of this object. When ResultAction fires, it scores the
 * throw and then puts the pins back where they stood at Start. It also lowers mDangBan after a
 * result, raises it when a throw is readied, and gives the pins the opposite material to the ball.
 */
using DG.Tweening;
using UnityEngine;

namespace PlayBowing
{
    public class BottlesControler : UnitySingleton<BottlesControler>
    {
        private Transform[] mBottles;
        [SerializeField]
        private Transform mDangBan;

        [SerializeField]
        private Material mRedMat;
        [SerializeField]
        private Material mBlueMat;

        private GameManager mGameManage;
        private Vector3[] mInitPos;

        // Use this for initialization
        void Start()
        {
            if (!mGameManage) mGameManage = UnitySingleton<GameManager>.Instance;

            int childCount = transform.childCount;
            mBottles = new Transform[childCount];
            // Start positions indexed like mBottles; Start must run before any result event.
            mInitPos = new Vector3[childCount];
            for (int i = 0; i < childCount; ++i)
            {
                mBottles[i] = transform.GetChild(i);
                mInitPos[i] = mBottles[i].position;
            }

            if (mGameManage)
            {
                mGameManage.ResultAction += OnResult;
                mGameManage.ReadyAction += OnReady;
                mGameManage.PlayAction += OnPlay;
                mGameManage.ChangeMatAction += OnChangeMat;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnResult()
        {
            int count = 0;
            foreach (var item in mBottles)
            {
                // A pin counts as down if it was pushed past z 50.1 or tilted more than 10 degrees
                // on x or z. Unity reports angles in 0..360, so the below-350 test lets a small
                // backward tilt such as 355 count as standing.
                if (item.position.z > 50.1f || (System.Math.Abs(item.eulerAngles.x) > 10f && item.eulerAngles.x < 350f)
                    || (System.Math.Abs(item.eulerAngles.z) > 10f && item.eulerAngles.z < 350f))
                {
                    count++;
                }

                // IndexOf finds the pin's own slot, which is its position in this loop.
                item.position = mInitPos[System.Array.IndexOf(mBottles, item)];
                item.GetComponent<Rigidbody>().velocity = Vector3.zero;
                item.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                item.localEulerAngles = Vector3.zero;
            }
            // Ten or more pins down earns back one ball.
            if (count >= 10)
            {
                mGameManage.AddBallCount(1);
            }
            // The first three pins are worth 1 point each and every pin beyond them 4. For
            // example, 5 down gives 3 + 2*4 = 11, and 10 down gives 3 + 7*4 = 31.
            if (count <= 3)
            {
                mGameManage.AddScore(count);
            }
            else
            {
                mGameManage.AddScore(3 + (count - 3) * 4);
            }
            // Lowers mDangBan to y 0 over 0.6 seconds after scoring.
            mDangBan.DOMove(new Vector3(0f, 0f, 46.39f), 0.6f);

        }

        private void OnReady(bool isLeft)
        {
            // Raises mDangBan to y 3.5 over 0.6 seconds when a throw is readied.
            mDangBan.DOMove(new Vector3(0f, 3.5f, 46.39f), 0.6f);
        }

        private void OnPlay(int guide)
        {
        }

        private void OnChangeMat(bool isRed)
        {
            for (int i = 0; i < mBottles.Length; i++)
            {
                // Uses the opposite material to the ball: red mode gives the pins blue.
                mBottles[i].GetComponent<MeshRenderer>().material = isRed ? mBlueMat : mRedMat;
            }
        }


        private void OnDestroy()
        {
            mGameManage.ResultAction -= OnResult;
            mGameManage.ReadyAction -= OnReady;
            mGameManage.PlayAction -= OnPlay;
            mGameManage.ChangeMatAction -= OnChangeMat;
        }
    }
}
