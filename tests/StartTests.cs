/*
 * Checks that booting leaves the game screen active, the main music playing and no level open.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootGoesThroughTheSplashToTheGameScreenWithItsMusic()
    {
        Assert.True(Game.gameObject.activeInHierarchy);
        Assert.True(Playing(SoundName.bgm_main));
        Assert.Null(Game.m_LevelNow);
    }
}
