/*
 * Drops a businessman sprite from above the screen. It starts at x = startpos, y = -50 and can be
 * held still for a delay, then accelerates downward under gravity up to a speed cap. The
 * constructor calls LoadContent, which loads the texture and derives a small collision box inside
 * the frame, and BoundingRectangle places that box in world space. Each Update hands the fall
 * animation to the AnimationPlayer, which Draw then renders at the current position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace BailoutExtreme
{
    class FallingGuy
    {
        /// <summary>
        /// Cap on velocity.Y in pixels per second, applied both upward and downward.
        /// </summary>
        float MaxFallSpeed = 1600.0f;

        ContentManager content;
        AnimationPlayer sprite;

        Animation fallAnimation;

        // this is for delay
        float waitTimer;

        /// <summary>
        /// In pixels per second squared; from rest a guy reaches the 1600 cap after about 2.67
        /// seconds.
        /// </summary>
        const float GravityAcceleration = 600.0f;

        Vector2 moneyposition;

        Vector2 velocity;

        /// <summary>
        /// Set to 1 in the constructor and exposed read-only through HurtAmount.
        /// </summary>
        int hurt;

        Rectangle localBounds;

        public Vector2 MoneyPos
        {
            get { return moneyposition; }
            set { moneyposition = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public int HurtAmount
        {
            get { return hurt; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // The sprite's top-left is MoneyPos minus the animation origin; adding the
                // localBounds offsets moves to the collision box inside the frame.
                int left = (int)Math.Round(MoneyPos.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(MoneyPos.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public FallingGuy(ContentManager Content, int type, int startpos, bool wait)
        {
            content = Content;
            moneyposition = new Vector2(startpos, -50);
            if (wait)
            {
                // The delay in seconds is startpos mod 5, so 0 to 4; e.g. startpos 643 waits 3
                // seconds.
                waitTimer = startpos % 5;
            }
            else
            {
                waitTimer = 0;
            }
            hurt = 1;
            LoadContent();
        }

        public void LoadContent()
        {
            fallAnimation = new Animation(content.Load<Texture2D>("GameImages/businessman"), 0.1f, true, 1);
            // The box is 20% of the frame in each dimension, centered horizontally and flush with
            // the bottom; e.g. a 100x200 frame gives a 20x40 box at left 40, top 160.
            int width = (int)(fallAnimation.FrameWidth * 0.2);
            int left = (fallAnimation.FrameWidth - width) / 2;
            int height = (int)(fallAnimation.FrameHeight * 0.2);
            int top = fallAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        public void Update(GameTime gameTime)
        {
            sprite.PlayAnimation(fallAnimation);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The timer counts down by the frame's millisecond part converted to seconds; a guy
            // created with waitTimer 0 moves on its first update, because the timer is then
            // already below zero.
            waitTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
            if (waitTimer < 0)
            {
                // Each frame adds 600 times the elapsed seconds, e.g. 10 px/s per frame at 60 fps,
                // clamped to ±1600; velocity.X is never changed here and keeps whatever a caller
                // set.
                velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

                moneyposition += (Velocity * elapsed);
                // The position is snapped to whole pixels after every move.
                moneyposition = new Vector2((float)Math.Round(moneyposition.X), (float)Math.Round(moneyposition.Y));
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw that sprite.
            sprite.Draw(gameTime, spriteBatch, moneyposition, SpriteEffects.None, Color.White, 1);
        }

    }
}
