using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsSongListAndHud()
        {
            var screen = Play.Start() + Play.Do("show");
            Assert.Contains("Song Unlocked 1/5", screen);
            Assert.Contains("lbLife: 10", screen);
        }
    }
}
