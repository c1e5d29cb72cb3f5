/*
 * Maps Unity's reachability to an integer code for callers such as Main.
 */
using UnityEngine;
public class GetNetStatus : MonoBehaviour {

    /// <summary>
    /// 0：没网络 1：流量
    /// </summary>
    /// <returns>The internet status.</returns>
    public static int GetInternetStatus()
    {
        NetworkReachability net = Application.internetReachability;

        if (net == NetworkReachability.NotReachable)
        {
            return 0;
        }
        else if (net == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return 1;  
        }
        // The only remaining value is ReachableViaLocalAreaNetwork, so 2 means Wi-Fi or cable.
        return 2;   
        
    }
}
