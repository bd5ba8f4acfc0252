/*
 * Declares a single check that answers whether a path string is valid.
 */
namespace App
{
    internal interface IPathValidator
    {
        bool Validate(string path);
    }
}
