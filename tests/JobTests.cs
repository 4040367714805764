/*
 * Drives the game through each job end to end, one xUnit fact per job. Each test runs inside
 * GameHost.Run, which hands it the screen manager m; the test then moves through the screens with
 * Press, Step, Choose and Settle and asserts on screens and members read by name through Field and
 * SetField. SaveFile points at the high-score file that several facts delete, write or read, and
 * RuleTests reuses it. Printed captures console output, and MostDrawn reads back the frame that
 * was drawn.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BailoutExtreme.Tests
{
    /// <summary>
    /// One short test for each job in ../shared/jobs.md, through the game as Program starts it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Shared with RuleTests, which deletes and reads the same file, so a test that writes it
        /// should start from DeleteSave.
        /// </summary>
        internal static string SaveFile = Path.Combine(GameHost.SaveFolder, "BailoutExtreme", "highscores.sav");

        internal static void DeleteSave()
        {
            // The folder is created first because File.Delete throws when the directory is
            // missing, though not when only the file is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            File.Delete(SaveFile);
        }

        static string Message(GameScreen box)
        {
            // Keeps only the text before the first newline, so the asserts compare the heading of
            // a box and not its whole body.
            return box.Field<string>("message").Split('\n')[0];
        }

        /// <summary>
        /// The colour that covers most of the next drawn frame.
        /// </summary>
        static Color MostDrawn(ScreenManager m)
        {
            // Draws one frame first so the back buffer holds the current screen stack.
            m.Step();
            Color[] pixels = new Color[m.GraphicsDevice.Viewport.Width * m.GraphicsDevice.Viewport.Height];
            m.GraphicsDevice.GetBackBufferData(pixels);
            // Equal colours are grouped and the largest group wins; on a tie, the stable
            // OrderByDescending keeps the colour seen first.
            return pixels.GroupBy(p => p).OrderByDescending(g => g.Count()).First().Key;
        }

        static string Printed(Action act)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            // Output is redirected for the call only; the finally block puts the old writer back
            // even when act throws, so later tests still print normally.
            Console.SetOut(printed);
            try { act(); }
            finally { Console.SetOut(console); }
            return printed.ToString();
        }

        [Fact]
        public void StartChoosesTheDeviceThenSignsInThenLoadsTheMainMenu()
        {
            GameHost.Run(m =>
            {
                // Starts as the game itself does, with a loading screen over the splash background
                // and splash screen.
                LoadingScreen.Load(m, false, null, new BackgroundScreenSplashScreen(), new SplashScreen());
                m.Settle<SplashScreen>();
                Assert.Equal("Press Start", m.Top().Entries().Single().Text);
                // Escape on the splash screen asks to quit rather than going on.
                m.Press(Keys.Escape);
                Assert.Equal("You Bailing Out Soldier?", Message(m.Top()));
            });
            // The three entries must appear in this order: the device is chosen, the player signs
            // in, and the main menu is loaded.
            Assert.Equal(new[] { "True False SplashScreen", "True True SplashScreen", "True True MainMenuScreen" }, GameHost.StartLog);
        }

        [Fact]
        public void MainMenuListsItsEntriesOverFallingMoneyAndHighlightsTheSelectedOne()
        {
            GameHost.Run(m =>
            {
                MainMenuScreen menu = m.ToMainMenu();
                Assert.Equal(new[] { "Play Game", "High Scores", "How to Play", "Options", "Credits", "Exit", "Tell a Friend!", "Buy!!!!" },
                             menu.Entries().Select(e => e.Text));
                // The menu has falling money in its list before any frame is stepped.
                Assert.NotEmpty(menu.Field<IList>("Moneys"));

                m.Press(Keys.Down);
                m.Step();
                // One Down press moves the selection from the first entry to the second, which
                // turns red while the others stay white.
                Assert.Equal(new[] { Color.White, Color.Red, Color.White }, menu.Entries().Take(3).Select(e => e.Colour));
                m.Press(Keys.Up);
                // From the second entry two Up presses pass the first and wrap to the last entry.
                m.Press(Keys.Up);
                m.Step();
                Assert.Equal(Color.Yellow, menu.Entries().Last().Colour);
            });
        }

        [Fact]
        public void RoundMovesBoostsKicksCatchesAndDepositsTimesTheMultiplier()
        {
            GameHost.Run(m =>
            {
                // The round sits over a BackgroundScreen, which is screen zero in the stack.
                GameplayScreen round = m.StartRound();
                Assert.IsType<BackgroundScreen>(m.GetScreens()[0]);
                Player player = round.Player();

                float start = player.PlayerPosition.X;
                m.Press(PlayerIndex.One, Keys.Right);
                m.Step();
                Assert.True(player.PlayerPosition.X > start);
                m.Press(PlayerIndex.One, Keys.Right, Keys.Up);
                m.Step();
                // Holding Up with Right uses boost, so BoostTime falls below MaxBoost.
                Assert.True(player.BoostTime < player.MaxBoost);

                // Ten more frames pass before the kick is pressed.
                for (int i = 0; i < 10; i++)
                    m.Step();
                m.Press(Keys.Space);
                m.Step();
                Assert.True(player.Field<bool>("isPunching"));

                // A bill dropped over the player lands in the wallet.
                player.PlayerPosition = new Vector2(500, 604);
                player.thisWallet.ClearWallet();
                IList moneys = round.Field<IList>("Moneys");
                FallingMoney bill = new FallingMoney(m.content, 5, 0, 500);
                // The list is cleared and the same bill re-added each frame so that nothing else
                // falls, for at most 100 frames or until the wallet holds something.
                for (int i = 0; i < 100 && player.thisWallet.ThisWallet.Count == 0; i++)
                {
                    moneys.Clear();
                    moneys.Add(bill);
                    m.Step();
                }
                Assert.Equal(new[] { MoneyType.Bill }, player.thisWallet.ThisWallet);

                // Three bills make a triple: the multiplier rises to 2 and pops up.
                player.thisWallet.AddtoWallet(MoneyType.Bill);
                // The caught bill plus these two make three bills; RuleTests shows BonusCheck of
                // B,B,B is 2, hence "2x".
                player.thisWallet.AddtoWallet(MoneyType.Bill);
                m.Step();
                Assert.Equal("2x", round.Field<string>("BonusString"));
                Assert.Equal("x1", round.Field<string>("NewBonusString"));
                Assert.True(round.Field<bool>("newBonus"));

                // Moving the player to (80, 604), where the safe stands, makes Enter a deposit.
                player.PlayerPosition = new Vector2(80, 604);
                m.Press(Keys.Enter);
                m.Step();
                // Three bills at 6 points each make 18, doubled by the multiplier to 36; the
                // deposit also empties the wallet.
                Assert.Equal(18 * 2, round.Safe().Points);
                Assert.Empty(player.thisWallet.ThisWallet);
            });
        }

        [Fact]
        public void RoundEndOpensTheStoreAndPastStageFourATrialEnds()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound(2);
                // Steps until a message box is on top, with at most 100 frames.
                for (int i = 0; i < 100 && !(m.Top() is MessageBoxScreen); i++)
                    m.Step();
                Assert.Equal("Now Entering Store", Message(m.Top()));
                // The store screen is already in the stack beneath the box.
                Assert.Contains(m.GetScreens(), s => s is BuyUpgradesScreen);
                Assert.Equal(2, round.Field<int>("stage"));

                m.Press(Keys.Enter);
                m.Settle<BuyUpgradesScreen>();
                m.Choose("Done Shopping");
                m.Settle<GameplayScreen>();
                // Setting the stage to 4 by hand skips the rounds in between; finishing that round
                // moves the stage to 5 and shows the trial end screen.
                round.SetField("stage", 4);
                m.Settle<EndTrialScreen1>();
                Assert.Equal(5, round.Field<int>("stage"));
            });
        }

        [Fact]
        public void StoreSellsOnlyWithEnoughMoneyInTheSafeAndReturnsToTheRound()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound(2);
                Player player = round.Player();
                for (int i = 0; i < 100 && !(m.Top() is MessageBoxScreen); i++)
                    m.Step();
                m.Press(Keys.Enter);
                BuyUpgradesScreen store = m.Settle<BuyUpgradesScreen>();
                Assert.Equal(new[] { "Bigger Wallet", "Mo' Time", "Mo' Speed", "Shield", "Done Shopping" }, store.Entries().Select(e => e.Text));
                // The first entry is selected when the store opens.
                Assert.True(store.Entries()[0].OnEntry);

                m.Choose("Bigger Wallet");
                // Without enough points in the safe the purchase does nothing and the wallet stays
                // at 3 slots.
                Assert.Equal(3, player.thisWallet.MaxSlots);

                round.Safe().Points = 1000;
                m.Choose("Bigger Wallet");
                Assert.Equal(4, player.thisWallet.MaxSlots);
                // Going from 3 to 4 slots costs 3 × 80 = 240 points, taken from the safe.
                Assert.Equal(1000 - 3 * 80, round.Safe().Points);

                m.Choose("Done Shopping");
                // Leaving the store returns to the same round object, not a new one.
                Assert.Same(round, m.Settle<GameplayScreen>());
            });
        }

        [Fact]
        public void PauseResumesOrQuitsToTheMainMenu()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound();
                m.Press(Keys.Escape);
                PauseMenuScreen pause = m.Settle<PauseMenuScreen>();
                Assert.Equal(new[] { "Resume Game", "Quit Game" }, pause.Entries().Select(e => e.Text));
                m.Choose("Resume Game");
                Assert.Same(round, m.Settle<GameplayScreen>());

                // A new InputState in which pad one is marked as connected is passed straight to
                // the round, and the round answers it with the pause menu.
                InputState dropped = new InputState();
                dropped.GamePadWasConnected[0] = true;
                round.HandleInput(dropped);
                m.Settle<PauseMenuScreen>();
                m.Choose("Quit Game");
                m.Settle<MainMenuScreen>();
                // Quitting sets the music index back to 0.
                Assert.Equal(0, m.musicIndex);
            });
        }

        [Fact]
        public void FallingBusinessmanEndsTheRoundAfterTheShieldAndSavesTheHighScore()
        {
            GameHost.Run(m =>
            {
                DeleteSave();
                // An unreadable save: the score is ranked against the default table.
                File.WriteAllText(SaveFile, "not a table");
                GameplayScreen round = m.StartRound();
                Player player = round.Player();
                // InvincibleTime is zeroed so that the hit after the shield is not soaked by
                // invincibility.
                player.Invincibletime = TimeSpan.Zero;
                player.HasArmor = true;
                round.Safe().Points = 35;

                IList guys = round.Field<IList>("Guys");
                // Each frame gets a single new businessman placed on the player, for at most 20
                // frames or until a box opens.
                for (int i = 0; i < 20 && !(m.Top() is MessageBoxScreen); i++)
                {
                    FallingGuy guy = new FallingGuy(m.content, 0, 0, false);
                    guy.MoneyPos = player.PlayerPosition;
                    guys.Clear();
                    guys.Add(guy);
                    m.Step();
                    if (i == 0)
                        Assert.True(player.PlayerAlive && !player.HasArmor);
                }
                Assert.False(player.PlayerAlive);
                Assert.Equal("New High Score!", Message(m.Top()));
                // A businessman death is recorded as deathby 0; RuleTests shows a drained safe as
                // 1.
                Assert.Equal(0, m.GetScreens().OfType<GameOverMenuScreen>().Single().Field<int>("deathby"));

                using (FileStream file = File.OpenRead(SaveFile))
                {
                    High_Score saved = (High_Score)new XmlSerializer(typeof(High_Score)).Deserialize(file);
                    // 35 goes in between 30 and 40 and the lowest entry, 10, drops out, so five
                    // entries remain.
                    Assert.Equal(new[] { 20, 30, 35, 40, 50 }, saved.Values);
                    Assert.Equal(new[] { "Frank", "George", Environment.UserName, "Suzie", "FatGirl23" }, saved.PlayerNames);
                }

                m.Press(Keys.Enter);
                GameOverMenuScreen over = m.Settle<GameOverMenuScreen>();
                Assert.Equal(new[] { "New Game", "Quit Game" }, over.Entries().Select(e => e.Text));
            });
        }

        [Fact]
        public void UncaughtMoneySpawnsARaiderThatAFinishedKickKnocksOut()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound();
                Player player = round.Player();
                // Setting the fallen-money count to 64 is enough for one raider to spawn on the
                // next frame, off screen at x = 1300.
                round.SetField("FallenMoney", 64);
                m.Step();
                Homeless raider = (Homeless)Assert.Single(round.Field<IList>("TheHomeless"));
                Assert.Equal(new Vector2(1300, 604), raider.PlayerPosition);

                raider.PlayerPosition = player.PlayerPosition;
                m.Press(Keys.Space);
                // The kick needs several frames to finish, so the loop waits at most 40 frames for
                // the raider to start dying.
                for (int i = 0; i < 40 && !raider.isDying; i++)
                    m.Step();
                Assert.True(raider.isDying);
            });
        }

        [Fact]
        public void HighScoresShowsTheSavedTableAndClearPutsBackTheDefault()
        {
            GameHost.Run(m =>
            {
                High_Score table = new High_Score();
                table.Values = new[] { 1, 2, 3, 4, 5 }.ToList();
                table.PlayerNames = new[] { "a", "b", "c", "d", "e" }.ToList();
                DeleteSave();
                // The table is written with the same XmlSerializer type the game uses, so the
                // screen can load it.
                using (FileStream file = File.Create(SaveFile))
                    new XmlSerializer(typeof(High_Score)).Serialize(file, table);

                m.ToMainMenu();
                m.Choose("High Scores");
                HighScoresScreen screen = m.Settle<HighScoresScreen>();
                Assert.Equal(new[] { "Back", "Clear High Scores" }, screen.Entries().Select(e => e.Text));
                Assert.Equal(table.PlayerNames, screen.Field<High_Score>("highScores").PlayerNames);

                m.Choose("Clear High Scores");
                m.Settle<MessageBoxScreen>();
                m.Press(Keys.Enter);
                m.Settle<HighScoresScreen>();
                // After the confirmation the shown table is the default 10 to 50 and the file is
                // gone.
                Assert.Equal(new[] { 10, 20, 30, 40, 50 }, screen.Field<High_Score>("highScores").Values);
                Assert.False(File.Exists(SaveFile));

                m.Press(Keys.Escape);
                m.Settle<MainMenuScreen>();
            });
        }

        [Fact]
        public void HowToPlayHasSixPagesAndLeavesPastEitherEnd()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                m.Choose("How to Play");
                m.Settle<HowToMenuScreen>();
                // On the first page entry 1 leads back to the main menu.
                Assert.Equal("Back To Main Menu", m.Top().Entries()[1].Text);
                m.Choose("Back To Main Menu");
                m.Settle<MainMenuScreen>();

                m.Choose("How to Play");
                // Five Next presses open five more pages, each stacked over the previous one, for
                // six in all.
                for (int page = 1; page < 6; page++)
                {
                    m.Settle<HowToMenuScreen>();
                    m.Choose("Next");
                }
                m.Settle<HowToMenuScreen>();
                Assert.Equal(6, m.GetScreens().OfType<HowToMenuScreen>().Count());
                // On the last page entry 1 is Previous, and Next leaves for the main menu.
                Assert.Equal("Previous", m.Top().Entries()[1].Text);
                m.Choose("Next");
                m.Settle<MainMenuScreen>();
            });
        }

        [Fact]
        public void OptionsVolumeCyclesZeroToFiveAndSetsTheMusicVolume()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                m.Choose("Options");
                OptionsMenuScreen options = m.Settle<OptionsMenuScreen>();
                Assert.Equal("Volume: 5", options.Entries()[0].Text);
                for (int step = 0; step < 6; step++)
                {
                    // The level starts at 5, so the first choice is "Volume: 5" and wraps to 0;
                    // each later choice adds one, giving 0 to 5.
                    m.Choose("Volume: " + (step + 5) % 6);
                    m.Step();
                    Assert.Equal("Volume: " + step, options.Entries()[0].Text);
                    // The music volume is the level times 0.2, so level 5 gives 1.0; the compare
                    // uses 3 decimal places.
                    Assert.Equal(step * 0.2f, MediaPlayer.Volume, 3);
                }
                m.Choose("Back");
                m.Settle<MainMenuScreen>();
            });
        }

        [Fact]
        public void CreditsShowsThePictureAndGoesBack()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                m.Choose("Credits");
                m.Settle<CreditsScreen>();
                // The credits picture is drawn by its own background screen in the stack.
                Assert.Contains(m.GetScreens(), s => s is BackgroundScreenCreditsScreen);
                m.Choose("Back");
                m.Settle<MainMenuScreen>();

                m.Choose("Credits");
                m.Settle<CreditsScreen>();
                // Escape leaves the credits just as Back does.
                m.Press(Keys.Escape);
                m.Settle<MainMenuScreen>();
            });
        }

        [Fact]
        public void ExitAsksAndOkClosesTheGame()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                Color menu = MostDrawn(m);
                m.Choose("Exit");
                Assert.Equal("Bailing Out?", Message(m.Settle<MessageBoxScreen>()));
                // The box darkens the menu beneath it to a third.
                Color beneath = MostDrawn(m);
                // third is the mean channel of the menu colour; the darkened frame's channel sum
                // must be within 3 of it, so the box leaves about a third of the brightness,
                // allowing for rounding.
                int third = (menu.R + menu.G + menu.B) / 3;
                Assert.InRange(beneath.R + beneath.G + beneath.B, third - 3, third + 3);
                Assert.False(m.Game.Field<bool>("_shouldExit"));
                m.Press(Keys.Enter);
                Assert.True(m.Game.Field<bool>("_shouldExit"));
                // Both flags are set back to false, undoing the exit request that the Enter press
                // made.
                m.Game.SetField("_shouldExit", false);
                m.Game.SetField("_suppressDraw", false);
            });
        }

        [Fact]
        public void TellAFriendComposesTheMessage()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                // The message is checked in the console output captured while the entry is chosen.
                string printed = Printed(() => m.Choose("Tell a Friend!"));
                Assert.Contains("Check out Bailout on the Indie Games Channel!", printed);
            });
        }

        [Fact]
        public void BuyOpensTheMarketplaceForASignedInProfileAndAsksOthersToSignIn()
        {
            GameHost.Run(m =>
            {
                MainMenuScreen menu = m.ToMainMenu();
                Assert.Contains("No marketplace", Printed(() => m.Choose("Buy!!!!")));
                // Twenty frames later nothing has opened over the menu and the game is still in
                // trial mode.
                m.Step(20);
                Assert.Same(menu, m.Top());
                Assert.True(Guide.IsTrialMode);

                // The same entry chosen by player two asks that player to sign in.
                m.Choose("Buy!!!!", PlayerIndex.Two);
                Assert.Equal("Please Sign In With An Xbox Live Gold Profile.", Message(m.Settle<MessageBoxScreen>()));
            });
        }

        [Fact]
        public void ThirdGameInARowEndsTheTrialThroughBothPromoPages()
        {
            GameHost.Run(m =>
            {
                m.ToMainMenu();
                // Two earlier games are counted, so this Play Game is the third and goes straight
                // to the trial end.
                m.TimesPlayed = 2;
                m.Choose("Play Game");
                m.Settle<EndTrialScreen1>();
                m.Press(Buttons.A);
                EndTrialScreen2 second = m.Settle<EndTrialScreen2>();
                // The second promo page shows the image named promo2.
                Assert.Equal("promo2", second.Field<string>("promo"));
                m.Press(Buttons.A);
                m.Settle<MainMenuScreen>();
            });
        }

        [Fact]
        public void MusicRepeatsTheMenuTrackAndPlaysTheGameTracksInTurn()
        {
            GameHost.Run(m =>
            {
                Func<int, bool> waitForIndex = index =>
                {
                    // Music advances on its own schedule, so the index is polled every 100 ms for
                    // at most 10 seconds.
                    for (int i = 0; i < 100 && m.musicIndex != index; i++)
                        Thread.Sleep(100);
                    return m.musicIndex == index;
                };
                Song menuTrack = m.Field<Song>("gamemusic0");
                m.ToMainMenu();
                m.musicIndex = 0;
                m.Step();
                // After 4 seconds the menu track is still index 0, active and playing, so the menu
                // track repeats.
                Thread.Sleep(4000);
                Assert.Equal(0, m.musicIndex);
                Assert.Same(menuTrack, MediaPlayer.Queue.ActiveSong);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                m.StartRound();
                m.Step();
                Assert.Same(m.Field<Song>("gamemusic1"), MediaPlayer.Queue.ActiveSong);
                // Game tracks advance 1, 2, 3 and then back to 1; the menu track at index 0 is
                // skipped.
                Assert.True(waitForIndex(2));
                Assert.True(waitForIndex(3));
                Assert.True(waitForIndex(1));
                Thread.Sleep(500);

                m.Press(Keys.Escape);
                m.Settle<PauseMenuScreen>();
                m.Choose("Quit Game");
                m.Step();
                // Quitting to the menu brings the menu track back.
                Assert.Same(menuTrack, MediaPlayer.Queue.ActiveSong);
            });
        }

        [Fact]
        public void ParticlesStoreAndDrinkWorkWhenCalled()
        {
            GameHost.Run(m =>
            {
                ParticleSystem smoke = new ParticleSystem(m.content);
                smoke.AddParticles(new Vector2(100, 100));
                // One burst takes between 7 and 74 of the 75 free particles.
                Assert.InRange(smoke.FreeParticleCount, 75 - 74, 75 - 7);
                smoke.Draw(new GameTime(), m.SpriteBatch);
                smoke.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(6)));
                // After six seconds every particle has died and all 75 are free again.
                Assert.Equal(75, smoke.FreeParticleCount);

                Store store = new Store(m.content, new Vector2(300, 600));
                store.Update(new GameTime());
                // The store's 100 × 50 box is centred on its position, so (300, 600) gives a
                // corner at (250, 550).
                Assert.Equal(new Rectangle(250, 550, 100, 50), store.BoundingRectangle);
                m.SpriteBatch.Begin();
                store.Draw(new GameTime(), m.SpriteBatch);
                m.SpriteBatch.End();
            });

            // The drink needs no game, so it runs outside GameHost.Run; 99 parts of mixer reads as
            // "full".
            Drink drink = new Drink("Screwdriver", true, GlassType.High_Ball);
            drink.AddAlcohol(Alcohol.Vodka, .5f);
            drink.AddMixer(Mixer.Orange_Juice, 99);
            Assert.Equal("Start with a High Ball Glass full of ice.\n1/2 oz Vodka\nFill glass with Orange Juice\n", drink.ReturnDrink());
        }
    }
}
