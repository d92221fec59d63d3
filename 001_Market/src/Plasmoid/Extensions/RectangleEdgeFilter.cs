/*
 * Bit flags selecting rectangle corners; All (0xf) combines the four.
 */
using System.Windows.Forms;

namespace Plasmoid.Extensions
{
    public enum RectangleEdgeFilter
    {
        None = 0x0,
        TopLeft = 0x1,
        TopRight = 0x2,
        BottomLeft = 0x4,
        BottomRight = 0x8,
        All = 0xf,
    }
}
