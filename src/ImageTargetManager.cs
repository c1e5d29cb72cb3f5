/*
 * Enables the assigned _parent object three seconds after Start, using a coroutine that waits and
 * then activates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageTargetManager : MonoBehaviour {

    public GameObject _parent; 

	void Start ()
    {
                StartCoroutine(AddArImageTarget(3));
    }

    IEnumerator AddArImageTarget(float time)
    {
        yield return new WaitForSeconds(time);
        _parent.SetActive(true);
    }
}
