/*
 * Runs the app as a state machine. Each frame LateUpdate calls process on the component that
 * matches main_state. setChangeState schedules a switch: it plays a fade-out, waits
 * CHANGE_STATE_TIMER_SPEED seconds, then calls the target component's init and fades back in. The
 * other scene components are found by path in Awake and share this object's public fields, such as
 * main_state, wait_timer, selected_stage_index and data_stage. Play data lives in PlayerPrefs
 * through loadData and saveData. The input helpers consume codes from InputCode.input_status so
 * each press is handled once, and the file also handles the review dialog, sharing and numbered
 * PNG files.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using SocialConnector;

//メインプロセス
public class MainProcessCode : MonoBehaviour
{
    //インスペクター
    [HideInInspector] public ResourceCode resourceCode = null;//リソースコード
    [HideInInspector] public IntroCode introCode = null;     //イントロコード
    [HideInInspector] public MenuCode menuCode = null;   //メニューコード
    [HideInInspector] public GameCode gameCode = null;   //ゲームコード
    [HideInInspector] public AnswerCode answerCode = null; //解説コード
    [HideInInspector] public ResultCode resultCode = null; //リザルトコード
    [HideInInspector] public InputCode inputCode = null; //入力コード
    [HideInInspector] public PencilInputCode pencilInputCode = null; //ペン入力コード
    [HideInInspector] public SoundCode soundCode = null;
    [HideInInspector] public DataCode dataCode = null;
    [HideInInspector] public GameObject cameraObject = null;//カメラ参照
    public GameObject prefabReviewBase;                    //レビューダイアログ用
    [HideInInspector] public GameObject objectReviewBase = null;//レビューダイアログ用
    /// <summary>
    /// When true at Awake, every PlayerPrefs key is deleted before loading, so loadData finds check
    /// at 0 and falls back to defaults.
    /// </summary>
    [HideInInspector] public bool RESET_DATA = false;

    //メインステート
    public const int STATE_NULL     = 0;     //NULL状態
    /// <summary>
    /// States are spaced by 1000. STATE_NULL is also the default main_state, which makes LateUpdate
    /// call resourceCode.init, and it is the "no switch pending" value of change_state.
    /// </summary>
    public const int STATE_RESOURCE = 1000;     //リソース
    public const int STATE_INTRO    = 2000;     //イントロ
    public const int STATE_MENU     = 3000;     //メニュー
    public const int STATE_GAME     = 4000;     //ゲーム
    public const int STATE_ANSWER     = 5000;     //解説
    public const int STATE_RESULT   = 6000;     //リザルト
    [HideInInspector] public int ui_button_status = -1;

    //メインプロセス用変数
    public const float CHANGE_STATE_TIMER_SPEED = 0.5f; //ステートを切り替えるウェイト
    [HideInInspector] public int main_state;                            //メインステート
    [HideInInspector] public int sub_state;                             //サブステート
    /// <summary>
    /// Counted down by checkWaitTimer; 0 means no wait is pending.
    /// </summary>
    [HideInInspector] public float wait_timer;                          //ウェイトタイマー
    [HideInInspector] public int suspend_resume_key;                    //サスペンドレジュームキー
    /// <summary>
    /// Target of a pending switch. setChangeState sets it, and updateChangeState resets it to
    /// STATE_NULL after the target's init has run.
    /// </summary>
    [HideInInspector] public int change_state;                          //ステート切り替え
    [HideInInspector] public float change_state_timer;                  //ステート切り替えタイマー
    [HideInInspector] public bool first_tuto_popup;                     //初回のチュートリアルを起動させる
    //========================

    //プレイデータ用変数
    [HideInInspector] public int selected_stage_index = 0;                                      //選択したステージ
    /// <summary>
    /// One entry per stage, stored under keys data_stage[0] to data_stage[199]. MenuCode treats 0
    /// as locked and 1 as open.
    /// </summary>
    [HideInInspector] public int[] data_stage = new int[200];                                   //シリーズデータ
    [HideInInspector] public bool show_review;
    [HideInInspector] public int dialog_review_shows_in_play = 0;                               //レビューを促すポップアップを出すための起動回数
    [HideInInspector] public float data_volume;                                                 //音量
    [HideInInspector] public int data_is_review;                                                //レビュー済みか
    [HideInInspector] public int data_launch_count;                                             //起動回数

    public GameObject prefabFadeBase;
    public GameObject prefabAndroidBase;
    public GameObject prefabCloseBase;
    public GameObject prefabScreenCaptureTipsBase;
    [HideInInspector] public GameObject objectFadeBase = null;
    [HideInInspector] public GameObject objectAndroidBase = null;
    [HideInInspector] public GameObject objectCloseBase = null;
    [HideInInspector] public GameObject objectScreenCaptureTipsBase = null;

    [HideInInspector] public Sprite pngToSprite0;
    [HideInInspector] public Sprite pngToSprite1;

    //■起動直後処理
    void Awake()
    {
        //タイムスケール調整
        Time.timeScale = 1;
        // vSync is turned off because targetFrameRate is ignored by Unity while vSyncCount is
        // nonzero.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        //インスペクター参照
        resourceCode = GameObject.Find("System/ResourceCode").GetComponent<ResourceCode>();
        introCode = GameObject.Find("System/IntroCode").GetComponent<IntroCode>();
        menuCode = GameObject.Find("System/MenuCode").GetComponent<MenuCode>();
        gameCode = GameObject.Find("System/GameCode").GetComponent<GameCode>();
        answerCode = GameObject.Find("System/AnswerCode").GetComponent<AnswerCode>();
        resultCode = GameObject.Find("System/ResultCode").GetComponent<ResultCode>();
        inputCode = GameObject.Find("System/InputCode").GetComponent<InputCode>();
        pencilInputCode = GameObject.Find("System/PencilInputCode").GetComponent<PencilInputCode>();
        soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
        dataCode = GameObject.Find("System/DataCode").GetComponent<DataCode>();

        //レビューダイアログ読み込み用
        objectReviewBase = Instantiate(prefabReviewBase);
        objectReviewBase.SetActive(false);
        // Created hidden here; MenuCode.init shows it and leaving the menu hides it again.
        if(objectAndroidBase == null)
        {
            objectAndroidBase = Instantiate(prefabAndroidBase);
        }
        objectAndroidBase.SetActive(false);

        //プレイデータ初期化
        if(RESET_DATA == true)
        {
            PlayerPrefs.DeleteAll();
        }

        //プレイデータ読み込み
        loadData();
        data_launch_count++;
        saveData();
    }

    //■動作開始前処理
    void Start()
    {
        //サスペンドレジュームキー
        suspend_resume_key = 123456;
    }

    //■破棄処理
    public void destroyAll()
    {
        // MenuCode.init calls this before building the menu, so each scene's destroy clears
        // leftover objects; the input, sound and data components are not touched.
        resourceCode.destroy();
        introCode.destroy();
        menuCode.destroy();
        gameCode.destroy();
        answerCode.destroy();
        resultCode.destroy();
        System.GC.Collect();
    }

    //■サスペンド＆レジューム
    void OnApplicationPause(bool pauseStatus)
    {
        if(suspend_resume_key == 123456)
        {
            if(true == pauseStatus)
            {
                Debug.Log("OnApplicationPause is Suspend!");
            }
            else
            {
                Debug.Log("OnApplicationPause is Resume!");
            }
        }
    }

    //■シーン切り替え処理
    public void setChangeState(int state)
    {
        //切り替え演出呼び出し
        if(objectFadeBase == null)
        {
            // Created on the first switch and reused afterwards; updateChangeState looks up the
            // same child when the switch completes.
            objectFadeBase = Instantiate(prefabFadeBase);
        }
        Animation anim = objectFadeBase.transform.Find("anim").GetComponent<Animation>();
        // Rewinding to time 0 before Play restarts the fade even if an earlier fade is still
        // running.
        anim["fade_out"].speed = 1.0f;  //逆再生にする場合、ここを-1にすること
        anim["fade_out"].time = 0;      //開始地点
        anim.Play("fade_out");

        // Calling again before the timer expires replaces the target and restarts the full 0.5 s
        // wait.
        change_state = state;
        change_state_timer = CHANGE_STATE_TIMER_SPEED;
    }

    /// <summary>
    /// Returns true while a switch is pending, including the frame it completes, so LateUpdate
    /// skips process on that frame. With deltaTime 1/60, the 0.5 s timer reaches zero on about the
    /// 30th frame, and then init and fade_in run.
    /// </summary>
    public bool updateChangeState()
    {
        bool ret = false;

        //ステート切り替え
        if(change_state != STATE_NULL)
        {
            ret = true;
            change_state_timer -= Time.deltaTime;
            if(change_state_timer <= 0)
            {
                // main_state is not changed here; the target's init sets it, as MenuCode.init does
                // with STATE_MENU. Values not listed run no init but still fade in and clear the
                // switch.
                switch(change_state)
                {
                case STATE_RESOURCE:
                    resourceCode.init();    //リソースコードのinit
                    break;
                case STATE_INTRO:
                    introCode.init();       //イントロコードのinit
                    break;
                case STATE_MENU:
                    menuCode.init();        //メニューコードのinit
                    break;
                case STATE_GAME:
                    gameCode.init();        //ゲームコードのinit
                    break;
                case STATE_ANSWER:
                    answerCode.init();      //解説コードのinit
                    break;
                case STATE_RESULT:
                    resultCode.init();      //リザルトコードのinit
                    break;
                }

                //切り替え演出呼び出し
                Animation anim = objectFadeBase.transform.Find("anim").GetComponent<Animation>();
                anim["fade_in"].speed = 1.0f;   //逆再生にする場合、ここを-1にすること
                anim["fade_in"].time = 0;       //開始地点
                anim.Play("fade_in");

                // Cleared only after init, so a switch requested inside init is overwritten.
                change_state = STATE_NULL;
            }
        }

        return ret;
    }

    //■メインプロセス
    void LateUpdate()
    {
        //ステート切り替え中は各シーンを呼び出さない
        if(updateChangeState())return;

        // While main_state stays STATE_NULL, resourceCode.init is called every frame without any
        // fade until main_state changes.
        switch(main_state)
        {
        case STATE_NULL:
            resourceCode.init();    //リソースコードのinit
            break;
        case STATE_RESOURCE:
            resourceCode.process(); //リソースコードの呼び出し
            break;
        case STATE_INTRO:
            introCode.process();    //イントロコードの呼び出し
            break;
        case STATE_MENU:
            menuCode.process();     //メニューコードの呼び出し
            break;
        case STATE_GAME:
            gameCode.process();     //ゲームコードの呼び出し
            break;
        case STATE_ANSWER:
            answerCode.process();   //解説コードの呼び出し
            break;
        case STATE_RESULT:
            resultCode.process();   //リザルトコードの呼び出し
            break;
        }
    }

    //■ウェイト処理
    //ウェイトタイマーを指定時間待つ
    public bool checkWaitTimer()
    {
        // Returns true when no wait is set, or on the frame the countdown reaches zero, and then
        // resets wait_timer to 0 so later calls keep returning true. Example: 0.1 with deltaTime
        // 0.0167 returns false for 5 frames and true on the 6th.
        bool ret = false;

        if(wait_timer != 0)
        {
            wait_timer -= Time.deltaTime;
            if(wait_timer <= 0)
            {
                wait_timer = 0;
                ret = true;
            }
        }
        else
        {
            ret = true;
        }

        return ret;
    }

    //■入力チェック
    //指定した入力ステータスのボタンが押されているか
    public bool checkInput(int code)
    {
        int i;
        bool ret = false;

        // Both input slots are checked. A matching slot is reset to 0, which consumes the press,
        // and the result is true if either slot matched.
        for(i=0;i<2;i++)
        {
            if(inputCode.input_status[i] == code)
            {
                inputCode.input_status[i] = 0;
                ret = true;
            }
        }

        return ret;
    }

    //■入力チェック
    //ゲームステージを選択したか
    public int checkInputStageBar()
    {
        int i;
        int ret = -1;

        //タッチ時に入力チェック
        for(i=0;i<2;i++)
        {
            // Stage bar codes are 7000000 plus the stage index, so 7000042 yields 42. A tap counts
            // only if checkInputDistance between the down and current positions is below 0.01,
            // which keeps drags from selecting.
            if(inputCode.input_status[i] >= 7000000 && inputCode.input_status[i] <= 7000000 + 200)
            {
                if(0.01f > inputCode.checkInputDistance(inputCode.input_world_down_x[i],inputCode.input_world_down_y[i],inputCode.input_world_now_x[i],inputCode.input_world_now_y[i]))
                {
                    // If both slots qualify, the second slot's index is returned. When nothing
                    // qualifies the result stays -1.
                    ret = (inputCode.input_status[i] - 7000000);
                    inputCode.input_status[i] = 0;
                }
            }
        }

        return ret;
    }

    //■入力チェック
    //問題セット/ステージセレクトを選択したか
    public int checkInputSeriesBar()
    {
        int i;
        int ret = -1;

        //タッチ時に入力チェック
        for(i=0;i<2;i++)
        {
            // Both bounds are 18000000, so only that exact code passes and a qualifying tap
            // returns 0; otherwise the result is -1.
            if(inputCode.input_status[i] >= 18000000 && inputCode.input_status[i] <= 18000000)
            {
                if(0.01f > inputCode.checkInputDistance(inputCode.input_world_down_x[i],inputCode.input_world_down_y[i],inputCode.input_world_now_x[i],inputCode.input_world_now_y[i]))
                {
                    ret = (inputCode.input_status[i] - 18000000);
                    inputCode.input_status[i] = 0;
                }
            }
        }

        return ret;
    }

    //■UI入力チェック
    //UIタッチの有無
    public bool checkUIButton(int code)
    {
        // -1, the initial value of ui_button_status, means no UI touch; any other code returns
        // true.
        bool ret = false;
        if(code == -1)
        {
            ret = false;
        }
        else
        {
            ret = true;
        }

        return ret;
    }

    // データ読み込む
    public void loadData()
    {
        int    j;

        // saveData writes check as 1. A 0, which is PlayerPrefs' default for a missing key,
        // therefore means nothing was saved and the defaults are used: volume 1.0, not reviewed,
        // all stages 0, launch count 0.
        int check = PlayerPrefs.GetInt("check");
        if( check == 0 )
        {
            // 初回起動時
            // リセットする
            data_volume             = 1.0f;
            data_is_review          = 0;
            for( j = 0 ; j < 200 ; j++ )
            {
                data_stage[j] = 0;
            }
            data_launch_count = 0;
        }
        else
        {
            // 読み込む
            data_volume             = PlayerPrefs.GetFloat("data_volume");
            data_is_review          = PlayerPrefs.GetInt("data_is_review");
            for( j = 0 ; j < 200 ; j++ )
            {
                // Keys are built from the index, for example data_stage[5]. They must match the
                // keys in saveData exactly or saved progress reads back as 0.
                data_stage[j] = PlayerPrefs.GetInt("data_stage["+j+"]");
            }
            data_launch_count       = PlayerPrefs.GetInt("data_launch_count");
        }
    }

    // データを書き込む
    public void saveData()
    {
        int    j;

        // Setting check to 1 makes the next loadData read stored values instead of defaults. All
        // 200 stage keys are rewritten on every call.
        PlayerPrefs.SetInt("check",1);
        PlayerPrefs.SetFloat("data_volume",             data_volume);
        PlayerPrefs.SetInt("data_is_review",            data_is_review);
        for( j = 0 ; j < 200 ; j++ )
        {
            PlayerPrefs.SetInt("data_stage["+j+"]",     data_stage[j]);
        }
        PlayerPrefs.SetInt("data_launch_count",         data_launch_count);
    }

    //■レビュー処理

    //レビューを呼ぶ
    public void reviewCall()
    {
        // The review flag is saved before the store page opens.
        data_is_review = 1;
        saveData();

        Application.OpenURL(dataCode.REVIEW_URL);
    }
    //レビューダイアログを表示する
    public void showReview(bool flag)
    {
        if(flag == true)
        {
            // During a game, pen input is turned off while the dialog is open and turned back on
            // when it closes. In other states only the dialog and show_review change.
            if(main_state == STATE_GAME)
            {
                pencilInputCode.setEnable(false);
            }
            show_review = true;
            objectReviewBase.SetActive(true);
        }
        else
        {
            if(main_state == STATE_GAME)
            {
                pencilInputCode.setEnable(true);
            }
            show_review = false;
            objectReviewBase.SetActive(false);
        }
    }

    //■シェア呼び出し
    public void socialConnectorShare(string str,string texture_str)
    {
        // An empty texture_str shares text only; otherwise it is passed with the text to
        // ShareTextWithImage.
        if(texture_str == "")
        {
            GameObject.Find("System/SocialConnectorCode").GetComponent<SocialConnectorCode>().ShareText(str);
        }
        else
        {
            GameObject.Find("System/SocialConnectorCode").GetComponent<SocialConnectorCode>().ShareTextWithImage(str,texture_str);
        }
        return;
    }

    //PNG Save処理

    public bool pngInCheck(int index)
    {
        bool ret = false;

        // Files are named by index inside persistentDataPath, so index 3 maps to
        // persistentDataPath/3.png. pngSave and pngDelete build the same path.
        if (File.Exists(Application.persistentDataPath + "/" + index + ".png"))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }
        return ret;
    }

    public bool pngSave(int index ,byte[] bytes)
    {
        bool ret = false;

        // フルパスを取得
        try {
            // WriteAllBytes replaces an existing file. Any exception, such as an I/O error or null
            // bytes, becomes a false return.
            File.WriteAllBytes(Application.persistentDataPath + "/" + index + ".png", bytes);
            ret = true;
        } catch (System.Exception) {
            ret = false;
        }
        return ret;
    }

    public void pngDelete(int index)
    {
        // A missing file is skipped, so a repeated delete does nothing.
        if (File.Exists(Application.persistentDataPath + "/" + index + ".png"))
        {
            File.Delete (Application.persistentDataPath + "/" + index + ".png");
        }
    }


    public void setDraft0(GameObject go,int index)
    {
        // Resources.Load returns null when no sprite exists at Images/Drafts/index, which leaves
        // the draft child empty. setDraft1 does the same with pngToSprite1, so two drafts can be
        // held at once.
        pngToSprite0 = Resources.Load <Sprite>("Images/Drafts/"+index);
        go.transform.Find("draft").GetComponent<SpriteRenderer>().sprite = null;
        go.transform.Find("draft").GetComponent<SpriteRenderer>().sprite = pngToSprite0;
    }
    public void setDraft1(GameObject go,int index)
    {
        pngToSprite1 = Resources.Load <Sprite>("Images/Drafts/"+index);
        go.transform.Find("draft").GetComponent<SpriteRenderer>().sprite = null;
        go.transform.Find("draft").GetComponent<SpriteRenderer>().sprite = pngToSprite1;
    }

}
