/*
 * Runs the main menu over a shower of falling money. Of the eight entries it builds, it always
 * adds seven and adds Buy only in trial mode. Each handler loads another screen, opens the Guide,
 * or asks to confirm exit. High scores load asynchronously: the handler picks a storage device,
 * the callback reads highscores.sav as XML or fills a default five-entry table, and it sets a
 * static ready flag that Update polls to open the high-scores screen. Buying sets CheckGameBought,
 * and Update waits until the Guide has been closed for half a second, then reloads the menu if the
 * game is no longer a trial. Update also tops up the money sprites to fifteen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace BailoutExtreme
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        //Menu Entries
        float aTimer = 0f;

        MenuEntry highScoresMenuEntry;
        MenuEntry buyMenuEntry;
        MenuEntry optionsMenuEntry;
        MenuEntry howtoMenuEntry;
        MenuEntry exitMenuEntry;
        MenuEntry creditsMenuEntry;
        MenuEntry playGameMenuEntry;
        MenuEntry tellAFriendMenuEntry;

        /// <summary>
        /// Set by the Buy entry and cleared once the post-Guide delay runs out and the trial check
        /// is made.
        /// </summary>
        bool CheckGameBought;

        /// <summary>
        /// Static, so the static storage callback can signal the screen; Update clears it before
        /// opening the high-scores screen, so each load opens it once.
        /// </summary>
        static bool ready = false;

        //Sprite Stuff
        SpriteBatch spriteBatch;

        /// <summary>
        /// An empty TimeSpan that is always passed to HighScoresScreen.
        /// </summary>
        static TimeSpan gameplay = new TimeSpan();
        List<FallingMoney> Moneys = new List<FallingMoney>();
        /// <summary>
        /// Static and shared by every MainMenuScreen instance; LoadHighScoresCallBack fills it.
        /// </summary>
        static High_Score highScores;

        public MainMenuScreen()
            : base("")
        {
            // All entries share this one position vector.
            Vector2 vector = new Vector2(150f, 50f);
            //Entries
            highScoresMenuEntry = new MenuEntry("High Scores", vector, "red", "white");
            // The Buy entry is built every time but added to the menu only in trial mode, below.
            buyMenuEntry = new MenuEntry("Buy!!!!", vector, "yellow", "blue");
            optionsMenuEntry = new MenuEntry("Options", vector, "red", "white");
            exitMenuEntry = new MenuEntry("Exit", vector, "red", "white");
            creditsMenuEntry = new MenuEntry("Credits", vector, "red", "white");
            playGameMenuEntry = new MenuEntry("Play Game", vector, "red", "white");
            howtoMenuEntry = new MenuEntry("How to Play", vector, "red", "white");
            tellAFriendMenuEntry = new MenuEntry("Tell a Friend!", vector, "red", "white");

            //Hook up menu event handlers.
            highScoresMenuEntry.Selected += highScoresMenuEntrySelected;
            buyMenuEntry.Selected += buyMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            // Exit goes through OnCancel, the same confirmation path as cancelling the menu.
            exitMenuEntry.Selected += OnCancel;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            playGameMenuEntry.Selected += playGameMenuEntrySelected;
            howtoMenuEntry.Selected += howtoMenuEntrySelected;
            tellAFriendMenuEntry.Selected += tellAFriend;

            //Add menu entries to screens.
            MenuEntries.Add(playGameMenuEntry);
                MenuEntries.Add(highScoresMenuEntry);
                MenuEntries.Add(howtoMenuEntry);
                MenuEntries.Add(optionsMenuEntry);
                MenuEntries.Add(creditsMenuEntry);
                MenuEntries.Add(exitMenuEntry);
                MenuEntries.Add(tellAFriendMenuEntry);
            // IsTrialMode is read once, at construction; FillInButtons builds a fresh menu so a
            // bought game loses the Buy entry.
            if(Guide.IsTrialMode)
                MenuEntries.Add(buyMenuEntry);

        }

        public void GoToHighScores()
        {
            // Passes the static table the storage callback filled.
            LoadingScreen.Load(ScreenManager, true, null, new BackgroundScreen(), new HighScoresScreen(gameplay, highScores));
        }        

        static void loadHighScores()
        {
            // With a connected device already chosen, the callback runs right away with a null
            // result; otherwise the Guide's selector opens and calls it back when closed.
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                LoadHighScoresCallBack(null);
            }
            else
            {
                Guide.BeginShowStorageDeviceSelector(LoadHighScoresCallBack, null);
            }
        }

        static void LoadHighScoresCallBack(IAsyncResult result)
        {
            // A null result means the direct call, which keeps the device chosen earlier.
            if (result != null)
            {
                if (result.IsCompleted)
                {
                    // The player's choice replaces the stored device and can be null if the
                    // selector was cancelled; the check below then skips loading, ready stays
                    // false, and no high-scores screen opens.
                    BailoutExtreme.device = Guide.EndShowStorageDeviceSelector(result);
                }
            }
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                try
                {


                    using (StorageContainer container = BailoutExtreme.device.OpenContainer("BailoutExtreme"))
                    {
                        // Any exception while opening or reading is caught below, which shows
                        // the default table.
                        highScores = new High_Score();
                        // Get the path of the save game.
                        string filename = Path.Combine(container.Path, "highscores.sav");

                        // Check to see whether the save exists.
                        if (File.Exists(filename))
                        {
                            // Open the file.
                            using (FileStream stream = File.Open(filename, FileMode.Open))
                            {
                                // Read the data from the file.
                                XmlSerializer serializer = new XmlSerializer(typeof(High_Score));
                                // Replaces the fresh High_Score with the file's contents.
                                highScores = (High_Score)serializer.Deserialize(stream);

                                // Close the file.
                                stream.Close();
                            }
                        }
                        else
                        {
                            // The defaults pair scores 10, 20, 30, 40 and 50 in order with the
                            // five names below, lowest score first.
                            highScores.PlayerNames = new List<string>();
                            highScores.Values = new List<int>();
                            for (int i = 0; i < 5; i++)
                                highScores.Values.Add(10 + (i * 10));
                            highScores.PlayerNames.Add("Roger");
                            highScores.PlayerNames.Add("Frank");
                            highScores.PlayerNames.Add("George");
                            highScores.PlayerNames.Add("Suzie");
                            highScores.PlayerNames.Add("FatGirl23");
                        }

                        // Dispose the container, to commit changes.
                        container.Dispose();
                        // Set only after a read or default fill completes; Update picks it up on
                        // its next frame.
                        ready = true;
                    }
                }
                catch
                {
                    // An unreadable save shows the default table instead.
                    highScores.PlayerNames = new List<string> { "Roger", "Frank", "George", "Suzie", "FatGirl23" };
                    // Uses the same values as the no-file default, written inline.
                    highScores.Values = new List<int> { 10, 20, 30, 40, 50 };
                    ready = true;
                }
            }
        }

        public void FillInButtons()
        {
            // Reloads the menu with a new MainMenuScreen only once the game is out of trial, so
            // the new constructor leaves Buy out; in trial mode nothing changes.
            if (!Guide.IsTrialMode)
            {
                LoadingScreen.Load(ScreenManager, false, null, new MainMenuScreen());
            }
        }

        /// <summary>
        /// In trial mode this adds the Buy entry and gives it a longer label; the other assignments
        /// set the same labels the constructor used.
        /// </summary>
        void TrialEntryText()
        {
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(buyMenuEntry);
                highScoresMenuEntry.Text = ("High Scores");
                buyMenuEntry.Text = ("BUY THIS ROCKIN' GAME!!");
                optionsMenuEntry.Text = ("Options");
                exitMenuEntry.Text = ("Exit");
                creditsMenuEntry.Text = ("Credits");
            }
            else
            {
                highScoresMenuEntry.Text = ("High Scores");
                optionsMenuEntry.Text = ("Options");
                exitMenuEntry.Text = ("Exit");
                creditsMenuEntry.Text = ("Credits");
            }   
        }
        

        //Public - Protected - Private
        void tellAFriend(object sender, PlayerIndexEventArgs e)
        {
            string message = "Check out Bailout on the Indie Games Channel! The most fun you'll have all day!";
            // Opens the Guide's message composer for the selecting player with this text filled
            // in.
            Guide.ShowComposeMessage(e.PlayerIndex, message, null);
        }

        void playGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Shares the TimesPlayed counter with the game-over menu, so the third game in total
            // gets true.
            ScreenManager.TimesPlayed++;
            if (ScreenManager.TimesPlayed == 3)
            {
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new GameplayScreen(null, new TimeSpan(), null, e.PlayerIndex, true));
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new GameplayScreen(null, new TimeSpan(), null, e.PlayerIndex, false));
            }
        }

        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Credits pairs its own background screen with the credits screen.
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreenCreditsScreen(), new CreditsScreen());

        }

        void highScoresMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // This only starts the load; the screen opens later, once Update sees ready.
            MainMenuScreen.loadHighScores();
        }

        void buyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Set on every Buy selection; Update acts on it only after the Guide has been closed
            // for half a second.
            CheckGameBought = true;

            // Opening the marketplace needs a signed-in Live profile that is not a guest and may
            // purchase content; any exception from opening it is swallowed, and the trial check
            // still runs later.
            SignedInGamer gamer = (SignedInGamer)Gamer.SignedInGamers[e.PlayerIndex];
            if (gamer != null && gamer.IsSignedInToLive && !gamer.IsGuest && gamer.Privileges.AllowPurchaseContent)
            {
                try
                {
                    Guide.ShowMarketplace(e.PlayerIndex);
                }
                catch
                {
                }
            }
            else
            {
                string message = "Please Sign In With An Xbox Live Gold Profile.";

                ScreenManager.AddScreen(new MessageBoxScreen(message, false), e.PlayerIndex);
            }

        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreen(), new OptionsMenuScreen());
        }

        void howtoMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Added on top of this menu rather than loaded through LoadingScreen, so the menu
            // stays underneath.
            ScreenManager.AddScreen(new HowToMenuScreen(0), e.PlayerIndex);
        }
        
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Bailing Out?";

            // The box has only an Accepted handler, so declining just closes it.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Polled here so the screen change happens in Update rather than inside the storage
            // callback.
            if (ready)
            {
                ready = false;
                GoToHighScores();
            }

            // While the Guide is open the timer is held at 0.5, so at 60 fps it runs out about 30
            // frames after the Guide closes.
            if (Guide.IsVisible == true)
                aTimer = .5f;

            aTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (aTimer < 0)
            {
                if (CheckGameBought)
                {
                    CheckGameBought = false;
                    FillInButtons();
                }
            }
            // Uses the same remove-and-step-back pattern as other sprite lists, with a y threshold
            // of 1000.
            for (int i = 0; i < Moneys.Count; i++)
            {
                if (Moneys[i] != null)
                {
                    Moneys[i].Update(gameTime);
                    if (Moneys[i].MoneyPos.Y > 1000)
                    {
                        Moneys.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Adds one coin per frame until there are 15, each at a random x from 0 to 1279.
            if (Moneys.Count < 15)
            {
                Moneys.Add(new FallingMoney(ScreenManager.content, 5, 0, randomNumber(0, 1280)));
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // The money is drawn in its own batch before base.Draw, so the menu entries appear on
            // top.
            spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            for (int i = 0; i < Moneys.Count; i++)
            {
                if (Moneys[i] != null)
                {
                    Moneys[i].Draw(gameTime, spriteBatch);
                }
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        int randomNumber(int min, int max)
        {
            // Every call makes a new clock-seeded Random, so calls close together can return the
            // same value.
            Random r = new Random();
            return r.Next(min, max);
        }
    }
}
