/*
 * Classifies a triangle against a plane: wholly in front, wholly behind, or split.
 */
namespace NobleMuffins.MuffinSlicer
{
    public enum PlaneTriResult
    {
        PTR_FRONT,
        PTR_BACK,
        PTR_SPLIT
    }
}
