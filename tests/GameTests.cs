/*
 * Plays the puzzle screen: its question and draft, the tutorial popup, drawing with the pen, and
 * the reset, settings, back and answer buttons. It also checks how popups and screen changes stop
 * drawing. Most tests start from Play.FirstPuzzle, which ends with the tutorial closed.
 * pen.checkCount() goes from 0 to 1 with one drag and back to 0 on reset.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void PuzzleShowsItsQuestionAndDraftAndTheTutorialOnTheFirstOneOnly()
    {
        Play.Start();
        Play.Tap("BUTTON_GAME_START");
        Play.Tap("STAGE_BAR_0");

        Assert.Equal("【问题.1】\nQuestion 1", Play.Text("Game(Clone)/text"));
        // The draft sprite's name is its resource path under Images/Drafts for the first puzzle.
        Assert.Equal("Images/Drafts/0/1", GameObject.Find("Game(Clone)/draft").GetComponent<SpriteRenderer>().sprite.name);
        Play.Tap("popupTuto/BUTTON_CLOSE");
        Assert.False(Play.Shown("popupTuto"));
        Play.Tap("BUTTON_TUTO");
        Assert.True(Play.Shown("popupTuto"));

        // Once closed, the tutorial does not pop up again when the same puzzle is reopened from
        // the menu.
        Play.Tap("popupTuto/BUTTON_CLOSE");
        Play.Tap("BUTTON_BACK");
        Play.Tap("STAGE_BAR_0");
        Assert.False(Play.Shown("popupTuto"));
    }

    [Fact]
    public void DrawingOffTheButtonsShowsTheAnswerButtonUntilReset()
    {
        Play.FirstPuzzle();
        PencilInputCode pen = Play.Code<PencilInputCode>();

        // A drag that starts on the reset button draws nothing, so taps on buttons leave no
        // stroke.
        Vector3 reset = GameObject.Find("BUTTON_RESET").transform.position;
        Play.Drag(reset.x, reset.y, 0, 0);
        Assert.Equal(0, pen.checkCount());

        Play.Drag(0, 0, 5, 5);
        Assert.Equal(1, pen.checkCount());
        // One drag makes one line object whose renderer holds 9 points, and the answer button
        // replaces its off image.
        Assert.Equal(9, GameObject.Find("line").GetComponent<LineRenderer>().positionCount);
        Assert.True(Play.Shown("BUTTON_ANSWER"));
        Assert.False(Play.Shown("button_answer_off"));

        // Reset removes the line and brings the off image back.
        Play.Tap("BUTTON_RESET");
        Assert.Equal(0, pen.checkCount());
        Assert.Null(GameObject.Find("line"));
        Assert.False(Play.Shown("BUTTON_ANSWER"));
        Assert.True(Play.Shown("button_answer_off"));
    }

    [Fact]
    public void NothingIsDrawnWhileAPopupIsOpen()
    {
        Play.Start();
        Play.Tap("BUTTON_GAME_START");
        Play.Tap("STAGE_BAR_0");
        PencilInputCode pen = Play.Code<PencilInputCode>();

        // This drag falls while the tutorial is open and the later one while settings are open;
        // neither adds to the count.
        Play.Drag(0, 0, 5, 5);
        Play.Tap("popupTuto/BUTTON_CLOSE");
        Play.Tap("BUTTON_CONFIG");
        Play.Drag(0, 0, 5, 5);
        Assert.Equal(0, pen.checkCount());
    }

    [Fact]
    public void SettingsPopupTogglesMusicSharesAndReviews()
    {
        MainProcessCode main = Play.FirstPuzzle();
        DataCode data = Play.Code<DataCode>();

        Play.Tap("BUTTON_CONFIG");
        // Muting here saves a zero volume and silences the effect source, as on the intro screen.
        Play.Tap("popupConfig/BUTTON_MUSIC_ON_PUSH");
        Assert.True(Play.Shown("popupConfig/BUTTON_MUSIC_OFF_PUSH"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("data_volume"));
        Assert.Equal(0f, Play.Code<SoundCode>().audioSourceSE.volume);
        Assert.Contains("Share: " + data.TWITTER_MESSAGE0, Play.Output(() => Play.Tap("popupConfig/BUTTON_SHARE")));
        Assert.Contains("OpenURL: " + data.REVIEW_URL, Play.Output(() => Play.Tap("popupConfig/BUTTON_REVIEW")));

        Play.Tap("popupConfig/BUTTON_CLOSE");
        Assert.False(Play.Shown("popupConfig"));
        // Once settings close, the pen works again.
        Play.Drag(0, 0, 5, 5);
        Assert.Equal(1, Play.Code<PencilInputCode>().checkCount());
    }

    [Fact]
    public void BackDropsTheDrawingAndGoesToTheMenu()
    {
        MainProcessCode main = Play.FirstPuzzle();
        Play.Drag(0, 0, 5, 5);
        Play.Tap("BUTTON_BACK");

        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);
        Assert.Null(GameObject.Find("line"));
        // On the menu a drag makes no line.
        Play.Drag(0, 0, 5, 5);
        Assert.Null(GameObject.Find("line"));
    }

    [Fact]
    public void AnswerTurnsThePenOffAndGoesToTheAnswerScreen()
    {
        MainProcessCode main = Play.FirstPuzzle();
        Play.Drag(0, 0, 5, 5);
        Play.Tap("BUTTON_ANSWER");

        Assert.Equal(MainProcessCode.STATE_ANSWER, main.main_state);
        // After answering, a further drag adds no line and the count stays at one.
        Play.Drag(0, 0, 5, 5);
        Assert.Equal(1, Play.Code<PencilInputCode>().checkCount());
    }
}
