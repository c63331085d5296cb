/*
 * Button identifiers passed to Button_Event; UNNOWN = 0 is the default value and NUM = 12 counts
 * the buttons.
 */
namespace Game1
{
    public enum numBUTTON
    {
        UNNOWN, A, B, X, Y, LB, RB, LT, RT, BigButton, START, BACK, NUM
    };
}
