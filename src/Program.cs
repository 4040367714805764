namespace BailoutExtreme
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            using (BailoutExtreme game = new BailoutExtreme())
            {
                game.Run();
            }
        }
    }
}
