namespace BailoutExtreme
{
    /// <summary>
    /// The generic background behind the gameplay, options and high score screens.
    /// </summary>
    class BackgroundScreen : BackgroundScreenMainMenu
    {
        public BackgroundScreen()
        {
            textureName = "background";
        }
    }
}
