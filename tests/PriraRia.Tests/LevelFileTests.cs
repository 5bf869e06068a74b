// The level files 1-25, loaded and played through PlatformerGame as LoadNextLevel loads them (needs a display: Xvfb).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PriraRia;
using Xunit;

[Collection("PlatformerGame")]
public class LevelFileTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly GameTime Tick = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166666));
    readonly string Home = Path.Combine(Path.GetTempPath(), "priraria-levels-" + Guid.NewGuid().ToString("N"));

    static object Call(PlatformerGame game, string name, params object[] args) =>
        typeof(PlatformerGame).GetMethod(name, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(game, args);

    static Level LevelOf(PlatformerGame game) => (Level)typeof(PlatformerGame).GetField("level", Any).GetValue(game);

    // Holds these keys from the next frame on (Keyboard.GetState reads them).
    static void Hold(params Keys[] keys) =>
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new List<Keys>(keys) });

    // The title screen's key press, without the key: keyboard play, save device, settings; the next LoadNextLevel
    // loads levelIndex + 1. The window counts as focused, as a played one is.
    PlatformerGame Start(int levelIndex)
    {
        Environment.SetEnvironmentVariable("USERPROFILE", Home);
        var game = new PlatformerGame(new[] { "-720window", "-nomusic" });
        game.RunOneFrame();
        object platform = typeof(Game).GetField("Platform", Any).GetValue(game);
        platform.GetType().GetProperty("IsActive", Any).SetValue(platform, true);
        game.usingKeyboard = true;
        Call(game, "LoadSaveSystem");
        Call(game, "LoadSettings");
        game.levelIndex = levelIndex;
        return game;
    }

    // Loads the next level and plays frames until it fades in (the level-16 story text is not under test here).
    static Level Next(PlatformerGame game, string how = "LoadNextLevel")
    {
        Call(game, how);
        var level = LevelOf(game);
        if (game.showingPlot)
        {
            game.showingPlot = false;
            game.playingLevel = true;
            level.levelIsReady = true;
        }
        for (int i = 0; i < 200 && !level.levelIsReady; i++)
            Call(game, "Update", Tick);
        Assert.True(level.levelIsReady);
        return level;
    }

    // Bottom centres of the characters of the file the game loaded, by character.
    static Dictionary<char, Vector2> Marks(int n)
    {
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content/Levels", n + ".txt"));
        var marks = new Dictionary<char, Vector2>();
        for (int y = 0; y < lines.Length; y++)
            for (int x = 0; x < lines[y].Length; x++)
                if ("12345678BXL".IndexOf(lines[y][x]) >= 0)
                    marks[lines[y][x]] = new Vector2(x * 64 + 32, (y + 1) * 48);
        return marks;
    }

    // Stands the player at p and plays the frames (from the third on, only until the save point reaches until).
    static void Stand(PlatformerGame game, Vector2 p, int frames = 3, int until = int.MaxValue)
    {
        var player = LevelOf(game).Player;
        player.Position = p;
        player.Velocity = Vector2.Zero;
        player.previousBottom = p.Y;
        for (int i = 0; i < frames && (i < 3 || game.savePoint < until); i++)
            Call(game, "Update", Tick);
        Assert.True(player.IsAlive);
    }

    // Walks right over the button at b, from a tile and a half before it (its pickup circle meets the player's box only
    // while its centre lies outside the box, as when walking into it).
    static void WalkOver(PlatformerGame game, Vector2 b)
    {
        var player = LevelOf(game).Player;
        Stand(game, b - new Vector2(96, 0));
        Hold(Keys.D);
        for (int i = 0; i < 120 && player.Position.X < b.X + 32; i++)
            Call(game, "Update", Tick);
        Hold();
    }

    [Fact]
    public void EveryLevelLoadsAndItsScriptRaisesEachSavePointInTurn()
    {
        var game = Start(0);
        try
        {
            for (int n = 1; n <= 25; n++)
            {
                var level = Next(game);
                Assert.Equal(n, game.levelIndex);
                var marks = Marks(n);
                var saves = marks.Keys.Where(char.IsDigit).Where(c => c != '1').OrderBy(c => c).ToList();
                foreach (char c in saves)
                {
                    // Level 18's first checkpoint needs its ride: standing on the row-37 platform starts it, and the point
                    // rises at the row-18 ledge once the platform has climbed above Y 888 beside it (about 16 s on).
                    if (n == 18 && c == '2')
                    {
                        var ride = level.obstacles.First(o => o.type == "normalplatform");
                        Stand(game, new Vector2(ride.basePosition.X, ride.basePosition.Y - 10));
                    }
                    Stand(game, marks[c], n == 18 ? 2000 : 3, c - '1');
                    Assert.True(c - '1' == game.savePoint, "level " + n + " at save character " + c + ": save point " + game.savePoint);
                }
                if (marks.ContainsKey('B'))
                {
                    WalkOver(game, marks['B']);
                    Assert.True(level.Player.hasKey, "level " + n + ": the button gives the key");
                }
                // At the exit, past every threshold: the save point stays the last one, and the exit can be used.
                Stand(game, marks.ContainsKey('X') ? marks['X'] : marks['L'], 6);
                Assert.Equal(saves.Count, game.savePoint);
                Assert.True(level.lockedExits.Single().isTouchingPlayer && level.Player.hasKey, "level " + n + ": exit");

                // A death reloads the file at each save point: the player stands at its character and the point holds.
                foreach (char c in saves)
                {
                    game.savePoint = c - '1';
                    level = Next(game, "ReloadCurrentLevel");
                    Assert.Equal(marks[c], level.Player.Position);
                    Stand(game, level.Player.Position);
                    Assert.Equal(c - '1', game.savePoint);
                }
                game.savePoint = 0;
            }
        }
        finally
        {
            game.Dispose();
        }
    }

    [Fact]
    public void ReachingTheExitLoadsTheNextLevelAndSavesTheGame()
    {
        var game = Start(5);
        try
        {
            // Level 6: the button gives the key to its locked exit; jumping there finishes the level.
            var level = Next(game);
            var marks = Marks(6);
            WalkOver(game, marks['B']);
            Stand(game, marks['L'], 6);
            Hold(Keys.W);
            for (int i = 0; i < 300 && LevelOf(game) == level; i++)
                Call(game, "Update", Tick);

            Assert.Equal(7, game.levelIndex);
            SaveGameData saved;
            using (var file = File.OpenRead(Path.Combine(Home, "Saved Games", "Gravity", game.fileName)))
                saved = (SaveGameData)game.serializer.Deserialize(file);
            Assert.Equal(7, saved.levelIndex);
            Assert.Equal(7, saved.farthestLevel);
        }
        finally
        {
            Hold();
            game.Dispose();
        }
    }
}
