/*
 * Connection flags: callers may set the enable switch, the identifier and the primary and
 * secondary roles, while the connected and available states are read-only and reported by the
 * implementer.
 */
namespace App
{
    public interface IConnectionFlags
    {

        bool IsEnabled
        {
            get;
            set;
        }

        string Identifier
        {
            get;
            set;
        }

        bool IsPrimary
        {
            get;
            set;
        }

        bool IsSecondary
        {
            get;
            set;
        }

        bool IsConnected
        {
            get;
        }

        bool IsAvailable
        {
            get;
        }

    }
}
