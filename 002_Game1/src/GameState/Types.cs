/*
 * Declares enums for message kinds and screen kinds; the first member of each is zero, the default
 * value.
 */
namespace Game1.GameState
{
    public enum MessageType
    {
        No_Message,
        PauseMeny,
        HelpMeny,
        DialogeBox,
        SoundBox,
        Acchivement
    }
    
    public enum Types
    {
        NO_CHANGE,
        HeadMenu,
        Practise,
        Challenge,
        ChallengeResult,
        QuizzLobby,
        Quizz,
        QuizzResult,
        Pause,
        Trophy,
        WinUI,
        ChickenRace,

        /// <summary>
        /// NUM is twelve, the count of the members above it.
        /// </summary>
        NUM

    }
}
