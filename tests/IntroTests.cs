/*
 * Checks the intro screen's buttons: the music toggle and its saved volume, game start, review,
 * the two privacy links and the panel close. It also checks the clear-all that the logo taps
 * reach. Each test begins with Play.Start, which builds the scene and runs 60 frames.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    [Fact]
    public void MusicButtonFlipsAndSavesTheVolume()
    {
        MainProcessCode main = Play.Start();

        // Muting swaps the on button for the off one, zeroes both audio sources and saves 0;
        // unmuting restores a volume of 1.
        Play.Tap("BUTTON_MUSIC_ON_PUSH");
        Assert.True(Play.Shown("BUTTON_MUSIC_OFF_PUSH"));
        Assert.False(Play.Shown("BUTTON_MUSIC_ON_PUSH"));
        Assert.Equal(0f, Play.Code<SoundCode>().audioSourceBGM.volume);
        Assert.Equal(0f, Play.Code<SoundCode>().audioSourceSE.volume);
        Assert.Equal(0f, PlayerPrefs.GetFloat("data_volume"));

        Play.Tap("BUTTON_MUSIC_OFF_PUSH");
        Assert.True(Play.Shown("BUTTON_MUSIC_ON_PUSH"));
        Assert.Equal(1f, Play.Code<SoundCode>().audioSourceBGM.volume);
    }

    [Fact]
    public void GameStartGoesToTheMenu()
    {
        MainProcessCode main = Play.Start();
        Play.Tap("BUTTON_GAME_START");
        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);
    }

    [Fact]
    public void ReviewOpensTheStoreAndSavesTheFlag()
    {
        MainProcessCode main = Play.Start();
        // Review opens the store address and stores 1 in data_is_review.
        string output = Play.Output(() => Play.Tap("BUTTON_REVIEW"));
        Assert.Contains("OpenURL: " + Play.Code<DataCode>().REVIEW_URL, output);
        Assert.Equal(1, PlayerPrefs.GetInt("data_is_review"));
    }

    [Fact]
    public void PrivacyButtonsOpenTheirAddressesAndCloseHidesThePanel()
    {
        Play.Start();
        Assert.Contains("OpenURL: http://www.privacy-policy.example/policy.html", Play.Output(() => Play.Tap("BUTTON_PRIVACY_POLICY")));
        Assert.Contains("OpenURL: " + Play.Code<DataCode>().PRIVACY_POLICY_URL, Play.Output(() => Play.Tap("BUTTON_PRIVACY_POLICY2")));

        // Tapping the panel's canvas itself hides the panel.
        Play.Tap("BUTTON_PRIVACY/Canvas");
        Assert.False(Play.Shown("BUTTON_PRIVACY/Canvas"));
    }

    [Fact]
    public void TheHundredAndFirstLogoTapClearsEveryPuzzle()
    {
        MainProcessCode main = Play.Start();
        // Unlike Play.Tap, GameScene.Tap runs no frames and asserts nothing, so the taps come in
        // one burst. After 100 taps the last puzzle is still uncleared; the 101st clears all 200.
        for(int i = 0; i < 100; i++) GameScene.Tap("TEXT_INTRO_LOGO");
        Assert.Equal(0, main.data_stage[199]);

        GameScene.Tap("TEXT_INTRO_LOGO");
        Play.Tap("BUTTON_GAME_START");
        Assert.Equal("200/200", Play.Text("number_bg/text"));
    }
}
