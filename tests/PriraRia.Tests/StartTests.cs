// The program's start: the typed title, the hub after a key press, the level select behind its door.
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
            }
        }
    }
}
