// Jobs 1-6 and 18-23: the switches, leaving the title by key, click or pad, the story screens, the pause menu and its
// prompt; then the menu rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace PriraRia.Tests
{
    [Collection("PlatformerGame")]
    public class StartupAndMenuJobTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        // A controller: a virtual joystick in MonoGame's SDL, handed to GamePad as on a controller-added event. A 0, Start 6.
        sealed class Pad
        {
            const string Sdl = "libSDL2-2.0.so.0";
            [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
            [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
            [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte down);
            [DllImport(Sdl)] static extern void SDL_JoystickUpdate();
            readonly IntPtr joystick;

            public Pad()
            {
                int index = SDL_JoystickAttachVirtual(1, 6, 15, 0); // type 1: game controller
                typeof(GamePad).GetMethod("AddDevice", Any).Invoke(null, new object[] { index });
                joystick = SDL_JoystickOpen(index);
            }

            public void Tap(GameDriver d, int button)
            {
                foreach (byte down in new byte[] { 1, 0 })
                {
                    SDL_JoystickSetVirtualButton(joystick, button, down);
                    SDL_JoystickUpdate();
                    d.Step(3);
                }
            }
        }

        // A save file at this level, mouse mode 2.
        static SaveGameData Save(int level) => new SaveGameData { levelIndex = level, farthestLevel = level };

        static GameDriver Hub(SaveGameData? save = null, params string[] args)
        {
            var d = new GameDriver(args);
            if (save != null) d.WriteSave(save.Value);
            d.ToHub();
            return d;
        }

        static void NewGame(GameDriver d) => d.Enter(d.Level.startNewGameDoors[0].Position, () => d.Level.startNewGameDoors[0].isTouchingPlayer);

        static void Exit(GameDriver d) => d.Enter(d.Level.lockedExits[0].Position, () => d.Level.lockedExits[0].isTouchingPlayer);

        static void Playing(GameDriver d) => d.Until(() => d.Game.playingLevel && !d.Game.showingPlot && d.Level.levelIsReady, 5);

        // Esc, or S to entry n of the pause menu (1 Continue Game ... 6 Exit the Game) and Enter; then the menu's fade.
        static void Pause(GameDriver d, int entry = 0)
        {
            if (entry == 0) d.Tap(Keys.Escape);
            for (int i = 1; i < entry; i++) d.Tap(Keys.S);
            if (entry > 0) d.Tap(Keys.Enter);
            d.Seconds(0.6f);
        }

        static int Prompt(GameDriver d) => d.Get<int>(d.Level.menu, "areYouSureMenuCurrentSelection");

        static Point Desktop => new Point(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width, GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height);

        static bool Exiting(GameDriver d) => (bool)typeof(Game).GetField("_shouldExit", Any).GetValue(d.Game);

        [Fact]
        public void NoSwitchStartsFullScreenAtTheDesktopSizeSignedInAndTypesTheTitle()
        {
            using (var d = new GameDriver("")) // no window switch
            {
                var pp = d.Game.GraphicsDevice.PresentationParameters;
                Assert.True(pp.IsFullScreen);
                Assert.Equal(Desktop, new Point(pp.BackBufferWidth, pp.BackBufferHeight));
                Assert.NotEqual(IntPtr.Zero, d.Game.SteamAccess);
                d.Until(() => d.Get<string>(d.Game, "Text").TrimEnd('_') == d.Game.title, 12);
            }
        }

        [Theory, InlineData("-window"), InlineData("-720window")]
        public void WindowSwitchesGiveAWindowWithA16To9View(string arg)
        {
            using (var d = new GameDriver(arg))
            {
                Assert.False(d.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
                Assert.Equal(arg == "-window" ? Desktop : new Point(1280, 720), d.Game.Window.ClientBounds.Size);
                Assert.Equal(16 / 9f, d.Game.viewport2.Width / (float)d.Game.viewport2.Height, 2);
            }
        }

        // The first song starts on leaving the hub; after 120 s of play the next level plays the next song.
        [Theory, InlineData(false), InlineData(true)]
        public void SongsChangeBetweenLevelsUnlessNoMusic(bool noMusic)
        {
            MediaPlayer.Stop(); // as in a new process
            using (var d = Hub(null, noMusic ? "-nomusic" : "-720window"))
            {
                NewGame(d);
                d.Ready(1);
                Assert.Equal(noMusic ? MediaState.Stopped : MediaState.Playing, MediaPlayer.State);
                if (noMusic) return;
                Assert.Same(d.Game.songs[0], MediaPlayer.Queue.ActiveSong);
                typeof(PlatformerGame).GetField("musicTimer", Any).SetValue(d.Game, 121f);
                Exit(d);
                d.Ready(2);
                Assert.Same(d.Game.songs[1], MediaPlayer.Queue.ActiveSong);
            }
        }

        // A save on disk (mouse mode 2) is neither read for the settings nor written when level 1 loads.
        [Fact]
        public void NoSaveLeavesTheSaveFileUntouched()
        {
            using (var d = Hub(Save(5), "-nosave"))
            {
                byte[] before = File.ReadAllBytes(d.SaveFile);
                Assert.True(d.Game.normalMouseMode);
                NewGame(d);
                d.Seconds(0.6f); // the door asks, as it finds the file itself
                d.Tap(Keys.A);
                d.Tap(Keys.Enter);
                d.Ready(1);
                Assert.Equal(before, File.ReadAllBytes(d.SaveFile));
            }
        }

        [Theory, InlineData("key"), InlineData("click"), InlineData("pad")]
        public void TheTitleIsLeftByKeyClickOrPadWhichChoosesTheInput(string how)
        {
            using (var d = new GameDriver())
            {
                Pad pad = how == "pad" ? new Pad() : null;
                if (how == "key") d.Tap(Keys.X);
                if (how == "click")
                {
                    Mouse.SetPosition(640, 360);
                    d.Xdotool("mousedown 1");
                    d.Step(3);
                    d.Xdotool("mouseup 1");
                }
                pad?.Tap(d, 6); // Start leaves the title, A skips the story
                d.Seconds(pad != null ? 3 : 0);
                pad?.Tap(d, 0);
                Assert.Equal(0, d.Game.levelIndex);
                Assert.Equal(how != "pad", d.Game.usingKeyboard);
                Assert.Equal(PlayerIndex.One, d.Game.controllingPlayer);
                if (pad != null) Playing(d);
                else Assert.True(d.Game.showingPlot);
            }
        }

        // The hub's intro takes no skip before its text is in; level 16's plays by Continue or from level select door 14.
        [Fact]
        public void StoryScreensPlayAndSkipOnceTheirTextIsIn()
        {
            using (var d = new GameDriver())
            {
                d.Tap(Keys.X);
                d.Tap(Keys.Space);
                d.Seconds(3);
                Assert.True(d.Game.showingPlot);
                d.Tap(Keys.Space);
                Playing(d);
            }
            foreach (bool levelSelect in new[] { false, true })
                using (var d = Hub(Save(16)))
                {
                    if (levelSelect)
                    {
                        d.ToLevelSelect();
                        Func<Level, LevelSelectGameDoor> door = l => l.levelSelectGameDoors.Single(g => !g.hard && d.Get<int>(g, "levelDoor") == 14);
                        d.Enter(door(d.Level).Position, () => door(d.Level).isTouchingPlayer);
                        d.Ready(14);
                        Exit(d);
                        d.Ready(15);
                        Exit(d);
                    }
                    else d.Enter(d.Level.continueGameDoors[0].Position, () => d.Level.continueGameDoors[0].isTouchingPlayer);
                    d.Until(() => d.Game.levelIndex == 16 && d.Game.showingPlot);
                    d.Seconds(3);
                    d.Tap(Keys.Enter);
                    Playing(d);
                }
        }

        [Fact]
        public void EscPausesAndResumesAndPadStartIsIgnoredInKeyboardMode()
        {
            using (var d = Hub())
            {
                new Pad().Tap(d, 6);
                Assert.False(d.Game.gameIsPaused);
                Pause(d);
                Assert.True(d.Game.gameIsPaused && d.Level.menu.menuIsUp);
                float time = d.Game.levelTime;
                d.Seconds(1);
                Assert.Equal(time, d.Game.levelTime);
                Pause(d);
                Assert.False(d.Game.gameIsPaused);
                Pause(d);
                Pause(d, 1);
                Assert.False(d.Game.gameIsPaused);
            }
        }

        // Launched with mouse mode 2 saved, Type 1 is chosen, written at the next level load and read at the next launch.
        [Fact]
        public void MouseModeIsToggledAndKeptThroughTheNextLaunch()
        {
            SaveGameData saved;
            using (var d = Hub(Save(3)))
            {
                Pause(d);
                Pause(d, 2);
                Assert.True(d.Game.normalMouseMode);
                Pause(d);
                NewGame(d);
                d.Seconds(0.6f);
                d.Tap(Keys.A);
                d.Tap(Keys.Enter);
                d.Ready(1);
                saved = d.Saved();
            }
            using (var d = Hub(saved))
                Assert.True(d.Game.normalMouseMode);
        }

        // With the controller chosen pad 1 drives the player (its A jumps), and the menu still reads the keys to switch back.
        [Fact]
        public void ControllerSwitchIsUndoneFromTheKeyboard()
        {
            using (var d = Hub())
            {
                Pause(d);
                Pause(d, 3);
                Assert.False(d.Game.usingKeyboard);
                Pause(d);
                float y = d.Level.Player.Position.Y;
                new Pad().Tap(d, 0);
                Assert.True(d.Level.Player.Position.Y < y);
                Pause(d);
                Pause(d, 3);
                Assert.True(d.Game.usingKeyboard);
            }
        }

        [Fact]
        public void LevelTimeIsShownAndCountsOnlyUnpausedTime()
        {
            using (var d = Hub())
            {
                Pause(d);
                Pause(d, 4);
                Assert.True(d.Game.showLevelTime);
                float paused = d.Game.levelTime;
                d.Seconds(1);
                Assert.Equal(paused, d.Game.levelTime);
                Pause(d);
                float t = d.Game.levelTime;
                d.Seconds(1);
                Assert.Equal(t + 1, d.Game.levelTime, 1);
            }
        }

        // Exit to Main Menu (5) or Exit the Game (6), Yes: the game exits, or the title retypes and ignores keys for a second.
        [Theory, InlineData(5), InlineData(6)]
        public void ExitsAskWithNoPreselectedThenLeave(int entry)
        {
            using (var d = Hub())
            {
                Pause(d);
                Pause(d, entry);
                Assert.Equal(1, Prompt(d));
                d.Tap(Keys.Left);
                d.Tap(Keys.Enter);
                Assert.Equal(entry == 6, Exiting(d));
                if (entry == 6) return;
                Assert.False(d.Game.playingLevel);
                d.Tap(Keys.X);
                Assert.Equal(-1, d.Game.levelIndex);
                d.Seconds(1);
                d.Tap(Keys.X);
                Assert.Equal(0, d.Game.levelIndex);
            }
        }

        // The pause menu stops at its first and last entry, the prompt at Yes and No; No and Esc go back to the pause menu.
        [Fact]
        public void MenuSelectionsStopAtTheirEndsAndThePromptCancels()
        {
            using (var d = Hub())
            {
                Pause(d);
                d.Tap(Keys.W);
                Assert.Equal(1, d.Get<int>(d.Level.menu, "pauseMenuCurrentSelection"));
                for (int i = 0; i < 7; i++) d.Tap(Keys.Down);
                Assert.Equal(6, d.Get<int>(d.Level.menu, "pauseMenuCurrentSelection"));
                d.Tap(Keys.Enter);
                d.Seconds(0.6f);
                foreach (Keys back in new[] { Keys.Enter, Keys.Escape })
                {
                    d.Tap(Keys.D);
                    Assert.Equal(1, Prompt(d));
                    d.Tap(Keys.A);
                    d.Tap(Keys.A);
                    Assert.Equal(2, Prompt(d));
                    d.Tap(Keys.Right);
                    d.Tap(back);
                    d.Seconds(0.6f);
                    Assert.True(d.Get<bool>(d.Level.menu, "pauseScreenIsUp") && !d.Get<bool>(d.Level.menu, "areYouSureMenuIsUp"));
                    Assert.True(d.Game.gameIsPaused && !Exiting(d));
                    Pause(d, 6);
                }
            }
        }
    }
}
