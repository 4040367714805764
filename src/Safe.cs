using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    /// <summary>
    /// The Safe where your money lands
    /// </summary>
    public class Safe
    {
        ContentManager content;

        AnimationPlayer sprite;
        Animation safeAnimation;

        private TimeSpan interesttime;
        public bool HasInterest;
        public int SafeLife;

        int points;
        public int Points
        {//accesable points
            get { return points; }
            set { points = value; }
        }

        Vector2 safeposition;

        public Vector2 SafePos
        {//access the position of the safe
            get { return safeposition; }
            set
            {
                safeposition = value;
            }
         }

        Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this safe in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(SafePos.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(SafePos.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Constructs the safe
        /// </summary>
        /// <param name="Content">The Content in which is used</param>
        /// <param name="startingloc">The starting position of the money</param>
        public Safe(ContentManager Content, Vector2 startingloc)
        {
            this.content = Content;

            points = 0;

            SafePos = startingloc;

            // SafeLife is only set here; nothing shown in this class changes it.
            SafeLife = 100;

            LoadContent();
        }

        /// <summary>
        /// Updates the safe
        /// </summary>
        /// <param name="gameTime">An instance of game time</param>
        public void Update(GameTime gameTime)
        {
            
            if (HasInterest)
            {
                interesttime += gameTime.ElapsedGameTime;
                // Interest is paid once each time more than 6 seconds of game time have built up;
                // the timer then resets to zero, so the time beyond 6 seconds is lost.
                if (interesttime > TimeSpan.FromMilliseconds(6000))
                {
                    // Interest is 1 percent, cut toward zero by the int cast, so balances under
                    // 100 earn nothing; for example 250 earns 2.
                    points += (int)(points*.01f);
                    interesttime = TimeSpan.Zero;
                }
            }
            sprite.PlayAnimation(safeAnimation);
           
       }

        /// <summary>
        /// Loads the content of the Safe
        /// </summary>
        public void LoadContent()
        {
            
            safeAnimation = new Animation(content.Load<Texture2D>("GameImages/safe"), 0.1f, true, 1);
            // The collision box is the middle half of the frame's width and the bottom half of its
            // height.
            int width = (int)(safeAnimation.FrameWidth * 0.50);
            int left = (safeAnimation.FrameWidth - width) / 2;
            int height = (int)(safeAnimation.FrameHeight * 0.50);
            int top = safeAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Draws the Safe
        /// </summary>
        /// <param name="gameTime">An instance of Game Time</param>
        /// <param name="spriteBatch">The sprite batch</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            sprite.Draw(gameTime, spriteBatch, safeposition, SpriteEffects.None, Color.White, 1f);
        }

        
    }
}
