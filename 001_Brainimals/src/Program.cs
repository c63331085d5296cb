namespace Brainimals
{
    static class Program
    {
        
        static void Main(string[] args)
        {
            // Disposing the game after Run returns frees the graphics device and content.
            using (BrainimalsGame BrainimagesActivity = new BrainimalsGame())
            {
                BrainimagesActivity.Run();
            }
        }
    }
}
