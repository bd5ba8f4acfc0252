namespace Solo.PrinterUI.UIServiceLayer
{
    /// <summary>
    /// What the control panel shows for one printer status code: the primary message, an optional
    /// detail message, whether the code number is shown in the heading, and the action the user
    /// must take. The severity is given with each code but read by nothing.
    /// </summary>
    public class PrinterCodeInformation
    {
        public int PrinterCode { get; private set; }
        public string MessageToDisplay { get; private set; }
        public string CodeNameToDisplay { get; private set; }
        public bool DisplayCode { get; private set; }
        public RequiredActions ActionRequired { get; private set; }

        public PrinterCodeInformation(int printerCode, string messageToDisplay, CodeSeverities severity, bool displayCode, RequiredActions actionRequired)
            : this(printerCode, messageToDisplay, "", severity, displayCode, actionRequired)
        {
        }

        public PrinterCodeInformation(int printerCode, string messageToDisplay, string codeNameToDisplay, CodeSeverities severity, bool displayCode, RequiredActions actionRequired)
        {
            PrinterCode = printerCode;
            MessageToDisplay = messageToDisplay;
            CodeNameToDisplay = codeNameToDisplay;
            DisplayCode = displayCode;
            ActionRequired = actionRequired;
        }
    }
}
