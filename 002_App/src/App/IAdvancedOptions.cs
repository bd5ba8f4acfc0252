/*
 * Contract for two independent enable switches and an unsigned duration, all of which callers can
 * read and write.
 */
namespace App
{
    public interface IAdvancedOptions
    {
        bool IsPrimaryEnabled
        {
            get;
            set;
        }

        bool IsSecondaryEnabled
        {
            get;
            set;
        }

        uint Duration
        {
            get;
            set;
        }
    }
}
