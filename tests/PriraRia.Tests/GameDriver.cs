using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PriraRia;

namespace PriraRia.Tests
{
    /// <summary>
    /// Runs PlatformerGame as Program builds it, frame by frame: each Step is one Update and one Draw of 1/60 s,
    /// with the keys held that the game reads through Keyboard.GetState.
    /// </summary>
    internal sealed class GameDriver : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", Any);
        public readonly PlatformerGame Game;
        public readonly string SaveFolder;
        TimeSpan total;

        public GameDriver(params string[] args)
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "priraria-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("USERPROFILE", SaveFolder);
            Game = new PlatformerGame(args.Length == 0 ? new[] { "-720window" } : args);
            Game.RunOneFrame();
            Press();
        }

        public string SaveFile => Path.Combine(SaveFolder, "Saved Games", "Gravity", "Gravity_Jordan.xml");

        public Level Level => (Level)typeof(PlatformerGame).GetField("level", Any).GetValue(Game);

        public T Get<T>(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, Any);
            return (T)f.GetValue(o);
        }

        /// <summary>Holds these keys (and only these) from the next frame on.</summary>
        public void Press(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                object platform = typeof(Game).GetField("Platform", Any).GetValue(Game);
                platform.GetType().GetProperty("IsActive", Any).SetValue(platform, true);
                TimeSpan dt = TimeSpan.FromTicks(10 * 1000 * 1000 / 60);
                total += dt;
                GameTime time = new GameTime(total, dt);
                typeof(Game).GetMethod("DoUpdate", Any).Invoke(Game, new object[] { time });
                typeof(Game).GetMethod("DoDraw", Any).Invoke(Game, new object[] { time });
            }
        }

        public void Seconds(float s) => Step((int)(s * 60));

        /// <summary>A key pressed for a few frames, then released.</summary>
        public void Tap(Keys key, int frames = 3)
        {
            Press(key);
            Step(frames);
            Press();
            Step(2);
        }

        /// <summary>Steps until the condition holds, failing after the given seconds.</summary>
        public void Until(Func<bool> done, float seconds = 10)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                if (done()) return;
                Step();
            }
            if (!done()) throw new TimeoutException("condition not met in " + seconds + " s");
        }

        /// <summary>From the title: a key, the intro plot closed with Space, until the hub (level 0) plays.</summary>
        public void ToHub()
        {
            Tap(Keys.X);
            Seconds(3);
            Tap(Keys.Space);
            Until(() => Game.playingLevel && !Game.showingPlot && Level.levelIsReady);
        }

        /// <summary>Puts this save on disk where the game reads it, written by the game's own serializer.</summary>
        public void WriteSave(SaveGameData save)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            using (FileStream f = File.Create(SaveFile)) Game.serializer.Serialize(f, save);
        }

        public SaveGameData Saved()
        {
            using (FileStream f = File.OpenRead(SaveFile)) return (SaveGameData)Game.serializer.Deserialize(f);
        }

        public void Ready(int level) => Until(() => Game.levelIndex == level && Level.levelIsReady);

        /// <summary>Stands the player on a door's floor, back pixels to its left, walks right until touching it and presses jump.</summary>
        public void Enter(Vector2 door, Func<bool> touching, float back = 80)
        {
            Player p = Level.Player;
            p.Position = new Vector2(Math.Max(door.X - back, 64), door.Y + 24);
            p.Velocity = Vector2.Zero;
            p.previousBottom = p.Position.Y;
            Step(6);
            Press(Keys.D);
            Until(touching, 5);
            Tap(Keys.Space);
        }

        /// <summary>Points the mouse at a spot beside the player.</summary>
        public void AimAt(Vector2 fromPlayer)
        {
            Vector2 at = Level.Player.Position + fromPlayer;
            Mouse.SetPosition((int)(at.X - Level.cameraPosition), (int)(at.Y - Level.cameraPositionYAxis));
            Step(3);
        }

        /// <summary>In the hub: walks right to the level-select door and jumps there, until level 999 plays.</summary>
        public void ToLevelSelect()
        {
            LevelSelectGameDoor door = Level.levelSelectGameDoors[0];
            Press(Keys.D);
            Until(() => door.isTouchingPlayer);
            Tap(Keys.W);
            Until(() => Game.levelIndex == 999 && Level.levelIsReady);
        }

        /// <summary>
        /// Runs xdotool on the display (mousedown 1, mouseup 3, ...), then lets SDL take in the window's events as the
        /// game's own loop does between frames: MonoGame reads the buttons only while SDL knows the pointer is in the window.
        /// </summary>
        public void Xdotool(string args)
        {
            using (Process p = Process.Start("xdotool", args)) p.WaitForExit();
            object platform = typeof(Game).GetField("Platform", Any).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", Any).Invoke(platform, null);
        }

        public void Dispose()
        {
            Press();
            Game.Dispose();
        }
    }
}
