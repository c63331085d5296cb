/*
 * Names kinds of motion; NUM comes last, so it equals six, the count of kinds.
 */
namespace Game1.Graphics
{
    public enum MotionType { 
        NON,
        ANIMATE,
        MOVE,
        ROTATE,
        SCALE,
        TRANSPARENSY,

        NUM
    }
}
