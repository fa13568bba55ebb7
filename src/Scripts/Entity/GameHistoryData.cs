/*
 * Holds the player's own record: a user id, an overall rank and a score, each a property over a
 * private field; RankController.UpdateSelfGrade displays the rank and score.
 */
namespace Scripts.Entity
{
    public class GameHistoryData
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        private string userid1;

        public string userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }
        private int rank1;

        public int rank
        {
            get { return rank1; }
            set { rank1 = value; }
        }
        private int score1;

        public int score
        {
            get { return score1; }
            set { score1 = value; }
        }
    }
}
