/*
 * Debug overlay: each click of its on-screen button logs Server.CurrentUIPanels.
 */
using UnityEngine;

/// <summary>
/// 这个类用来查看一些测试信息
/// </summary>
public class debgInfo : MonoBehaviour
{
    private void OnGUI()
    {
        if (GUILayout.Button("00000"))
        {
            Debug.Log(Server.CurrentUIPanels + "00000000000000000");
        }
    }
}
