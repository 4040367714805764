/*
 * Runs a store menu where the player spends the safe's Points on wallet slots, round time, boost,
 * a one-hit shield, a cane or a chain. The constructor prices the scaling upgrades from the
 * player's current stats and adds an entry only for upgrades below their cap or not yet owned. The
 * cane and chain entries appear only when none of the four upgrade entries was added. Each
 * Selected handler checks the cap and the balance again, writes the change to curPlayer and
 * curSafe, and reprices scaling upgrades. Draw fades the screen, then DrawHud describes whichever
 * entry has OnEntry set, and then the base menu draws the entries.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{
    /// <summary>
    /// The store screen lets the player spend the money saved in the safe
    /// on upgrades.
    /// </summary>
    class BuyUpgradesScreen : MenuScreen
    {
        #region Fields

        MenuEntry backtogameMenuEntry;       
        /// <summary>
        /// Each buy entry stays null when the constructor leaves it out, which is why DrawHud tests
        /// each one for null before reading OnEntry.
        /// </summary>
        MenuEntry buynewWalletMenuEntry;
        MenuEntry buyshieldMenuEntry;
        MenuEntry buyTimeMenuEntry;
        MenuEntry buySpeedBoostMenuEntry;
        MenuEntry buyCaneMenuEntry;
        MenuEntry buyChainMenuEntry;

        /// <summary>
        /// Scaling prices are set in the constructor and set again after each purchase of that
        /// upgrade, so the next purchase costs more.
        /// </summary>
        int costofWallet;
        int costofTime;
        int costofSpeedBoost;
        /// <summary>
        /// Fixed prices for the one-time items; their handlers never change them.
        /// </summary>
        int costofArmor = 25;
        int costofCane = 1000;
        int costofChain = 15000;

        /// <summary>
        /// Caps are checked before each step, not after it, so a value below the cap can pass it: a
        /// NextRoundTime of 58 passes the check and becomes 63.
        /// </summary>
        int MaxTime = 60;
        int MaxWalletSlots = 9;
        float MaxBoost = 1100f;

        /// <summary>
        /// Purchases write straight to curPlayer and curSafe, and DrawHud reads the same objects,
        /// so the HUD shows the new balance on the next frame.
        /// </summary>
        Player curPlayer;
        TimeSpan curGameTime;
        Safe curSafe;
        /// <summary>
        /// Created on the first DrawHud call rather than in the constructor.
        /// </summary>
        ContentManager content;
        SpriteFont hudFont;
        SpriteFont menuFont;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public BuyUpgradesScreen(Player player, TimeSpan gametime, Safe safe)
            : base("The Store")
        {     
            // Hook up menu event handlers.                      

            curSafe = safe;
            curGameTime = gametime;
            curPlayer = player;

            int totalEntry = 0;

            // Every entry gets the same offset, so all entries share one horizontal alignment.
            Vector2 textOffset = new Vector2(100, 0);


            // Worked prices: 5 wallet slots cost 5*80 = 400; a RoundTime of 30 costs 240; a
            // MaxBoost of 555 becomes (int)55.5 = 55, so 55*8 = 440.
            costofWallet = curPlayer.thisWallet.MaxSlots * 80;
            costofTime = curPlayer.RoundTime * 8;
            costofSpeedBoost = ((int)(curPlayer.MaxBoost / 10) * 8);

                       

            // The entry is built only while below the cap. Once added, it stays in the menu for
            // the whole visit even after a purchase reaches the cap.
            if (curPlayer.thisWallet.MaxSlots < MaxWalletSlots)
            {
                buynewWalletMenuEntry =
                        new MenuEntry("Bigger Wallet", textOffset, "red", "white");
                buynewWalletMenuEntry.Selected += buynewWalletMenuEntrySelected;
                MenuEntries.Add(buynewWalletMenuEntry);
                totalEntry += 1;
            }

            // The test reads NextRoundTime, while the opening price above is based on RoundTime.
            if (curPlayer.NextRoundTime < MaxTime)
            {
                buyTimeMenuEntry =
                        new MenuEntry("Mo' Time", textOffset, "red", "white");
                buyTimeMenuEntry.Selected += buyTimeMenuEntrySelected;
                MenuEntries.Add(buyTimeMenuEntry);
                totalEntry += 1;
            }

            if (curPlayer.MaxBoost < MaxBoost)
            {
                buySpeedBoostMenuEntry =
                        new MenuEntry("Mo' Speed", textOffset, "red", "white");
                buySpeedBoostMenuEntry.Selected += buySpeedBoostMenuEntrySelected;
                MenuEntries.Add(buySpeedBoostMenuEntry);
                totalEntry += 1;
            }

            // The shield is a single purchase, so it is offered only while HasArmor is false.
            if (!curPlayer.HasArmor)
            {
                buyshieldMenuEntry =
                        new MenuEntry("Shield", textOffset, "red", "white");
                buyshieldMenuEntry.Selected += buyshieldMenuEntrySelected;
                MenuEntries.Add(buyshieldMenuEntry);
                totalEntry += 1;

            } 

            // Both items are offered only when totalEntry is still zero, meaning every wallet,
            // time, boost and shield entry above was skipped.
            if (!curPlayer.HasCane && totalEntry == 0)
            {
                buyCaneMenuEntry =
                        new MenuEntry("Fancy Cane", textOffset, "red", "white");
                buyCaneMenuEntry.Selected += buyCaneMenuEntrySelected;
                MenuEntries.Add(buyCaneMenuEntry);
            }

            if (!curPlayer.HasChain && totalEntry == 0)
            {
                buyChainMenuEntry =
                        new MenuEntry("Fancy Chain", textOffset, "red", "white");
                buyChainMenuEntry.Selected += buyChainMenuEntrySelected;
                MenuEntries.Add(buyChainMenuEntry);
                totalEntry += 1;
            }


            // Always added last, so Done Shopping is the final entry whatever else the store
            // offers.
            backtogameMenuEntry =
                        new MenuEntry("Done Shopping", textOffset, "red", "white");
            backtogameMenuEntry.Selected += OnCancel;
            MenuEntries.Add(backtogameMenuEntry);
        }

        /// <summary>
        /// Rechecks the cap because the entry stays selectable after it is reached. Too little
        /// money leaves everything unchanged without a message. Example: with 5 slots the player
        /// pays 400, gets 6 slots, and the next price becomes 480.
        /// </summary>
        void buynewWalletMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (curPlayer.thisWallet.MaxSlots < MaxWalletSlots)
            {
                if (curSafe.Points >= costofWallet)
                {
                    curPlayer.thisWallet.MaxSlots += 1;
                    curSafe.Points -= costofWallet;

                    costofWallet = curPlayer.thisWallet.MaxSlots * 80;
                }
            }
        }

        /// <summary>
        /// One-time purchase of 25. It sets HasArmor, which makes DrawHud show "Bought." for the
        /// rest of the visit.
        /// </summary>
        void buyshieldMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (!curPlayer.HasArmor)
            {
                if (curSafe.Points >= costofArmor)
                {
                    curPlayer.HasArmor = true;
                    curSafe.Points -= costofArmor;
                }
            }
        }

        /// <summary>
        /// Each purchase adds 5 to NextRoundTime and reprices from the new value: 35 becomes 40,
        /// and the next price is 40*8 = 320.
        /// </summary>
        void buyTimeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (curPlayer.NextRoundTime < MaxTime)
            {
                if (curSafe.Points >= costofTime)
                {
                    curPlayer.NextRoundTime += 5;
                    curSafe.Points -= costofTime;

                    costofTime = curPlayer.NextRoundTime * 8;
                }
            }
        }


        /// <summary>
        /// Each purchase adds 100 to MaxBoost. From 500 the player pays 400 and reaches 600, and
        /// the next price is 60*8 = 480. At 1000 the check still passes once more, giving 1100,
        /// after which the test blocks.
        /// </summary>
        void buySpeedBoostMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (curPlayer.MaxBoost < MaxBoost)
            {
                if (curSafe.Points >= costofSpeedBoost)
                {
                    curPlayer.MaxBoost += 100f;
                    curSafe.Points -= costofSpeedBoost;

                    costofSpeedBoost = ((int)(curPlayer.MaxBoost / 10) * 8);
                }
            }
        }

        /// <summary>
        /// One-time purchase that sets HasCane. With too little money nothing changes.
        /// </summary>
        void buyCaneMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (!curPlayer.HasCane)
            {
                if (curSafe.Points >= costofCane)
                {
                    curPlayer.HasCane = true;
                    curSafe.Points -= costofCane;
                }
            }
        }

        /// <summary>
        /// One-time purchase that sets HasChain, priced at 15000, the highest fixed price here.
        /// </summary>
        void buyChainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (!curPlayer.HasChain)
            {
                if (curSafe.Points >= costofChain)
                {
                    curPlayer.HasChain = true;
                    curSafe.Points -= costofChain;
                }
            }
        }
        
        #endregion
        #region Draw

        /// <summary>
        /// The order sets the layering: the fade goes under everything, the HUD text next, and the
        /// menu entries are drawn last, on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(0);

            DrawHud();

            base.Draw(gameTime);

        }


        /// <summary>
        /// ContentManager.Load returns the asset it already holds for a repeated name, so loading
        /// both fonts on every call reads from disk only the first time.
        /// </summary>
        private void DrawHud()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            hudFont = content.Load<SpriteFont>("gamefont");
            menuFont = content.Load<SpriteFont>("menufont");

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // A single Begin/End pair wraps every DrawShadowedString call below, because that
            // helper draws through the same SpriteBatch without starting a batch of its own.
            spriteBatch.Begin();            

            Rectangle titleSafeArea = BailoutExtreme.GetTitleSafeArea(1);

            // The text column sits 640 to the right of the safe area's corner. Rows are multiples
            // of hudvspace: price on row 4, description on row 5, balance on row 10.
            Vector2 hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2,
                                               titleSafeArea.Y + titleSafeArea.Height / 2);

            string totalPointsValue = "Money: $" + curSafe.Points.ToString();
            string doneShoppingText = "Return to game.";


            // Row height is the measured height of the money string in hudFont, even though the
            // rows are drawn with menuFont.
            float hudvspace = hudFont.MeasureString(totalPointsValue).Y;
            Color priceColor;

            // In this else-if chain only the first highlighted buy entry is described. When none
            // is highlighted, such as on Done Shopping, the final else shows the return text.
            if (buynewWalletMenuEntry != null && buynewWalletMenuEntry.OnEntry)
            {
                // A price equal to the balance counts as affordable and shows white, matching the
                // >= test the handlers use.
                if (costofWallet <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                // Shows the slot count the player would have after buying, not the current count.
                int nextSlots = curPlayer.thisWallet.MaxSlots + 1;
                if (curPlayer.thisWallet.MaxSlots < MaxWalletSlots)
                {
                    DrawShadowedString(menuFont, "$" + costofWallet.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "Increase wallet \nslots to " + nextSlots.ToString() + ".",
                        hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    // Reached when a purchase during this visit hits the cap while the entry is
                    // still listed.
                    DrawShadowedString(menuFont, "Maxed Out.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else if (buyshieldMenuEntry != null && buyshieldMenuEntry.OnEntry)
            {
                if (costofArmor <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                if (!curPlayer.HasArmor)
                {
                    DrawShadowedString(menuFont, "$" + costofArmor.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "One free hit.",
                        hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    // Reached after the shield was bought during this visit, since the entry stays
                    // in the menu.
                    DrawShadowedString(menuFont, "Bought.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else if (buyTimeMenuEntry != null && buyTimeMenuEntry.OnEntry)
            {
                if (costofTime <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                // Shows the round time after one more purchase of 5 seconds.
                int nextRoundTime = curPlayer.NextRoundTime + 5;
                if (curPlayer.NextRoundTime < MaxTime)
                {
                    DrawShadowedString(menuFont, "$" + costofTime.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "Increase round \ntime to " +
                        nextRoundTime.ToString() + ".", hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    DrawShadowedString(menuFont, "Maxed Out.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else if (buySpeedBoostMenuEntry != null && buySpeedBoostMenuEntry.OnEntry)
            {
                if (costofSpeedBoost <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                if (curPlayer.MaxBoost < MaxBoost)
                {
                    DrawShadowedString(menuFont, "$" + costofSpeedBoost.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "Increase speed \nboost time.",
                        hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    // Boost reaches this branch once MaxBoost is no longer below 1100.
                    DrawShadowedString(menuFont, "Maxed Out.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else if (buyCaneMenuEntry != null && buyCaneMenuEntry.OnEntry)
            {
                if (costofCane <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                if (!curPlayer.HasCane)
                {
                    DrawShadowedString(menuFont, "$" + costofCane.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "Get a fancy cane.",
                        hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    // Shown after the cane was bought while the store is still open.
                    DrawShadowedString(menuFont, "Bought.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else if (buyChainMenuEntry != null && buyChainMenuEntry.OnEntry)
            {
                if (costofChain <= curSafe.Points)
                {
                    priceColor = Color.White;
                }
                else
                {
                    priceColor = Color.Red;
                }

                if (!curPlayer.HasChain)
                {
                    DrawShadowedString(menuFont, "$" + costofChain.ToString(), hudLocation + new
                        Vector2(640, hudvspace * 4), priceColor);

                    DrawShadowedString(menuFont, "Get a fancy chain.",
                        hudLocation + new Vector2(640, hudvspace * 5), Color.White);
                }
                else
                {
                    // Shown after the chain was bought while the store is still open.
                    DrawShadowedString(menuFont, "Bought.", hudLocation + new
                        Vector2(640, hudvspace * 5), Color.Blue);
                }
            }
            else
            {
                // Shown when no buy entry is highlighted, such as when Done Shopping has the
                // focus.
                DrawShadowedString(menuFont, doneShoppingText, hudLocation + new
                   Vector2(640, hudvspace * 5), Color.White);                         
            }

            // The balance is drawn on every frame whatever entry is highlighted, so it updates as
            // soon as a purchase succeeds.
            DrawShadowedString(menuFont, totalPointsValue, hudLocation + new
                Vector2(640, hudvspace * 10), Color.White);

            spriteBatch.End();
        }


        

        /// <summary>
        /// Draws the text once, in the given color, through the ScreenManager's SpriteBatch. It
        /// needs a Begin already open by the caller.
        /// </summary>
        private void DrawShadowedString(SpriteFont font, string value, Vector2 position,
                                        Color color)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.DrawString(font, value, position, color);
        }       


        #endregion
    }
}
