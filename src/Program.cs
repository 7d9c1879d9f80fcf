namespace ProjectPuzzle
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game here releases its graphics and content when Run returns.
            using (PuzzleGame game = new PuzzleGame())
            {
                game.Run();
            }
        }
    }
}
