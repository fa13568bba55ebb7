/*
 * Holds one row of the ranking list: a user id, an unsigned score and a display name, each a
 * property over a private field; RankController.UpdateRankList writes a row's name and score into
 * a slot.
 */
namespace Scripts.Entity
{
    public class RankItem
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
        private uint userscore1;

        public uint userscore
        {
            get { return userscore1; }
            set { userscore1 = value; }
        }
        private string name1;

        public string name
        {
            get { return name1; }
            set { name1 = value; }
        }
    }
}
