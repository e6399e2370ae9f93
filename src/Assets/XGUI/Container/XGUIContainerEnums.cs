/*
 * Declares two enums nested in a MonoBehaviour: nine layout anchor positions and bit-valued mirror
 * settings.
 */
using UnityEngine;

public class XGUIContainerEnums : MonoBehaviour
{
    public enum LayoutAnchor
    {
        /// <summary>
        /// Values run 1 to 9 row by row from the top left, leaving 0 for none, the default.
        /// </summary>
        UpperLeft = 1,
        UpperCenter = 2,
        UpperRight = 3,
        MiddleLeft = 4,
        MiddleCenter = 5,
        MiddleRight = 6,
        LowerLeft = 7,
        LowerCenter = 8,
        LowerRight = 9,
        none = 0
    }

    public enum RotationMirrorSetting
    {
        /// <summary>
        /// Values are separate bits, so mirroring both ways combines to 3.
        /// </summary>
        MirrorLeftRight = 1 << 0,
        MirrorTopBottom = 1 << 1,
        none = 0
    }
}
