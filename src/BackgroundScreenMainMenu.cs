/*
 * Shows the main-menu backdrop by stretching one texture over the whole viewport, tinted darker or
 * brighter with the screen's transition alpha. The texture is loaded through a content manager
 * owned by this screen and released when the screen unloads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    class BackgroundScreenMainMenu : GameScreen
    {
        /// <summary>
        /// Created on the first LoadContent, so a second LoadContent reuses it, and Unload releases
        /// only what this screen loaded.
        /// </summary>
        ContentManager content;
        Texture2D backgroundTexture;
        protected string textureName = "sign";

        public BackgroundScreenMainMenu()
        {
            // Allow the user to switch to another screen relatively quickly.
            TransitionOnTime = TimeSpan.FromSeconds(0.01);
            TransitionOffTime = TimeSpan.FromSeconds(0.01);
        }


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>(textureName);
        }


        public override void UnloadContent()
        {
            content.Unload();
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                   bool coveredByOtherScreen)
        {
            // Passes false instead of coveredByOtherScreen, so the base update always treats this
            // backdrop as uncovered, even when menu screens sit on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;

            // SpriteBlendMode.None draws the texture opaque and ignores its alpha. The fade
            // therefore comes only from the colour tint: fade 255 gives full brightness and fade 0
            // gives black.
            spriteBatch.Begin(SpriteBlendMode.None);


            spriteBatch.Draw(backgroundTexture, fullscreen,
                             new Color(fade, fade, fade));

            spriteBatch.End();
        }
    }
}
