/*
 * Opens popups through PopupManager.ShowPopup or by tapping their buttons, and checks what each
 * does on showing and on closing. Covered are the win popup's sound, clip and exit, the
 * new-treasure popup, the exit confirmation, persisted sound settings, level music and the
 * tutorial timer. The extra ShowPopup arguments pick the variant: a LevelId to load on close, an
 * Action to run instead, or a treasure with a position. Music looks for exactly one playing source
 * whose clip starts with m_, so it throws when none or several play.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PopupTests
{
    private static PopupManager Popups => TestGame.Get<PopupManager>();

    private static AudioSource Music => Object.FindObjectsOfType<AudioSource>().Single(a => a.isPlaying && a.clip.name.StartsWith("m_"));

    [Fact]
    public void WinPopupWithAReturnLevelPlaysItsTimelineAndLoadsThatLevelWhenClosed()
    {
        TestGame.Boot();
        // With a level argument, closing the popup loads CabinetGrandpa. The run lets the popup's
        // timeline reach its sound and animator clip.
        Popups.ShowPopup(PopupId.PopupWin, null, LevelId.CabinetGrandpa);
        Engine.Run(1.2f);
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("miumiumiu"));
        Assert.Equal("miumiumiu", Object.FindObjectOfType<tk2dSpriteAnimator>().Get("_playingClip"));

        TestGame.Tap("CloseButton");
        Assert.Equal(LevelId.CabinetGrandpa, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WinPopupWithoutALevelClosesAndRunsItsCallback()
    {
        TestGame.Boot();
        bool closed = false;
        // With only an Action, closing runs the callback and loads nothing, so the scene stays
        // MainMenu.
        Popups.ShowPopup(PopupId.PopupWin, null, new Action(() => closed = true));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        Engine.Run(0.5f);
        Assert.True(closed);
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Equal("MainMenu", TestGame.Scene);
    }

    [Fact]
    public void NewTreasurePopupShowsTheGivenTreasureAndCloses()
    {
        TestGame.Boot();
        // The popup must show Cannon. The treasure voice plays on the close tap, and the popup is
        // gone after the exit run.
        Popups.ShowPopup(PopupId.PopupNewTreasure, null, TreasureId.Cannon, new Vector3(4, 3, 0));
        Engine.Run(2.5f);
        var treasure = Object.FindObjectOfType<PopupNewTreasureTreasure>();
        Assert.Equal(TreasureId.Cannon, treasure.Treasure);

        TestGame.Tap("CloseButton");
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("v_cabinetGrandpa_newTreasure"));
        Engine.Run(2.5f);
        Assert.False(Popups.IsAnyPopupsOpened);
    }

    [Fact]
    public void HomeButtonAsksFirstThenLeavesOnlyWhenConfirmed()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.FindIsland);
        // The home tap only asks first, and logs the exit tap together with the level's name.
        // Closing the question leaves the level as the one loading.
        TestGame.Tap("HomeButton");
        Engine.Run(0.5f);
        Assert.NotNull(Object.FindObjectOfType<PopupConfirmExit>());
        Assert.Contains(AppMetrica.Events, e => e.Contains("tap_to_home_exit_from_game") && e.Contains("FindIsland"));
        TestGame.Tap("CloseButton");
        Engine.Run(0.5f);
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Equal(LevelId.FindIsland, TestGame.Loading);

        TestGame.Tap("HomeButton");
        Engine.Run(0.5f);
        TestGame.Tap("ConfirmButton");
        TestGame.RunUntil(() => TestGame.Scene == "MainMenu", 5);
    }

    [Fact]
    public void SettingsSwitchesSaveTheSoundGroupStatesAndThePopupCloses()
    {
        TestGame.Boot();
        var sounds = TestGame.Get<SoundManager>();
        Popups.ShowPopup(PopupId.Settings);
        Engine.Run(1);
        TestGame.Tap("MusicSwitch");
        // Voice is toggled twice so it ends on. Music ends off, is saved as 0 under
        // SoundGroup.Music, and its source is silenced.
        TestGame.Tap("VoiceSwitch");
        TestGame.Tap("VoiceSwitch");
        Assert.False(sounds.GetSoundGroupState(SoundGroup.Music));
        Assert.True(sounds.GetSoundGroupState(SoundGroup.Voice));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundGroup.Music", 1));
        Assert.Equal(0, Music.volume);

        TestGame.Tap("CloseButton");
        Engine.Run(1);
        Assert.False(Popups.IsAnyPopupsOpened);
        // After the restart the main menu music still plays at volume 0, so the saved state is
        // applied at start.
        TestGame.Restart();
        Assert.Equal("m_mainMenu", Music.clip.name);
        Assert.Equal(0, Music.volume);
    }

    [Fact]
    public void ALevelsMusicPlaysItsOtherTrackNextIsLoweredByTheWinAndEndsWithTheLevel()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.FishingMinigame);
        var first = Music.clip.name;
        // After 61 seconds the level switches to its other track. Completing the level lowers the
        // music to 0.1 for the win.
        Engine.Run(61);
        Assert.NotEqual(first, Music.clip.name);
        TestGame.Tap("CompleteGameButton");
        Engine.Run(2);
        Assert.Equal(0.1f, Music.volume, 3);

        TestGame.Load(LevelId.MainMiniGames);
        // After loading the board, only one music source plays, so the level's own music stopped
        // with it.
        Assert.Equal(1, Object.FindObjectsOfType<AudioSource>().Count(a => a.isPlaying && a.clip.name.StartsWith("m_")));
    }

    [Fact]
    public void AnOpenPopupHoldsTheTutorialTimerUntilItCloses()
    {
        TestGame.Boot();
        var tutorial = Object.FindObjectOfType<TutorialController>();
        Popups.ShowPopup(PopupId.Settings);
        // The tutorial stays inactive for 12 seconds while settings is open, and starts within
        // three seconds of the close.
        Engine.Run(12);
        Assert.False(tutorial.TutorActive);

        TestGame.Tap("CloseButton");
        Engine.Run(3);
        Assert.True(tutorial.TutorActive);
    }
}
