/*
 * Drives a puzzle from the menu through its answer screen to the result screen. It checks the
 * texts shown, the saved clear flag, how long the review prompt lasts and the menu's progress
 * afterwards. Answered leaves the game on the answer screen. The second test reuses one data
 * folder so that a later start reloads the first run's progress.
 */
using UnityEngine;
using Xunit;

public class AnswerResultTests
{
    /// <summary>
    /// A given folder lets a caller restart on saved data. The tutorial is closed only if it shows,
    /// since a later puzzle or a restart may not raise it. The drag from (0,0) to (5,5) draws one
    /// line, which brings up the answer button.
    /// </summary>
    static MainProcessCode Answered(string folder = null, int stage = 0)
    {
        MainProcessCode main = Play.Start(folder);
        Play.Tap("BUTTON_GAME_START");
        Play.Tap("STAGE_BAR_" + stage);
        if(Play.Shown("popupTuto")) Play.Tap("popupTuto/BUTTON_CLOSE");
        Play.Drag(0, 0, 5, 5);
        Play.Tap("BUTTON_ANSWER");
        return main;
    }

    [Fact]
    public void AnswerScreenShowsTheExplanationBesideTheDrawing()
    {
        MainProcessCode main = Answered();

        Assert.Equal("【问题.1】\nExplanation 1", Play.Text("Answer(Clone)/text"));
        Assert.True(Play.Shown("line"));
        Play.Tap("BUTTON_NEXT");
        Assert.Equal(MainProcessCode.STATE_RESULT, main.main_state);
    }

    [Fact]
    public void ResultClearsThePuzzleAndPromptsForAReviewUntilOneIsGiven()
    {
        string folder = Play.NewFolder();
        MainProcessCode main = Answered(folder);
        Play.Tap("BUTTON_NEXT");

        Assert.Equal(1, PlayerPrefs.GetInt("data_stage[0]"));
        Assert.Equal("【问题.1】 CLEAR", Play.Text("Result(Clone)/text"));
        Assert.True(Play.Shown("Review(Clone)"));
        // While the review popup is up, the result's own back button leaves the state unchanged;
        // the popup closes on its own close button.
        Play.Tap("Result(Clone)/BUTTON_BACK");
        Assert.Equal(MainProcessCode.STATE_RESULT, main.main_state);
        Play.Tap("Review(Clone)/BUTTON_CLOSE");
        Assert.False(Play.Shown("Review(Clone)"));

        // Leaving the result drops the drawn line, and the menu then counts one clear and opens
        // the second bar.
        Play.Tap("BUTTON_BACK");
        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);
        Assert.Null(GameObject.Find("line"));
        Assert.Equal("1/200", Play.Text("number_bg/text"));
        Assert.True(Play.Shown("STAGE_BAR_1/open"));

        // After a restart the second puzzle is open; a review given ends the prompts.
        main = Answered(folder, 1);
        Play.Tap("BUTTON_NEXT");
        // Giving a review opens the store address and closes the prompt; the check at the third
        // puzzle shows the prompt stays away after that.
        string output = Play.Output(() => Play.Tap("Review(Clone)/BUTTON_REVIEW"));
        Assert.Contains("OpenURL: " + Play.Code<DataCode>().REVIEW_URL, output);
        Assert.False(Play.Shown("Review(Clone)"));
        Play.Tap("BUTTON_BACK");

        Play.Tap("STAGE_BAR_2");
        Play.Drag(0, 0, 5, 5);
        Play.Tap("BUTTON_ANSWER");
        Play.Tap("BUTTON_NEXT");
        Assert.False(Play.Shown("Review(Clone)"));
    }
}
