/*
 * Shows a full-screen credits background that fades in and out over half a second each way.
 * LoadContent loads the "credits" texture through the screen's own ContentManager, and
 * UnloadContent releases it. Draw stretches the texture over the whole viewport and tints it by
 * the transition alpha. Update tells the base class the screen is never covered, so it stays up
 * beneath the screens drawn over it. LoadContent also walks the screen manager's screens and
 * stores their names in curscreen one after another.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace BailoutExtreme
{
    class BackgroundScreenCreditsScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;
        Array screens;
        string curscreen;
        public enum ScreenList { Splash, Main, Options, Credits }

        //Constructors

        public BackgroundScreenCreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent() //This function initializes the class.
        {
            screens = ScreenManager.GetScreens();
            for (int i = 0; i < screens.Length; i++)
            {
                // After the loop, curscreen holds the ToString of the last screen in the array; an
                // empty array leaves it unassigned.
                curscreen = screens.GetValue(i).ToString();
            }
            // The content manager is created only once, so a repeated LoadContent reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("credits");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen keeps this background from transitioning off
            // while the credits screen sits on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle bounds = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;
            // SpriteBlendMode.None draws the texture opaque, replacing the back buffer; fade
            // (0–255) darkens it toward black, e.g. an alpha of 128 shows the image at about half
            // brightness.
            spriteBatch.Begin(SpriteBlendMode.None);
            spriteBatch.Draw(backgroundTexture, bounds, new Color(fade, fade, fade));
            spriteBatch.End();
        }
    }
}
