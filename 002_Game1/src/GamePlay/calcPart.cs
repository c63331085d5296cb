/*
 * Names the kinds of parts a calculation is built from, with NoPart = -1 kept outside the
 * zero-based range.
 */
using Microsoft.Xna.Framework;

namespace Game1.GamePlay
{
    enum calcPart { NoPart=-1, Number = 0, Add, Sub, Multi, Div, LParentese, RParantese, EndLine }

}
