/*
 * Checks that exporting the printer's logs writes the job log followed by the system log into the
 * chosen file, and returns that file's path. The test sets up both logs at their fixed paths, and
 * it removes them and the export in a finally block.
 */
using System.IO;
using Solo.PrinterUI.PrinterServiceLayer;
using Solo.PrinterUI.PrinterUIModel;
using SoloCommon;
using Xunit;

namespace PrinterUI.Tests
{
    /// <summary>
    /// Exporting the printer's logs: 005's Printer combines copies of the job log and the system
    /// log into the chosen file.
    /// </summary>
    [Collection("Printer")]
    public class ExportTests
    {
        [Fact]
        public void ExportCombinesTheJobLogAndTheSystemLog()
        {
            File.WriteAllText(SoloConstants.SoloJobLogFileName, "job log\n");
            File.WriteAllText(SoloConstants.SoloSystemLogFileName, "system log\n");
            string export = Path.GetTempFileName();
            try
            {
                Printer printer = new Printer(new DesignSoloPrinterService());
                Assert.Equal(export, printer.ExportPrinterFile(export));
                Assert.Equal("job log\nsystem log\n", File.ReadAllText(export));
                // Once the export is done, the intermediate combined log must be gone.
                Assert.False(File.Exists(SoloConstants.TempLogFileName));
            }
            finally
            {
                File.Delete(SoloConstants.SoloJobLogFileName);
                File.Delete(SoloConstants.SoloSystemLogFileName);
                File.Delete(export);
            }
        }
    }
}
