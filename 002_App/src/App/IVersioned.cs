/*
 * Declares the four settable unsigned version parts, so implementers can be read and assigned the
 * same way.
 */
namespace App
{
    public interface IVersioned
    {
        uint VersionMajor
        {
            get;
            set;
        }

        uint VersionMinor
        {
            get;
            set;
        }

        uint VersionBuild
        {
            get;
            set;
        }

        uint VersionRevision
        {
            get;
            set;
        }
    }
}
