/*
 * Names each of the two bays twice: Left equals Part (0) and Right equals Support (1).
 */
namespace SoloController
{
    public enum MaterialBay
    {
        Left = 0,
        Part = 0,
        Right = 1,
        Support = 1
    }
}
