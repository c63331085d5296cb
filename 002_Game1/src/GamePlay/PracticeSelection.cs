/*
 * Lists the seven practice modes, with NUM = 7 as their count.
 */
namespace Game1.GamePlay
{
    public enum PracticeSelection { Add, Sub, Multi, Div, To10, X, Bool, NUM };
}
