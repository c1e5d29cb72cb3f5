/*
 * Returns the device's unique identifier as Unity's SystemInfo reports it.
 */
using UnityEngine;

public static class DeviceID
{
    public static string Get()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
