/*
 * Declares view-mode and zoom-direction enumerations with fixed integer values.
 */
using System.Collections.Generic;
using Pritebex.ObviZo;

namespace GarlaDor
{
    public enum EXView
    {
        LargeIcon = 0,
        Details = 1,
        SmallIcon = 2,
        List = 3,
        Tile = 4,
        Map = 5
    }

    public enum EXZoom
    {
        ZoomIn = 0,
        ZoomOut = 1
    }
}
