/*
 * Calls MainProcessCode's helpers directly after a normal start. Covered are sharing through
 * SocialConnector, saving drawings as numbered PNG files in the data folder, putting draft sprites
 * on a game prefab, the input checks that read InputCode's arrays, and the wait timer. Play.Output
 * captures what is printed to the console during a call.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainProcessTests
{
    [Fact]
    public void ShareSendsTextAloneOrWithAPicture()
    {
        MainProcessCode main = Play.Start();
        // An empty picture path leaves only the text. Carriage returns are stripped so the line
        // end from WriteLine matches on any platform.
        Assert.Equal("Share: hello\n", Play.Output(() => main.socialConnectorShare("hello", "")).Replace("\r", ""));
        // A picture path is appended in brackets after the text.
        Assert.Contains("Share: hello [image /tmp/a.png]", Play.Output(() => main.socialConnectorShare("hello", "/tmp/a.png")));
    }

    [Fact]
    public void DrawingsAreSavedCheckedAndDeletedByIndex()
    {
        MainProcessCode main = Play.Start();
        // Drawing 12 goes to 12.png in the data folder with its bytes unchanged. Deleting the
        // missing file a second time raises nothing.
        Assert.True(main.pngSave(12, new byte[] { 1, 2, 3 }));
        Assert.True(main.pngInCheck(12));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "12.png")));

        main.pngDelete(12);
        Assert.False(main.pngInCheck(12));
        main.pngDelete(12);

        // A directory with the target's name makes the write fail, and pngSave reports false
        // rather than throwing.
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "13.png"));
        Assert.False(main.pngSave(13, new byte[] { 1 }));
    }

    [Fact]
    public void DraftSlotsPutTheirOwnSpriteOnTheDraftChild()
    {
        MainProcessCode main = Play.Start();
        GameObject a = Object.Instantiate(Play.Code<GameCode>().prefabGameBase);
        GameObject b = Object.Instantiate(Play.Code<GameCode>().prefabGameBase);

        // Each slot loads the sprite for its index and sets it on the prefab's draft child; slot
        // 1's sprite is also held in pngToSprite1.
        main.setDraft0(a, 4);
        main.setDraft1(b, 5);
        Assert.Equal("Images/Drafts/4", a.transform.Find("draft").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Images/Drafts/5", b.transform.Find("draft").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Same(main.pngToSprite1, b.transform.Find("draft").GetComponent<SpriteRenderer>().sprite);

        // After the slots are set again with other indices, b still has a sprite.
        main.setDraft1(b, 4);
        main.setDraft0(a, 6);
        Assert.True(b.transform.Find("draft").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void InputRulesConsumeTapsAndRejectDrags()
    {
        MainProcessCode main = Play.Start();
        InputCode input = Play.Code<InputCode>();

        // checkInput is true only when the status equals the given code. A match is consumed, so a
        // second check with the same code fails.
        input.input_status[1] = 6000000;
        Assert.False(main.checkInput(1000000));
        Assert.True(main.checkInput(6000000));
        Assert.False(main.checkInput(6000000));

        // A stage bar touch whose finger moved half a unit is rejected with -1. With no movement,
        // 42 comes back and the status is cleared to 0.
        input.input_status[0] = 7000042;
        input.input_world_down_x[0] = input.input_world_now_x[0] = 0;
        input.input_world_down_y[0] = 0;
        input.input_world_now_y[0] = 0.5f;
        Assert.Equal(-1, main.checkInputStageBar());
        input.input_world_now_y[0] = 0;
        Assert.Equal(42, main.checkInputStageBar());
        Assert.Equal(0, input.input_status[0]);

        // For the series bar, 18000000 gives 0 and 18000001 gives -1.
        input.input_status[0] = 18000000;
        Assert.Equal(0, main.checkInputSeriesBar());
        input.input_status[0] = 18000001;
        Assert.Equal(-1, main.checkInputSeriesBar());

        // -1 is refused and 0 is accepted.
        Assert.False(main.checkUIButton(-1));
        Assert.True(main.checkUIButton(0));

        // A zero timer is done at once. A timer of 0.04 takes three calls to run out and is left
        // at 0.
        main.wait_timer = 0;
        Assert.True(main.checkWaitTimer());
        main.wait_timer = 0.04f;
        Assert.False(main.checkWaitTimer());
        Assert.False(main.checkWaitTimer());
        Assert.True(main.checkWaitTimer());
        Assert.Equal(0, main.wait_timer);
    }
}
