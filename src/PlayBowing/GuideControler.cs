/*
 * Highlights the lane guide under the ball while GameManager is in Ready and shows every guide in
 * mats[0] otherwise. Each child is one guide. GetGuideIdx maps the ball's x position onto bands
 * 1.3 units wide, and Update reselects only when the band's index changes.
 */
using DG.Tweening;
using UnityEngine;

namespace PlayBowing
{
    public class GuideControler : UnitySingleton<GuideControler>
    {
        [SerializeField]
        private Material[] mats;

        [SerializeField]
        private Transform mBall;

        private GameManager mGameManage;
        private MeshRenderer[] mGuides;

        /// <summary>
        /// Set to -1 by ShowAllGuide, so entering Ready always reselects on the first frame.
        /// </summary>
        public int CurGuideIdx { get; private set; }

        // Use this for initialization
        void Start()
        {
            if (!mGameManage) mGameManage = UnitySingleton<GameManager>.Instance;

            int childCount = transform.childCount;
            mGuides = new MeshRenderer[childCount];
            for (int i = 0; i < childCount; ++i)
            {
                mGuides[i] = transform.GetChild(i).GetComponent<MeshRenderer>();
            }
        }

        /// <summary>
        /// Bands: |x| &lt; 0.65 gives 0; on the right, 0.65–1.95 gives 1, 1.95–3.25 gives 4 and
        /// beyond gives 6; the left side mirrors these as 2, 3 and 5. For example, x = -2.5 lies in
        /// -3.25..-1.95 and returns 3. Index 6 requires at least seven children.
        /// </summary>
        private int GetGuideIdx()
        {
            float posX = mBall.position.x;
            if (posX > -0.65 && posX < 0.65)
            {
                return 0;
            }
            else if (posX >= 0.65 && posX < 1.95)
            {
                return 1;
            }
            else if (posX <= -0.65 && posX > -1.95)
            {
                return 2;
            }
            else if (posX >= 1.95 && posX < 3.25)
            {
                return 4;
            }
            else if (posX <= -1.95 && posX > -3.25)
            {
                return 3;
            }
            else if (posX >= 3.25)
            {
                return 6;
            }
            else if (posX <= -3.25)
            {
                return 5;
            }
            return 0;

        }

        // Update is called once per frame
        void Update()
        {

            if (mGameManage.CurGameStatus == GameManager.GameStatus.Ready)
            {
                int curGuideIdx = GetGuideIdx();
                if (curGuideIdx != CurGuideIdx)
                {
                    SelectGuide(curGuideIdx);
                }
            }
            else
            {
                // Outside Ready this runs every frame and resets every material each time.
                ShowAllGuide();
            }

        }

        private void ShowAllGuide()
        {
            for (int i = 0; i < mGuides.Length; i++)
            {
                mGuides[i].material = mats[0];
            }
            CurGuideIdx = -1;
        }

        private void SelectGuide(int idx)
        {
            if (idx < 0 || idx > mGuides.Length)
            {
                return;
            }

            // Clears all highlights first, so exactly one guide uses mats[1].
            ShowAllGuide();
            CurGuideIdx = idx;
            mGuides[idx].material = mats[1];
        }
    }
}
