/*
 * Checks the rules that the job tests depend on: wallet scoring and capacity, falling money kinds
 * and timing, armour, ranking in the high-score table, raiders draining the safe, bonus blocks,
 * store prices and drink recipes. Wallet and drink facts build their objects directly; the rest
 * run in GameHost.Run and drive one frame at a time with Step, reading members by name through
 * Field. One fact reuses JobTests.DeleteSave and JobTests.SaveFile.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BailoutExtreme.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        static Wallet WalletOf(params MoneyType[] money)
        {
            // A capacity of nine lets every call here add all its money without the wallet filling
            // up.
            Wallet wallet = new Wallet(9);
            foreach (MoneyType m in money)
                wallet.AddtoWallet(m);
            return wallet;
        }

        [Fact]
        public void WalletScoresTriplesInOrderAndNeverItsLeftovers()
        {
            MoneyType B = MoneyType.Bill, C = MoneyType.Coins, G = MoneyType.Gold;
            // The wallet is read in groups of three in order: a base of 1 plus 1 for three bills,
            // 2 for three coins.
            Assert.Equal(1 + 1, WalletOf(B, B, B).BonusCheck());
            Assert.Equal(1 + 2, WalletOf(C, C, C).BonusCheck());
            // The groups are G,G,G and B,C,G, worth 4 and 3 above the base 1, so 8.
            Assert.Equal(1 + 4 + 3, WalletOf(G, G, G, B, C, G).BonusCheck());
            // The groups B,B,C and B,G,G match nothing and B,B is a leftover, so only the base 1
            // remains.
            Assert.Equal(1, WalletOf(B, B, C, B, G, G, B, B).BonusCheck());

            Wallet passive = WalletOf(C, C, C);
            passive.AddedBonus = 2;
            // AddedBonus is added on top of the triple: 1 + 2 + 2 = 5.
            Assert.Equal(1 + 2 + 2, passive.BonusCheck());

            // A bill is worth 6, coins 12 and gold 20, so one bill, one coin and two gold make 58.
            Assert.Equal(6 + 12 + 20 + 20, WalletOf(B, C, G, G).CountMoney());
            Assert.Equal(0, Wallet.CheckPoints(MoneyType.Unknown));

            Wallet full = new Wallet(2);
            full.AddtoWallet(B);
            full.AddtoWallet(C);
            full.AddtoWallet(G);
            // A wallet with two slots ignores the third add and keeps the first two.
            Assert.Equal(new[] { B, C }, full.ThisWallet);
        }

        [Fact]
        public void FallingMoneyTakesItsKindSpeedPointsAndDelayFromItsStartPosition()
        {
            GameHost.Run(m =>
            {
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05));
                // The kind, its points and its top falling speed all follow from the start value:
                // 400 gives Bill, 460 Coins, 480 Gold.
                foreach (var (start, kind, points, cap) in new[] { (400, MoneyType.Bill, 6, 200f), (460, MoneyType.Coins, 12, 1100f), (480, MoneyType.Gold, 20, 2000f) })
                {
                    FallingMoney money = new FallingMoney(m.content, 5, 0, start);
                    // Sixty frames of 0.05 s make three seconds, enough to reach the speed cap.
                    for (int i = 0; i < 60; i++)
                        money.Update(frame);
                    Assert.Equal(kind, money.ThisMoney);
                    Assert.Equal(points, money.Points);
                    Assert.Equal(cap, money.Field<Vector2>("velocity").Y, 1);
                }

                FallingMoney waiting = new FallingMoney(m.content, 5, 0, 437);
                for (int i = 0; i < 39; i++)
                    waiting.Update(frame);
                // Started at 437 the money waits above the screen at y = -50 through 39 frames and
                // starts to fall by the 41st.
                Assert.Equal(-50, waiting.MoneyPos.Y);
                waiting.Update(frame);
                waiting.Update(frame);
                Assert.True(waiting.MoneyPos.Y > -50);
            });
        }

        [Fact]
        public void ArmourSoaksOneHitAndTheNextHitKills()
        {
            GameHost.Run(m =>
            {
                Player player = new Player(BailoutExtreme.GetTitleSafeArea(1), m.content);
                player.HasArmor = true;
                player.HurtPlayer(1);
                Assert.True(player.PlayerAlive);
                // Armour takes the first hit, is used up and leaves the player invincible; the
                // next hit drops Life to 0.
                Assert.False(player.HasArmor);
                Assert.True(player.IsInvincible);

                player.HurtPlayer(1);
                Assert.False(player.PlayerAlive);
                Assert.Equal(0, player.Life);
            });
        }

        [Fact]
        public void ScoreThatBeatsNoEntryLeavesTheTableAndShowsNoNewHighScore()
        {
            GameHost.Run(m =>
            {
                JobTests.DeleteSave();
                GameplayScreen round = m.StartRound();
                round.Safe().Points = 10;
                round.Player().Invincibletime = TimeSpan.Zero;
                // Invincibility is switched off so that the single businessman ends the round on
                // the next frame.
                round.Player().IsInvincible = false;
                FallingGuy guy = new FallingGuy(m.content, 0, 0, false);
                guy.MoneyPos = round.Player().PlayerPosition;
                round.Field<IList>("Guys").Add(guy);
                m.Step();
                // With no new high score the game-over menu opens directly, without a message box
                // first.
                Assert.IsType<GameOverMenuScreen>(m.Top());
                // A score of 10 only ties the lowest default entry, so the table keeps its 10 and
                // the user's name is not added.
                Assert.Contains("<int>10</int>", File.ReadAllText(JobTests.SaveFile));
                Assert.DoesNotContain(Environment.UserName, File.ReadAllText(JobTests.SaveFile));
            });
        }

        [Fact]
        public void RaiderAtTheSafeDrainsItIntoGameOver()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound();
                Homeless raider = new Homeless(1, m.content);
                // At x = 100 the raider is already at the safe, which stands at x = 80, so one
                // frame marks it atSafe before any damage.
                raider.PlayerPosition = new Vector2(100, 604);
                round.Field<IList>("TheHomeless").Add(raider);
                m.Step();
                Assert.True(raider.atSafe);
                Assert.Equal(100, round.Safe().SafeLife);
                // Twenty more frames drain the safe from 100 to 0, and 21 after that end the game
                // with deathby 1.
                m.Step(20);
                Assert.Equal(0, round.Safe().SafeLife);
                m.Step(21);
                Assert.Equal(1, m.Top().Field<int>("deathby"));
            });
        }

        [Fact]
        public void BonusBlockRaisesTheMultiplierOrAtZeroDropsARowOfBusinessmen()
        {
            GameHost.Run(m =>
            {
                GameplayScreen round = m.StartRound();
                Player player = round.Player();
                IList blocks = round.Field<IList>("BonusBlocks");

                BonusBlock block = new BonusBlock(m.content, 500);
                block.MoneyPos = player.PlayerPosition;
                blocks.Clear();
                blocks.Add(block);
                m.Step();
                // A caught bonus block raises AddedBonus by 1 and is removed from the list.
                Assert.Equal(1, player.thisWallet.AddedBonus);
                Assert.DoesNotContain(block, blocks.Cast<BonusBlock>());

                BonusBlock frown = new BonusBlock(m.content, 500);
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05));
                // The block is updated until its amount reaches zero.
                while (frown.bonusamount != 0)
                    frown.Update(frame);
                frown.MoneyPos = player.PlayerPosition;
                blocks.Clear();
                blocks.Add(frown);
                IList guys = round.Field<IList>("Guys");
                guys.Clear();
                m.Step();
                Assert.Equal(1, player.thisWallet.AddedBonus);
                // Catching a block at zero leaves the bonus alone and drops 1 + 2 + 1280 / 200 = 1
                // + 2 + 6 = 9 businessmen.
                Assert.Equal(1 + 2 + 1280 / 200, guys.Count);
            });
        }

        [Fact]
        public void StorePricesFollowTheLevelAndStopAtTheLimits()
        {
            GameHost.Run(m =>
            {
                Player player = new Player(BailoutExtreme.GetTitleSafeArea(1), m.content);
                Safe safe = new Safe(m.content, new Vector2(80, 604));
                safe.Points = 1000;
                m.AddScreen(new BuyUpgradesScreen(player, TimeSpan.Zero, safe), PlayerIndex.One);
                m.Choose("Mo' Time");
                m.Choose("Mo' Time");
                // Two Mo' Time buys cost 240 and then 280 and raise the next round's time to 40.
                Assert.Equal(1000 - 240 - 280, safe.Points);
                Assert.Equal(40, player.NextRoundTime);
                m.Choose("Mo' Speed");
                Assert.Equal(500, player.MaxBoost);
                m.Choose("Shield");
                // Mo' Speed cost 320 and Shield 25 at this point.
                Assert.Equal(1000 - 240 - 280 - 320 - 25, safe.Points);
                Assert.True(player.HasArmor);

                player.thisWallet.MaxSlots = 9;
                player.NextRoundTime = 60;
                player.MaxBoost = 1100;
                safe.Points = 14999;
                BuyUpgradesScreen maxed = new BuyUpgradesScreen(player, TimeSpan.Zero, safe);
                m.AddScreen(maxed, PlayerIndex.One);
                // With wallet, time and speed at their limits, only the cane, the chain and Done
                // Shopping are offered.
                Assert.Equal(new[] { "Fancy Cane", "Fancy Chain", "Done Shopping" }, maxed.Entries().Select(e => e.Text));
                m.Choose("Fancy Chain");
                // The chain is not bought with 14999 points, but the cane is, for 1000.
                Assert.False(player.HasChain);
                m.Choose("Fancy Cane");
                Assert.True(player.HasCane);
                Assert.Equal(13999, safe.Points);
                m.ToMainMenu();
            });
        }

        [Fact]
        public void DrinkRecipeWritesEachAmountCodeDashGarnishAndInstruction()
        {
            Drink empty = new Drink("Nothing", false, GlassType.Shot);
            empty.AddGarnish(Garnish.Lime);
            // With no alcohol or mixer the recipe says only that no ingredients are listed, and
            // the garnish is dropped.
            Assert.Equal("No ingredients listed", empty.ReturnDrink());

            Drink drink = new Drink("Mix", false, GlassType.Low_Ball);
            drink.AddStartInst("Chill.");
            drink.AddAlcohol(Alcohol.Rum, .25f);
            drink.AddAlcohol(Alcohol.Gin, .75f);
            drink.AddAlcohol(Alcohol.Coconut_Rum, 2);
            drink.AddMixer(Mixer.Cola, 50);
            drink.AddDash(Dash.Lime_Juice);
            drink.AddGarnish(Garnish.Lemon_Twist);
            drink.AddGarnish(Garnish.Cherry);
            drink.AddFinishInst("Stir.");
            // Quarter and three-quarter amounts print as fractions and whole ones as "2oz", and a
            // mixer at 50 reads "halfway"; the start instruction follows the glass after a blank
            // line, and the garnishes follow after another.
            Assert.Equal("Start with a Low Ball Glass.\n\nChill.\n1/4 oz Rum\n3/4 oz Gin\n2oz Coconut Rum\n"
                         + "Fill glass halfway with Cola\nA dash of Lime Juice\n\nGarnish with a Lemon Twist\n"
                         + "Garnish with a Cherry\nStir.", drink.ReturnDrink());
        }
    }
}
