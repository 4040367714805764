/*
 * Runs one game session. While this screen has focus, Update counts down the round, moves the
 * player and safe, spawns falling money, falling guys, raiders and bonus blocks, and resolves
 * their collisions with the player or safe. The player, safe and high score table are static, so
 * every instance shares them. When the round clock runs out the store opens on top and the stage
 * rises. A dead player or a broken safe calls GameOver, which ranks the safe's points and saves
 * the table as XML to a storage device. Draw renders the world and wallet, then the HUD in a
 * second batch.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
namespace BailoutExtreme
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    public class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Set when the Guide opens. It clears only once the guide has closed and this screen's
        /// controller is connected, so one pause menu is pushed per opening.
        /// </summary>
        bool GamePaused;
        /// <summary>
        /// Set by SaveHighScores when the score enters the table, and read by GameOver.
        /// </summary>
        static bool newHighScore = false;
        ContentManager content;
        SpriteFont gameFont;
        Texture2D mHealthBar;

        Texture2D walletslot;
        Texture2D billslot;
        Texture2D coinslot;
        Texture2D goldslot;

        SoundEffect death;
        SoundEffect gotBonus;

        GraphicsDeviceManager graphics;
        GameComponentCollection components;

        BailoutExtreme thisgame;

        /// <summary>
        /// Safe area from the game at scale 1. All spawn positions and HUD layout are measured from
        /// it.
        /// </summary>
        Rectangle titleSafeArea;
        /// <summary>
        /// When true, every Update loads the end-of-trial screen.
        /// </summary>
        bool trialDone = false;
        /// <summary>
        /// Static and shared by every instance. Set by the constructor; LoadContent creates it only
        /// when the constructor was given null.
        /// </summary>
        static Player curPlayer;
        static Safe curSafe;

        /// <summary>
        /// Live objects of each kind. Update removes entries that fall past the bottom, are picked
        /// up or finish dying, then tops each list up to its cap.
        /// </summary>
        private List<FallingMoney> Moneys = new List<FallingMoney>();
        private List<FallingGuy> Guys = new List<FallingGuy>();
        private List<Homeless> TheHomeless = new List<Homeless>();
        private List<BonusBlock> BonusBlocks = new List<BonusBlock>();


        /// <summary>
        /// Wallet multiplier from the previous frame. A rise above it plays the bonus sound and
        /// starts the bonus alert.
        /// </summary>
        private int preBonus = 1;
        /// <summary>
        /// Current multiplier as text, e.g. 3 gives "3x".
        /// </summary>
        private string BonusString;
        /// <summary>
        /// Size of the latest rise, e.g. going from 2 to 5 gives "x3".
        /// </summary>
        private string NewBonusString;

        /// <summary>
        /// Seconds left on the big bonus alert. It is held at 0.75 while no alert shows and counts
        /// down each frame once one starts.
        /// </summary>
        private float BonusAlert=1f;

        /// <summary>
        /// Time left in the current round. It restarts from the player's RoundTime at load,
        /// whenever RoundTime changes, and at each round end.
        /// </summary>
        private TimeSpan Thisround;

        bool newBonus = false;

        /// <summary>
        /// Starts at 1 and rises by one at each round end. It sets the money cap, the guy cap and
        /// the missed money needed to send a raider.
        /// </summary>
        int stage = 1, pre_stage = 1;

        #region needed for saving highscores
        /// <summary>
        /// Ranks the safe's points into the table, which holds five values in ascending order with
        /// the lowest at index 0. It then saves at once when a connected device is known, or after
        /// the player picks one in the selector.
        /// </summary>
        static void SaveHighScores()
        {
            // A cancelled device selector or a failed load leaves the table unset, so the score
            // is ranked against the default table instead.
            if (highScores.Values == null)
            {
                highScores.PlayerNames = new List<string> { "Roger", "Frank", "George", "Suzie", "FatGirl23" };
                highScores.Values = new List<int> { 10, 20, 30, 40, 50 };
            }

            // Scanning down from the top finds the highest entry the score beats. Inserting just
            // above it and dropping index 0 keeps five ascending values: 35 against 10, 20, 30,
            // 40, 50 stops at 30, giving 20, 30, 35, 40, 50. A score not above the lowest value
            // changes nothing.
            for (int i = 4; i > -1; i--)
            {
                if (curSafe.Points > highScores.Values[i])
                {
                    newHighScore = true;
                    highScores.Values.Insert(i + 1, curSafe.Points);
                    highScores.Values.RemoveAt(0);

                    // A guest or missing gamertag is recorded under a fixed placeholder name.
                    if (playerName == null || playerName == "Guest")
                    {
                        playerName = "No Name";
                    }

                    // The names list is shifted the same way, so each name stays paired with its
                    // value.
                    highScores.PlayerNames.Insert(i + 1, playerName);
                    highScores.PlayerNames.RemoveAt(0);
                    break;
                }
            }

          
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                SaveHighScoresCallBack(null);
            }
            else
            {
                Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallBack, null);
            }
        }

        /// <summary>
        /// Receives null when called directly with a known device, or else the finished selector
        /// result, from which the chosen device is stored for later saves and loads. The table is
        /// serialized into the save file in the game's container, replacing any earlier file. Any
        /// exception is caught and ignored, so play continues without a saved file.
        /// </summary>
        static void SaveHighScoresCallBack(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                BailoutExtreme.device = Guide.EndShowStorageDeviceSelector(result);
            }
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                try
                {
                    using (StorageContainer container = BailoutExtreme.device.OpenContainer("BailoutExtreme"))
                    {
                        string fileName = Path.Combine(container.Path, "highscores.sav");
                        using (FileStream fs = File.Create(fileName))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(High_Score));
                            serializer.Serialize(fs, highScores);
                            fs.Close();
                        }
                        container.Dispose();
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Loads at once from a known connected device; otherwise it asks the player to pick a
        /// device and loads in the callback once one is chosen.
        /// </summary>
        static void loadHighScores()
        {
            
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                LoadHighScoresCallBack(null);
            }
            else
            {
                Guide.BeginShowStorageDeviceSelector(LoadHighScoresCallBack, null);
            }

        }

        /// <summary>
        /// Handles the device the same way as SaveHighScoresCallBack. The table is replaced by a
        /// new instance before reading, so a read that throws leaves that new instance, not the old
        /// table.
        /// </summary>
        static void LoadHighScoresCallBack(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                BailoutExtreme.device = Guide.EndShowStorageDeviceSelector(result);
            }
            if (BailoutExtreme.device != null && BailoutExtreme.device.IsConnected)
            {
                try
                {
                    using (StorageContainer container = BailoutExtreme.device.OpenContainer("BailoutExtreme"))
                    {
                        highScores = new High_Score();
                        string fileName = Path.Combine(container.Path, "highscores.sav");
                        if (File.Exists(fileName))
                        {
                            using (FileStream fs = File.Open(fileName, FileMode.Open))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(High_Score));
                                highScores = (High_Score)serializer.Deserialize(fs);
                                fs.Close();
                            }
                        }
                        else
                        {
                            // With no save file yet, the table starts with the values 10 to 50 in
                            // steps of 10, ascending, which is the order SaveHighScores expects.
                            highScores.PlayerNames = new List<string>();
                            highScores.Values = new List<int>();

                            for (int i = 0; i < 5; i++)
                            {
                                highScores.Values.Add(10 + (i * 10));
                            }
                            //create test highscores
                            highScores.PlayerNames.Add("Roger");
                            highScores.PlayerNames.Add("Frank");
                            highScores.PlayerNames.Add("George");
                            highScores.PlayerNames.Add("Suzie");
                            highScores.PlayerNames.Add("FatGirl23");
                        }
                        container.Dispose();
                    }
                }
                catch
                { }
            }

        }
        /// <summary>
        /// Shared high score table, filled by the load callback and ranked and written back by
        /// SaveHighScores.
        /// </summary>
        static High_Score highScores;

        static SignedInGamer gamer;

        /// <summary>
        /// Controller index as an int, cast back to PlayerIndex for input, screens and the gamer
        /// lookup.
        /// </summary>
        static int CPlayer;
        /// <summary>
        /// Gamertag of the profile signed in on that controller, or "Guest" when none is signed in.
        /// </summary>
        public static string playerName;
        #endregion


        /// <summary>
        /// Total play time handed in by the constructor and advanced each active frame. It is
        /// passed on to the store screen.
        /// </summary>
        TimeSpan gameplay;
        /// <summary>
        /// Cap on falling money, recomputed every Update from the stage with a floor of 3.
        /// </summary>
        int MaxFallingMoney;
        /// <summary>
        /// Points of money that fell past the bottom uncollected. Once this passes the stage
        /// threshold a raider spawns and the count resets.
        /// </summary>
        int FallenMoney=0;
        #endregion
        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// The backing field is only set in Draw, so this returns null before the first Draw.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        SpriteBatch spriteBatch;
        SpriteFont hudFont;
        SpriteFont bigFont;
        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>

        public GameplayScreen(Player theplayer, TimeSpan thegametime, Safe thesafe, PlayerIndex controller, bool TrialOver)
        {
            // Stores the given player, safe and play time in the fields Update works on. It
            // resolves the player name from the gamer signed in on the controller, then starts
            // loading the high score table, which may open the device selector.
            trialDone = TrialOver;

            curPlayer = theplayer;
            gameplay = thegametime;
            curSafe = thesafe;

            CPlayer = (int)controller;
            gamer = Gamer.SignedInGamers[controller];
            if (gamer == null)
            {
                playerName = "Guest";
            }
            else
            {
                playerName = gamer.Gamertag;
            }
            loadHighScores();
            TransitionOnTime = TimeSpan.FromSeconds(.01);
            TransitionOffTime = TimeSpan.FromSeconds(.01);

            thisgame = BailoutExtreme.Thisgame;
            components = new GameComponentCollection();
            graphics = thisgame.graphics;
            titleSafeArea = BailoutExtreme.GetTitleSafeArea(1f);
        }

        /// <summary>
        /// Draws from a newly created unseeded Random; max is exclusive.
        /// </summary>
        private int randomNumber(int min, int max)
        {
            var rend = new Random();
            return rend.Next(min, max);
        }

        /// <summary>
        /// Creates a fresh Random with the given seed, so the same seed and range always yield the
        /// same value. Callers pass the millisecond part of total game time, 0 to 999.
        /// </summary>
        private int seededRandomNumber(int min, int max, int randseed)
        {
            var rend = new Random(randseed);
            return rend.Next(min, max);
        }




        
        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The manager is created once and reused if LoadContent runs again. UnloadContent
            // releases everything loaded through it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            hudFont = content.Load<SpriteFont>("gamefont");
            
            gameFont = content.Load<SpriteFont>("gamefont");

            bigFont = content.Load<SpriteFont>("gamefontbig");

            // A fresh player and safe are built only when the constructor got none. The safe sits
            // 80 pixels right of the safe area's left edge, at y 604.
            if (curPlayer == null)
                curPlayer = new Player(titleSafeArea, content);

            if (curSafe == null)
                curSafe = new Safe(content, new Vector2(titleSafeArea.X + 80, 604));


            // Draw reads two 20-pixel-high rows from this texture, at y 0 and y 20.
            mHealthBar = content.Load<Texture2D>("GameImages/HealthBar2");


            walletslot = content.Load<Texture2D>("GameImages/EmptySlot");
            billslot = content.Load<Texture2D>("GameImages/BillSlot");
            coinslot = content.Load<Texture2D>("GameImages/CoinSlot");
            goldslot = content.Load<Texture2D>("GameImages/GoldSlot");

            death = content.Load<SoundEffect>("Bailout Death");
            gotBonus = content.Load<SoundEffect>("Bailout Bonus");
            

            // Starting values only; Update recomputes the cap from the stage on its first frame.
            MaxFallingMoney = 1;
            FallenMoney = 0;
            BonusString = "";

            Thisround = TimeSpan.FromSeconds(curPlayer.RoundTime);

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.musicIndex = 1;
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            int bonus, k, l, n, raiderMoneyPerStage, raiderMoney, q, bombGuys, s;
            
            // A screen built with TrialOver set leaves straight away for the end-of-trial screen.
            if (trialDone)
            {
                LoadingScreen.Load(ScreenManager, true, (PlayerIndex)CPlayer,
                       new EndTrialScreen1((PlayerIndex)CPlayer));
            }

            // The Guide opening pushes the pause menu once. GamePaused stays set until the guide
            // closes with this controller connected, which keeps the menu from being added again
            // every frame.
            if (!GamePaused)
            {
                if (Guide.IsVisible)
                {
                    GamePaused = true;
                    ScreenManager.AddScreen(new PauseMenuScreen(), (PlayerIndex)CPlayer);
                }
            }
            else
            {
                if (GamePad.GetState((PlayerIndex)CPlayer).IsConnected && !Guide.IsVisible)
                {
                    GamePaused = false;
                }
            }

            // The money cap is the stage with a floor of 3: stages 1 to 3 give 3, and stage 5
            // gives 5.
            if ((stage < 3))
            {
                MaxFallingMoney = 3;
            }
            else
            {
                MaxFallingMoney = stage;
            }

            // Everything below runs only while this screen has focus.
            if (IsActive)
            {

                // A changed NextRoundTime takes effect by restarting the round clock with the new
                // length.
                if (curPlayer.RoundTime != curPlayer.NextRoundTime)
                {
                    curPlayer.RoundTime = curPlayer.NextRoundTime;
                    Thisround = TimeSpan.FromSeconds(curPlayer.RoundTime);
                }
                gameplay += gameTime.ElapsedGameTime;
                Thisround -= gameTime.ElapsedGameTime;

                curPlayer.Update(gameTime);
                curSafe.Update(gameTime);

                // Standing in front of the safe is a plain rectangle overlap, recomputed every
                // frame.
                var safeRect = curSafe.BoundingRectangle;
                if (safeRect.Intersects(curPlayer.BoundingRectangle))
                {
                    curPlayer.InFront_of_Safe = true;
                }
                else { curPlayer.InFront_of_Safe = false; }

                // The multiplier is read from the wallet each frame. A rise over last frame's
                // preBonus fires the sound and the large alert.
                bonus = curPlayer.thisWallet.BonusCheck();
                BonusString = bonus.ToString() + "x";

                // Milliseconds is the millisecond part of the frame time, so at 60 frames a second
                // each frame subtracts about 0.016.
                BonusAlert -= gameTime.ElapsedGameTime.Milliseconds/1000f;
                if (bonus > preBonus)
                {
                    gotBonus.Play();
                    newBonus = true;
                    NewBonusString = "x" + (bonus - preBonus).ToString();
                }

                // Because BonusAlert is held at 0.75 while no alert shows, a new alert starts from
                // that value and lasts about three quarters of a second.
                if (BonusAlert < 0f){
                    newBonus = false;
                }

                if (!newBonus) { BonusAlert = 0.75f;}

                // A deposit multiplies the wallet total by the current multiplier, so money worth
                // 12 at 3x adds 36 to the safe. It then empties the wallet and clears its added
                // bonus.
                if (curPlayer.InFront_of_Safe && curPlayer.DepositRequest)
                {
                    curSafe.Points += curPlayer.thisWallet.CountMoney() * bonus;
                    curPlayer.thisWallet.AddedBonus = 0;
                    curPlayer.thisWallet.ClearWallet();
                    curPlayer.DepositRequest = false;
                }
                // Cleared every frame, so a request made away from the safe is dropped rather than
                // kept.
                curPlayer.DepositRequest = false;

                // Seconds is the seconds part of the remaining time, so the round ends once under
                // one whole second is left; 0.4 s gives 0.
                if (Thisround.Seconds <= 0)
                {

                    // The message box is added after the store so it shows on top of it.
                    ScreenManager.AddScreen(new BuyUpgradesScreen(curPlayer, gameplay, curSafe), ControllingPlayer);
                    ScreenManager.AddScreen(new MessageBoxScreen("Now Entering Store"), ControllingPlayer);

                    //clean all
                    Moneys.Clear();
                    Guys.Clear();
                    // Raiders are moved off to x 1300 rather than removed, so they stay in the
                    // list into the next round.
                    foreach(Homeless x in TheHomeless){
                        x.PlayerPosition = new Vector2(1300,604);
                    }
                    curPlayer.thisWallet.ClearWallet();
                    Thisround = TimeSpan.FromSeconds(curPlayer.RoundTime);
                    stage++;
                    // Past stage 4, a trial game ends at the end-of-trial screen.
                    if (stage > 4)
                    {
                        if (Guide.IsTrialMode)
                        {
                            LoadingScreen.Load(ScreenManager, true, (PlayerIndex)CPlayer,
                                new EndTrialScreen1((PlayerIndex)CPlayer));
                        }
                    }
                }

                // After a RemoveAt the index steps back, so the item that moves into its slot is
                // still handled this frame.
                for (k = 0; k < Moneys.Count; k++)
                {
                    // Money below y 1000 is missed. Its points feed FallenMoney, which spawns
                    // raiders.
                    if (Moneys[k] != null)
                    {
                        Moneys[k].Update(gameTime);
                        if (Moneys[k].MoneyPos.Y > 1000)
                        {
                            FallenMoney += Moneys[k].Points;
                            Moneys.RemoveAt(k);
                            k--;
                        }
                        else
                        {
                            var moneyRect = Moneys[k].BoundingRectangle;
                            // With a full wallet, money keeps falling past the player.
                            if (moneyRect.Intersects(curPlayer.BoundingRectangle) && curPlayer.thisWallet.ThisWallet.Count < curPlayer.thisWallet.MaxSlots)
                            {
                                curPlayer.thisWallet.AddtoWallet(Moneys[k].ThisMoney);
                                Moneys.RemoveAt(k);
                                k--;
                            }

                        }
                    }
                }


                // At most one new piece of money a frame, at a random x across the safe area,
                // until the cap is met.
                if (Moneys.Count < MaxFallingMoney)
                {
                    Moneys.Add(new FallingMoney(content, 5, 0, randomNumber(titleSafeArea.X, (titleSafeArea.X+titleSafeArea.Width))));
                }

                for (l = 0; l < Guys.Count; l++)
                {
                    if (Guys[l] != null)
                    {
                        Guys[l].Update(gameTime);
                        if (Guys[l].MoneyPos.Y > 3000)
                        {
                            Guys.RemoveAt(l);
                            l--;
                        }
                        else
                        {
                            Rectangle GuyRect = Guys[l].BoundingRectangle;
                            if (GuyRect.Intersects(curPlayer.BoundingRectangle))
                            {
                                // An invincible player leaves the guy in the list. A hit removes
                                // it, so each guy does damage only once.
                                if (!curPlayer.IsInvincible)
                                {
                                    curPlayer.HurtPlayer(Guys[l].HurtAmount);
                                    Guys.RemoveAt(l);
                                    l--;
                                }

                                // Checked right after each contact, so the game ends on the frame
                                // health runs out.
                                if (!curPlayer.PlayerAlive)
                                {
                                    GameOver(0);
                                }
                            }
                        }
                    }
                }

                // The guy cap comes from the money cap with integer halving: stage 1 gives 3/2+1 =
                // 2. The cane adds 2 and the chain adds 5, so 9 with both.
                var guysmax = MaxFallingMoney / 2 + 1;
                if (curPlayer.HasCane)
                {
                    guysmax = guysmax + 2;
                }
                if (curPlayer.HasChain)
                {
                    guysmax = guysmax + 5;
                }
                if (Guys.Count < guysmax)
                {
                    // The last argument is true for regular spawns, while the guys dropped by a
                    // bonus block pass false.
                    Guys.Add(new FallingGuy(content, 0, seededRandomNumber(titleSafeArea.X, (titleSafeArea.X+titleSafeArea.Width),
                        gameTime.TotalGameTime.Milliseconds), true));
                }

                for (n = 0; n < TheHomeless.Count; n++)
                {
                    if (TheHomeless[n] != null)
                    {
                        TheHomeless[n].Update(gameTime, curPlayer.PlayerPosition.X);
                        Rectangle GuyRect = TheHomeless[n].BoundingRectangle;
                        // A raider touching the player dies only when punchfinished is true.
                        if (GuyRect.Intersects(curPlayer.BoundingRectangle) && curPlayer.punchfinished!=false)
                        {
                            TheHomeless[n].KillHomeless();
                        }
                        if (TheHomeless[n].atSafe)
                        {
                            TheHomeless[n].infrontofsafe += gameTime.ElapsedGameTime;
                            // The safe loses 100 life for every second a raider spends at it.
                            if (TheHomeless[n].infrontofsafe > TimeSpan.FromSeconds(1))
                            {
                                curSafe.SafeLife = curSafe.SafeLife - 100;
                                TheHomeless[n].infrontofsafe = TimeSpan.FromSeconds(0);
                                // The test is strictly below zero, so a safe at exactly 0 still
                                // stands.
                                if (curSafe.SafeLife < 0)
                                {
                                    GameOver(1);
                                }
                            }
                        }
                        // Removed only once deathfinished is set, so a dying raider keeps updating
                        // and drawing until then.
                        if (TheHomeless[n].deathfinished == true)
                        {
                            TheHomeless.RemoveAt(n);
                            n--;
                        }
                    }
                }

                // A raider arrives once missed money exceeds 21 times the stage, with the stage
                // floored at 3: 63 points for stages 1 to 3, 84 for stage 4. The count then
                // restarts from zero, dropping any excess.
                raiderMoneyPerStage = 21;
                if (stage < 3)
                {
                    raiderMoney = 3 * raiderMoneyPerStage;
                }
                else
                {
                    raiderMoney = stage * raiderMoneyPerStage;
                }
                if (FallenMoney > raiderMoney)
                {
                    TheHomeless.Add(new Homeless(stage, content));
                    FallenMoney = 0;
                }

                for (q = 0; q < BonusBlocks.Count; q++)
                {
                    if (BonusBlocks[q] != null)
                    {
                        BonusBlocks[q].Update(gameTime);
                        if (BonusBlocks[q].MoneyPos.Y > 3000)
                        {
                            BonusBlocks.RemoveAt(q);
                            q--;
                        }
                        else
                        {
                            if (BonusBlocks[q].BoundingRectangle.Intersects(curPlayer.BoundingRectangle))
                            {
                                // A bonusamount of 1 or more raises the wallet multiplier;
                                // anything lower drops a row of guys instead.
                                if (BonusBlocks[q].bonusamount >= 1)
                                {
                                    curPlayer.thisWallet.AddedBonus += BonusBlocks[q].bonusamount;
                                }
                                else
                                    {
                                        // One guy per 200 pixels of safe-area width plus two: a
                                        // width of 1000 gives 7 guys at offsets 0, 200, up to 1200
                                        // from the left edge.
                                        bombGuys = 2 + (titleSafeArea.Width / 200);
                                        //created drop cube GuyBomb
                                        for (s = 0; s < bombGuys; s++)
                                        {
                                            Guys.Add(new FallingGuy(content, 0, titleSafeArea.X+(s * 200)
                                                ,false));
                                        }
                                    }
                                    BonusBlocks.RemoveAt(q);
                                    q--;
                            }
                        }
                    }
                }

                // Only one bonus block is in play at a time; a new one spawns as soon as the last
                // is gone.
                if (BonusBlocks.Count < 1)
                {
                    BonusBlocks.Add(new BonusBlock(content, seededRandomNumber(titleSafeArea.X, (titleSafeArea.X+titleSafeArea.Width),
                    gameTime.TotalGameTime.Milliseconds)));
                }

                // Kept for comparison on the next frame.
                pre_stage = stage;
                preBonus = bonus;

            }
        }

        /// <summary>
        /// Saves the high scores and shows the game over screen.
        /// </summary>

        void GameOver(int deathby)
        {
            // The death cause code is only forwarded to the game over menu. SaveHighScores runs
            // first because it sets newHighScore, which decides whether the extra message appears.
            SaveHighScores();
            death.Play();

            // newHighScore is static, so it is cleared here to keep the next game from reporting a
            // stale high score.
            if (newHighScore)
            {
                newHighScore = false;
                // The message box is added second so it appears over the game over menu.
                ScreenManager.AddScreen(new GameOverMenuScreen(deathby), ControllingPlayer);
                ScreenManager.AddScreen(new MessageBoxScreen("New High Score!", false), ControllingPlayer);
                   
            }
            else
            {
                ScreenManager.AddScreen(new GameOverMenuScreen(deathby),
                ControllingPlayer);
            }
        }


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        /// 

        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int CurPlay = (int)ControllingPlayer.Value;
     
            // Input state is indexed by the controlling player's number. ControllingPlayer must be
            // set, since Value throws on a null nullable.
            KeyboardState keyboardState = input.CurrentKeyboardStates[CurPlay];
            GamePadState gamePadState = input.CurrentGamePadStates[CurPlay];

            // A pad that was connected last frame and is not now counts as a pause request.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                             input.GamePadWasConnected[CurPlay];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);

            }
            else
            {
                // Input reaches the player only when not pausing, so the pause frame moves
                // nothing.
                curPlayer.GetInput(keyboardState, gamePadState);
            }
        }


        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        /// 

        public override void Draw(GameTime gameTime)
        {
            // The screen manager's shared batch is kept in the field that the SpriteBatch property
            // returns.
            spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            // While another screen has focus the world isn't drawn, leaving only the fade below.
            if (IsActive)
            {
                
                int HMargin = titleSafeArea.X;
                int VMargin = 300;

                // Three passes over one 20-pixel strip: a black full-width back, the boost fill in
                // white, then row 0 in red at full width on top.
                spriteBatch.Draw(mHealthBar, new Rectangle(HMargin, VMargin, mHealthBar.Width, 20),
                                        new Rectangle(0, 20, mHealthBar.Width, 20), Color.Black);

                // The fill width is the boost fraction of the bar rounded down to a multiple of 10
                // pixels. When BoostTime/MaxBoost gives 0.47 on a 200-pixel bar, 9.4 is cut to 9,
                // so 90 pixels, while the 94-pixel source strip is not rounded and is squeezed to
                // fit.
                spriteBatch.Draw(mHealthBar, new Rectangle(HMargin,VMargin,
                              (int)(mHealthBar.Width * (curPlayer.BoostTime / curPlayer.MaxBoost) / 10) * 10,20),
                              new Rectangle(0, 20, (int)(mHealthBar.Width * 
                              (curPlayer.BoostTime / curPlayer.MaxBoost)), 20), Color.White);

                spriteBatch.Draw(mHealthBar, new Rectangle(HMargin, VMargin, mHealthBar.Width, 20),
                    new Rectangle(0, 0, mHealthBar.Width, 20), Color.Red);
      

                // Draw HUD bits
                for (int i = 0; i < (curPlayer.thisWallet.ThisWallet.Count); i++)
                {
                    // Any type that is neither a bill nor coins is drawn with the gold slot.
                    Texture2D slotTexture = billslot;
                    if (curPlayer.thisWallet.ThisWallet[i] == MoneyType.Bill)
                    {
                       slotTexture = billslot;
                    }
                    else if (curPlayer.thisWallet.ThisWallet[i] == MoneyType.Coins)
                    {
                        slotTexture = coinslot;
                    }
                    else
                    {
                        slotTexture = goldslot;
                    }
                    
                    // Slots run three to a row starting at one third of the width, with rows
                    // starting one slot height below the top. Slot 4 sits in column 1 of the
                    // second row, at y plus twice the slot height.
                    spriteBatch.Draw(slotTexture, new Rectangle(titleSafeArea.X + (int)(titleSafeArea.Width / 3f + (i % 3) * walletslot.Width),
                        titleSafeArea.Y +((i / 3 + 1) * walletslot.Height), walletslot.Width, walletslot.Height), Color.White);
                }

                // Empty slot frames are drawn over all MaxSlots positions after the filled ones,
                // so they sit on top of them and also mark the free space.
                for (int i = 0; i < curPlayer.thisWallet.MaxSlots; i++)
                {
                    spriteBatch.Draw(walletslot, new Rectangle(titleSafeArea.X+(int)(titleSafeArea.Width / 3f + (i % 3) * walletslot.Width),
                        titleSafeArea.Y+((i / 3 + 1) * walletslot.Height), walletslot.Width,
                        walletslot.Height), Color.White);
                }
                
                // Draw order sets the layering: safe, player, guys, raiders, money, then bonus
                // blocks on top.
                curSafe.Draw(gameTime, spriteBatch);
                curPlayer.Draw(gameTime, spriteBatch);

                for (int i = 0; i < Guys.Count; i++)
                {
                    if (Guys[i] != null)
                        Guys[i].Draw(gameTime, spriteBatch);
                }
                for (int i = 0; i < TheHomeless.Count; i++)
                {
                    if (TheHomeless[i] != null)
                    {
                        TheHomeless[i].Draw(gameTime, spriteBatch, SpriteEffects.None);
                    }
                }
                for (int i = 0; i < Moneys.Count; i++)
                {
                    if (Moneys[i] != null)
                        Moneys[i].Draw(gameTime, spriteBatch);
                }
                for (int i = 0; i < BonusBlocks.Count; i++)
                {
                    if (BonusBlocks[i] != null)
                        BonusBlocks[i].Draw(gameTime, spriteBatch);
                }
            }

            // The HUD opens its own Begin/End, so this batch must end first.
            spriteBatch.End();
            if (IsActive)
            {
                DrawHud(gameTime);
            }

            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
            {
                // TransitionAlpha at 255 gives no fade; lower values darken the frame.
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

        /// <summary>
        /// Lays out the score, stage, countdown and multiplier along the top of the safe area, one
        /// text line down. It uses fixed per-character widths instead of measured ones to centre or
        /// right-align the text.
        /// </summary>
        void DrawHud(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            
            Vector2 Top = new Vector2(titleSafeArea.X , titleSafeArea.Y);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f, titleSafeArea.Y + titleSafeArea.Height / 2f);
            Color thiscolor;

            string CashDisplay = "$" + curSafe.Points.ToString();
            string Stagedisplay = "Stage: " + stage.ToString();
            float hudSize = hudFont.MeasureString(CashDisplay).Y;
            string CountDown = Thisround.Seconds.ToString();

            // Switches colour every 100 ms: turquoise in the first half of each 200 ms, whitesmoke
            // in the second.
            if ((gameTime.TotalGameTime.Milliseconds % 200) < 100)
                thiscolor = Color.Turquoise;
            else { thiscolor = Color.WhiteSmoke; }




            // Draw score
            DrawShadowedString(hudFont, CashDisplay, Top + new Vector2(0, hudSize), Color.White);

            // Draw level
            DrawShadowedString(hudFont, Stagedisplay, Top + new Vector2(titleSafeArea.Width*2f/3-(Stagedisplay.Length * 24)/2,
                hudSize), Color.White);

            // Draw countDown
            DrawShadowedString(hudFont, CountDown, Top + new Vector2(titleSafeArea.Width -(CountDown.Length * 30), hudSize), Color.White);
            // Right-aligned about 20 pixels left of the one-third mark at 26 pixels per character,
            // half a line lower than the other text.
            DrawShadowedString(hudFont, BonusString, Top + new Vector2(titleSafeArea.Width /3f-20-BonusString.Length*26, 
                (int)(hudSize*1.5)), Color.White);

            // The bonus alert takes priority over the large countdown, which otherwise appears for
            // the last 5 seconds of a round.
            if (newBonus)
            {
                DrawShadowedString(bigFont, NewBonusString, Top + new Vector2(center.X - 50* NewBonusString.Length, center.Y-100), thiscolor);
            }
            else if (Thisround.Seconds <= 5)
            {
                DrawShadowedString(bigFont, CountDown, Top + new Vector2(center.X - 50, center.Y - 100), Color.White);
            }

            spriteBatch.End();
        }

        void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // Draws the text once at the given position with no shadow copy. It must be called
            // between Begin and End of the shared batch.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.DrawString(font, value, position, color);
        }

        #endregion
    }
}
