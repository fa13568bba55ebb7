/*
 * Shows which hand is raised on a pair of hand icons; each hand has a state1 and a state2 child
 * that the round's events switch between. NormalAction shows state2 on both hands and shows this
 * object, and ReadyAction shows state1 on the chosen side. PlayAction hides the whole object until
 * the next Normal.
 */
using UnityEngine;

namespace PlayBowing
{
    public class HandStateControler : UnitySingleton<GuideControler>
    {
        private GameManager mGameManage;
        // Use this for initialization
        void Start()
        {
            if (!mGameManage) mGameManage = UnitySingleton<GameManager>.Instance;

            if (mGameManage)
            {
                mGameManage.NormalAction += OnNormal;
                mGameManage.ReadyAction += OnReady;
                mGameManage.PlayAction += OnPlay;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnNormal()
        {
            // The Find paths require LeftHand and RightHand children, each with state1 and state2.
            transform.Find("LeftHand/state1").gameObject.SetActive(false);
            transform.Find("LeftHand/state2").gameObject.SetActive(true);
            transform.Find("RightHand/state1").gameObject.SetActive(false);
            transform.Find("RightHand/state2").gameObject.SetActive(true);
            // Shows the object again after OnPlay hid it; this handler still runs while the object
            // is inactive because it is called through a plain delegate.
            this.gameObject.SetActive(true);
        }

        private void OnReady(bool isLeft)
        {
            // Only the chosen hand changes; the other keeps state2.
            if (isLeft)
            {
                transform.Find("LeftHand/state1").gameObject.SetActive(true);
                transform.Find("LeftHand/state2").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("RightHand/state1").gameObject.SetActive(true);
                transform.Find("RightHand/state2").gameObject.SetActive(false);
            }
        }

        private void OnPlay(int guide)
        {
            // Hidden for the whole throw until NormalAction.
            this.gameObject.SetActive(false);

        }

        private void OnDestroy()
        {
            if (mGameManage)
            {
                mGameManage.NormalAction -= OnNormal;
                mGameManage.ReadyAction -= OnReady;
                mGameManage.PlayAction -= OnPlay;
            }
        }
    }
}
