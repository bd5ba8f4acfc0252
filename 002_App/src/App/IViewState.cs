/*
 * Declares a view's enabled, visible and selected flags, with enable and refresh actions.
 */
namespace App
{
    public interface IViewState
    {
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool IsSelected { get; }
        void Enable();
        void Refresh();
    }
}
