/*
 * Controls the player character. GetInput turns keyboard and gamepad state into movement, jump,
 * kick and deposit flags. Update then scales speed by how full the wallet is, picks which
 * animations play, runs ApplyPhysics and HandleCollisions, and manages the boost meter and
 * invincibility timer. GetInput must run before each Update, because Update consumes the movement
 * value and then clears it to 0. Draw layers the optional cane, armor and chain sprites over the
 * base sprite at the same position and facing. Health, armor, wallet and town state are exposed
 * for the rest of the game to read and change.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace BailoutExtreme
{
    public class Player
    {
        //Physics State
        const float GroundDragFactor = 0.3f;
        /// <summary>
        /// Horizontal velocity is multiplied by this or the ground factor once per physics step,
        /// not scaled by frame time, so 30% survives each step on the ground and 65% in the air.
        /// </summary>
        const float AirDragFactor = 0.65f;
        const float MaxJumpTime = 0.35f;
        /// <summary>
        /// Gravity in pixels per second squared; vertical speed is clamped to plus or minus
        /// MaxFallSpeed, so upward speed is capped as well.
        /// </summary>
        const float GravityAcceleration = 3500.0f;
        const float MaxFallSpeed = 600.0f;
        const float JumpControlPower = 0.14f;

        const float MoveStickScale = 1.0f;
        const Buttons JumpButton = Buttons.A;

        private ContentManager content;
        #region Health Stats

        private int PlayerLife;
        private Rectangle SafeArea;
        public bool PlayerAlive;

        public bool IsInvincible;
        public bool HasArmor;
        public bool HasCane;
        public bool HasChain;
        public bool Stimulate;
        /// <summary>
        /// Counts down by elapsed game time in Update, and IsInvincible turns off once it reaches
        /// zero or below.
        /// </summary>
        public TimeSpan Invincibletime;
      

        private float MaxSpeedTime; //how long the player can go fast
        private float SpeedTime; //current amount of fast-boosts the player has left
        #endregion

        #region Animations

        private Animation runAnimation;
        private Animation jumpAnimation;
        private Animation idleAnimation;
        private Animation punchAnimation;

        private Animation caneAnimation;
        private Animation caneJumpAnimation;
        private Animation caneIdleAnimation;
        private Animation canePunchAnimation;

        private Animation chainAnimation;
        private Animation chainJumpAnimation;
        private Animation chainIdleAnimation;
        private Animation chainPunchAnimation;

        private Animation ArmorAnimation;
        private Animation ArmorJumpAnimation;
        private Animation ArmorIdleAnimation;
        private Animation ArmorPunchAnimation;

        private AnimationPlayer sprite;
        private AnimationPlayer canesprite;
        private AnimationPlayer chainsprite;
        SpriteEffects flip = SpriteEffects.None;
        AnimationPlayer Armorsprite;

        #endregion

        private Wallet PlayersWallet;
        private Town ThisTown;


        /// <summary>
        /// Previous-frame button states, so a held kick or deposit button triggers only once, on
        /// the frame it goes down.
        /// </summary>
        private bool wasKickPressed = false;
        private bool wasDepositRequest = false;
        public bool DepositRequest;
        private bool isPunching;
        public bool punchfinished;
        public bool InFront_of_Safe;
        /// <summary>
        /// Seconds the last punch frame is held before the punch ends; it is reset to 0.3 after
        /// each punch.
        /// </summary>
        private float punchTimer = 0.3f;

        #region Control Stats

        private bool isOnGround;
        private float movement;
        /// <summary>
        /// The working values are recomputed every Update from the Start values times the wallet
        /// speed factor, so writing the working values directly lasts only until the next Update.
        /// </summary>
        float MoveAcceleration = 18000.0f;
        float StartMoveAcc = 18000.0f;
        float MaxMoveSpeed = 1200.0f;
        float StartMaxSpeed = 1200.0f;
        public float BoostSpeed = 300.0f;
        float JumpLaunchVelocity = -4000.0f;
        float StartJumpVel = -4000.0f;
        public bool isJumping;
        private bool wasJumping;
        private Rectangle localBounds;

        public bool IsOnGround
        {
            get { return isOnGround; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this player in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            // Converts the player position, where the sprite origin sits, to the sprite's top-left
            // corner, then offsets by localBounds, the smaller hit box built in LoadContent.
            get
            {
                int left = (int)Math.Round(PlayerPosition.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(PlayerPosition.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Wallet thisWallet
        {
            get { return PlayersWallet; }
        }

        public Town thistown
        {
            get { return ThisTown; }
        }

        Vector2 playerpos;
        /// <summary>
        /// Gets or sets the player's position.
        /// </summary>
        public Vector2 PlayerPosition
        {
            get { return playerpos; }
            set { playerpos = value; }
        }

        /// <summary>
        /// Bottom edge of the bounding rectangle after the last collision pass. HandleCollisions
        /// counts a ground hit as a landing only when this was at or above the ground line.
        /// </summary>
        float previousBottom;

        Vector2 velocity;
        /// <summary>
        /// Gets or sets the player's velocity.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        #endregion



        #region Score Stats

        int totalscore;

        public float MaxBoost
        {
            get { return MaxSpeedTime; }
            set { MaxSpeedTime = value; }
        }

        public float BoostTime
        {
            get { return SpeedTime; }
        }

        public int TotalMoney
        {
            get { return totalscore; }
        }

        #endregion

        #region Town Stats

        int maxhealth;

        public int MaxHealth
        {
            get { return maxhealth; }
            set { maxhealth = value; }
        }

        int roundtime;

        public int RoundTime
        {
            get { return roundtime; }
            set { roundtime = value; }
        }

        public int NextRoundTime;

        #endregion


        //constructor
        public Player(Rectangle safearea, ContentManager Content)
        {
            //starting playing character
            SafeArea = safearea;
            PlayerLife = 1;
            maxhealth = 1;
            PlayerAlive = true;
            playerpos = new Vector2(500, 604);
            totalscore = 0;
            HasArmor = false;
            HasCane = false;
            HasChain = false;
            Stimulate = false;
            // Boost is measured in milliseconds: holding jump drains one unit per elapsed
            // millisecond, so 400 lasts 0.4 s of held jump.
            MaxSpeedTime = 400;
            SpeedTime = MaxSpeedTime;
            RoundTime = 30;
            NextRoundTime = 30;
            PlayersWallet = new Wallet(3);
            ThisTown = new Town();


            content = Content;

            // LoadContent reads the content field, so this call has to stay after that assignment.
            LoadContent();

        }

        public void LoadContent()
        {
            runAnimation = new Animation(content.Load<Texture2D>("GameImages/guy.walk.spritesheet"), 0.2f, true, 2);
            jumpAnimation = new Animation(content.Load<Texture2D>("GameImages/guy.walk.spritesheet"), 0.2f, false, 2);
            idleAnimation = new Animation(content.Load<Texture2D>("GameImages/guy.stationary"), 0.1f, false, 1);
            punchAnimation = new Animation(content.Load<Texture2D>("GameImages/guy.kick.spritesheet"), 0.1f, false, 2);

            caneAnimation = new Animation(content.Load<Texture2D>("GameImages/cane.walk.spritesheet"), 0.2f, true, 2);
            caneJumpAnimation = new Animation(content.Load<Texture2D>("GameImages/cane.walk.spritesheet"), 0.2f, false, 2);
            caneIdleAnimation = new Animation(content.Load<Texture2D>("GameImages/cane.stationary"), 0.1f, false, 1);
            canePunchAnimation = new Animation(content.Load<Texture2D>("GameImages/cane.kick.spritesheet"), 0.1f, false, 2);

            chainAnimation = new Animation(content.Load<Texture2D>("GameImages/chain.walk.spritesheet"), 0.2f, true, 2);
            chainJumpAnimation = new Animation(content.Load<Texture2D>("GameImages/chain.walk.spritesheet"), 0.2f, false, 2);
            chainIdleAnimation = new Animation(content.Load<Texture2D>("GameImages/chain.stationary"), 0.1f, false, 1);
            chainPunchAnimation = new Animation(content.Load<Texture2D>("GameImages/chain.kick.spritesheet"), 0.1f, false, 2);

            ArmorAnimation = new Animation(content.Load<Texture2D>("GameImages/umbrella.walk.spritesheet"), 0.2f, true, 2);
            ArmorJumpAnimation = new Animation(content.Load<Texture2D>("GameImages/umbrella.walk.spritesheet"), 0.2f, true, 2);
            ArmorIdleAnimation = new Animation(content.Load<Texture2D>("GameImages/umbrella.stationary"), 0.1f, false, 1);
            ArmorPunchAnimation = new Animation(content.Load<Texture2D>("GameImages/umbrella.kick.spritesheet"), 0.1f, false, 2);

            // The hit box is 75% of a run frame's width, centered, and 75% of its height, aligned
            // to the bottom. A 64×80 frame gives left 8, width 48, top 20 and height 60.
            int width = (int)(runAnimation.FrameWidth * 0.75);
            int left = (runAnimation.FrameWidth - width) / 2;
            int height = (int)(runAnimation.FrameHeight * 0.75);
            int top = runAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        public void Update(GameTime gameTime)
        {
            //update speeds based off currency (the more money carried, the slower the player)
            float speedmod = 0.8f + (1 - (float)thisWallet.ThisWallet.Count / thisWallet.MaxSlots);
            // Count is cast to float so the division is not integer division. With half the slots
            // filled, speedmod is 0.8 + 0.5 = 1.3; an empty wallet gives 1.8 and a full one 0.8,
            // so max speed ranges from 960 to 2160.
            MaxMoveSpeed = StartMaxSpeed * speedmod;
            MoveAcceleration = StartMoveAcc * speedmod;
            JumpLaunchVelocity = StartJumpVel * speedmod;
            // Cleared every frame, so punchfinished is true only for the single Update in which a
            // punch ends.
            punchfinished = false;

            // Animation priority is fast, moving, punching, then idle. Above a third of max speed
            // plus boost the jump frames show, e.g. (1200 + 300) / 3 = 500 when MaxMoveSpeed is
            // 1200, so punch frames appear only while nearly stationary.
            if (Math.Abs(Velocity.X) > (MaxMoveSpeed + BoostSpeed)/3)
            {
                sprite.PlayAnimation(jumpAnimation);
            if(HasCane)
                canesprite.PlayAnimation(caneJumpAnimation);
            if(HasArmor)
                Armorsprite.PlayAnimation(ArmorJumpAnimation);
            if (HasChain)
                chainsprite.PlayAnimation(chainJumpAnimation);
            }
            else if(Math.Abs(Velocity.X)-0.02f > 0)
            {
                sprite.PlayAnimation(runAnimation);
                if(HasCane)
                    canesprite.PlayAnimation(caneAnimation);
            if(HasArmor)
                Armorsprite.PlayAnimation(ArmorAnimation);
            if (HasChain)
                chainsprite.PlayAnimation(chainAnimation);
            }
            else if (isPunching)
            {
                sprite.PlayAnimation(punchAnimation);
                if(HasCane)
                    canesprite.PlayAnimation(canePunchAnimation);
                if(HasArmor)
                    Armorsprite.PlayAnimation(ArmorPunchAnimation);
                if (HasChain)
                    chainsprite.PlayAnimation(chainPunchAnimation);
                //timer for punch animation end
                if (sprite.FrameIndex == punchAnimation.FrameCount - 1)
                {
                    // The countdown starts only once the base sprite shows the last punch frame;
                    // the punch then ends 0.3 s later.
                    punchTimer -= gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                    if (punchTimer <= 0.0f)
                    {
                        punchfinished = true;
                        isPunching = false;
                        punchTimer = 0.3f;
                    }
                }
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
                if(HasCane)
                    canesprite.PlayAnimation(caneIdleAnimation);
                if(HasArmor)
                    Armorsprite.PlayAnimation(ArmorIdleAnimation);
                if (HasChain)
                    chainsprite.PlayAnimation(chainIdleAnimation);
            }

            //speed depletion stats
            ApplyPhysics(gameTime);
            // Boost drains while jump is held, in whole milliseconds. Otherwise it refills at
            // elapsed ms divided by 1600 / MaxBoost; with MaxBoost 400 that is ms / 4, so an empty
            // meter refills in 1.6 s whatever MaxBoost is.
            if (isJumping)
            {
                //using boost
                SpeedTime = MathHelper.Clamp(SpeedTime - (gameTime.ElapsedGameTime.Milliseconds), 0, MaxSpeedTime);
            }
            else
            {
                //refilling boost tank
                SpeedTime = MathHelper.Clamp(SpeedTime + ((gameTime.ElapsedGameTime.Milliseconds) / (1600/MaxBoost)), 0, MaxSpeedTime);
            }

            // ApplyPhysics above has already consumed movement, and it is zeroed here, so without
            // a fresh GetInput call the next Update applies no steering.
            movement = 0.0f;

            // If the player is now on the ground, let them jump again.
            if (isOnGround)
            {
                isJumping = false;
            }
            //check if still invincible
            if (Invincibletime.TotalMilliseconds > 0)
                Invincibletime -= gameTime.ElapsedGameTime;
            if (Invincibletime.TotalMilliseconds <= 0)
                IsInvincible = false;
            
        }


        public int Life { get { return PlayerLife; } }

        /// <summary>
        /// Armor absorbs one whole hit and is lost. Otherwise life is clamped to 0..MaxHealth, so
        /// with life 1 a hit of 1 gives 0 and marks the player dead. IsInvincible is not checked
        /// here, so callers wanting the 250 ms grace period must test it before calling.
        /// </summary>
        public void HurtPlayer(int hurtvalue)
        {
            if (HasArmor)
            {
                HasArmor = false; //removes the armor effect instead
            }
            else
            {
                PlayerLife = MathHelper.Clamp(PlayerLife - hurtvalue, 0, MaxHealth);
                if (PlayerLife <= 0)
                    PlayerAlive = false;
            }

            Invincibletime = TimeSpan.FromMilliseconds(250);
            IsInvincible = true;
        }

        /// <summary>
        /// Restores only life and the alive flag; armor, weapons, wallet, boost and position keep
        /// their current values.
        /// </summary>
        public void ResetPlayer()
        {
            PlayerLife = 1;
            PlayerAlive = true;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // When horizontal velocity is exactly zero, flip keeps its last value, so the player
            // keeps facing the last direction moved.
            if (Velocity.X < 0)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X > 0)
            {
                flip = SpriteEffects.None;
            }

            // The overlays below use the same position and flip as the base sprite, so they line
            // up with it.
            sprite.Draw(gameTime, spriteBatch, PlayerPosition, flip, Color.White, 1.0f);

            if (HasCane)
            {
                canesprite.Draw(gameTime, spriteBatch, PlayerPosition, flip, Color.White, 1.0f);
            }
            if (HasArmor)
            {
                Armorsprite.Draw(gameTime, spriteBatch, PlayerPosition, flip, Color.White, 1.0f);
            }
            if (HasChain)
            {
                chainsprite.Draw(gameTime, spriteBatch, PlayerPosition, flip, Color.White, 1.0f);
            }
        }

        public void ApplyPhysics(GameTime gameTime)
        {

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = PlayerPosition;

            // Base velocity is a combination of horizontal movement control and
            // acceleration downward due to gravity.
            velocity.X += movement * MoveAcceleration * elapsed;
            // Example at 60 frames per second: gravity adds about 58 to vertical speed per frame.
            // A held direction with MoveAcceleration 18000 adds 18000 × 1/60 = 300 to horizontal
            // speed, and ground drag then cuts that to 90.
            velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

            if (IsOnGround)
            {
                //on the ground
                velocity.X *= GroundDragFactor;
            }
            else
            {
                //in midair
                velocity.X *= AirDragFactor;
            }


            // The cap is applied before the boost is added, so in this step speed can exceed
            // MaxMoveSpeed by up to BoostSpeed.
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);
            //jumping to go sideways
            if (velocity.X > 0.0f)
            {
                // The sign of current velocity picks the boost direction. Zero or negative
                // velocity subtracts the returned value, which pushes left when that value is
                // positive.
                velocity.X += DoJump(movement, gameTime);
            }
            else
            {
                velocity.X -= DoJump(movement, gameTime);
            }


            // Apply velocity.
            PlayerPosition += velocity * elapsed;
            // Rounding to whole pixels means a step under half a pixel leaves the position
            // unchanged, which the checks below treat as blocked, zeroing that velocity component.
            PlayerPosition = new Vector2((float)Math.Round(PlayerPosition.X), (float)Math.Round(PlayerPosition.Y));

            // If the collision stopped us from moving, reset the velocity to zero.
            HandleCollisions();
            // These comparisons run after HandleCollisions. Being pushed back onto the ground or
            // off a screen edge returns the position to where it started and zeros the matching
            // velocity, so gravity does not keep building while standing.
            if (PlayerPosition.X == previousPosition.X)
            {
                velocity.X = 0;
            }

            if (PlayerPosition.Y == previousPosition.Y)
            {
                velocity.Y = 0;
            }
        }

        /// <summary>
        /// Returns BoostSpeed when jump is held, the horizontal input is non-zero and boost
        /// remains. It returns the input unchanged when jump is held but that test fails, and 0
        /// when jump is not held.
        /// </summary>
        private float DoJump(float horizontalInput, GameTime gameTime)
        {

            if (isJumping)
            {
                // Begin or continue a jump
                if (Math.Abs(horizontalInput) > 0.0f && SpeedTime > 0)
                {
                    horizontalInput = BoostSpeed;
                }
            }
            else
            {
                horizontalInput = 0;
            }

            wasJumping = isJumping;

            return horizontalInput; 
        }

        private void HandleCollisions()
        {
            Rectangle bounds = BoundingRectangle;
            isOnGround = false;

            // Fixed floor line in position coordinates; it equals the starting Y set in the
            // constructor.
            int ground = 604; //lower tile, stop here

            //get out of left and right of screen
                if (PlayerPosition.X > SafeArea.X + SafeArea.Width - 20 || PlayerPosition.X < SafeArea.X + 20)
                {
                    // Only one side can be exceeded at a time. With SafeArea X 0 and width 1280, X
                    // 1275 gives penetrationRight 15 and moves the player back to 1260, inside the
                    // 20-pixel margin.
                    int penetrationRight = (int)PlayerPosition.X - (SafeArea.X + SafeArea.Width - 20);
                    int penetrationLeft = (SafeArea.X+20) - (int)PlayerPosition.X;

                    if (penetrationRight > 0)
                        PlayerPosition = new Vector2(PlayerPosition.X-penetrationRight, PlayerPosition.Y);
                    else
                        PlayerPosition = new Vector2(PlayerPosition.X+penetrationLeft, PlayerPosition.Y);
                }

            //Collision with the ground
                if (PlayerPosition.Y > ground)
                {
                    int penetration = (int)PlayerPosition.Y - ground;
                    PlayerPosition = new Vector2(PlayerPosition.X, PlayerPosition.Y-penetration);

                    // Landing counts only if the previous bounding-box bottom was at or above the
                    // ground line; otherwise the player is pushed up but isOnGround stays false.
                    if (previousBottom <= ground)
                        isOnGround = true;
                }
                    

            // Save the new bounds bottom.
            bounds = BoundingRectangle;
            previousBottom = bounds.Bottom;
        }
    public void GetInput(
            KeyboardState keyboard, GamePadState gamepad)
        {
            // Input is ignored while a punch plays, so movement stays 0 because Update clears it,
            // and jump, deposit and kick edges are not tracked until the punch ends.
            if (!isPunching)
            {
                // Get analog horizontal movement.
                movement = gamepad.ThumbSticks.Left.X * MoveStickScale;

                // Stick values under 0.5 in magnitude count as no input. Above that, movement
                // keeps the analog value until a key or D-pad press overrides it with a full ±1,
                // with left taking priority over right.
                if (Math.Abs(movement) < .5f)
                    movement = 0.0f;

                if (gamepad.IsButtonDown(Buttons.DPadLeft) || keyboard.IsKeyDown(Keys.Left) ||
                    keyboard.IsKeyDown(Keys.A))
                {
                    movement = -1.0f;
                }
                else if (gamepad.IsButtonDown(Buttons.DPadRight) ||
                         keyboard.IsKeyDown(Keys.Right) || keyboard.IsKeyDown(Keys.D))
                {
                    movement = 1.0f;
                }

                // Check if the player wants to jump.
                isJumping =
                    gamepad.IsButtonDown(JumpButton) ||
                    keyboard.IsKeyDown(Keys.Up);


                // DepositRequest is set only on the frame the button goes down and is never
                // cleared in this class, so whatever consumes it has to reset it.
                bool depositPressed =
                    gamepad.IsButtonDown(Buttons.X) ||
                    keyboard.IsKeyDown(Keys.Enter);

                if (!wasDepositRequest)
                {
                    if (depositPressed)
                    {
                        DepositRequest = true;
                    }
                }

                wasDepositRequest = depositPressed;

                bool kickPressed =
                    gamepad.IsButtonDown(Buttons.B) ||
                    keyboard.IsKeyDown(Keys.Space);



                // Kick uses the same edge test: holding the button starts one punch, and a new
                // punch needs a release and a fresh press.
                if (!wasKickPressed)
                {
                    if (kickPressed)
                    {
                        isPunching = true;
                    }
                }

                wasKickPressed = kickPressed;
            }
        }
    }
}
