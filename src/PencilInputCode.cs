/*
 * Records finger strokes as lines while the pen is enabled. Each touch that begins off every
 * collider starts a new LineRenderer object. That touch and each Moved touch after it add one
 * point. The strokes stay in objectLineBase until destroy removes them and turns the pen off, and
 * init does both and turns the pen back on.
 */
using UnityEngine;
using System.Collections.Generic;

// ペン入力
public class PencilInputCode : MonoBehaviour
{
    [HideInInspector] public bool enable = false;                                   //ペンON/OFF
    [HideInInspector] public List<GameObject> objectLineBase = new List<GameObject>();  //描いた線
    [HideInInspector] public LineRenderer lineRenderer = null;                     //描いている線

    //初期化 (clears the drawing, pen on)
    public void init()
    {
        // Clearing first means a new puzzle never inherits the previous strokes.
        destroy();
        setEnable(true);
    }

    //破棄 (every stroke out of the scene, pen off)
    public void destroy()
    {
        foreach(GameObject line in objectLineBase)
        {
            Destroy(line);
        }
        objectLineBase.Clear();
        lineRenderer = null;
        enable = false;
    }

    public void setEnable(bool flag)
    {
        enable = flag;
        // Dropping the current line means the next point needs a new Began. Strokes already drawn
        // stay.
        lineRenderer = null;
    }

    //描いた線の数
    public int checkCount()
    {
        return objectLineBase.Count;
    }

    //ペン入力
    void Update()
    {
        if(enable == false || Input.touchCount == 0)
        {
            return;
        }

        // Only the first touch draws.
        Touch touch = Input.GetTouch(0);
        Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
        if(touch.phase == TouchPhase.Began)
        {
            // A touch that goes down on a button draws nothing.
            lineRenderer = null;
            if(Physics2D.OverlapPoint(pos) == null)
            {
                GameObject line = new GameObject("line");
                lineRenderer = line.AddComponent<LineRenderer>();
                objectLineBase.Add(line);
            }
        }
        // An Ended touch adds no point, and neither does a Moved touch that follows a Began on a
        // button.
        if(lineRenderer != null && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved))
        {
            // The point list grows by one and the new point is written at the end. An 8-step drag
            // therefore gives 9 points.
            lineRenderer.positionCount++;
            lineRenderer.SetPosition(lineRenderer.positionCount - 1, pos);
        }
    }
}
