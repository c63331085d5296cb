/*
 * Names three mesh shapes; Cube comes first, so it is zero and the default.
 */
namespace Game1.Graphics.TreeD
{
    public enum MeshType
    {
        Cube,
        Cone,
        Sign
    }
}
