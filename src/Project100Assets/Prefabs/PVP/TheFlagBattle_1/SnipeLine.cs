/*
 * Draws a line that grows from a start point along a direction until it is 20 units long, then
 * fades out and is ready for reuse. InitSnipeLine arms it, Update extends the end point each
 * frame, and the coroutine fades the alpha and clears both flags.
 */
using UnityEngine;
using System.Collections;

public class SnipeLine : MonoBehaviour
{
    public LineRenderer line;
    public bool isFadeOut;
    public Color startColor;
    private float m_speed;

    public bool m_bTrigger;
    public Vector3 m_startPositon;
    public Vector3 m_currentPosition;

    public Vector3 m_direction;
    private float MAX_LINE_DISTANCE = 20f;

    public void InitSnipeLine(Vector3 _position, Vector3 _direction, float _speed)
    {
        m_startPositon = m_currentPosition = _position;
        line.SetPosition(0, _position);
        line.SetPosition(1, _position);
        startColor.a = 1;
        line.SetColors(startColor, startColor);

        m_speed = _speed;
        m_direction = _direction;
        m_bTrigger = true;
    }
    void Update()
    {
        //测试代码
        if (!m_bTrigger && SimInput.GetAxis("Fire1") > 0)
        {
            InitSnipeLine(Vector3.zero, new Vector3(1, 0, 0), 150);
        }


        if (m_bTrigger && !isFadeOut)
        {
            // At speed 150 and 60 frames a second the end moves 2.5 units a frame, so about 8
            // frames reach the limit.
            float distance = Vector3.Distance(m_startPositon, m_currentPosition);
            if (distance >= MAX_LINE_DISTANCE)
            {
                FadeLine();
            }
            else
            {
                m_currentPosition = m_currentPosition + Time.deltaTime * m_speed * m_direction;
                line.SetPosition(1, m_currentPosition);
            }
        }
    }

    #region 线渐隐
    public void FadeLine()
    {
        if (isFadeOut)
            return;
        StartCoroutine(LineFadeOut());
    }

    private IEnumerator LineFadeOut()
    {
        isFadeOut = true;
        startColor.a = 1;
        // Runs 0.25 seconds of fixed steps, dropping alpha 4 per second; a 0.02 step gives 12
        // steps of 0.08, ending at 0.04.
        for (int i = 0, count = (int)(0.25 / Time.fixedDeltaTime); i < count; i++)
        {
            startColor.a -= 4 * Time.fixedDeltaTime;
            line.SetColors(startColor, startColor);
            yield return new WaitForFixedUpdate();
        }
        isFadeOut = false;
        m_bTrigger = false;
    }
    #endregion
}
