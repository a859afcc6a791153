/*
 * Reports the device's performance tier; it returns LOW for every device.
 */
using UnityEngine;

public class DevicePerformanceLevel : MonoBehaviour
{
    public enum PerformanceLevel
    {
        LOW = 0,
        MID = 1,
        HIGH = 2
    }

    public static PerformanceLevel GetDevicePerformanceLevel ()
    {
        return PerformanceLevel.LOW;
    }
}
