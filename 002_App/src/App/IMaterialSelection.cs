/*
 * Holds one settable material code.
 */
namespace App
{
    public interface IMaterialSelection
    {
        SoloController.MaterialCode Material
        {
            get;
            set;
        }


    }
}
