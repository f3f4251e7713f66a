/*
 * Checks start-up and the screen switch: the intro after loading with looping music, and the
 * launch counter. It also covers saved data across a restart on one folder, the RESET_DATA wipe,
 * the half-second hold of setChangeState and the pause log. Play.Start sets RESET_DATA after
 * building the scene but before running frames, so start-up sees the flag.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartGoesFromResourceToIntroWithBgmAndCountsTheLaunch()
    {
        MainProcessCode main = Play.Start();

        Assert.Equal(MainProcessCode.STATE_INTRO, main.main_state);
        AudioSource bgm = Play.Code<SoundCode>().audioSourceBGM;
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal(1f, bgm.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("data_launch_count"));
    }

    [Fact]
    public void PlayDataOutlastsARestartAndResetDataWipesIt()
    {
        // All three starts use this one folder. saveData writes the values, so the second start
        // reads them back and counts a second launch.
        string folder = Play.NewFolder();
        MainProcessCode main = Play.Start(folder);
        main.data_stage[3] = 1;
        main.data_volume = 0;
        main.data_is_review = 1;
        main.saveData();

        main = Play.Start(folder);
        Assert.Equal(1, main.data_stage[3]);
        Assert.Equal(1, main.data_is_review);
        Assert.Equal(2, main.data_launch_count);
        // The saved zero volume mutes the music and shows the off button.
        Assert.Equal(0f, Play.Code<SoundCode>().audioSourceBGM.volume);
        Assert.True(Play.Shown("BUTTON_MUSIC_OFF_PUSH"));

        // With reset, the stage flag, volume and launch count are back to their first-start
        // values.
        main = Play.Start(folder, reset: true);
        Assert.Equal(0, main.data_stage[3]);
        Assert.Equal(1f, main.data_volume);
        Assert.Equal(1, main.data_launch_count);
    }

    [Fact]
    public void ScreenSwitchHoldsHalfASecondThenRunsTheTargetInit()
    {
        MainProcessCode main = Play.Start();

        main.setChangeState(MainProcessCode.STATE_MENU);
        // After 29 frames the old state is still shown; two more frames finish the switch and
        // clear change_state.
        GameScene.Frames(29);
        Assert.Equal(MainProcessCode.STATE_INTRO, main.main_state);
        GameScene.Frames(2);
        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);
        Assert.Equal(MainProcessCode.STATE_NULL, main.change_state);

        // A state with no init fades back in and leaves the running screen.
        main.setChangeState(12345);
        GameScene.Frames(31);
        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);
        Assert.Equal(MainProcessCode.STATE_NULL, main.change_state);
    }

    [Fact]
    public void SuspendAndResumeAreLoggedOnceStartHasRun()
    {
        // The scene is built but no frame has run, so a pause prints nothing; after one frame,
        // suspend and resume are both logged.
        Application.persistentDataPath = Play.NewFolder();
        GameScene.Build();
        Assert.Equal("", Play.Output(() => PlayerLoop.Pause(true)));

        GameScene.Frames(1);
        Assert.Contains("OnApplicationPause is Suspend!", Play.Output(() => PlayerLoop.Pause(true)));
        Assert.Contains("OnApplicationPause is Resume!", Play.Output(() => PlayerLoop.Pause(false)));
    }
}
