namespace Game1
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (Brainimals game = new Brainimals())
            {
                game.Run();
            }
        }
    }
#endif
}
