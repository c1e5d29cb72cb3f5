/*
 * Exposes the most recently started instance through the static Instance set in Start; the
 * tracking callbacks are empty.
 */
using UnityEngine;

public class PaintConn : MonoBehaviour {

    public PaintScreenTexture _paintScreenTexture;

    public static PaintConn Instance;
	// Use this for initialization
	void Start () {
        Instance = this;
    }

    public void OnTrackingFound()
    {
    }

    public void OnTrackingLost()
    {
    }
}
