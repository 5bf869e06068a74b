// The program's start: the typed title, the hub after a key press, the level select behind its door.
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PriraRia.Tests
{
    [Collection("PlatformerGame")]
    public class StartTests
    {
        [Fact]
        public void TitleTypesThenAKeyOpensTheHubAfterItsIntro()
        {
            using (var d = new GameDriver())
            {
                d.Seconds(1);
                Assert.False(d.Game.playingLevel);
                d.Tap(Keys.X);
                Assert.Equal(0, d.Game.levelIndex);
                Assert.True(d.Game.showingPlot);
                d.Seconds(3);
                d.Tap(Keys.Space);
                d.Until(() => d.Game.playingLevel && !d.Game.showingPlot && d.Level.levelIsReady);
                Assert.Single(d.Level.startNewGameDoors);
                Assert.Single(d.Level.continueGameDoors);
                LevelSelectGameDoor door = Assert.Single(d.Level.levelSelectGameDoors);
                Assert.Equal(999, d.Get<int>(door, "levelDoor"));
                Assert.True(door.access);
            }
        }

        // A save with levels 1-5 reached: the level select opens the normal doors up to 5; hard mode earned opens every
        // normal door and the hard doors up to 5.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheLevelSelectDoorOpensLevel999WithDoorsBySave(bool hardModeEnabled)
        {
            using (var d = new GameDriver())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(d.SaveFile));
                using (FileStream f = File.Create(d.SaveFile))
                    d.Game.serializer.Serialize(f, new SaveGameData { levelIndex = 5, farthestLevel = 5, hardModeEnabled = hardModeEnabled });
                d.ToHub();
                d.ToLevelSelect();
                bool Open(int level, bool hard) =>
                    d.Level.levelSelectGameDoors.Single(g => g.hard == hard && d.Get<int>(g, "levelDoor") == level).access;
                Assert.True(Open(5, false));
                Assert.Equal(hardModeEnabled, Open(6, false));
                Assert.Equal(hardModeEnabled, Open(5, true));
                Assert.False(Open(6, true));
            }
        }
    }
}
