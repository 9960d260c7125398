/*
 * Main-menu, mode-selection and level-selection scenes are checked through the Play console
 * helpers. Each test loads a scene with chosen saved keys and presses menu buttons, then checks
 * panels, saved keys, printed scene changes, opened pages and the quit flag. Start wipes saved
 * keys on each call, so a later Start in the same test begins only with the keys it passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MainMenuPanelsAndSteeringChoice()
    {
        // Steer 1 is button steering, which the settings panel shows by selecting ButtonsChoice.
        Start("main_menu", ("Steer", 1));
        Assert.True(On("MainPanel") && !On("SettingsPanel") && !On("ExitPanel"));
        Run("press MainMenu.ChangeEvents Settings");
        Assert.True(On("SettingsPanel") && !On("MainPanel"));
        Assert.True(Get<Button>("ButtonsChoice").IsSelected);
        // Choosing tilt saves Steer as 2.
        Run("press MainMenu.ChangeEvents Tilt");
        Assert.Equal(2, PlayerPrefs.GetInt("Steer"));
        Run("press MainMenu.ChangeEvents Cross");
        Assert.True(On("MainPanel") && !On("SettingsPanel"));
    }

    [Fact]
    public void SoundToggleBothWays()
    {
        Start("main_menu");
        // Turning sound off sets the listener volume to 0 and saves SoundSystem 1; turning it on
        // again restores 1 and saves 0.
        Run("press MainMenu.ChangeEvents Sounds");
        Assert.Equal("sound_off", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundSystem"));
        Run("press MainMenu.ChangeEvents Sounds");
        Assert.Equal("sound_on", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSystem"));
        // A fresh load reads SoundSystem 1 back into the off icon, and RemoveAds 1 hides the
        // remove-ads button.
        Start("main_menu", ("SoundSystem", 1), ("RemoveAds", 1));
        Assert.Equal("sound_off", Get<Image>("SoundButton").sprite.name);
        Assert.False(On("RemoveAdsButton"));
    }

    [Fact]
    public void StoreLinksOpen()
    {
        Start("main_menu");
        // The game buttons open store pages, and the rate and more-apps buttons open the ads
        // library's URLs.
        var printed = Run("press MainMenu.ChangeEvents Game1", "press MainMenu.ChangeEvents Game3",
            "press MainMenu.ChangeEvents RateUs", "press MainMenu.ChangeEvents MoreApps");
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.game1", printed);
        Assert.Contains("id=com.example.game3", printed);
        Assert.Contains("open: " + ConsoliAds.Instance.RateUsURL(), printed);
        Assert.Contains("open: " + ConsoliAds.Instance.MoreFunURL(), printed);
    }

    [Fact]
    public void ExitThenYesQuits()
    {
        Start("main_menu");
        Run("press MainMenu.ChangeEvents Exit");
        Assert.True(On("ExitPanel") && !On("MainPanel"));
        // Yes prints quit and sets Host.quit, which Start clears before each load.
        Assert.Contains("quit", Run("press MainMenu.ChangeEvents Yes"));
        Assert.True(Host.quit);
    }

    [Fact]
    public void ModeSelectionOpensCareerAndLocksFreeModeUntilLevelNine()
    {
        Start("main_menu");
        Assert.Contains("scene: mode_selection", Run("press MainMenu.ChangeEvents Play"));
        // With no Level saved, free mode is locked and only shows LockedPanel.
        Run("press ModeSelection.freeMode");
        Assert.True(On("LockedPanel"));
        Run("press ModeSelection.clickEvents Cross");
        Assert.False(On("LockedPanel"));
        // Career mode goes to level selection and records mode 1.
        Assert.Contains("scene: level_selection", Run("press ModeSelection.careerMode"));
        Assert.Equal(1, ModeSelection.mode);
        Start("mode_selection", ("Level", 9));
        // With Level 9, free mode goes to loading and records mode 2.
        Assert.Contains("scene: loading", Run("press ModeSelection.freeMode"));
        Assert.Equal(2, ModeSelection.mode);
    }

    [Fact]
    public void LevelSelectionShowsProgressAndLoadsOnlyUnlockedLevels()
    {
        // Medal2 2 lights two medal icons, and Time2 125 shows as 02:05, since 125 seconds is 2
        // minutes 5 seconds.
        Start("level_selection", ("Level", 2), ("Medal2", 2), ("Time2", 125));
        Assert.True(On("Medal1") && On("Medal2") && !On("Medal3"));
        Assert.Equal("02:05", Get<Text>("BestTimeText").text);
        Assert.True(Get<Button>("Level3").IsSelected);
        Assert.False(Obj("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Obj("Level4").transform.GetChild(0).gameObject.activeSelf);
        // Index 3 is past the saved Level of 2, so selecting it shows LevelLocked instead of
        // loading.
        Run("press LevelSelection.isLevelUnlocked 3", "press LevelSelection.Select");
        Assert.True(On("LevelLocked"));
        Run("press LevelSelection.ChangeEvents Cross");
        Assert.False(On("LevelLocked"));
        // Index 1 is unlocked, so it loads and is stored in levelSelected for the gameplay scene.
        Assert.Contains("scene: loading", Run("press LevelSelection.isLevelUnlocked 1", "press LevelSelection.Select"));
        Assert.Equal(1, LevelSelection.levelSelected);
    }
}
