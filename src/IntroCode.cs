/*
 * Runs the title screen. init clears the scene, sets the main state to intro, shows the screen
 * object and starts the first BGM track. It also shows the music button that matches the saved
 * volume. process is then called repeatedly and polls MainProcessCode.checkInput with the codes
 * below to open links, switch to the menu, toggle and save the volume, or count logo taps. destroy
 * only hides the screen object, so the next init reuses it. Start must have cached the System
 * components before init or process run.
 */
using UnityEngine;

public class IntroCode : MonoBehaviour
{
	/// <summary>
	/// Input codes passed to checkInput; each one identifies one touchable element of the intro
	/// screen.
	/// </summary>
	private const int BUTTON_GAME_START       = 1000000;
	private const int BUTTON_REVIEW           = 2000000;
	private const int BUTTON_DECORD           = 3000000;
	private const int BUTTON_MUSIC_ON         = 4000000;
	private const int BUTTON_MUSIC_OFF        = 5000000;
	private const int BUTTON_PRIVACY_POLICY2  = 21000000;
	private const int BUTTON_PRIVACY_POLICY   = 24000000;
	private const int TEXT_INTRO_LOGO         = 1000;
	
	[HideInInspector] public MainProcessCode mainProcessCode;
	[HideInInspector] public SoundCode soundCode;
	[HideInInspector] public InputCode inputCode;
	[HideInInspector] public DataCode dataCode;
	
	public GameObject	prefabIntroBase;			// イントロ画面プレハブ
	
	[HideInInspector] public GameObject objectIntroBase;	// イントロ画面オブジェクト
	
	/// <summary>
	/// Logo taps counted since the last init; process uses it for the hidden command.
	/// </summary>
	[HideInInspector] public int count;
	
	// Initialization
	void Start(){
		mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>();
		soundCode       = GameObject.Find("System/SoundCode").GetComponent<SoundCode>();
		inputCode       = GameObject.Find("System/InputCode").GetComponent<InputCode>();
		dataCode        = GameObject.Find("System/DataCode").GetComponent<DataCode>();
	
	}
	
	// Initialize
	public void	init(){
		mainProcessCode.destroyAll();				// 全オブジェクト消去
		
		mainProcessCode.main_state = MainProcessCode.STATE_INTRO;			// イントロ
		mainProcessCode.sub_state = 0;
		mainProcessCode.wait_timer = 0.0f;
		
		// プレハブからオブジェクトを作成
		if( objectIntroBase == null ){
			objectIntroBase = Instantiate( prefabIntroBase );
		}
		
		// オブジェクト初期化
		objectIntroBase.SetActive(true);		// 描画ON
		
		// BGM再生
		soundCode.playBGM(0, true);
		
		// 音量のON/OFF
		if(mainProcessCode.data_volume == 1){
			objectIntroBase.transform.Find("BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(true);
			objectIntroBase.transform.Find("BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(false);
		}
		else{
			objectIntroBase.transform.Find("BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(false);
			objectIntroBase.transform.Find("BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(true);
		}
		
		count = 0;
		
	} // void
	
	// Destroy
	public void	destroy(){
		if( objectIntroBase != null ){
			objectIntroBase.SetActive(false);
		}
	} // void
	
	/// <summary>
	/// Hides the privacy canvas nested under BUTTON_PRIVACY; init must already have created the
	/// screen object.
	/// </summary>
	public void	Close(){
		objectIntroBase.transform.Find("BUTTON_PRIVACY/Canvas").gameObject.SetActive(false);
	}
	
	
	// Process
	public void process(){
		int c;
		
		// プライバシーポリシーボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_PRIVACY_POLICY ) == true ){
			Application.OpenURL("http://www.privacy-policy.example/policy.html");
		}
		
		// ゲームスタートボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_GAME_START ) == true ){
			soundCode.playSE(0, true);
			mainProcessCode.setChangeState( MainProcessCode.STATE_MENU );				// ゲームセレクトへ
		}
	
		// Google Playのレビューボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_REVIEW ) == true ){
			mainProcessCode.reviewCall();						// レビューを促す
		}
	
		// Decordボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_DECORD ) == true ){
		}
		
	
		// ミュージックON/OFFボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_MUSIC_ON ) == true || mainProcessCode.checkInput( IntroCode.BUTTON_MUSIC_OFF ) == true ){
			soundCode.playSE(0, true);
			if( mainProcessCode.data_volume == 1.0f ){
				mainProcessCode.data_volume = 0.0f;
				objectIntroBase.transform.Find("BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(false);
				objectIntroBase.transform.Find("BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(true);
			}
			else{
				mainProcessCode.data_volume = 1.0f;
				objectIntroBase.transform.Find("BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(true);
				objectIntroBase.transform.Find("BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(false);
			}
			soundCode.setBGMVolume(mainProcessCode.data_volume);
			soundCode.setSEVolume(mainProcessCode.data_volume);
			mainProcessCode.saveData();				// データをセーブ
		}
		
		
		// プライバシーポリシーボタン押下
		if( mainProcessCode.checkInput( IntroCode.BUTTON_PRIVACY_POLICY2 ) == true ){
			Application.OpenURL( dataCode.PRIVACY_POLICY_URL );
		}
		
		// 隠しコマンド
		if( mainProcessCode.checkInput( IntroCode.TEXT_INTRO_LOGO ) == true ){
			// カウント
			count++;
			// The 101st registered tap and every later one mark stage entries 0 through 199 as
			// cleared; a new init resets the count to zero.
			if( count > 100 ){
				// 全クリアにする
				for(c=0; c<200; c++){
					mainProcessCode.data_stage[c] = 1;	// クリアにする
				}
			}
		}
		
	} // void
	
} // class
