/*
 * Builds and runs the stage selection menu. MainProcessCode calls init when switching to
 * STATE_MENU: it clears other scenes, sets main_state, shows the menu prefab and lays out one bar
 * per stage. Each bar is labelled from DataCode.MISSION_TABLE and marked open or locked from
 * data_stage. process then runs each frame: the back button goes to the intro, and an allowed
 * stage tap stores its index in selected_stage_index and switches to the game. A stage is allowed
 * if it is open or is the first stage whose data_stage is 0.
 */
using UnityEngine;

// メニュー
public class MenuCode : MonoBehaviour
{
    public string STR_QUESTION;

    [HideInInspector] public float FINGER_SPEED = 0.25f;
    [HideInInspector] public int    series_max;
    [HideInInspector] public int    series_start_index;
    [HideInInspector] public int    finger_count;
    [HideInInspector] public float  finger_timer;

    /// <summary>
    /// Bars are indexed like data_stage. init creates a bar only when its entry is null.
    /// </summary>
    [HideInInspector] public GameObject[] objectStageBarBase = new GameObject[200];

    /// <summary>
    /// First stage whose data_stage is 0; process lets it be chosen although it is not open.
    /// </summary>
    [HideInInspector] public int top_stage_index;

    [HideInInspector] public MainProcessCode mainProcessCode = null;
    [HideInInspector] public PencilInputCode pencilInputCode = null;
    [HideInInspector] public InputCode inputCode = null;
    [HideInInspector] public DataCode dataCode = null;
    [HideInInspector] public SoundCode soundCode = null;

    public GameObject prefabMenuBase;
    [HideInInspector] public GameObject objectMenuBase = null;

    public GameObject prefabStageBarBase;

    //初期化処理
    void Start()
    {
        // init uses these references, so it relies on Start having already run.
        mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>();
        pencilInputCode = GameObject.Find("System/PencilInputCode").GetComponent<PencilInputCode>();
        inputCode = GameObject.Find("System/InputCode").GetComponent<InputCode>();
        dataCode = GameObject.Find("System/DataCode").GetComponent<DataCode>();
        soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
    }

