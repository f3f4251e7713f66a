/*
 * Handles the first state: it applies the saved volume to both audio sources, then waits on
 * MainProcessCode's timer before switching to the intro. It shows nothing, so destroy is empty.
 */
using UnityEngine;

// リソース
public class ResourceCode : MonoBehaviour
{
    [HideInInspector] public MainProcessCode mainProcessCode = null;
    [HideInInspector] public SoundCode soundCode = null;

    //初期化処理
    void Start()
    {
        mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>();
        soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
    }

    //ステートを切り替える時にメインプロセスから呼び出される
    public void init()
    {
        mainProcessCode.destroyAll();

        mainProcessCode.main_state = MainProcessCode.STATE_RESOURCE;
        mainProcessCode.sub_state = 0;
        mainProcessCode.wait_timer = 0.0f;

        // 保存した音量を反映
        soundCode.setBGMVolume(mainProcessCode.data_volume);
        // One saved value drives both the music and the effects.
        soundCode.setSEVolume(mainProcessCode.data_volume);
    }

    //破棄処理 (nothing is shown)
    public void destroy()
    {
    }

    //メインプロセス
    public void process()
    {
        if(mainProcessCode.checkWaitTimer())
        {
            mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO);//イントロ画面へ
        }
    }
}
