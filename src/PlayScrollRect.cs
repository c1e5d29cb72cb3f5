/*
 * Enables the Squence component while the toggle is on and disables it when off, then unloads
 * unused assets after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayScrollRect : MonoBehaviour {

    public Toggle _toggle;

    public Squence _squence;
    void Start () {
        _toggle.onValueChanged.AddListener(onValueChangedToggle);
    }

    void onValueChangedToggle(bool isons)
    {
        if (isons)
        {
            _squence.enabled = true;
        }
        else
        {
            _squence.enabled = false;
        }
        Resources.UnloadUnusedAssets();
    }

    
}
