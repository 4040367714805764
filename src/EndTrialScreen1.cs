/*
 * Shows a full-screen promo image at the end of the trial and waits for the game to leave trial
 * mode or for the player to press a button. Update checks Guide.IsTrialMode after a short
 * countdown and, once the game is no longer a trial, loads MainMenuScreen and sets the music index
 * to 0. HandleInput reads only the controller stored in control: X opens the marketplace for a
 * signed-in, non-guest Live profile allowed to buy content, otherwise it shows a message box, and
 * A loads EndTrialScreen2.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    class EndTrialScreen1 : MenuScreen
    {
        #region Fields

        ContentManager content;
        
        /// <summary>
        /// Countdown in seconds. It starts at 0, so the first Update already drops it below zero
        /// and checks the trial flag straight away.
        /// </summary>
        float aTimer = 0;

        public PlayerIndex control;
        
        Texture2D backgroundTexture;

        /// <summary>
        /// Asset name of the promo texture loaded in LoadContent.
        /// </summary>
        protected string promo = "promo1";

        #endregion

        #region LoadContent and UnloadContent        



        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created once and emptied again in UnloadContent.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>(promo);
        }


        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }


        #endregion

        #region Draw


        public override void Draw(GameTime gameTime)
        {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;

            spriteBatch.Begin(SpriteBlendMode.None);
            
            // The RGB tint follows TransitionAlpha, so the picture fades from black at 0 to its
            // full colors at 255. Blending is off, so the texture is drawn opaque.
            spriteBatch.Draw(backgroundTexture, fullscreen, new Color(fade, fade,fade));

            spriteBatch.End();

            base.Draw(gameTime);
        }


        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {                                    
            // Don't run if the user has opened the guide.
            if (Guide.IsVisible)
                aTimer = 0.5f;

			// Unfortunately we cannot rely on IsTrial to actually give us accurate info.
			aTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

			if ((aTimer < 0.0f) && (!Guide.IsTrialMode))
            {
                LoadingScreen.Load(ScreenManager, true, control, new MainMenuScreen());
                // Restarts the music at index 0 for the main menu.
                ScreenManager.musicIndex = 0; //start music again

            }

            // Passes false for coveredByOtherScreen whatever the caller gives, so a message box on
            // top does not count as covering this screen.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public EndTrialScreen1(PlayerIndex controller)
            : base("")
        {
            control = controller;            
        }

        /// <summary>
        /// Responds to user input, opening the marketplace or moving on
        /// to the next screen.
		/// </summary>
		public override void HandleInput(InputState input)
		{
			if (input == null)
				throw new ArgumentNullException("input");

			// The input arrays are indexed by the PlayerIndex value, so only the controller that
			// opened the screen is read.
			KeyboardState keyboardState = input.CurrentKeyboardStates[(int)control];

			GamePadState gamepadState = input.CurrentGamePadStates[(int)control];

			// X means buy and A means continue. If both are held, X wins because it is tested
			// first.
			bool OK = gamepadState.IsButtonDown(Buttons.X);

			bool NO = gamepadState.IsButtonDown(Buttons.A);

			if (OK)
			{
				SignedInGamer gamer = Gamer.SignedInGamers[control];
				if (gamer != null && gamer.IsSignedInToLive && !gamer.IsGuest && gamer.Privileges.AllowPurchaseContent)
				{
					try
					{
						// Any exception from opening the marketplace is swallowed, and the screen
						// stays as it is.
						Guide.ShowMarketplace(control);
					}
					catch { }
				}
				else
				{
					string message = "Please Sign In With An Xbox Live Gold Profile.";

					ScreenManager.AddScreen(new MessageBoxScreen(message, false), control);
				}
			}
			else if (NO)
			{
				// Continuing loads EndTrialScreen2 through the loading screen, which makes the
				// current screens exit.
				LoadingScreen.Load(ScreenManager, false, control, new EndTrialScreen2(control));
			}                     
        }

    }    
}
