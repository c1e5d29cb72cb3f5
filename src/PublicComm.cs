/*
 * Exposes the most recently started instance statically, along with an animator and an image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PublicComm : MonoBehaviour {

    public static PublicComm Instance;

    public Animator _JSAnim;
    public Image _JSImage;

	// Use this for initialization
	void Start () {
        Instance = this;
	}
}
