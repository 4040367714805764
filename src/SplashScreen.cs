/*
 * Title screen that makes the player pick a storage device before moving on, then requires a Live
 * sign-in before it loads the main menu. The static loaded flag links the two steps: the first
 * Press Start goes to device selection, which sets the flag once a connected device is stored in
 * BailoutExtreme.device, and a later press checks the sign-in. Exiting asks for confirmation in a
 * message box before ending the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Xml.Serialization;


namespace BailoutExtreme
{
    class SplashScreen : MenuScreen
    {
        /// <summary>
        /// Static, so a device chosen once counts for every SplashScreen created later in the
        /// session.
        /// </summary>
        private static bool loaded = false;
        private SignedInGamer gamer;


        public SplashScreen()
            : base(" ")
        {
            

            Vector2 startMenuEntryPosition = new Vector2(500, 500);
            Vector2 exitMenuEntryPosition = new Vector2(590, 500);

            // Create our menu entries.
            MenuEntry pressStartMenuEntry = new MenuEntry("Press Start", startMenuEntryPosition, "red", "black");
            MenuEntry exitMenuEntry = new MenuEntry("Exit", exitMenuEntryPosition,"red","black");

            // Hook up menu event handlers.
            pressStartMenuEntry.Selected += new EventHandler<
            PlayerIndexEventArgs>(PressStartMenuEntry);
            exitMenuEntry.Selected += new EventHandler<
            PlayerIndexEventArgs>(OnCancel);

            // Add entries to the menu.
            MenuEntries.Add(pressStartMenuEntry);

            
        }



        private void PressStartMenuEntry(object sender, PlayerIndexEventArgs e)
        {
            if (loaded)
            {
                // Looks up the gamer on the controller that pressed Start; if that gamer is
                // missing or not signed in to Live, the sign-in guide opens with one pane limited
                // to online profiles, and the game stays on this screen.
                gamer = Gamer.SignedInGamers[e.PlayerIndex];
                if (gamer == null || !gamer.IsSignedInToLive)
                {
                    Guide.ShowSignIn(1, true);
                }
                else
                {
                    // Otherwise, tell the ScreenManager to move to the MainMenuScreen.
                    LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreenMainMenu(), new MainMenuScreen());
                }
            }
            else
            {
                // Device selection may finish after this returns, so the player has to press Start
                // again to continue.
                selectStorageDevice();
            }
            
            
        }





        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "You Bailing Out Soldier?";

            MessageBoxScreen confirmExitMessagebox = new MessageBoxScreen(message);

            // Only acceptance is hooked, so any other answer leaves the game running.
            confirmExitMessagebox.Accepted += ConfirmExitMessageBoxAccepted;


            ScreenManager.AddScreen(confirmExitMessagebox, playerIndex); 
        }

        /// <summary>
        /// Event handler for when the user selects yes on the "are you sure
        /// you want to quit" message box. This exits the game.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }





        private static void selectStorageDevice()
        {


            // A device still connected from earlier is reused by calling the callback directly
            // with a null result, which skips the selector.
            if ((BailoutExtreme.device != null) && (BailoutExtreme.device.IsConnected))
            {
                SelectStorageDeviceCallBack(null);
            }
            else
            {
                Guide.BeginShowStorageDeviceSelector(new AsyncCallback(SelectStorageDeviceCallBack), null);
            }

        }
        private static void SelectStorageDeviceCallBack(IAsyncResult result)
        {
            if ((result != null) && (result.IsCompleted))
            {
                BailoutExtreme.device = Guide.EndShowStorageDeviceSelector(result);
            }

            // The flag is set only when a connected device was obtained; otherwise it stays false
            // and the next press opens the selector again.
            if ((BailoutExtreme.device != null) && (BailoutExtreme.device.IsConnected))
            {
                try
                {
                    loaded = true;
                } catch { }
            }
             
        }


    }
}
