/*
 * Animates a UI bubble. It spawns at a random x near the bottom, rises while growing toward a
 * random target size, and respawns once its local y passes the screen height captured at creation.
 * StartBubble and ChangeBubble keep this loop going through InvokeRepeating.
 */
using UnityEngine;

public class BubbleRandom : MonoBehaviour
{

    public Vector2 _sizeBigger;
    public float _speed = 0.03f;
    public float MoveSpeed = 100;
    private int m_height = Screen.height;
    private int m_width = Screen.width;
    private RectTransform m_rt;
    private Vector2 m_tempSize = Vector2.zero;
    private float m_waitTime;
    void Start()
    {
        m_rt = GetComponent<RectTransform>();
        StartBubble();
    }

    /// <summary>
    /// 开始泡泡的移动
    /// </summary>
    private void StartBubble()
    {
        // Cancelling the previous repeat first keeps a restart from stacking two schedules.
        CancelInvoke("ChangeBubble");
        int x = Random.Range(0, m_width);
        m_rt.anchoredPosition = new Vector2(x, 20);
        m_rt.sizeDelta = Vector2.zero;
        // Random.Range with ints excludes the top value, so the tick interval is 0.01 to 0.04
        // seconds.
        _speed = Random.Range(1, 5) / 100f;
        m_tempSize = _sizeBigger * Random.Range(1.0f, 2.0f);
        // This is also an integer range, so the first tick waits 1, 2 or 3 seconds.
        m_waitTime = Random.Range(1, 4);
        InvokeRepeating("ChangeBubble", m_waitTime, _speed);
    }

    /// <summary>
    /// 改变泡泡
    /// </summary>
    private void ChangeBubble()
    {
        float m_y = m_rt.localPosition.y;
        if (m_y < m_height)
        {
            transform.Translate(Vector3.up * Time.deltaTime * MoveSpeed);
            m_rt.sizeDelta = Vector2.Lerp(m_rt.sizeDelta, m_tempSize, Time.deltaTime);
        }
        else
        {
            StartBubble();
        }
    }
}
