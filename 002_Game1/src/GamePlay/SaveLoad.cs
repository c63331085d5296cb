/*
 * Keeps a high-score table of 10 names and scores in SaveGameData, with the best score first, and
 * builds the file name by adding ".xml". Init must run first, because it allocates the arrays with
 * every score at 0 and every name null.
 */
namespace Game1.GamePlay
{
    [type: System.Serializable]
    public class SaveLoad
    {
        private const int SCORE_POSITIONS = 10;
        private const string FILE_END = ".xml";

        private string fileName = "";
        public SaveGameData data = new SaveGameData();

        public void Init(string file)
        {
            fileName = file;

            data.Names = new string[SCORE_POSITIONS];
            data.Scores = new int[SCORE_POSITIONS];
        }

        public bool ReachPractiseScore(int score)
        {
            // The check is strictly greater, so a score that only ties the last entry does not
            // qualify.
            if (score > data.Scores[SCORE_POSITIONS - 1])
                return true;

            return false;
        }

        public string FileName()
        {
            return fileName + FILE_END;
        }

        /// <summary>
        /// Uses the first slot whose score the new score equals or beats. If that slot already
        /// holds the same name, it is overwritten. Otherwise the lower entries shift down one place
        /// and the last one drops off. With scores 90, 80, 70, a new 80 goes into slot 1 and the
        /// old 80 moves to slot 2. A score below every entry changes nothing.
        /// </summary>
        public void PracticeScore(int score, string name)
        {
            for (int sc = 0; sc < SCORE_POSITIONS; sc++)
            {
                if (score >= data.Scores[sc])
                {
                    if (name == data.Names[sc])
                    {
                        data.Scores[sc] = score;
                        data.Names[sc] = name;
                        return;
                    }

                    if (sc < SCORE_POSITIONS - 1)
                    {
                        for (int sc2 = SCORE_POSITIONS - 1; sc2 > sc; sc2--)
                        {
                            data.Scores[sc2] = data.Scores[sc2 - 1];
                            data.Names[sc2] = data.Names[sc2 - 1];
                        }
                    }

                    data.Scores[sc] = score;
                    data.Names[sc] = name;

                    return;
                }
            }
        }
    }
}
