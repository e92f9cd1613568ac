using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
#if DRIZZLE
using System.Collections.Generic;
using System.Linq;
using Drizzle_Xbox_360;
using Xunit.Abstractions;
#endif

[assembly: CollectionBehavior(DisableTestParallelization = true)]
#if DRIZZLE
[assembly: TestCollectionOrderer("Drizzle.Tests.PowerOnFirst", "Drizzle.Tests")]
#endif

namespace Drizzle.Tests
{
    /// <summary>
    /// Runs the game (DrizzleGame for the game's tests, a bare Game for SynoRel's) on its own
    /// thread for the whole test run (GL wants one thread). Tests run their work inside its Update,
    /// between frames, and press keys as a player would: the pad stand-in turns them into buttons.
    /// </summary>
    public static class GameHost
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game game;
        static int iFrame, iDraw;

        /// <summary>True once the game asked to quit; the host keeps it running for the other tests.</summary>
        public static bool ExitRequested;

        public static Game Game { get { start(); return game; } }

        /// <summary>Saves go to a folder of this run's own, from before any test names a save file or makes a save device.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ownSaves()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "drizzle-tests-" + Environment.ProcessId));
        }

        static void start()
        {
            lock (work)
            {
                if (game != null)
                    return;
                ManualResetEventSlim ready = new ManualResetEventSlim();
                Thread thread = new Thread(() =>
                {
#if DRIZZLE
                    game = new DrizzleGame();
#else
                    game = new Game();
                    new GraphicsDeviceManager(game);
#endif
                    game.Exiting += (sender, args) => { ExitRequested = true; args.Cancel = true; };
                    // one update a frame, however slow the machine: a tapped key then lasts a few updates, as for a player
                    game.MaxElapsedTime = game.TargetElapsedTime;
                    game.Components.Add(new Pump(game, ready));
                    game.Run();
                });
                thread.IsBackground = true;
                thread.Start();
                ready.Wait();
            }
        }

        /// <summary>Runs the work on the game thread in the next Update and waits for it.</summary>
        public static T Run<T>(Func<T> action)
        {
            start();
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { result = action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
            if (error != null)
                throw new AggregateException(error);
            return result;
        }

        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        /// <summary>Lets the game run this many frames.</summary>
        public static void Frames(int count)
        {
            int target = Run(() => iFrame) + count;
            while (Run(() => iFrame) < target) { }
        }

        /// <summary>Runs frames until the condition holds on the game thread; fails after maxFrames.</summary>
        public static void WaitFor(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Run(condition))
                    return;
                Frames(1);
            }
            Assert.Fail("the game did not get there in " + maxFrames + " frames");
        }

        /// <summary>Taps a key (a pad button through the pad stand-in) and waits until the game has seen it.</summary>
        public static void Press(Keys key)
        {
            push(key, true, 1);
            push(key, false, 2);
        }

        /// <summary>Holds a key down (true) or lets it go (false), and waits until the pads have it.</summary>
        public static void Hold(Keys key, bool down)
        {
            push(key, down, 2);
        }

        // A slow frame runs several updates on one batch of events, and the pads follow the keys a frame
        // later: wait for the key, then for whole frames drawn (one only for a tap, which a held arrow outlasts).
        static void push(Keys key, bool down, int frames)
        {
            start();
            pushKey(down ? 0x300u : 0x301u, key);
            WaitFor(() => Keyboard.GetState().IsKeyDown(key) == down);
            int target = Run(() => iDraw) + frames;
            // a game that asks to quit draws no more
            WaitFor(() => iDraw >= target || ExitRequested);
        }

