namespace Brainimals
{
    static class Program
    {
        
        static void Main(string[] args)
        {
            // Disposing the game after Run returns frees the graphics device and content.
            using (Brainimals BrainimagesActivity = new Brainimals())
            {
                BrainimagesActivity.Run();
            }
        }
    }
}
