/*
 * Shows a series of how-to pages, one screen per page, each drawing a full-screen picture with two
 * menu entries over it. Next and Previous do not change the current page; they push a new
 * HowToMenuScreen with the neighbouring index onto the screen manager, and stepping past the first
 * or last page loads the main menu instead. Because each page is a popup, earlier pages stay in
 * the screen list beneath the newest one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace BailoutExtreme
{
    class HowToMenuScreen : MenuScreen
    {
        int pageIndex;
        private Texture2D background;
        SpriteBatch spriteBatch;
        ContentManager content;
        
        MenuEntry nextMenuEntry;
        MenuEntry previousMenuEntry;

        public HowToMenuScreen(int screenindex)
            : base("")
        {
            // As a popup, this screen does not mark the screens below it as covered when the
            // screen manager updates them.
            IsPopup = true;
            pageIndex = screenindex;
            // Create our menu entries.
            Vector2 menuEntryPosition = new Vector2(100, 50);
            nextMenuEntry = new MenuEntry("Next", menuEntryPosition,"red","white");
            // Both entries get the same position vector; the second entry's label is then set by
            // SetMenuEntryText from the page index.
            previousMenuEntry = new MenuEntry("Back To Main Menu",menuEntryPosition,"red","white");

            

            nextMenuEntry.Selected += NextMenuEntrySelected;
            previousMenuEntry.Selected += PreviousMenuEntrySelected;

            MenuEntries.Add(nextMenuEntry);
            MenuEntries.Add(previousMenuEntry);
            SetMenuEntryText();



        }

        /// <summary>
        /// Page 0 has no earlier page, so its second entry leads back to the main menu, while every
        /// other page labels it Previous.
        /// </summary>
        void SetMenuEntryText()
        {
            if (pageIndex == 0)
            {
                previousMenuEntry.Text = "Back To Main Menu";
            }
            else
            {
                previousMenuEntry.Text = "Previous";
            }
        }

        void PreviousMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Only the new page gets the lower index; this page keeps its own. Going below 0 leaves
            // for the main menu.
            if (pageIndex - 1 >= 0)
            {
                ScreenManager.AddScreen(new HowToMenuScreen(pageIndex - 1), e.PlayerIndex);
                // This page's index is unchanged, so the call leaves its own label as it was.
                SetMenuEntryText();
                 
                
            }
            else
            {
                LoadingScreen.Load(ScreenManager, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }
        }
        void NextMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Valid pages are 0 to 5; from page 5, Next gives 5 + 1 = 6, which fails the check and
            // loads the main menu instead of a seventh page.
            if (pageIndex + 1 < 6)
            {
                // Passing e.PlayerIndex gives control of the new page to the player who selected
                // Next.
                ScreenManager.AddScreen(new HowToMenuScreen(pageIndex + 1), e.PlayerIndex);
                SetMenuEntryText();
            }
            else
            {
                LoadingScreen.Load(ScreenManager, false, null,
                                new BackgroundScreenMainMenu(),
                                new MainMenuScreen());
            }

        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null,
                            new BackgroundScreenMainMenu(),
                            new MainMenuScreen());
        }

        /// <summary>
        /// Load our pause menu or else nothing will be seen
        /// </summary>
    	public override void Draw(GameTime gameTime)
        {
            // Uses the screen manager's shared content manager, picked up on the first draw.
            if (content == null)
                content = ScreenManager.content;

            // The page index picks the texture: pages 3, 4 and 5 show howto6, howto4 and howto5 in
            // that order, and any index outside 0 to 5 falls back to the background texture.
            if (pageIndex == 0){
                background = content.Load<Texture2D>("howto1");

            }
            else if (pageIndex == 1){
                background = content.Load<Texture2D>("howto2");
            }
            else if (pageIndex == 2) {

                background = content.Load<Texture2D>("howto3");
            }
            else if (pageIndex == 3)
            {
                background = content.Load<Texture2D>("howto6");

            }
            else if (pageIndex == 4)
            {
                background = content.Load<Texture2D>("howto4");
            }
            else if (pageIndex == 5)
            {
                background = content.Load<Texture2D>("howto5");
            }
            else
            {
                background = content.Load<Texture2D>("background");
            }

            spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // The picture is drawn untinted at the top-left corner, and base.Draw then draws the
            // menu entries over it.
            spriteBatch.Draw(background, new Vector2(0, 0),
                             Color.White);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
