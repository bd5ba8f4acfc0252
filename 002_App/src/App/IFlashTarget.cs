/*
 * Pairs a flash region with an image file path, both settable.
 */
namespace App
{
    public interface IFlashTarget
    {
        SoloController.FlashRegion Region
        {
            get;
            set;
        }
        string ImagePath
        {
            get;
            set;
        }
    }
}
