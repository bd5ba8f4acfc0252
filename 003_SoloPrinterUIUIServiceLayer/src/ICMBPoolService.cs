/*
 * Contract for getting the CMB pool, deleting one entry, and picking the selection after deletion.
 */
namespace Solo.PrinterUI.UIServiceLayer
{
    using Solo.PrinterUI.PrinterUIModel;

    public interface ICMBPoolService
    {
        CMBPoolItem GetCMBPool();

        bool DeletePrintableCMB(PrintableCMBItem cmbPoolItem);

        int CalculateNewSelectedIndex(int selectedIndex, int indexToDelete);

    }
}
