/*
 * Turns up to two touches each frame into button codes and world positions for the other scripts.
 * When a touch begins, the object under it is looked up by name and its code is stored. When that
 * touch ends, input_status carries the code for that one frame only and is zeroed again on the
 * next Update. getButtonCode maps fixed names to codes in bands of a million, and stage bars to
 * 7000000 plus their number.
 */
using UnityEngine;

// 入力
public class InputCode : MonoBehaviour
{
    // Two touch slots; a slot's status holds, for the frame in which the touch ends, the code of
    // the object that it went down on (0 where none).
    [HideInInspector] public int[] input_status = new int[2];
    /// <summary>
    /// The code taken when this slot's touch began; it is kept until the next Began.
    /// </summary>
    [HideInInspector] public int[] input_down_status = new int[2];
    [HideInInspector] public float[] input_world_down_x = new float[2];
    [HideInInspector] public float[] input_world_down_y = new float[2];
    [HideInInspector] public float[] input_world_now_x = new float[2];
    [HideInInspector] public float[] input_world_now_y = new float[2];

    //タッチ入力
    void Update()
    {
        int i;

        for(i=0;i<2;i++)
        {
            // Clearing the status every frame means a release is reported for exactly one frame.
            input_status[i] = 0;
            // A slot with no touch this frame keeps its last positions.
            if(i >= Input.touchCount) continue;

            Touch touch = Input.GetTouch(i);
            Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
            input_world_now_x[i] = pos.x;
            input_world_now_y[i] = pos.y;
            if(touch.phase == TouchPhase.Began)
            {
                input_world_down_x[i] = pos.x;
                input_world_down_y[i] = pos.y;
                Collider2D collider = Physics2D.OverlapPoint(pos);
                // An object with no matching name gives 0, the same as a touch on empty space.
                input_down_status[i] = (collider == null) ? 0 : getButtonCode(collider.gameObject.name);
            }
            if(touch.phase == TouchPhase.Ended)
            {
                // The code recorded when the touch began counts, even if the finger moved off the
                // button.
                input_status[i] = input_down_status[i];
            }
        }
    }

    //オブジェクト名からボタンコードへ
    int getButtonCode(string name)
    {
        if(name.StartsWith("STAGE_BAR_"))
        {
            // The number follows the 10-character prefix. For example, "STAGE_BAR_12" gives
            // 7000012.
            return 7000000 + int.Parse(name.Substring(10));
        }
        switch(name)
        {
        case "TEXT_INTRO_LOGO":         return 1000;
        case "BUTTON_GAME_START":       return 1000000;
        case "BUTTON_REVIEW":           return 2000000;
        case "BUTTON_DECORD":           return 3000000;
        case "BUTTON_MUSIC_ON_PUSH":    return 4000000;
        case "BUTTON_MUSIC_OFF_PUSH":   return 5000000;
        case "BUTTON_BACK":             return 6000000;
        case "BUTTON_CLOSE":            return 8000000;
        case "BUTTON_TUTO":             return 9000000;
        case "BUTTON_ANSWER":           return 10000000;
        case "BUTTON_CONFIG":           return 11000000;
        case "BUTTON_SHARE":            return 12000000;
        case "BUTTON_RESET":            return 13000000;
        case "BUTTON_NEXT":             return 14000000;
        case "BUTTON_YES":              return 19000000;
        case "BUTTON_NO":               return 20000000;
        case "BUTTON_PRIVACY_POLICY2":  return 21000000;
        case "BUTTON_PRIVACY_POLICY":   return 24000000;
        }
        return 0;
    }

    //2点間の距離
    public float checkInputDistance(float x1, float y1, float x2, float y2)
    {
        // The distance is Euclidean; for example, (0,0) to (3,4) gives 5.
        return (float)System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
    }
}
