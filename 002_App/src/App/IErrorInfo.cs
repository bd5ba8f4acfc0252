/*
 * Read-only error record that pairs an integer message code with its text and category.
 */
namespace App
{
    public interface IErrorInfo
    {
        int MessageCode
        {
            get;
        }

        string Message
        {
            get;
        }

        SoloController.ErrorCategory Category
        {
            get;
        }
    }
}
