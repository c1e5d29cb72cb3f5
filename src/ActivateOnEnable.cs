/*
 * Waits until the end of the first frame after Start, then runs the assigned tween's open-close
 * animation once.
 */
using UnityEngine;
using System.Collections;
public class ActivateOnEnable : MonoBehaviour
{
    public EasyTween EasyTweenStart;
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
