/*
 * Creates the game, runs its loop, and disposes it when Run returns.
 */
namespace Brainimals
{
    static class Program
    {
        
        static void Main(string[] args)
        {
            using (BrainimalsGame game = new BrainimalsGame())
            {
                game.Run();
            }
        }
    }
}
