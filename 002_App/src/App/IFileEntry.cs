/*
 * File entry with a settable name and selection flag and a read-only type name.
 */
namespace App
{
    public interface IFileEntry
    {
        string Name
        {
            get;
            set;
        }

        string TypeName
        {
            get;
        }

        bool IsSelected
        {
            get;
            set;
        }
    }
}
