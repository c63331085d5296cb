/*
 * Declares an empty class whose constructor does nothing.
 */
namespace Game1.Graphics
{
    class EmptyGraphic
    {
        public EmptyGraphic()
        {

        }
    }
}
