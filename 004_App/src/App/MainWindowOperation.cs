namespace ControlPanel
{
    /// <summary>
    /// Operations sent to the main window through the MvvmLight messenger.
    /// </summary>
    public enum MainWindowOperation
    {
        ShutDown
    }
}
