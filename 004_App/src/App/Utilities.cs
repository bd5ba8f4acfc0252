using System.Windows;

namespace ControlPanel
{
    /// <summary>
    /// Window placement: windows open centred on the work area; the main window's position is
    /// kept in the ApplicationTop/ApplicationLeft settings while it is minimized or hidden and
    /// restored from them when it is shown again.
    /// </summary>
    public static class Utilities
    {
        public static void CenterWindowOnScreen(Window window)
        {
            Rect workArea = SystemParameters.WorkArea;
            double width = double.IsNaN(window.Width) ? window.ActualWidth : window.Width;
            double height = double.IsNaN(window.Height) ? window.ActualHeight : window.Height;
            window.Left = workArea.Left + (workArea.Width - width) / 2;
            window.Top = workArea.Top + (workArea.Height - height) / 2;
        }

        /// <summary>
        /// With showNormal, the window goes back to its saved position (centred when none was
        /// saved or it lies off the work area); otherwise its current position is saved.
        /// </summary>
        public static void PlaceInCenterOnScreen(Window window, bool showNormal)
        {
            Properties.Settings settings = Properties.Settings.Default;
            if (showNormal)
            {
                Rect workArea = SystemParameters.WorkArea;
                bool saved = settings.ApplicationTop != 0 || settings.ApplicationLeft != 0;
                if (saved && workArea.Contains(new Point(settings.ApplicationLeft, settings.ApplicationTop)))
                {
                    window.Left = settings.ApplicationLeft;
                    window.Top = settings.ApplicationTop;
                }
                else
                {
                    CenterWindowOnScreen(window);
                }
            }
            else
            {
                Rect bounds = window.RestoreBounds;
                if (!bounds.IsEmpty)
                {
                    settings.ApplicationLeft = bounds.Left;
                    settings.ApplicationTop = bounds.Top;
                    settings.Save();
                }
            }
        }
    }

    public static class HandlerHelper
    {
        /// <summary>
        /// Writes an error to the trace and tells the user.
        /// </summary>
        public static void ErrorLogger(string message)
        {
            System.Diagnostics.Trace.TraceError(message);
            MessageBox.Show(message, Solo.PrinterUI.UIServiceLayer.LocalizedStrings.LocalizedString("ControlPanel"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
