using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the
    /// ImageTargetBehaviour:
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}
