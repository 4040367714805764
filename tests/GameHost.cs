// Test helper: one real game for the whole run, on a thread of its own where every MonoGame call is made.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BailoutExtreme.Tests
{
    static class GameHost
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static ScreenManager manager;

        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "bailout-tests-" + Guid.NewGuid().ToString("N"));

        static GameHost()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Thread thread = new Thread(() =>
            {
                BailoutExtreme game = new BailoutExtreme();
                game.RunOneFrame();
                manager = game.Components.OfType<ScreenManager>().Single();
                StartWalk();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// What the splash screen did at each Enter a player gives it: device chosen, player one signed in, top screen.
        /// </summary>
        public static readonly List<string> StartLog = new List<string>();

        static void StartWalk()
        {
            manager.Step(2);
            for (int i = 0; i < 3; i++)
            {
                manager.Press(Keys.Enter);
                manager.Step(40);
                StartLog.Add((BailoutExtreme.device != null) + " " + (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerIndex.One] != null) + " " + manager.Top().GetType().Name);
            }
        }

        /// <summary>
        /// Runs the action on the game's thread and hands back what it threw.
        /// </summary>
        public static void Run(Action<ScreenManager> action)
        {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(manager); }
                    catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (failure != null)
                failure.Throw();
        }
    }

    static class Play
    {
        static TimeSpan total;

        /// <summary>
        /// Updates and draws the screens for the given frames of the given length.
        /// </summary>
        public static void Step(this ScreenManager m, int frames = 1, double seconds = 0.05)
        {
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromSeconds(seconds);
                GameTime time = new GameTime(total, TimeSpan.FromSeconds(seconds));
                m.Update(time);
                m.Draw(time);
            }
        }

        public static GameScreen Top(this ScreenManager m)
        {
            return m.GetScreens().Last();
        }

        /// <summary>
        /// Steps until a T is the active top screen.
        /// </summary>
        public static T Settle<T>(this ScreenManager m) where T : GameScreen
        {
            for (int i = 0; i < 200 && !(m.Top() is T && m.Top().ScreenState == ScreenState.Active); i++)
                m.Step();
            return Assert.IsAssignableFrom<T>(m.Top());
        }

        /// <summary>
        /// A new press of the key by the player, handed to the top screen.
        /// </summary>
        public static void Press(this ScreenManager m, Keys key, PlayerIndex player = PlayerIndex.One)
        {
            m.Press(player, key);
        }

        public static void Press(this ScreenManager m, PlayerIndex player, params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[(int)player] = new KeyboardState(keys);
            m.Top().HandleInput(input);
        }

        public static void Press(this ScreenManager m, Buttons button)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            m.Top().HandleInput(input);
        }

        public static List<MenuEntry> Entries(this GameScreen screen)
        {
            return screen.Field<List<MenuEntry>>("menuEntries");
        }

        /// <summary>
        /// Moves down the top menu to the entry with this text and selects it.
        /// </summary>
        public static void Choose(this ScreenManager m, string text, PlayerIndex player = PlayerIndex.One)
        {
            GameScreen menu = m.Top();
            int wanted = menu.Entries().FindIndex(e => e.Text == text);
            Assert.True(wanted >= 0, text);
            while (menu.Field<int>("selectedEntry") != wanted)
                m.Press(Keys.Down, player);
            m.Press(Keys.Enter, player);
        }

        public static MainMenuScreen ToMainMenu(this ScreenManager m)
        {
            LoadingScreen.Load(m, false, null, new BackgroundScreenMainMenu(), new MainMenuScreen());
            return m.Settle<MainMenuScreen>();
        }

        /// <summary>
        /// Play Game from the main menu, with the player kept from harm and the round's length set.
        /// </summary>
        public static GameplayScreen StartRound(this ScreenManager m, int roundTime = 30)
        {
            m.TimesPlayed = 0;
            m.ToMainMenu();
            m.Choose("Play Game");
            GameplayScreen round = m.Settle<GameplayScreen>();
            Player player = round.Player();
            player.Invincibletime = TimeSpan.FromHours(1);
            player.IsInvincible = true;
            player.NextRoundTime = roundTime;
            return round;
        }

        public static Player Player(this GameplayScreen round)
        {
            return round.Field<Player>("curPlayer");
        }

        public static Safe Safe(this GameplayScreen round)
        {
            return round.Field<Safe>("curSafe");
        }

        static FieldInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }

        public static T Field<T>(this object o, string name)
        {
            return (T)Find(o.GetType(), name).GetValue(o);
        }

        public static void SetField(this object o, string name, object value)
        {
            Find(o.GetType(), name).SetValue(o, value);
        }
    }
}
