/*
 * A piece of falling money whose type, fall-speed cap, sprite and point value all derive from its
 * starting x-coordinate. The constructor places it 50 above the top edge at startpos, takes
 * startpos % 100 as a type roll and startpos % 5 as a start delay, then LoadContent sets the type
 * and a collision box. Update counts down the delay, then applies gravity capped by MaxFallSpeed
 * and snaps to whole pixels. Draw flips the sprite to match horizontal velocity.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace BailoutExtreme
{
    class FallingMoney
    {
        private ContentManager content;
        protected AnimationPlayer sprite;

        protected Animation fallAnimation;            

        private MoneyType thistype;
        SpriteEffects flip;
        /// <summary>
        /// Seconds left before the money starts to fall. It is counted down in Update.
        /// </summary>
        float waitTimer;            
        int points;

        private int TypeofMoney;

        public MoneyType ThisMoney { get { return thistype; } } //Type of Money

        public int Points { get { return points; } }            //Points of Money


        Vector2 moneyposition;
        public Vector2 MoneyPos                     //Position on Screen
        {
            get { return moneyposition; }
            set { moneyposition = value;}
        }

        Vector2 velocity;
        public Vector2 Velocity                     //Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        /// <summary>
        /// Added to vertical velocity each second, scaled by the frame's elapsed time.
        /// </summary>
        const float GravityAcceleration = 1000.0f;   //Amount of gravity on money

        /// <summary>
        /// Starts at 1000 and is scaled once in LoadContent: bills 200, coins 1100, gold 2000.
        /// </summary>
        float MaxFallSpeed = 1000.0f;

        Rectangle localBounds;
        
        /// <summary>
        /// Places the inset localBounds box relative to the sprite origin at the current position,
        /// for collision tests.
        /// </summary>
        public Rectangle BoundingRectangle          //Bounds on money for screen
        {
            get
            {
                int left = (int)Math.Round(MoneyPos.X - sprite.Origin.X)+ localBounds.X;
                int top = (int)Math.Round(MoneyPos.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public FallingMoney(ContentManager Content, int ptAmount, int type,int startpos)
        {
            content = Content;
            points = ptAmount;
            
            moneyposition = new Vector2(startpos, -50);

            // Example: a startpos of 437 gives a roll of 37 (a bill) and a delay of 2 seconds; 465
            // gives coins, and 492 gives gold.
            TypeofMoney = startpos % 100;

            waitTimer = startpos % 5;

            LoadContent();            
        }

        public void LoadContent()
        {
            // A roll of 50 or less gives a bill, 51 to 79 coins, and 80 or more gold. A negative
            // startpos gives a negative remainder in C#, which lands in the bill branch.
            if (TypeofMoney <= 50)
            {
                thistype = MoneyType.Bill;
                MaxFallSpeed *= .2f;
                fallAnimation = new Animation(content.Load<Texture2D>("GameImages/cash"), 0.05f, true,1);
            }
            else if (TypeofMoney > 50 && TypeofMoney < 80)
            {
                thistype = MoneyType.Coins;
                MaxFallSpeed *= 1.1f;
                fallAnimation = new Animation(content.Load<Texture2D>("GameImages/coin"), 0.05f, false, 1);
            }
            else if(TypeofMoney >= 80)
            {
                thistype = MoneyType.Gold;
                MaxFallSpeed *= 2.0f;
                fallAnimation = new Animation(content.Load<Texture2D>("GameImages/gold"), 0.05f, false, 1);
            }
            else
            {
                thistype = MoneyType.Unknown;
                MaxFallSpeed *= 1.0f;
                fallAnimation = new Animation(content.Load<Texture2D>("GameImages/Money0"), 0.05f, false, 1);
            }

            // Replaces the ptAmount passed to the constructor with the value Wallet.CheckPoints
            // gives for the chosen type.
            points = Wallet.CheckPoints(thistype);

            // The box is 80% of the frame, centered sideways and aligned to the bottom: a 40x40
            // frame gives width 32, left 4, height 32, top 8.
            int width = (int)(fallAnimation.FrameWidth * 0.8);
            int left = (fallAnimation.FrameWidth - width) / 2;
            int height = (int)(fallAnimation.FrameHeight * 0.8);
            int top = fallAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        public void Update(GameTime gameTime)
        {
            // Called every frame, before the delay check, so the animation is set even while the
            // money is waiting.
            sprite.PlayAnimation(fallAnimation);

            // Uses only the Milliseconds part of the elapsed time, divided into seconds. Falling
            // starts on the first frame where the result reaches 0 or less.
            waitTimer -= gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            if (waitTimer <= 0)
            {
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Bills reach their 200 cap after 0.2 seconds of fall (1000 * 0.2 = 200).
                // Velocity.X is never changed here.
                velocity.Y = MathHelper.Clamp(velocity.Y
                        + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

                moneyposition += velocity * elapsed;

                //Makes the money truly move as one pixel at a time.
                moneyposition = new Vector2((float)Math.Round(moneyposition.X), (float)Math.Round(moneyposition.Y));
            }
            
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Flip the sprite to face the way we are moving.
            if (Velocity.X < 0) flip = SpriteEffects.FlipHorizontally;
            else if (Velocity.X > 0) flip = SpriteEffects.None;

            sprite.Draw(gameTime, spriteBatch, moneyposition, flip, Color.White, 1.0f);
        }
    }
}
