using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;



namespace BailoutExtreme
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {

        #region Fields
        /// <summary>
        /// Tracks how many times a game has been played in succession
        /// </summary>
        public int TimesPlayed = 0;
        
        /// <summary>
        /// 0 plays the menu track on repeat. Values 1 to 3 pick game tracks, which advance in turn
        /// when a song ends.
        /// </summary>
        public int musicIndex = 0;
        /// <summary>
        /// The previous-frame values below let Update act only when the volume or track index
        /// changes.
        /// </summary>
        int preMusicIndex;

        float preVolume = 1.0f;

        //Music background
        Song gamemusic0;
        Song gamemusic1;
        Song gamemusic2;
        Song gamemusic3;

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;

        bool traceEnabled;

        /// <summary>
        /// How the main volume gets it's value
        /// </summary>
        public float musicMaxVolume = 1.0f;
        /// <summary>
        /// Content object that holds all content
        /// </summary>
        public ContentManager content;
        Array screenlist;

        string curscreen;
 
        #endregion

        #region Properties


        /// <summary>
        /// A default SpriteBatch shared by all the screens. This saves
        /// each screen having to bother creating their own local instance.
        /// </summary>
        public SpriteBatch SpriteBatch {
            get { return spriteBatch; }
        }


        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont Font {
            get { return font; }
        }

        private bool isInitialized;
        public bool TraceEnabled {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }


        #endregion

        #region Initialization



        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
            
        }


        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("menufont");
            blankTexture = content.Load<Texture2D>("blank");
            gamemusic0 = content.Load<Song>("Bailout_Menu");
            gamemusic1 = content.Load<Song>("BailoutMIDImusic");
            gamemusic2 = content.Load<Song>("BailoutKittenKeys");
            gamemusic3 = content.Load<Song>("Bailout_Original");

            // Seeded from the current values so the first Update sees no change.
            preVolume = musicMaxVolume;
            preMusicIndex = musicIndex;

            // IsRepeating is off, so this handler restarts or advances the music whenever a song
            // ends.
            MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                // Screens added before the graphics device existed get their content here; later
                // ones get it in AddScreen.
                screen.LoadContent();
            }
            MediaPlayer.Play(gamemusic0);
            MediaPlayer.IsRepeating = false;
        }





        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }


        #endregion

        #region Update and Draw




        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            // The copy lets a screen add or remove screens during its own Update without
            // disturbing this loop.
            foreach (GameScreen screen in screens)
            {
                screensToUpdate.Add(screen);
            }
            // While the game window is inactive, no screen receives input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Walking from the top down, only the first screen that is transitioning on or
                // active gets HandleInput.
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
            if (TraceEnabled)
                TraceScreens();
            // Volume is written only on frames where it changed.
            if (preVolume != musicMaxVolume)
                MediaPlayer.Volume = musicMaxVolume;
            if (preMusicIndex != musicIndex)
            {
                // A new index restarts playback at once only for 0 or 1 and only while music is
                // playing. Otherwise the change waits until the current song ends.
                if (MediaPlayer.State == MediaState.Playing)
                {
                    if (musicIndex == 0)
                        MediaPlayer.Play(gamemusic0);
                    if (musicIndex == 1)
                        MediaPlayer.Play(gamemusic1);
                }
            }
            preVolume = musicMaxVolume;
            preMusicIndex = musicIndex;
        }
        /// <summary>
        /// Prints a list of all the screens, for debugging.
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }


        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Screens are drawn bottom to top, so later-added screens draw over earlier ones.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }


        #endregion

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            // Set before LoadContent so the screen can reach ScreenManager and its shared content
            // while loading.
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            // The list still contains the screen being removed. After the loop curscreen holds the
            // topmost screen's ToString text, by default its namespace-qualified type name. An
            // empty list leaves the previous value.
            screenlist = this.GetScreens();
            for (int i = 0; i < screenlist.Length; i++)
            {
                curscreen = screenlist.GetValue(i).ToString();
            }
            //test for credits screen
            if (curscreen == "BailoutExtreme.CreditsScreen")
            {
                // When the topmost screen is one of these four types, a main-menu load is started
                // as it is removed.
                LoadingScreen.Load(this, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }
            //test for Options Screen
            if (curscreen == "BailoutExtreme.OptionsMenuScreen")
            {

                LoadingScreen.Load(this, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }
            //test for High Scores Screen
            if (curscreen == "BailoutExtreme.HighScoresScreen")
            {

                LoadingScreen.Load(this, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }
            //test for AlcoholScreen
            if (curscreen == "BailoutExtreme.SelectAlcoholScreen")
            {

                LoadingScreen.Load(this, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }



            screens.Remove(screen);
            // Also dropped from the pending list, so a screen removed mid-frame is not updated
            // later in the same frame.
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// Get the current Screens
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }


        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color(0x00, 0x00, 0x00,alpha));

            spriteBatch.End();
        }
        #endregion

        void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
            // Acts only once playback has stopped, that is, when a song has ended.
            if (MediaPlayer.State == MediaState.Stopped)
            {
                if (musicIndex == 0)
                {
                    MediaPlayer.Play(gamemusic0);
                }
                else
                {
                    // Cycles 1, 2, 3 and back to 1; from 3 the index becomes 4 and wraps to 1.
                    musicIndex++;
                    if (musicIndex > 3)
                        musicIndex = 1;
                    if (musicIndex == 1)
                        MediaPlayer.Play(gamemusic1);
                    else if (musicIndex == 2)
                        MediaPlayer.Play(gamemusic2);
                    else if (musicIndex == 3)
                        MediaPlayer.Play(gamemusic3);
                    else
                        MediaPlayer.Play(gamemusic0);
                }
            }
        }
    }
}
