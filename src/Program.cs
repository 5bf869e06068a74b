/*
 * Builds the game with the command-line arguments, runs it, and disposes of it when Run returns.
 */
namespace PriraRia
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string [] args)
        {
            using (PlatformerGame game = new PlatformerGame (args))
            {
                game.Run ();
            }
        }
    }
}
