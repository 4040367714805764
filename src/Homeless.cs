/*
 * A homeless walker that starts at (1300, 604) and moves left at a speed that grows with the stage
 * number. Once it reaches x 100 or less it stops and sets atSafe. KillHomeless sets isDying, after
 * which Update stops movement, plays the death animation and sets deathfinished on frames showing
 * its last frame. Draw flashes between two tints while dying. The walker, run, idle and death
 * animations all use the same texture, differing only in frame time and looping.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace BailoutExtreme
{
    class Homeless
    {
        private const float GroundDragFactor = 0.30f;
        private const float AirDragFactor = 0.65f;

        private const float MoveStickScale = 1.0f;
        private const Buttons JumpButton = Buttons.A;
        private ContentManager content;        
        

        //Variables for the homeless person
        int StageNum;
        public bool PlayerAlive;
        public bool HasArmor;
        public TimeSpan infrontofsafe;

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        AnimationPlayer sprite;

        public bool isDying;
        /// <summary>
        /// Cleared at the start of every Update and set only while the death animation is on its
        /// last frame, so callers must read it after Update.
        /// </summary>
        public bool deathfinished;
        /// <summary>
        /// Becomes true on reaching the left stop and is never set back to false in this class.
        /// </summary>
        public bool atSafe;

        /// <summary>
        /// Holds the speed for the current frame only; it is reset to 0 at the end of Update.
        /// </summary>
        public float movement;

        /// <summary>
        /// Places the localBounds box relative to the sprite origin at the current position, for
        /// collision tests.
        /// </summary>
        public Rectangle BoundingRectangle          //Finding the Rectangle Bound for collisions
        {
            get
            {
                int left = (int)Math.Round(PlayerPosition.X - sprite.Origin.X)+ localBounds.X;
                int top = (int)Math.Round(PlayerPosition.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        Rectangle localBounds;

        Vector2 playerpos;
        public Vector2 PlayerPosition                           //Positions of Player
        {
            get { return playerpos; }
            set { playerpos = value; }
        }

        Vector2 velocity;
        public Vector2 Velocity                                 //Velocities of Player
        {
            get { return velocity; }
            set { velocity = value; }
        }

        int totalscore;                                         //Total number of points
        public int TotalMoney { get { return totalscore; } }

        public Homeless(int stage, ContentManager Content)
        {
            StageNum = stage;
            PlayerAlive = true;
            playerpos = new Vector2(1300, 604);
            totalscore = 0;
            HasArmor = false;
            infrontofsafe = TimeSpan.Zero;
            atSafe = false;
            content = Content;
            LoadContent();
        }

        public void LoadContent()
        {
            runAnimation = new Animation(content.Load<Texture2D>("GameImages/homeless"), 0.2f, true, 2);
            idleAnimation = new Animation(content.Load<Texture2D>("GameImages/homeless"), 0.2f, false, 2);
            dieAnimation = new Animation(content.Load<Texture2D>("GameImages/homeless"), 1f, false, 2);
            // The box is half the frame width, centered, and 125% of the frame height. Since the
            // height exceeds the frame, top is negative: a 64-pixel frame gives height 80 and top
            // -16, so the box reaches 16 pixels above the frame.
            int width = (int)(runAnimation.FrameWidth * 0.50);
            int left = (runAnimation.FrameWidth - width) / 2;
            int height = (int)(runAnimation.FrameHeight * 1.25);
            int top = runAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        public void Update(GameTime gameTime, float playerX)
        {
            deathfinished = false;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (playerpos.X > 100 && !isDying)
            {
                // Speed is 50 plus 6 per stage, leftward: stage 0 moves at -50, stage 5 at -80 per
                // second.
                movement = -50 - (StageNum*6);
                velocity.X = movement;
            }
            else  if(isDying)
            {                
                // Dying stops movement wherever the walker is, even before it reaches the stop.
                velocity.X =  0;                
            }
            else
            {
                // Reached only when not dying and x is 100 or less.
                atSafe = true;
                velocity.X = 0;
            }

            PlayerPosition += velocity * elapsed;
            
            // Any horizontal speed above 0.02 plays the run animation. The left stop and dying
            // both set speed to zero, so the other branches cover those cases.
            if (Math.Abs(Velocity.X) - 0.02f > 0 && !isDying)
            {
                sprite.PlayAnimation(runAnimation);
            }
            else if (isDying)
            {
                sprite.PlayAnimation(dieAnimation);
                // The death animation does not loop, so it stays on its last frame and
                // deathfinished stays true on each later Update.
                if (sprite.FrameIndex == dieAnimation.FrameCount - 1)
                {
                    deathfinished = true;
                }
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
            }
                      
            //reset scale
            movement = 0;
        }

        public void KillHomeless()
        {
            isDying = true;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteEffects flip)
        {
            Color color;

            if (isDying)
            {
                // Milliseconds is the 0 to 999 part of total time, so % 500 < 250 alternates the
                // tint every 250 ms.
                if (gameTime.TotalGameTime.Milliseconds % 500 < 250)
                    color = Color.Turquoise;
                else
                    color = Color.WhiteSmoke;
            }
            else
                color = Color.White;


            sprite.Draw(gameTime, spriteBatch, PlayerPosition, flip, color, 1.0f);
        }        
    }
}
