/*
 * Fills the whole viewport with one background image, drawn opaque and tinted grey by the
 * transition alpha, so it fades between black at 0 and full brightness at 255. LoadContent must
 * run before Draw; the content manager is made once, and its Unload releases the texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace BailoutExtreme
{
    class BackgroundScreenSplashScreen : GameScreen
    {
        // Base Objects
        ContentManager content;

        Texture2D backgroundTexture;

        public BackgroundScreenSplashScreen()
        {
            // Near-instant transitions of 10 ms each way.
            TransitionOnTime = TimeSpan.FromSeconds(.01);
            TransitionOffTime = TimeSpan.FromSeconds(.01);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("softworks");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                           bool coveredByOtherScreen)
        {
            // The real coveredByOtherScreen value is replaced with false, so the base update never
            // sees this screen as covered by screens above it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;

            spriteBatch.Begin(SpriteBlendMode.None);

            spriteBatch.Draw(backgroundTexture, fullscreen,
                             new Color(fade, fade, fade));

            spriteBatch.End();
        }
    }
}
