namespace Drizzle_Xbox_360
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main( string[] args )
        {
            using ( DrizzleGame game = new DrizzleGame() )
            {
                game.Run();
            }
        }
    }
#endif
}
