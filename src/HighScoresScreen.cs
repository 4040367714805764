/*
 * Shows the five stored high scores as name and score pairs and lets the player return to the main
 * menu or reset the table. The scores live in a static High_Score that the constructor overwrites
 * and that LoadHighScoresCallBack later replaces from storage. Clearing runs in a fixed order: the
 * menu entry opens a confirmation box, acceptance sets the static clearScores flag, and only then
 * does loadHighScores reach the callback, which reads that flag. DrawHud reads the same static
 * table on every draw, so a reload shows up on the next frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BailoutExtreme
{
    class HighScoresScreen : MenuScreen
    {
        TimeSpan curGameTime;
        /// <summary>
        /// Static so that the static storage callback can replace the table this screen draws.
        /// </summary>
        static High_Score highScores;
        /// <summary>
        /// Set by confirmClearSelected and read inside LoadHighScoresCallBack, which resets it to
        /// false once it deletes the save file.
        /// </summary>
        private static bool clearScores = false;

        ContentManager content;
        SpriteFont hudFont;
        SpriteFont menuFont;

        /// <summary>
        /// Stores highS into the static table at once, so every HighScoresScreen instance draws
        /// whatever the latest constructor or load assigned.
        /// </summary>
        public HighScoresScreen(TimeSpan timeSpan, High_Score highS)
            : base("")
        {

            highScores = highS;
            curGameTime = timeSpan;

            Vector2 menuEntryPosition = new Vector2(620, 450);

            // Create our menu entries.
            MenuEntry backMenuEntry = new MenuEntry("Back",menuEntryPosition, "red", "white");
            // Both entries sit at y = 450, with Clear to the left of Back (x = 485 versus 620);
            // Back is added first, so it is the first menu entry.
            MenuEntry clearMenuEntry = new MenuEntry("Clear High Scores", new Vector2(485,450), "red", "white");

            // Hook up menu event handlers.
            backMenuEntry.Selected += BackToMain;
            clearMenuEntry.Selected += ClearMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(backMenuEntry);
            MenuEntries.Add(clearMenuEntry);
        }




       
        /// <summary>
        /// Reuses the device in BailoutExtreme.device when it is still connected, calling the
        /// callback synchronously with a null result; otherwise it opens the device selector and
        /// the callback runs when the player finishes, so loading can complete after this method
        /// returns.
        /// </summary>
        static void loadHighScores()
        {


            if ((BailoutExtreme.device != null) && (BailoutExtreme.device.IsConnected))
            {
                LoadHighScoresCallBack(null);
            }
            else
            {
                Guide.BeginShowStorageDeviceSelector(new AsyncCallback(LoadHighScoresCallBack), null);
            }

        }
        static void LoadHighScoresCallBack(IAsyncResult result)
        {
            // A null result means the call came straight from loadHighScores with a device already
            // chosen, so the stored device is kept.
            if ((result != null) && (result.IsCompleted))
            {
                BailoutExtreme.device = Guide.EndShowStorageDeviceSelector(result);
            }

            if ((BailoutExtreme.device != null) && (BailoutExtreme.device.IsConnected))
            {
                // Any exception from opening the container or reading the file is caught and
                // discarded, so the screen keeps the table as it stood when the failure happened.
                try
                {
                    // The save file sits at the root of this container as highscores.sav.
                    using (StorageContainer container = BailoutExtreme.device.OpenContainer("BailoutExtreme"))
                    {
                        // A fresh table is assigned before the file is examined, so the branches
                        // below either fill it with defaults or replace it with the deserialized
                        // one.
                        highScores = new High_Score();
                        String filename = Path.Combine(container.Path, "highscores.sav");
                        if (File.Exists(filename))
                        {

                            // Clearing happens only here, when a save file exists: the file is
                            // deleted and the table rebuilt with defaults, and nothing is written
                            // back, so the next load finds no file and builds the same defaults.
                            if (clearScores)
                            {
                                clearScores = false;
                                File.Delete(filename);
                                highScores.PlayerNames = new List<String>();
                                highScores.Values = new List<Int32>();
                                // Default scores are 10 + i * 10, giving 10, 20, 30, 40 and 50 for
                                // indices 0 to 4, each paired with the placeholder name added at
                                // the same index below.
                                for (int i = 0; i < 5; i++)
                                {
                                    highScores.Values.Add(10 + (i * 10));
                                }
                                highScores.PlayerNames.Add("Roger");
                                highScores.PlayerNames.Add("Frank");
                                highScores.PlayerNames.Add("George");
                                highScores.PlayerNames.Add("Suzie");
                                highScores.PlayerNames.Add("FatGirl23");
                            }
                            else
                            {
                                // The file's XML must match the High_Score layout XmlSerializer
                                // expects; if deserializing throws, the catch below leaves the
                                // fresh table assigned above in place.
                                using (FileStream stream = File.Open(filename, FileMode.Open))
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(High_Score));
                                    highScores = (High_Score)serializer.Deserialize(stream);
                                    stream.Close();
                                }
                            }
                        }
                        else
                        {
                            // No save file yet, so the table gets the same five default names and
                            // scores as a cleared table.
                            highScores.PlayerNames = new List<String>();
                            highScores.Values = new List<Int32>();
                            for (int i = 0; i < 5; i++)
                            {
                                highScores.Values.Add(10 + (i * 10));
                            }
                            highScores.PlayerNames.Add("Roger");
                            highScores.PlayerNames.Add("Frank");
                            highScores.PlayerNames.Add("George");
                            highScores.PlayerNames.Add("Suzie");
                            highScores.PlayerNames.Add("FatGirl23");
                        }
                        container.Dispose();
                    }

                }
                catch { }
            }
            
        }
        
        /// <summary>
        /// Leaves the high scores by loading the main menu and its background through the loading
        /// screen, passing on this screen's controlling player.
        /// </summary>
        void BackToMain(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                           new BackgroundScreenMainMenu(),
                           new MainMenuScreen());

        }
        
        /// <summary>
        /// Event handler for when the Clear High Scores menu entry is selected.
        /// </summary>
        void ClearMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to clear the high scores?";

            // Only Accepted is hooked, so declining the box leaves the scores untouched.
            MessageBoxScreen confirmClearMessageBox = new MessageBoxScreen(message);

            confirmClearMessageBox.Accepted += confirmClearSelected;

            ScreenManager.AddScreen(confirmClearMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to clear the high scores" message box. This resets the
        /// stored high scores to their defaults.
        /// </summary>
        void confirmClearSelected(object sender, PlayerIndexEventArgs e)
        {
            // The flag must be set before loadHighScores, because the callback, possibly run later
            // once the device selector closes, reads it to choose between deleting and loading.
            clearScores = true;
            loadHighScores();
        }

        /// <summary>
        /// Draws the HighScores screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // An alpha of 0 makes the full-screen black overlay transparent, so nothing is
            // darkened; the HUD is drawn before base.Draw so the menu entries appear on top of it.
            ScreenManager.FadeBackBufferToBlack(0);
            DrawHud();
            base.Draw(gameTime);
        }
        private void DrawHud()
        {
            // The content manager is created on the first draw and reused, while the two fonts are
            // fetched through it on every draw.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            
            hudFont = content.Load<SpriteFont>("gamefont");
            menuFont = content.Load<SpriteFont>("menufont");

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            Rectangle titleSafeArea = new Rectangle(20, 20, 1180, 700);
            Vector2 hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,
                                              titleSafeArea.Y + titleSafeArea.Height / 2.0f);


            // Expects PlayerNames and Values to hold at least five entries each; rows go upward as
            // y = 470 - 50 * i, so index 0 lands at 470 and index 4 at 270, putting the default
            // score of 50 at the top.
            for (int i = 0; i < 5; i++)
            {
                String name = highScores.PlayerNames[i];
                String score = highScores.Values[i].ToString();

                // Names are drawn at x = 400 and scores at x = 900 on the same row.
                DrawShadowedString(menuFont, name, new Vector2(400.0f, 470 - (50 * i)), Color.BurlyWood);
                DrawShadowedString(menuFont, score, new Vector2(900.0f, 470 - (50 * i)), Color.BurlyWood);

            }



            spriteBatch.End();
        }

        /// <summary>
        /// Draws the text in black offset by (2, 2), then in the requested colour at the exact
        /// position, so the second draw lies over the first and the black copy shows as a shadow;
        /// the caller must already have begun the sprite batch.
        /// </summary>
        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.DrawString(font, value, position + new Vector2(2, 2), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }
    }
}
