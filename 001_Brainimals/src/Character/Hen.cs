/*
 * Declares the Hen type in the character namespace; it holds no members.
 */
namespace Brainimals.Character
{
    class Hen
    {
    }
}
