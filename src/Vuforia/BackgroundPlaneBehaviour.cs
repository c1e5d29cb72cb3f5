using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the
    /// BackgroundPlaneBehaviour:
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
