/*
 * Declares a class with only an empty parameterless constructor.
 */
namespace Brainimals.Character
{
    class MessegeBar
    {
        public MessegeBar()
        {

        }

    }
}
