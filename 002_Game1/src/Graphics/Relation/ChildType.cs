/*
 * Names four combinations of position, size and rotation; PosSizeRotation is zero, the default.
 */
namespace Game1.Graphics.Relation
{
    public enum ChildType
    {
        PosSizeRotation,
        PositionSize,
        PositionRotation,
        PositionOnly
    }
}
