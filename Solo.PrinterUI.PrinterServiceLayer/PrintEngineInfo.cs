namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// One material engine (cartridge) as the controller reports it. Volumes are in cubic inches.
    /// </summary>
    public class PrintEngineInfo
    {
        public string Identifier { get; set; }
        public double EngineOriginalCapacity { get; set; }
        public double MaterialRemaining { get; set; }
        public string MaterialType { get; set; }
        public string MaterialName { get; set; }
    }

    /// <summary>
    /// The part and support engines.
    /// </summary>
    public class PrintEngines
    {
        public PrintEngineInfo PartPrintEngine { get; set; }
        public PrintEngineInfo SupportPrintEngine { get; set; }
    }
}
