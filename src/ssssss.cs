/*
 * Draws an immediate-mode debug panel showing two Server values, with buttons that call
 * Server.aaaa or start the QRcodeVerify coroutine.
 */
using UnityEngine;

public class ssssss : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.Label(Server.GetDeleteMark() + "");
        GUILayout.Label(Server.GetActivationCode()+"");
        if (GUILayout.Button("s"))
        {
            Server.aaaa();
        }
        if (GUILayout.Button("jihuo"))
        {
            StartCoroutine( MonoSingleton<GetDataInfo>.instance.QRcodeVerify("YOUR_TEST_ACTIVATION_CODE"));
        }
    }
}