    //ステートを切り替える時にメインプロセスから呼び出される
    public void init()
    {
        int i, j;

        //他のシーンの素材を破棄
        mainProcessCode.destroyAll();

        //初期設定
        mainProcessCode.main_state = MainProcessCode.STATE_MENU;//ステートをメニューに変更
        mainProcessCode.sub_state = 0;                          //サブステートは特に使ってない
        mainProcessCode.wait_timer = 0;                         //ウェイト値は特に使ってない
        mainProcessCode.objectAndroidBase.SetActive(true);
        pencilInputCode.destroy();

        if(objectMenuBase == null)
        {
            objectMenuBase = Instantiate(prefabMenuBase);
        }

        objectMenuBase.SetActive(true);

        series_max = 200;
        series_start_index = 0;
        finger_count = 0;
        finger_timer = 0;

        top_stage_index = 0;

        // リストの大きさを設定する
        int height = 12050;

        objectMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(objectMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta.x,height);

        // 最初に開かれていないアイコンのIndexを検索する

        top_stage_index = 0;
        // If no stage is 0, the loop never breaks and top_stage_index stays 0.
        for(i=series_start_index;i<series_start_index + series_max;i++)
        {
            if(mainProcessCode.data_stage[i] == 0)
            {
                top_stage_index = i;
                break;
            }
        }

        // 開いているアイコンを数える

        j = 0;
        for(i=series_start_index;i<series_start_index + series_max;i++)
        {
            if(mainProcessCode.data_stage[i] == 1)
            {
                j++;
            }
        }
        // Shows open stages over the total, for example 37/200.
        objectMenuBase.transform.Find("number_bg/text").GetComponent<TextMesh>().text = j + "/" + series_max;

        //ステージアイコンを生成
        for(i=series_start_index;i<series_start_index + series_max;i++)
        {
            if(objectStageBarBase[i] == null)
                objectStageBarBase[i] = Instantiate(prefabStageBarBase);
        }

        //ステージアイコンを配置
        j = 0;
        for(i=series_start_index;i<series_start_index + series_max;i++)
        {
            if(objectStageBarBase[i] == null) continue;

            objectStageBarBase[i].name = "STAGE_BAR_" + i;
            objectStageBarBase[i].transform.parent = objectMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content");
            // Position and scale are copied from the template child named base. The position is
            // overwritten a few lines down, so only the scale from base remains.
            objectStageBarBase[i].transform.localPosition = objectMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content/base").localPosition;
            objectStageBarBase[i].transform.localScale = objectMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content/base").localScale;

            // MISSION_TABLE holds 7 entries per stage, so stage i's number and name are read at
            // i*7 plus a column offset.
            objectStageBarBase[i].transform.Find("text_num").GetComponent<TextMesh>().text   = "问题."+dataCode.MISSION_TABLE[i*7+dataCode.MISSION_TABLE_INDEX];
            objectStageBarBase[i].transform.Find("text_message").GetComponent<TextMesh>().text   = dataCode.MISSION_TABLE[i*7+dataCode.MISSION_TABLE_STAGE_NAME];
            // Rows step down 60 units from y -50, so row 2 sits at -170.
            objectStageBarBase[i].transform.localPosition = new Vector3(8.2f,(0 - 50) + j * - 60,-1);


            //開いているかどうか
            if(mainProcessCode.data_stage[i] == 0)
            {
                // Each locked bar shows close, and each time the bar at top_stage_index is
                // switched back to open. The first locked stage therefore appears open while later
                // ones stay closed.
                objectStageBarBase[i].transform.Find("open").gameObject.SetActive(false);
                objectStageBarBase[i].transform.Find("close").gameObject.SetActive(true);

                if(top_stage_index < 200)
                {
                    objectStageBarBase[top_stage_index].transform.Find("open").gameObject.SetActive(true);
                    objectStageBarBase[top_stage_index].transform.Find("close").gameObject.SetActive(false);
                }
            }
            else
            if(mainProcessCode.data_stage[i] == 1)
            {
                // Open bars show lock_open and hide prefabFingersBase. Values other than 0 and 1
                // keep the prefab's default children.
                objectStageBarBase[i].transform.Find("open/lock_open").gameObject.SetActive(true);
                objectStageBarBase[i].transform.Find("open/prefabFingersBase").gameObject.SetActive(false);
            }

            j++;
        }
    }

    //破棄処理
    public void destroy()
    {
        //メニューデータを破棄
        Destroy(objectMenuBase);
        // With the reference cleared, the next init creates a new menu instead of reusing the
        // destroyed one.
        objectMenuBase = null;
        Resources.UnloadAsset(objectMenuBase);
    }

    //メインプロセス
    public void process()
    {
        bool    flag;
        int    check;

        //「TOPに戻るボタン」が押された
        if(mainProcessCode.checkInput(6000000))
        {
            // checkInput clears the matched slot, so one press triggers one switch. The Android
            // object is hidden when leaving the menu.
            soundCode.playSE(0,true);
            mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO);//イントロ画面へ
            mainProcessCode.objectAndroidBase.SetActive(false);
        }

        //ステージバーを選択しているかチェック
        check = mainProcessCode.checkInputStageBar();
        // -1 means no qualifying tap; otherwise check is used directly as an index into
        // data_stage.
        if(check != -1)
        {
            flag = false;
            if(mainProcessCode.data_stage[check] == 1)
            {//開いているので選択できる
                flag = true;
            }
            // Only the first locked stage passes. Taps on later locked bars do nothing and play no
            // sound.
            if((mainProcessCode.data_stage[check] == 0)&&(check == top_stage_index))
            {//開いていないが、最上層にあるため選択できる
                flag = true;
            }

            if(flag)
            {
                soundCode.playSE(0,true);
                // Stored for the game state, whose init runs once the fade-out timer ends.
                mainProcessCode.selected_stage_index = check;
                mainProcessCode.setChangeState(MainProcessCode.STATE_GAME);//ゲーム画面へ
                mainProcessCode.objectAndroidBase.SetActive(false);
            }
        }
    }
}
