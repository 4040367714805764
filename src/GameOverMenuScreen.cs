/*
 * Shows a popup game-over menu with New Game and Quit Game, whose background and animation depend
 * on the death type passed in. Type 0 shows the stockbroker image with businessmen raining down,
 * and type 1 shows the homeless image with one Homeless sprite. Update keeps up to five FallingGuy
 * objects, dropping any that pass y 3000 and adding at most one per frame. Draw assigns the
 * content field from the ScreenManager on its first call, and Update hands that same field to the
 * sprites it creates. Draw then paints the background, the sprites and finally the menu through
 * base.Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace BailoutExtreme
{
    class GameOverMenuScreen : MenuScreen
    {
        /// <summary>
        /// 0 picks the stockbroker ending in Draw and any other value the homeless one; Update adds
        /// a Homeless only when the value is exactly 1.
        /// </summary>
        int deathby;

        Texture2D background;
        SpriteBatch spriteBatch;
        ContentManager content;

        List<FallingGuy> Guys = new List<FallingGuy>();
        List<Homeless> TheHomeless = new List<Homeless>();

        //Constructors
        public GameOverMenuScreen(int thedeath)
            : base("")
        {
            IsPopup = true;
            deathby = thedeath;
            Vector2 restartLocation = new Vector2(100f, 0f);
            // Both entries share one location vector and the same pair of color names.
            MenuEntry newGameMenuEntry = new MenuEntry("New Game", restartLocation, "red", "white");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game", restartLocation, "red", "white");

            newGameMenuEntry.Selected += NewGameSelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(newGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreenMainMenu(), new MainMenuScreen());
        }

        void NewGameSelected(object sender, PlayerIndexEventArgs e)
        {
            // TimesPlayed is shared with the main menu's Play Game, so the flag is true only when
            // this makes the third game overall, e.g. two games started from the main menu and
            // then New Game here.
            ScreenManager.TimesPlayed++;
            if (ScreenManager.TimesPlayed == 3)
            {
                // The two branches differ only in the last GameplayScreen argument; musicIndex is
                // set to 1 either way.
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new GameplayScreen(null, new TimeSpan(), null, e.PlayerIndex, true));
                ScreenManager.musicIndex = 1;
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new GameplayScreen(null, new TimeSpan(), null, e.PlayerIndex, false));
                ScreenManager.musicIndex = 1;
            }
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreenMainMenu(), new MainMenuScreen());

            ScreenManager.musicIndex = 0;

        }

        int randomNumber(int min, int max)
        {
            Random r = new Random();
            return r.Next(min, max);
        }

        int seededRandomNumber(int min, int max, int randseed)
        {
            // A fixed seed always gives the same result, so guys added while TotalGameTime has the
            // same millisecond part get the same x, out of at most 1000 possible positions.
            Random r = new Random(randseed);
            return r.Next(min, max);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Each removal is paired with i-- so the element that shifts into slot i is not
            // skipped.
            for (int i = 0; i < Guys.Count; i++)
            {
                if (Guys[i] != null)
                {
                    Guys[i].Update(gameTime);
                    // A guy is dropped once it passes y 3000, which frees a slot for a new one
                    // below.
                    if (Guys[i].MoneyPos.Y > 3000)
                    {
                        Guys.RemoveAt(i);
                        i--;
                    }
                }
            }


            int numguys = 5;

            // While there are fewer than five guys, one is added per frame, and only for death
            // type 0.
            if (Guys.Count < numguys)
            {
                if (deathby == 0)
                {
                    // Passing wait as true makes each new guy pause startpos % 5 seconds before it
                    // falls.
                    Guys.Add(new FallingGuy(content, 0, seededRandomNumber(0, 1280, gameTime.TotalGameTime.Milliseconds), true));
                }
            }


            for (int i = 0; i < TheHomeless.Count; i++)
            {
                if (TheHomeless[i] != null)
                {
                    TheHomeless[i].Update(gameTime, 0f);
                }
            }

            // This tests Capacity rather than Count: an empty List starts with capacity 0, and
            // adding one item raises it above 0, so a single Homeless is ever added.
            if (TheHomeless.Capacity < 1)
            {
                if (deathby == 1)
                {
                    TheHomeless.Add(new Homeless(1, content));
                }
            }


            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            // The ContentManager is borrowed from the ScreenManager, so this screen does not
            // unload it.
            if (content == null)
                content = ScreenManager.content;

            if (deathby == 0)
            {
                // The texture is requested every frame; after the first load the ContentManager
                // returns its cached asset.
                background = content.Load<Texture2D>("losestockbroker");
            }
            else
            {
                background = content.Load<Texture2D>("losehomeless");
            }

            ScreenManager.FadeBackBufferToBlack(0);

            spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.Draw(background, new Vector2(0f, 0f),Color.White);

            for (int i = 0; i < Guys.Count; i++)
            {
                if (Guys[i] != null)
                {
                    Guys[i].Draw(gameTime, spriteBatch);
                }
            }

            for (int i = 0; i < TheHomeless.Count; i++)
            {
                if (TheHomeless[i] != null)
                {
                    TheHomeless[i].Draw(gameTime, spriteBatch, SpriteEffects.None);
                }
            }
            spriteBatch.End();

            // base.Draw is called after End, so the menu entries appear over the background and
            // sprites.
            base.Draw(gameTime);
        }

    }
}
