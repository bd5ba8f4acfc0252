/*
 * Describes a device: presence, validity and serial number are read-only, while the active flag
 * and the name can be set.
 */
namespace App
{
    public interface IDeviceInfo
    {
        bool IsPresent
        {
            get;
        }
        bool IsValid
        {
            get;
        }
        bool IsActive
        {
            get;
            set;
        }
        string Name
        {
            get;
            set;
        }
        string SerialNumber
        {
            get;
        }
    }
}
