/*
 * Credits menu with one Back entry, which reloads the main menu through LoadingScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    class CreditsScreen : MenuScreen
    {
        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen()
            : base("")
        {

            // Fixed screen coordinates for the single entry, which uses "red" and "white" styling.
            Vector2 menupos = new Vector2(620, 500);

            MenuEntry backmenu = new MenuEntry("Back", menupos, "red", "white");

            backmenu.Selected += BackToMain;

            MenuEntries.Add(backmenu);
        }



        #endregion

        #region Handle Input

        void BackToMain(object sender, PlayerIndexEventArgs e)
        {
            // Hands over both a new backdrop and a new main menu, so the main-menu state is
            // rebuilt rather than reused.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                               new BackgroundScreenMainMenu(), new MainMenuScreen());
        }
        #endregion
    }
}
