/*
 * Names kinds of document parts; None is zero, so it is the default.
 */
namespace Game1.Graphics.Relation.Doc
{
    public enum DocPart
    {
        None,
        Image,
        Text,
        Table,
        EndTable,
        Cell,
        BR
    }
}
