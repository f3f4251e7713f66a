/*
 * Shows the explanation screen for the stage held in MainProcessCode.selected_stage_index. Start
 * looks up its partners under System by path. MainProcessCode calls init when switching to this
 * state, destroy when leaving it, and process each frame while in it. The screen is one copy of
 * prefabAnswerBase, made on first use and then only hidden and shown again. A tap on BUTTON_NEXT
 * plays a sound and moves on to the result screen.
 */
using UnityEngine;

// 解説
public class AnswerCode : MonoBehaviour
{
    [HideInInspector] public MainProcessCode mainProcessCode = null;
    [HideInInspector] public DataCode dataCode = null;
    [HideInInspector] public SoundCode soundCode = null;

    public GameObject prefabAnswerBase;
    [HideInInspector] public GameObject objectAnswerBase = null;

    //初期化処理
    void Start()
    {
        mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>();
        dataCode = GameObject.Find("System/DataCode").GetComponent<DataCode>();
        soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
    }

    //ステートを切り替える時にメインプロセスから呼び出される
    public void init()
    {
        // Each puzzle is a row of seven cells, so the row starts at index*7. For example, index 2
        // reads cell 14 for the puzzle number and cell 18 (offset 4) for the explanation.
        int index = mainProcessCode.selected_stage_index;

        mainProcessCode.destroyAll();
        mainProcessCode.main_state = MainProcessCode.STATE_ANSWER;
        mainProcessCode.sub_state = 0;
        mainProcessCode.wait_timer = 0;

        // The copy is made once and kept. destroy only deactivates it, so later visits reuse it
        // and overwrite its text.
        if(objectAnswerBase == null)
        {
            objectAnswerBase = Instantiate(prefabAnswerBase);
        }
        objectAnswerBase.SetActive(true);
        // The player's drawing, left on screen with the pen off, stands beside the explanation.
        objectAnswerBase.transform.Find("text").GetComponent<TextMesh>().text = "【问题." + dataCode.MISSION_TABLE[index*7 + dataCode.MISSION_TABLE_INDEX] + "】\n" + dataCode.MISSION_TABLE[index*7 + dataCode.MISSION_TABLE_EXPLANATION];
    }

    //破棄処理
    public void destroy()
    {
        if(objectAnswerBase != null)
        {
            objectAnswerBase.SetActive(false);
        }
    }

    //メインプロセス
    public void process()
    {
        // 14000000 is the code that InputCode.getButtonCode gives an object named BUTTON_NEXT.
        if(mainProcessCode.checkInput(14000000))
        {
            soundCode.playSE(0,true);
            mainProcessCode.setChangeState(MainProcessCode.STATE_RESULT);//リザルト画面へ
        }
    }
}
