using UnityEngine;

/// <summary>
/// A frame sequence: while enabled, m_current steps through _count frames at _fps, and starts
/// again when _loop is set.
/// </summary>
public class Squence : MonoBehaviour
{
    public int _count = 20;
    public float _fps = 10;
    public bool _loop = true;
    public int m_current;

    private float m_time;

    void Update()
    {
        m_time += Time.deltaTime;
        if (m_time < 1 / _fps)
        {
            return;
        }
        m_time -= 1 / _fps;
        if (m_current < _count - 1)
        {
            m_current++;
        }
        else if (_loop)
        {
            m_current = 0;
        }
    }
}
