/*
 * Small state enums for fans, sensors and lights. The e-prefixed members are aliases that reuse
 * the numeric values of the earlier members, so each alias compares equal to the member it names.
 */
namespace App
{
    public enum FanState
    {
        Off = 0,
        On = 1
    }

    public enum SensorState
    {
        Unknown = 0,
        Normal = 1,
        Fault = 2,
        eDirtyPushedNotification = Unknown,
        eDirtyPendingTelemetry = Normal,
        eDirtyPushedTelemetry = Fault
    }

    public enum LightState
    {
        Off = 0,
        On = 1,
        Blinking = 2,
        eIdle = Off,
        eDirty = On,
        eDisposed = Blinking
    }
}
