using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    /// <summary>
    /// The second end-of-trial promo page. A new press of A loads the main menu.
    /// </summary>
    class EndTrialScreen2 : EndTrialScreen1
    {
        public EndTrialScreen2(PlayerIndex controller)
            : base(controller)
        {
            promo = "promo2";
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Only a new press, so the press that left the first page does not leave this one.
            if (input.IsNewButtonPress(Buttons.A, control, out playerIndex))
            {
                LoadingScreen.Load(ScreenManager, false, control, new BackgroundScreenMainMenu(), new MainMenuScreen());
            }
        }
    }
}
