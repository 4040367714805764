/*
 * Options menu with a volume entry and a Back entry. Selecting volume steps a shared level from 0
 * to 5, wrapping around. It pushes the level to the screen manager's music ceiling and then
 * rewrites the entry label. Back reloads the main menu and its backdrop through LoadingScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    class OptionsMenuScreen : MenuScreen
    {
        #region Fields


        /// <summary>
        /// Static, so the chosen level survives leaving and re-creating this screen.
        /// </summary>
        static string[] volumes = { "0", "1", "2", "3", "4", "5" };
        static int currentVolume = 5;

        MenuEntry volumeMenuEntry;


        enum Ungulate
        {
            BactrianCamel,
            Dromedary,
            Llama,
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            // Create our menu entries.
   
            Vector2 menupos = new Vector2(100, 0);
            // Created with empty text because SetMenuEntryText fills in the label right after.
            volumeMenuEntry = new MenuEntry(string.Empty, menupos, "red", "white");
            
            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back", menupos, "red", "white");

            volumeMenuEntry.Selected += VolumeMenuEntrySelected;
            backMenuEntry.Selected += BackToMain;

            MenuEntries.Add(volumeMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }


        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            // Indexes volumes directly, so currentVolume must stay within 0 to 5, which the modulo
            // in the selection handler guarantees.
            volumeMenuEntry.Text = "Volume: " + volumes[currentVolume];
        }

        #endregion

        #region Handle Input

        void BackToMain(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreenMainMenu(), new MainMenuScreen());
        }


        /// <summary>
        /// Event handler for when the volume menu entry is selected.
        /// </summary>
        void VolumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Wraps past the last level: 5 becomes 6 % 6 = 0.
            currentVolume = (currentVolume + 1) % volumes.Length;
            // Maps levels 0 to 5 onto 0.0 to 1.0 in steps of 0.2. For example, level 3 gives 60 /
            // 100 = 0.6.
            ScreenManager.musicMaxVolume = ((float)currentVolume * 20) / 100;
            SetMenuEntryText();
        }


        #endregion
    }
}
