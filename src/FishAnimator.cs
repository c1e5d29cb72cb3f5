/*
 * Controls a fish model's Animator. Once the "Appear" state finishes it sets CanLoop. A double tap
 * on a collider while in "Loop" picks an action index and sets ActionIndex, which is reset to 0
 * after that "Act" state has played through. Double taps are detected by remembering the first
 * tapped collider's name and clearing it after about 0.3 seconds.
 */
using UnityEngine;

public class FishAnimator : MonoBehaviour
{
    public delegate void FishAnimatorEvent(string trackedState);
    public static event FishAnimatorEvent _fishIntroEvent;

    public int _actCount = 1;

    private int m_hitCount = 0;
    private int m_ActIndex = 1;
    private string m_ActName = string.Empty;
    private string m_lastClickName = string.Empty;
    private bool m_isChangeAnimation = true; //用于判断是否从出现动画切换到循环动画
    
    private RaycastHit m_hit;
    private LayerMask m_mask;
    private Animator m_animator;
    private AnimatorStateInfo m_info;

    private float m_deltatime;
    private bool m_startCount;
    private bool m_isBackToLoop;

    /// <summary>
    /// Each time the fish is enabled, the appear-to-loop handoff restarts and CanLoop is cleared.
    /// </summary>
    void OnEnable()
    {
        m_animator = gameObject.GetComponent<Animator>();
        m_isChangeAnimation = true;
        m_animator.SetBool("CanLoop", false);
    }

    void OnDisable()
    {
    }

    void Update()
    {
        if (m_isChangeAnimation)
        {
            m_info = m_animator.GetCurrentAnimatorStateInfo(0);

            // A normalizedTime of 1 means one full play of Appear has finished.
            if (m_info.IsName("Appear") && m_info.normalizedTime >= 1)
            {
                m_animator.SetBool("CanLoop", true);
                m_isChangeAnimation = false;
            }
        }

        if (m_startCount)//检测是否是双击
        {
            // The first tap resets m_deltatime to 0. A second tap on the same collider name within
            // about 0.3 s counts as a double tap; after that, the name is cleared and the next tap
            // starts a new window.
            if (m_deltatime > .3f)
            {
                m_startCount = false;
                m_lastClickName = string.Empty;
            }
            else
            {
                m_deltatime += Time.deltaTime;
            }
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Debug.DrawLine(ray.origin, m_hit.point, Color.red, 2);

                if (Physics.Raycast(ray, out m_hit, 300000))
                {
                    m_hitCount++;
                    //双击
                    if (m_hit.collider.name.Equals(m_lastClickName))
                    {
                        m_info = m_animator.GetCurrentAnimatorStateInfo(0);
                        // A double tap outside the Loop state leaves the window running, so a
                        // third tap inside 0.3 s can still trigger the action.
                        if (m_info.IsName("Loop"))//双击模型触发
                        {
                            m_ActIndex = GetActIndex();
                            m_animator.SetInteger("ActionIndex", m_ActIndex);
                            // The name must match an Animator state, e.g. index 2 expects "Act2",
                            // or the return-to-loop check below never fires.
                            m_ActName = "Act" + m_ActIndex;
                            m_isBackToLoop = true;
                            m_lastClickName = string.Empty;
                            m_startCount = false;
                        }
                    }
                    else
                    {
                        // A first tap, or a tap on a different collider, restarts the window under
                        // this collider's name.
                        m_deltatime = 0;
                        m_lastClickName = m_hit.collider.name;
                        m_startCount = true;
                    }
                }
            }
        }
        if (m_isBackToLoop)
        {
            m_info = m_animator.GetCurrentAnimatorStateInfo(0);
            //当前动作播放完毕时 转回循环动画
            if (m_info.IsName(m_ActName) && m_info.normalizedTime > 1)
            {
                m_animator.SetInteger("ActionIndex", 0);
                Debug.Log(m_info.normalizedTime);
                m_isBackToLoop = false;
            }
        }
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so _actCount 3 gives 1, 2 or 3; a count of
    /// 1 returns 1 directly.
    /// </summary>
    private int GetActIndex()
    {
        if (_actCount == 1)
        {
            return _actCount;
        }
        return Random.Range(1, _actCount + 1);
    }
}
