/*
 * eMaterialCodeCount has the value 2, which equals the number of codes before it.
 */
namespace SoloController
{
    public enum MaterialCode
    {
        eModel = 0,
        eSupport = 1,
        eMaterialCodeCount = 2
    }
}
