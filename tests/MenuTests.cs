/*
 * Checks the puzzle list: its counter and labels, which bars are open or locked, which taps open a
 * puzzle, and the way back to the intro. Menu marks puzzles cleared in data_stage before tapping
 * game start, so the list is built from those flags.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static MainProcessCode Menu(int cleared)
    {
        MainProcessCode main = Play.Start();
        for(int i = 0; i < cleared; i++) main.data_stage[i] = 1;
        Play.Tap("BUTTON_GAME_START");
        return main;
    }

    [Fact]
    public void ListShowsEveryPuzzleWithClearedAndFirstUnclearedOpen()
    {
        // With puzzles 0 and 1 cleared, bar 1 shows the opened lock. Bar 2, the first uncleared
        // puzzle, is open with the finger hint, and bar 3 is closed.
        Menu(2);

        Assert.Equal("2/200", Play.Text("number_bg/text"));
        Assert.Equal("问题.200", Play.Text("STAGE_BAR_199/text_num"));
        Assert.Equal("Stage 200", Play.Text("STAGE_BAR_199/text_message"));
        Assert.True(Play.Shown("STAGE_BAR_1/open/lock_open"));
        Assert.True(Play.Shown("STAGE_BAR_2/open/prefabFingersBase"));
        Assert.False(Play.Shown("STAGE_BAR_2/close"));
        Assert.True(Play.Shown("STAGE_BAR_3/close"));
        Assert.False(Play.Shown("STAGE_BAR_3/open"));
    }

    [Fact]
    public void OnlyATapOnAnOpenPuzzleOpensIt()
    {
        MainProcessCode main = Menu(2);

        // A tap on the locked bar 3 and a drag that moves 0.3 up from bar 0 both leave the menu in
        // place.
        Play.Tap("STAGE_BAR_3");
        Vector3 bar = GameObject.Find("STAGE_BAR_0").transform.position;
        Play.Drag(bar.x, bar.y, bar.x, bar.y + 0.3f);
        Assert.Equal(MainProcessCode.STATE_MENU, main.main_state);

        Play.Tap("STAGE_BAR_1");
        Assert.Equal(MainProcessCode.STATE_GAME, main.main_state);
        Assert.Equal(1, main.selected_stage_index);

        // The tutorial shows on this first opened puzzle even though it is not puzzle 0.
        Play.Tap("popupTuto/BUTTON_CLOSE");
        Play.Tap("BUTTON_BACK");
        Play.Tap("STAGE_BAR_2");
        Assert.Equal(2, main.selected_stage_index);
    }

    [Fact]
    public void BackGoesToTheIntro()
    {
        MainProcessCode main = Menu(0);
        Play.Tap("BUTTON_BACK");
        Assert.Equal(MainProcessCode.STATE_INTRO, main.main_state);
    }
}
