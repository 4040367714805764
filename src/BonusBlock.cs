/*
 * Models a falling bonus block. It starts above the screen, waits for a delay taken from its x
 * position, and then falls under capped gravity. While it exists, its multiplier keeps cycling
 * through 1 to 9 and then 0. Update advances the timers and the motion. BoundingRectangle gives
 * the world-space hit box, and Draw shows the sprite with the current multiplier text above it.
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
    class BonusBlock
    {
        private ContentManager content;

        private AnimationPlayer sprite;
        private Animation fallAnimation;

        private SpriteFont font;

        private int BonusAmount;

        private const float GravityAcceleration = 1000.0f;
        /// <summary>
        /// Not const, because LoadContent scales it by 0.1. After the constructor's single call it
        /// is 100.
        /// </summary>
        private float MaxFallSpeed = 1000.0f;

        /// <summary>
        /// waitTimer counts seconds before falling starts, while changeTimer counts milliseconds
        /// until the next multiplier change.
        /// </summary>
        private float waitTimer;
        private float changeTimer;

        private Vector2 moneyposition;

        private Vector2 velocity;

        public int bonusamount
        {
            get { return BonusAmount; }
        }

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

        private Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this bonus block in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Subtracting the sprite origin gives the frame's top-left corner in the world.
                // Adding the localBounds offset then places the smaller hit box inside that frame.
                int left = (int)Math.Round(MoneyPos.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(MoneyPos.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        /// <summary>
        /// Constructors a new Bonus Block
        /// </summary>
        /// <param name="Content">The Content</param>
        /// <param name="startpos">The integer which is the starting location of the Bonus Block</param>
        public BonusBlock(ContentManager Content, int startpos)
        {
            this.content = Content;
            moneyposition = new Vector2(startpos, -50);

            // For a non-negative startpos the delay is 15 to 29 seconds. For example, startpos 400
            // gives 400 % 15 = 10, so the block waits 25 seconds.
            waitTimer = (startpos % 15) + 15;
            changeTimer = 100;

            BonusAmount = 1;

            LoadContent();
        }

        /// <summary>
        /// Loads the content for the bonus block on the hands
        /// </summary>
        public void LoadContent()
        {
            MaxFallSpeed *= 0.1f;

            fallAnimation = new Animation(content.Load<Texture2D>("GameImages/bonusoutline"), 0.2f, true, 2);
            font = content.Load<SpriteFont>("gamefont");

            // Keeps the middle half of the frame's width and the bottom 80% of its height. A 64x64
            // frame gives width 32, left 16, height 51 and top 13.
            int width = (int)(fallAnimation.FrameWidth * 0.50);
            int left = (fallAnimation.FrameWidth - width) / 2;
            int height = (int)(fallAnimation.FrameHeight * 0.80);
            int top = fallAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }
        /// <summary>
        /// Updates the Bonus Block
        /// </summary>
        /// <param name="gameTime">The gametime</param>
        public void Update(GameTime gameTime)
        {
            sprite.PlayAnimation(fallAnimation);

            waitTimer -= gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            float elapsed;

            if (waitTimer <= 0)
            {
                elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Gravity adds 1000 px/s² and the speed is clamped to ±100. At 60 fps each frame
                // adds about 16.7, so the cap is reached after about six frames.
                velocity.Y =
                    MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

                moneyposition += velocity * elapsed;
                // Position is rounded to whole pixels every frame. At the cap of 100 px/s and 1/60
                // s frames, each step of 1.67 rounds up to 2, so the block actually moves about
                // 120 px/s.
                moneyposition = new Vector2((float)Math.Round(moneyposition.X),
                                         (float)Math.Round(moneyposition.Y));
            }
            changeTimer -= gameTime.ElapsedGameTime.Milliseconds;

            // Steps 1 to 9 every 150 ms, with the first step coming after 100 ms. Going past 9
            // wraps to 0, and 0 is held for 400 ms before counting restarts at 1.
            if (changeTimer < 0)
            {
                BonusAmount += 1;
                changeTimer = 150;
                if (BonusAmount > 9)
                {
                    BonusAmount = 0;
                    changeTimer = 400;
                }
            }
        }

        /// <summary>
        /// Draws the Bonus Block on the hands!
        /// </summary>
        /// <param name="gameTime">The gametime</param>
        /// <param name="spriteBatch">The spriteBatch</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The sprite is drawn 20 px above the logical position.
            sprite.Draw(gameTime, spriteBatch, new Vector2(moneyposition.X, moneyposition.Y - 20), SpriteEffects.None, Color.White, 1f);

            string amountname;
            if (BonusAmount >= 1)
            {
                amountname = BonusAmount.ToString() + "x";
            }
            else
            {
                amountname = ":(";
            }
            
            // Centres the text horizontally by assuming about 26 px per character, so "5x" shifts
            // 26 px left. The text sits one frame height above the position.
            spriteBatch.DrawString(font, amountname, new Vector2(moneyposition.X - (amountname.Length * 26) / 2, moneyposition.Y - fallAnimation.FrameHeight), Color.White);

        }
    }
}
