using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the
    /// HideExcessAreaBehaviour:
    /// </summary>
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
        // Nothing to do here
    }
}
