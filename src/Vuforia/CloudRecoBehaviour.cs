using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement logic for the CloudReco Behaviour
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour 
    {
    }
}
