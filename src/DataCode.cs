using UnityEngine;

// 問題データ
public class DataCode : MonoBehaviour
{
    // MISSION_TABLE holds seven columns a puzzle; these are the column offsets.
    [HideInInspector] public int MISSION_TABLE_INDEX = 0;         //問題番号
    [HideInInspector] public int MISSION_TABLE_STAGE_NAME = 1;    //メニューの表示名
    [HideInInspector] public int MISSION_TABLE_QUESTION = 2;      //問題文
    [HideInInspector] public int MISSION_TABLE_DRAFT = 3;         //下絵 (Images/Drafts/0/<key>)
    [HideInInspector] public int MISSION_TABLE_EXPLANATION = 4;   //解説
    [HideInInspector] public string[] MISSION_TABLE = new string[200 * 7];

    [HideInInspector] public string REVIEW_URL = "https://www.example.com/store/review";
    [HideInInspector] public string PRIVACY_POLICY_URL = "https://www.example.com/privacy.html";
    [HideInInspector] public string TWITTER_MESSAGE0 = "200 drawing puzzles https://www.example.com/store";

    //■起動直後処理
    void Awake()
    {
        int i, j;

        // The real puzzles are not here: each row is a placeholder numbered as its row.
        for(i = 0; i < 200; i++)
        {
            for(j = 0; j < 7; j++)
            {
                MISSION_TABLE[i*7 + j] = "";
            }
            MISSION_TABLE[i*7 + MISSION_TABLE_INDEX] = "" + (i + 1);
            MISSION_TABLE[i*7 + MISSION_TABLE_STAGE_NAME] = "Stage " + (i + 1);
            MISSION_TABLE[i*7 + MISSION_TABLE_QUESTION] = "Question " + (i + 1);
            MISSION_TABLE[i*7 + MISSION_TABLE_DRAFT] = "" + (i + 1);
            MISSION_TABLE[i*7 + MISSION_TABLE_EXPLANATION] = "Explanation " + (i + 1);
        }
    }
}