#if DRIZZLE
        /// <summary>Loads the game once, through the language and loading screens, and puts it on a menu.</summary>
        public static void Menu(GameMenuState state)
        {
            if (Run(() => StateManager.getCurrentState() == GameState.LanguageSelection))
            {
                WaitFor(() => GamePad.GetState(PlayerIndex.One).IsConnected);
                Press(Keys.Enter);
            }
            WaitFor(() => StateManager.getCurrentState() != GameState.Loading, 3000);
            // through another menu first, so that the menu starts afresh
            Run(() =>
            {
                StateManager.setCurrentState(GameState.Menu);
                StateManager.setPreviousState(GameState.Menu);
                GameMenu.state = state == GameMenuState.Controls ? GameMenuState.Title : GameMenuState.Controls;
            });
            Frames(1);
            Run(() => GameMenu.state = state);
            Frames(2);
        }

        /// <summary>Joins pad 1 as the single player, as a player does: sign in, pick a device, wait for the profile, A.</summary>
        public static Player SinglePlayer()
        {
            Run(() => GameMenu.bSinglePlayer = true);
            Menu(GameMenuState.ProfileSelection);
            // a new profile, whatever earlier tests saved
            System.IO.File.Delete(SaveFile("Player 1.xml"));
            // sign in (the first time only), pick a device, wait for the profile, A
            for (int i = 0; i < 3 && Run(() => GameMenu.state) != GameMenuState.ModeSelect; i++)
            {
                Press(Keys.Enter);
                WaitFor(() => !Notice.isActive(NoticeType.Profile));
            }
            Assert.Equal(GameMenuState.ModeSelect, Run(() => GameMenu.state));
            return Run(() => PlayerController.getPlayer(0));
        }
#endif

#if DRIZZLE
        /// <summary>A field of the game's, private or static (an owner that is a Type): what the screen shows is kept there.</summary>
        public static object Field(object owner, string name)
        {
            Type type = owner as Type ?? owner.GetType();
            return type.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).GetValue(owner is Type ? null : owner);
        }

        /// <summary>One of the main menu's screens, by its field name.</summary>
        public static object MenuPart(string name) { return Field(Field(Game, "mainMenu"), name); }

        /// <summary>The text of an ExString field of the game's.</summary>
        public static string Text(object owner, string name) { return ((SynoRel.ExString)Field(owner, name)).getText(); }

        /// <summary>A file in the game's save folder, as the Storage stand-in gives it.</summary>
        public static string SaveFile(string name) { return System.IO.Path.Combine(new Microsoft.Xna.Framework.Storage.StorageDevice().OpenContainer("Drizzle").Path, name); }
#endif

        /// <summary>Types text, as SDL hands on what a keyboard types.</summary>
        public static void Type(string text)
        {
            start();
            byte[] ev = new byte[56];
            BitConverter.GetBytes(0x303).CopyTo(ev, 0);
            System.Text.Encoding.UTF8.GetBytes(text).CopyTo(ev, 12);
            SDL_PushEvent(ev);
            Frames(2);
        }

        // SDL_KEYDOWN / SDL_KEYUP pushed into SDL's queue, as a real key would come in.
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_PushEvent(byte[] sdlEvent);

        static void pushKey(uint type, Keys key)
        {
            byte[] ev = new byte[56];
            BitConverter.GetBytes(type).CopyTo(ev, 0);
            ev[12] = (byte)(type == 0x300 ? 1 : 0);
            BitConverter.GetBytes(scancode(key)).CopyTo(ev, 16);
            BitConverter.GetBytes(keycode(key)).CopyTo(ev, 20);
            SDL_PushEvent(ev);
        }

        static int scancode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 40;
                case Keys.Escape: return 41;
                case Keys.Tab: return 43;
                case Keys.Space: return 44;
                case Keys.Right: return 79;
                case Keys.Left: return 80;
                case Keys.Down: return 81;
                case Keys.Up: return 82;
            }
            if (key >= Keys.F1 && key <= Keys.F12)
                return 58 + (key - Keys.F1);
            return 4 + (key - Keys.A);
        }

        static int keycode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Escape: return 27;
                case Keys.Tab: return 9;
                case Keys.Space: return 32;
            }
            if (key >= Keys.A && key <= Keys.Z)
                return 'a' + (key - Keys.A);
            return scancode(key) | 0x40000000;
        }

        class Pump : DrawableGameComponent
        {
            ManualResetEventSlim ready;

            public Pump(Game game, ManualResetEventSlim ready) : base(game) { this.ready = ready; }

            public override void Draw(GameTime gameTime) { iDraw++; }

            public override void Update(GameTime gameTime)
            {
                iFrame++;
                ready.Set();
                Action action;
                while (work.TryTake(out action))
                    action();
            }
        }
    }

#if DRIZZLE
    /// <summary>The start-up tests walk from power-on, which comes once a run: they go first.</summary>
    public class PowerOnFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName.Contains(nameof(StartUpTests)) ? 0 : 1);
        }
    }
#endif
}
