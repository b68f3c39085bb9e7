using System;
using System.Drawing;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Shared graph types. The first twelve point types are those SmartPickPointType chooses from.
    /// </summary>
    class LG
    {
        public enum PointType
        {
            Pt_Oval, Pt_Rect, Pt_Frame_Oval, Pt_Frame_Rectangle, Pt_Diamond, Pt_Frame_Diamond,
            Pt_Triangle, Pt_Frame_Triangle, Pt_Inverse_Triangle, Pt_Frame_Inv_Tri, Pt_X, Pt_Cross,
            Pt_UpArrow, Pt_DownArrow, Pt_LeftArrow, Pt_RightArrow, Pt_Marker, Pt_Thin_Rect, Pt_Dot
        }
    }

    /// <summary>
    /// A rectangle in pixels, given by its edges in the order top, left, bottom, right. The edges
    /// may be inverted (bottom above top); R is the same area as a System.Drawing rectangle.
    /// </summary>
    [Serializable]
    struct LGPixRect
    {
        public int top, left, bottom, right;

        public LGPixRect(int top, int left, int bottom, int right)
        {
            this.top = top; this.left = left; this.bottom = bottom; this.right = right;
        }

        public LGPixRect(Rectangle r) : this(r.Top, r.Left, r.Bottom, r.Right) { }

        public Rectangle R
        {
            get { return Rectangle.FromLTRB(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom)); }
        }
    }

    [Serializable]
    struct LGPixPoint
    {
        public int x, y;
    }

    [Serializable]
    struct LGRealPoint
    {
        public double x, y;
    }

    /// <summary>
    /// Named entries of LGPane's colour table (ColorTableToRGB).
    /// </summary>
    class Colors_EnumColor
    {
        public const short COLOR_lemon_chiffon = 16;
        public const short COLOR_dark_orange = 17;
    }
}
