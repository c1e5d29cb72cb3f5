/*
 * Holds one aquarium's texture index plus its downloaded and update flags.
 */
using UnityEngine;

public class AquariumModel : MonoBehaviour {

    public int _texIndex;
    public bool _isDownLoaded;
    public bool _isUpdate;
}
