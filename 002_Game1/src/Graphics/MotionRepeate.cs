/*
 * Names repeat modes; NUM comes last, so it equals four, the count of modes.
 */
namespace Game1.Graphics {
    public enum MotionRepeate
    {
        NO_REPEATE,
        BACK_N_FORWARD,
        BACK_TO_START,
        LOOP,

        NUM
    }
}
