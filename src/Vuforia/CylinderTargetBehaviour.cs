using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the
    /// CylinderTargetBehaviour:
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
