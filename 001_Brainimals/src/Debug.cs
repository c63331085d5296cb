/*
 * Declares the Debug type in the root namespace; it has no members or behavior.
 */
namespace Brainimals
{
    class Debug
    {
    }
}
