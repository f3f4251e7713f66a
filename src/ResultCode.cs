/*
 * Shows the clear screen for the selected stage and records the clear. init saves the stage as
 * cleared and may open the review dialog. While that dialog shows, process handles only its review
 * and close buttons. Otherwise the back button removes the player's strokes and returns to the
 * menu. The screen object is made once and then only hidden and shown again.
 */
using UnityEngine;

// リザルト
public class ResultCode : MonoBehaviour
{
    [HideInInspector] public MainProcessCode mainProcessCode = null;
    [HideInInspector] public PencilInputCode pencilInputCode = null;
    [HideInInspector] public DataCode dataCode = null;
    [HideInInspector] public SoundCode soundCode = null;

    public GameObject prefabResultBase;
    [HideInInspector] public GameObject objectResultBase = null;

    //初期化処理
    void Start()
    {
        mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>();
        pencilInputCode = GameObject.Find("System/PencilInputCode").GetComponent<PencilInputCode>();
        dataCode = GameObject.Find("System/DataCode").GetComponent<DataCode>();
        soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
    }

    //ステートを切り替える時にメインプロセスから呼び出される
    public void init()
    {
        int index = mainProcessCode.selected_stage_index;

        mainProcessCode.destroyAll();
        mainProcessCode.main_state = MainProcessCode.STATE_RESULT;
        mainProcessCode.sub_state = 0;
        mainProcessCode.wait_timer = 0;

        if(objectResultBase == null)
        {
            objectResultBase = Instantiate(prefabResultBase);
        }
        objectResultBase.SetActive(true);
        objectResultBase.transform.Find("text").GetComponent<TextMesh>().text = "【问题." + dataCode.MISSION_TABLE[index*7 + dataCode.MISSION_TABLE_INDEX] + "】 CLEAR";

        // クリアを保存
        mainProcessCode.data_stage[index] = 1;
        mainProcessCode.saveData();

        // レビューを促す
        if(mainProcessCode.data_is_review == 0 && mainProcessCode.data_launch_count > mainProcessCode.dialog_review_shows_in_play)
        {
            // The review dialog opens only if the player has not reviewed and the launch count is
            // past the threshold. For example, with a threshold of 3 it opens from the fourth
            // launch on.
            mainProcessCode.showReview(true);
        }
    }

    //破棄処理
    public void destroy()
    {
        if(objectResultBase != null)
        {
            objectResultBase.SetActive(false);
        }
    }

    //メインプロセス
    public void process()
    {
        // While the review dialog shows, only its buttons are read.
        if(mainProcessCode.show_review)
        {
            // 2000000 is BUTTON_REVIEW: it calls reviewCall and then closes the dialog.
            if(mainProcessCode.checkInput(2000000))
            {
                soundCode.playSE(0,true);
                mainProcessCode.reviewCall();
                mainProcessCode.showReview(false);
            }
            // 8000000 is BUTTON_CLOSE.
            if(mainProcessCode.checkInput(8000000))
            {
                soundCode.playSE(0,true);
                mainProcessCode.showReview(false);
            }
            // Returning here stops the back button underneath the dialog from acting.
            return;
        }

        if(mainProcessCode.checkInput(6000000))
        {
            soundCode.playSE(0,true);
            // The strokes were left on screen through the answer and result screens, so they are
            // removed before the menu.
            pencilInputCode.destroy();
            mainProcessCode.setChangeState(MainProcessCode.STATE_MENU);//メニュー画面へ
        }
    }
}
