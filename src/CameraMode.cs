using UnityEngine;
using Vuforia;

/// <summary>
/// The AR camera's device camera. It records the start pose, and switches between the front
/// camera (true) and the back camera (false).
/// </summary>
public class CameraMode : MonoBehaviour
{
    void Start()
    {
        Server.StartingPosition = transform.localPosition;
        Server.StartingRo = transform.localRotation;
    }

    public void ChangeCamera(bool isFront)
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        CameraDevice.Instance.Init(isFront ? CameraDevice.CameraDirection.CAMERA_FRONT : CameraDevice.CameraDirection.CAMERA_BACK);
        CameraDevice.Instance.Start();
    }
}
