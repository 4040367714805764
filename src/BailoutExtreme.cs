using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace BailoutExtreme
{
    /// <summary>
    /// The game: a 1280x720 window whose ScreenManager starts on the splash screen.
    /// </summary>
    public class BailoutExtreme : Game
    {
        /// <summary>
        /// The storage device chosen for the high scores.
        /// </summary>
        public static StorageDevice device;

        public static BailoutExtreme Thisgame;

        public static Random Random = new Random();

        public GraphicsDeviceManager graphics;

        ScreenManager screenManager;

        public BailoutExtreme()
        {
            Thisgame = this;

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            screenManager.AddScreen(new BackgroundScreenSplashScreen(), null);
            screenManager.AddScreen(new SplashScreen(), null);
        }

        public static float RandomBetween(float min, float max)
        {
            return min + (float)Random.NextDouble() * (max - min);
        }

        /// <summary>
        /// The title-safe area, shrunk about its centre to the given fraction (1 is the whole area).
        /// </summary>
        public static Rectangle GetTitleSafeArea(float fraction)
        {
            Rectangle safeArea = Thisgame.GraphicsDevice.Viewport.TitleSafeArea;
            int width = (int)(safeArea.Width * fraction);
            int height = (int)(safeArea.Height * fraction);

            return new Rectangle(safeArea.Center.X - width / 2, safeArea.Center.Y - height / 2, width, height);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // The ScreenManager component draws the screens.
            base.Draw(gameTime);
        }
    }
}
