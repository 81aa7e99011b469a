/*
 * Checks that a missing config is written with its defaults on load, and that changed values
 * survive a save and a reload. The config is static, so values are set and read on the class
 * itself.
 */
using System.IO;
using Xunit;

public class GameConfigTests : TestBase
{
    [Fact]
    public void MissingConfigGetsDefaultsWrittenAtOnce()
    {
        GameConfig.Load();

        Assert.True(File.Exists(GameConfig.SavePath));
        Assert.Equal(0.8f, GameConfig.masterVolume);
        Assert.Equal(-1, GameConfig.prevActiveSlot);
        Assert.Equal(TargetFrameRate._120, GameConfig.targetFrameRate);
        Assert.Equal(Language.English, GameConfig.language);
    }

    [Fact]
    public void ConfigIsWrittenAndReadBack()
    {
        GameConfig.masterVolume = 0.25f;
        GameConfig.disableExecuteAnimation = true;
        GameConfig.resolutionFlag = ResolutionFlag._720p;
        GameConfig.language = Language.Japanese;
        GameConfig.SaveToDisk();

        var lines = File.ReadAllLines(GameConfig.SavePath);
        Assert.Equal("GAME_CONFIG", lines[0]);
        Assert.Equal("0.25", lines[2]);
        Assert.Equal("_720p", lines[12]);
        Assert.Equal("Japanese", lines[18]);

        // These values change in memory after the save, so the load below must bring the saved
        // ones back from disk.
        GameConfig.masterVolume = 1;
        GameConfig.language = Language.English;
        GameConfig.Load();

        Assert.Equal(0.25f, GameConfig.masterVolume);
        Assert.True(GameConfig.disableExecuteAnimation);
        Assert.Equal(ResolutionFlag._720p, GameConfig.resolutionFlag);
        Assert.Equal(Language.Japanese, GameConfig.language);
    }
}
