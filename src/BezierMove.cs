/*
 * Samples a quadratic Bézier curve from `from` to `to`, bent by the control point `skewing`, into
 * pointCount + 1 positions, then walks the object's local position through them once in the Start
 * coroutine. Awake fills linePointList so the list exists before the coroutine reads it.
 * OnDrawGizmos rebuilds it on every pass to draw the curve as yellow debug lines. The coroutine
 * adds up frame time and advances at most one point per pass once that sum exceeds time /
 * pointCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BezierMove : MonoBehaviour
{
    [Header("二阶贝塞尔曲线运动")]
    [Header("起点")]
    public Vector3 from;
    [Header("目标点")]
    public Vector3 to;
    [Header("偏移点")]
    public Vector3 skewing;
    [Header("曲线上点的个数")]
    [Range(1, 10000)]
    public int pointCount = 1000;
    [Header("运动总时长")]
    [Range(0, 10)]
    public float time;

    List<Vector3> linePointList;
    private float _curTimer;
    /// <summary>
    /// Starts at 1 because each step reads the pair of points at lineItem - 1 and lineItem.
    /// </summary>
    int lineItem = 1;

    private void Awake()
    {
        InitData();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        while (lineItem < linePointList.Count)
        {
            _curTimer += Time.deltaTime;

            // With time 2 and pointCount 1000 the threshold is 0.002 s, shorter than a 60 fps
            // frame, so the object moves one point per loop pass and the walk lasts pointCount
            // passes rather than `time` seconds.
            if (_curTimer > time / pointCount)
            {
                _curTimer = 0;

                // Lerp with t = 1 returns its second argument, so this places the object exactly
                // on point lineItem.
                transform.localPosition = Vector3.Lerp(linePointList[lineItem - 1], linePointList[lineItem], 1.0f);
                lineItem++;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (lineItem >= linePointList.Count)
        {
            lineItem = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    //二阶贝塞尔曲线公式
    Vector3 Bezier(Vector3 from, Vector3 skewing, Vector3 to, float t)
    {
        // m and n interpolate along the two legs and p interpolates between them, giving
        // (1-t)²·from + 2t(1-t)·skewing + t²·to; at t = 0.5 that is 0.25·from + 0.5·skewing +
        // 0.25·to.
        Vector3 m = (1 - t) * from + t * skewing; //公式左边
        Vector3 n = (1 - t) * skewing + t * to; //公式右边
        Vector3 p = (1 - t) * m + t * n;
        return p;
    }

    void InitData()
    {
        linePointList = new List<Vector3>();

        // The bound pointCount + 1 lets t reach exactly 1, so the last point is `to`; with
        // pointCount 4, t takes 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < pointCount + 1; i++)
        {
            Vector3 p = Bezier(from, skewing, to, (float)i / pointCount);
            linePointList.Add(p);
        }
    }

    public void OnDrawGizmos()
    {
        InitData();

        Gizmos.color = Color.yellow;
        for (int i = 0; i < linePointList.Count - 1; i++)
        {
            Debug.DrawLine(linePointList[i], linePointList[i + 1], Color.yellow);
        }
    }
}
