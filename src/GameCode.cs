/*
 * Runs the game screen for the selected stage. init creates or reuses the game base object, fills
 * in the stage's draft image and question text, resets pencil input and sets up the popups.
 * process is then called repeatedly: it keeps the answer button in step with the pencil input
 * count and sends input to the open popup, or else to the main screen controls. The System
 * components that init and process use are found in Start, so Start must have run before either is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCode : MonoBehaviour {

	public string STR_QUESTION;

	/// <summary>
	/// Filled in Start by looking up fixed paths under System, so they are hidden from the
	/// Inspector.
	/// </summary>
	[HideInInspector] public MainProcessCode mainProcessCode;
	[HideInInspector] public DataCode dataCode;
	[HideInInspector] public PencilInputCode pencilInputCode;
	[HideInInspector] public InputCode inputCode;
	[HideInInspector] public SoundCode soundCode;
	public GameObject prefabGameBase;
    [HideInInspector] public GameObject objectGameBase;
    /// <summary>
    /// process checks popupTuto, then popupConfig, then popupCheck. The first one that is true
    /// handles all input for that call and returns early, which blocks the main screen controls.
    /// </summary>
    [HideInInspector] public bool popupTuto;
    [HideInInspector] public bool popupConfig;
    [HideInInspector] public bool popupCheck;
    /// <summary>
    /// Records which of BUTTON_ANSWER and button_answer_off is active, so process only changes them
    /// when the pencil count crosses zero.
    /// </summary>
    [HideInInspector] public bool answer_button_flag;
    
	void Start () {
		mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode> ();
		dataCode = GameObject.Find("System/DataCode").GetComponent<DataCode> ();
		pencilInputCode = GameObject.Find("System/PencilInputCode").GetComponent<PencilInputCode> ();
		inputCode = GameObject.Find("System/InputCode").GetComponent<InputCode> ();
		soundCode = GameObject.Find("System/SoundCode").GetComponent<SoundCode> ();
    }
	
	// 初期化
	public void init() {

		// プレハブを生成
		mainProcessCode.destroyAll();
		// Puts the main process into the game state with its sub-state and timer cleared before
		// the screen is built.
		mainProcessCode.main_state = MainProcessCode.STATE_GAME;
		mainProcessCode.sub_state = 0;
		mainProcessCode.wait_timer = 0.0f;
		// The instance is created only once. destroy just deactivates it, so a later init shows
		// the same object again.
		if(objectGameBase == null) {
			objectGameBase = Object.Instantiate(prefabGameBase);
		}
		objectGameBase.SetActive(true);
		answer_button_flag = false;

		// テーブルから問題を取得
		string draftKey = dataCode.MISSION_TABLE[mainProcessCode.selected_stage_index*7 + dataCode.MISSION_TABLE_DRAFT];
		objectGameBase.transform.Find("draft").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Drafts/0/" + draftKey);
		objectGameBase.transform.Find("draft").gameObject.SetActive(true);
		objectGameBase.transform.Find("white").gameObject.SetActive(false);
		// Shows the stage index in brackets on the first line and the question text on the next.
		objectGameBase.transform.Find("text").GetComponent<TextMesh>().text = "【问题." + dataCode.MISSION_TABLE[mainProcessCode.selected_stage_index*7 + dataCode.MISSION_TABLE_INDEX] + "】\n" + dataCode.MISSION_TABLE[mainProcessCode.selected_stage_index*7 + dataCode.MISSION_TABLE_QUESTION];

		// Clears the previous drawing before starting a fresh one.
		pencilInputCode.destroy ();
		pencilInputCode.init();

        // 解答ボタン表示
        objectGameBase.transform.Find("BUTTON_ANSWER").gameObject.SetActive(false);
        objectGameBase.transform.Find("button_answer_off").gameObject.SetActive(true);

        // ポップアップ表示
        if (!mainProcessCode.first_tuto_popup) {
			pencilInputCode.setEnable(false);
			mainProcessCode.first_tuto_popup = true;
			popupTuto = true;
			objectGameBase.transform.Find("popupTuto").gameObject.SetActive(true);
		}
		// The config and check popups are always closed at init.
		popupConfig = false;
		objectGameBase.transform.Find("popupConfig").gameObject.SetActive(false);
		popupCheck = false;
		objectGameBase.transform.Find("popupCheck").gameObject.SetActive(false);
    }

	// 破棄
	public void destroy() {
		if(objectGameBase != null) {
			objectGameBase.SetActive(false);
		}
	}

	public void process () {

		// 解答ボタン表示チェック
		if (pencilInputCode.checkCount () != 0) {
			if (answer_button_flag == false) {
				answer_button_flag = true;
				objectGameBase.transform.Find ("BUTTON_ANSWER").gameObject.SetActive(true);
				objectGameBase.transform.Find ("button_answer_off").gameObject.SetActive(false);
			}
		} else {
			if (answer_button_flag == true) {
				answer_button_flag = false;
				objectGameBase.transform.Find ("BUTTON_ANSWER").gameObject.SetActive(false);
				objectGameBase.transform.Find ("button_answer_off").gameObject.SetActive(true);
			}
		}

		// 入力チェック
		if (popupTuto) {
			if (mainProcessCode.checkInput (8000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(true);
				popupTuto = false;
				objectGameBase.transform.Find ("popupTuto").gameObject.SetActive(false);
			}
			return;
		} else if (popupConfig) {
			if (mainProcessCode.checkInput (8000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(true);
				popupConfig = false;
				objectGameBase.transform.Find ("popupConfig").gameObject.SetActive(false);
			}
			// These checks inside config are separate ifs, not else-ifs, so more than one can act
			// in the same call.
			if (mainProcessCode.checkInput (12000000)) {
				soundCode.playSE (0, true);
				mainProcessCode.socialConnectorShare (dataCode.TWITTER_MESSAGE0, "");
			}
			if (mainProcessCode.checkInput (4000000) || mainProcessCode.checkInput (5000000)) {
				soundCode.playSE (0, true);
				// Volume switches between exactly 1.0 and 0.0, and any other value becomes 1.0.
				// The new value goes to both BGM and SE and is then saved.
				if (mainProcessCode.data_volume == 1.0f) {
					mainProcessCode.data_volume = 0.0f;
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(false);
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(true);
				} else {
					mainProcessCode.data_volume = 1.0f;
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(true);
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(false);
				}
				soundCode.setBGMVolume (mainProcessCode.data_volume);
				soundCode.setSEVolume (mainProcessCode.data_volume);
				mainProcessCode.saveData ();
			}
			if (mainProcessCode.checkInput (2000000)) {
				soundCode.playSE (0, true);
				mainProcessCode.reviewCall ();
			}
			return;
		} else if (popupCheck) {
			if (mainProcessCode.checkInput (19000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(false);
				// Drawing stays off while the answer screen opens, so the answer cannot be changed
				// after it is confirmed.
				mainProcessCode.setChangeState (MainProcessCode.STATE_ANSWER);
			}
			if (mainProcessCode.checkInput (20000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(true);
				popupCheck = false; 
				objectGameBase.transform.Find ("popupCheck").gameObject.SetActive(false);
			}
			return;
		} else {
			// The main screen checks are separate ifs, so more than one can act in the same call.
			if (mainProcessCode.checkInput (6000000)) {
				soundCode.playSE (0, true);
				// Going back throws away the drawing before the menu opens.
				pencilInputCode.destroy ();
				mainProcessCode.setChangeState (MainProcessCode.STATE_MENU);
			} 
			if (mainProcessCode.checkInput (9000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(false);
				popupTuto = true;
				objectGameBase.transform.Find ("popupTuto").gameObject.SetActive(true);
			}
			if (mainProcessCode.checkInput (13000000)) {
				soundCode.playSE (0, true);
				// Calls init on the pencil input without the destroy call that init() uses.
				pencilInputCode.init();
			} 
			if (mainProcessCode.checkInput (11000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(false);
				// Sets the config music buttons to match the current volume before the popup
				// opens.
				if (mainProcessCode.data_volume == 1.0f) {
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(true);
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(false);
				} else {
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_ON_PUSH").gameObject.SetActive(false);
					objectGameBase.transform.Find ("popupConfig/BUTTON_MUSIC_OFF_PUSH").gameObject.SetActive(true);
				}
				popupConfig = true;
				objectGameBase.transform.Find ("popupConfig").gameObject.SetActive(true);
			}
			// Goes straight to the answer state and turns drawing off, without opening the check
			// popup.
			if (mainProcessCode.checkInput (10000000)) {
				soundCode.playSE (0, true);
				pencilInputCode.setEnable(false);
				mainProcessCode.setChangeState (MainProcessCode.STATE_ANSWER);
			}
		}
	}
}
