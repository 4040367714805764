/*
 * Shows a popup "Paused" menu with two entries. Resume Game is wired to the base OnCancel handler,
 * and Quit Game loads the main menu with its background and sets musicIndex to 0. Draw fades the
 * back buffer before the base class draws the entries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace BailoutExtreme
{
    class PauseMenuScreen : MenuScreen
    {
        //Constructors
        public PauseMenuScreen()
            : base("Paused")
        {
            IsPopup = true;

            // Both entries share one location vector.
            Vector2 restartLocation = new Vector2(100f, 0f);
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", restartLocation, "red", "white");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game", restartLocation, "red", "white");

            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            {
                // Passes ControllingPlayer rather than the player index carried in e.
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreenMainMenu(), new MainMenuScreen());

                ScreenManager.musicIndex = 0;
            }
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            {
                // Unlike Quit Game, this passes a null player and leaves musicIndex unchanged.
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreenMainMenu(), new MainMenuScreen());
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(0);

            base.Draw(gameTime);
        }

    }
}
