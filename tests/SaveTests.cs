/*
 * Checks that SaveAndLoad round-trips game state through the save folder. One test saves all six
 * singletons, resets them with FreshState and loads them back; the other shows that a missing file
 * leaves the in-memory value untouched.
 */
using System.IO;
using UnityEngine;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveAllThenLoadAllBringsBackTheSixObjects()
    {
        Matter.instance.amount = 250;
        Scores.instance.waves = 12;
        Unlocks.instance.unlockedItems.Add("Red");
        Ship.instance.body = "Strafer";
        GSettings.instance.muteAudio = true;
        AchievementTracking.instance.maxShieldsMade = 4;
        SaveAndLoad.SaveAll();

        FreshState();
        SaveAndLoad.LoadAll();

        Assert.Equal(250, Matter.instance.amount);
        Assert.Equal(12, Scores.instance.waves);
        Assert.Equal(new[] { "Red" }, Unlocks.instance.unlockedItems);
        Assert.Equal("Strafer", Ship.instance.body);
        Assert.True(GSettings.instance.muteAudio);
        Assert.Equal(4, AchievementTracking.instance.maxShieldsMade);
        // The achievements are written to their own file in the save folder.
        Assert.True(File.Exists(Path.Combine(saves, "achievements.s")));
    }

    [Fact]
    public void AMissingFileLeavesTheDefault()
    {
        Matter.instance.amount = 7;
        SaveAndLoad.SaveMatter();
        // Only the matter file is removed, so LoadMatter finds nothing and keeps 7.
        File.Delete(Path.Combine(saves, "matter.s"));
        Ship.instance.body = "Explorer";

        SaveAndLoad.LoadMatter();
        // No ship was saved in this test, so Explorer is expected to survive the load.
        SaveAndLoad.LoadShip();

        Assert.Equal(7, Matter.instance.amount);
        Assert.Equal("Explorer", Ship.instance.body);
    }
}
