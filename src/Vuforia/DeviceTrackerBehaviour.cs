using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the
    /// DeviceTrackerBehaviour component.
    /// </summary>
    public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
    {
    }
}
