// The hub's doors, level select, locked exits, finishing levels (achievements), death and retry, and the save they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PriraRia.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another. These share the static keyboard keys,
    /// the USERPROFILE variable and the display's pointer.
    /// </summary>
    [Collection("PlatformerGame")]
    public class DoorSaveJobTests
    {
        // Launches the game (with this save on disk, if any), leaves the title by a key and skips the hub's intro.
        static GameDriver Hub(SaveGameData? save = null, params string[] args)
        {
            var d = new GameDriver(args);
            // The save is written before ToHub's title key press.
            if (save != null) d.WriteSave(save.Value);
            d.ToHub();
            return d;
        }

        /// <summary>
        /// The farthest level is never below the saved one: Save(3, 7) gives levels 3 and 7, and
        /// Save(5) gives 5 and 5. Normal mouse mode is always on.
        /// </summary>
        static SaveGameData Save(int level, int farthest = 0, bool hard = false, bool hardEnabled = false) =>
            new SaveGameData { levelIndex = level, farthestLevel = Math.Max(level, farthest), hardMode = hard, normalMouseMode = true, hardModeEnabled = hardEnabled };

        static void Continue(GameDriver d, int level)
        {
            // The first continue door is entered, then the test waits until the given level is
            // ready.
            var door = d.Level.continueGameDoors[0];
            d.Enter(door.Position, () => door.isTouchingPlayer);
            d.Ready(level);
        }

        static void Exit(GameDriver d, float back = 80)
        {
            // The default is to start 80 px left of the level's one locked exit.
            var exit = d.Level.lockedExits.Single();
            d.Enter(exit.Position, () => exit.isTouchingPlayer, back);
        }

        /// <summary>
        /// These POSIX calls from libc are used only to point file descriptor 1 elsewhere and back.
        /// </summary>
        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int close(int fd);

        // What the process writes to its standard output (file descriptor 1, where the native Steam stand-in prints) while run runs.
        static string NativeStdout(Action run)
        {
            string file = Path.GetTempFileName();
            // dup keeps a copy of the real standard output, so it can be put back afterwards.
            int saved = dup(1);
            using (var f = File.OpenWrite(file))
            {
                dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
                // The finally restores descriptor 1 and closes the copy even if run throws.
                try { run(); }
                finally { dup2(saved, 1); close(saved); }
            }
            // The file is read only after its stream is closed.
            return File.ReadAllText(file);
        }

        [Fact]
        public void NewGameAsksFirstWhenASaveExistsWithNoPreselected()
        {
            using (var d = Hub(Save(5, 9)))
            {
                var door = d.Level.startNewGameDoors[0];
                var menu = d.Level.menu;
                d.Enter(door.Position, () => door.isTouchingPlayer);
                d.Until(() => d.Get<bool>(menu, "areYouSureMenuIsReady"));
                // Selection 1 is preselected when the menu opens.
                Assert.Equal(1, d.Get<int>(menu, "areYouSureMenuCurrentSelection"));
                d.Tap(Keys.Enter);
                d.Seconds(3);
                // Enter on that default choice leaves the game in the hub, at level 0.
                Assert.Equal(0, d.Game.levelIndex);

                d.Enter(door.Position, () => door.isTouchingPlayer);
                d.Until(() => d.Get<bool>(menu, "areYouSureMenuIsReady"));
                d.Step(2);
                // Two frames after the menu is ready, A moves the selection, and Enter then starts
                // level 1.
                d.Tap(Keys.A);
                d.Tap(Keys.Enter);
                d.Ready(1);
                // The save is rewritten, and its level 5 becomes 1.
                Assert.Equal(1, d.Saved().levelIndex);
            }
        }

        [Fact]
        public void ContinueOpensTheSavedLevelInTheSavedMode()
        {
            using (var d = Hub(Save(6, hard: true, hardEnabled: true)))
            {
                Continue(d, 6);
                Assert.True(d.Game.hardMode);
                // Continue starts at the level's beginning, save point 0.
                Assert.Equal(0, d.Game.savePoint);
            }
        }

        [Fact]
        public void LevelSelectOpensReachedLevelsOnly()
        {
            using (var d = Hub(Save(3, 7)))
            {
                var hubDoor = d.Level.levelSelectGameDoors.Single();
                d.Enter(hubDoor.Position, () => hubDoor.isTouchingPlayer);
                // Level select plays as level 999.
                d.Ready(999);
                var doors = d.Level.levelSelectGameDoors;
                // Door 8 lies past the farthest level, 7, so entering it leaves level 999 playing.
                var shut = doors.Single(o => d.Get<int>(o, "levelDoor") == 8 && !o.hard);
                d.Enter(shut.Position, () => shut.isTouchingPlayer);
                d.Seconds(3);
                Assert.Equal(999, d.Game.levelIndex);

                var open = doors.Single(o => d.Get<int>(o, "levelDoor") == 7 && !o.hard);
                d.Enter(open.Position, () => open.isTouchingPlayer);
                d.Ready(7);
                Assert.False(d.Game.hardMode);
            }
        }

        [Fact]
        public void TheButtonGivesTheKeyToTheLockedExit()
        {
            using (var d = Hub(Save(19)))
            {
                Continue(d, 19);
                // Starting 60 px back reaches the exit without the key, and the level stays 19.
                Exit(d, 60);
                d.Seconds(3);
                Assert.Equal(19, d.Game.levelIndex);
                Assert.False(d.Level.Player.hasKey);

                // Starting 200 px back, the walk picks up the key on the way, and the exit loads
                // level 20.
                Exit(d, 200);
                d.Ready(20);
            }
        }

        // One achievement by level number, and the one that asks for hard mode (the others differ only by number).
        [Fact]
        public void FinishingALevelPrintsItsAchievementAndLoadsTheNext()
        {
            // Level 24 in hard mode prints hard_completed and goes on to level 25. In normal mode
            // it prints level_24_completed.
            foreach (var (level, hard, name) in new[] { (2, false, "level_2_completed"), (24, true, "hard_completed") })
                using (var d = Hub(Save(level, hard: hard, hardEnabled: hard)))
                {
                    Continue(d, level);
                    // The captured output must be exactly the one achievement line.
                    string output = NativeStdout(() => { Exit(d); d.Ready(level + 1); });
                    Assert.Equal("achievement: " + name + "\n", output);
                }
        }

        [Fact]
        public void DeathRetriesAtTheLastCheckpointAfterHalfASecond()
        {
            using (var d = Hub(Save(18)))
            {
                Continue(d, 18);
                var p = d.Level.Player;
                // Standing here for 0.2 s raises the save point to 2.
                p.Position = new Vector2(4300, 864);
                d.Seconds(0.2f);
                Assert.Equal(2, d.Game.savePoint);

                p.Position = new Vector2(1900, 864);
                d.Press(Keys.A);
                d.Until(() => !p.IsAlive);
                // Space is held for 0.4 s after death and then released, yet the player is still
                // dead.
                d.Press(Keys.Space);
                d.Seconds(0.4f);
                d.Press();
                d.Step(2);
                Assert.False(d.Level.Player.IsAlive);
                d.Seconds(0.2f);
                // The tap comes after that wait and brings a new Player object.
                d.Tap(Keys.Space);
                d.Until(() => d.Level.Player != p && d.Level.levelIsReady);
                // 68 * 64 + 32 = 4384 is the bottom centre of tile column 68.
                Assert.Equal(new Vector2(68 * 64 + 32, 864), d.Level.Player.Position);
                Assert.Equal(2, d.Game.savePoint);
            }
        }

        [Fact]
        public void FinishingLevel24TurnsOnHardModeFromLevel1()
        {
            using (var d = Hub(Save(24)))
            {
                Continue(d, 24);
                string output = NativeStdout(() => { Exit(d); d.Ready(1); });
                Assert.Equal("achievement: level_24_completed\n", output);
                Assert.True(d.Game.hardMode && d.Game.hardModeEnabled);
                var saved = d.Saved();
                Assert.True(saved.hardMode && saved.hardModeEnabled);
                // The farthest level falls back to 1 for the hard run.
                Assert.Equal(1, saved.farthestLevel);
            }
        }

        [Fact]
        public void SaveGameDataRoundTripsAndNosaveWritesNothing()
        {
            using (var d = Hub())
            {
                var g = d.Game;
                (g.levelIndex, g.farthestLevel, g.hardMode, g.hardModeEnabled, g.normalMouseMode) = (9, 12, true, true, false);
                // SaveGame is private, so it is reached by reflection.
                typeof(PlatformerGame).GetMethod("SaveGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, null);
                (g.levelIndex, g.farthestLevel, g.hardMode, g.hardModeEnabled, g.normalMouseMode) = (0, 0, false, false, true);
                g.LoadGame();
                Assert.Equal((9, 12, true, true, false), (g.levelIndex, g.farthestLevel, g.hardMode, g.hardModeEnabled, g.normalMouseMode));
            }
            // Any args replace GameDriver's default "-720window", so it is passed again here.
            using (var d = Hub(null, "-720window", "-nosave"))
            {
                var door = d.Level.startNewGameDoors[0];
                d.Enter(door.Position, () => door.isTouchingPlayer);
                d.Ready(1);
                // With -nosave, starting a new game leaves no file at SaveFile.
                Assert.False(File.Exists(d.SaveFile));
            }
        }

        [Fact]
        public void DoorsStayShutWithoutASaveOrTheLevelReached()
        {
            using (var d = Hub())
            {
                var hub = d.Level;
                var door = hub.continueGameDoors[0];
                d.Enter(door.Position, () => door.isTouchingPlayer);
                d.Seconds(3);
                // With no save, the continue door loads nothing, and the same Level object is
                // still playing.
                Assert.Same(hub, d.Level);

                // The doors are built directly and only their access is read, so no door is
                // entered.
                Func<int, bool, bool> open = (n, hard) => new LevelSelectGameDoor(d.Level, Vector2.Zero, n, hard).access;
                (d.Game.farthestLevel, d.Game.hardModeEnabled) = (7, false);
                // With farthest 7 and hard mode locked, normal door 7 is open, normal door 8 is
                // shut, hard door 7 is shut, and door 999 is open.
                Assert.Equal(new[] { true, false, false, true }, new[] { open(7, false), open(8, false), open(7, true), open(999, true) });
                d.Game.hardModeEnabled = true;
                // Once hard mode is enabled, normal door 25 opens too. Hard doors still stop at
                // the farthest level.
                Assert.Equal(new[] { true, true, false }, new[] { open(25, false), open(7, true), open(8, true) });
            }
        }
    }
}
