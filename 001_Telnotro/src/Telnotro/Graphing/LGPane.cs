/*
 * Base drawing pane that wraps a GDI+ Graphics with a current pen, brush and font, all in the pane
 * color, plus a pixel border rectangle. Every drawing helper uses that shared pen and brush. The
 * Apply methods change color, width or dash style for a while, and the matching Restore methods
 * put back the pane color, width 1 or solid lines. Point markers are scaled by the border's width
 * and height signs, so shapes mirror when the border is inverted. The Graphics, pen, brush and
 * font are not serialized, so InitNonSerialized or SetGraphics must supply them before any drawing
 * call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telnotro.Graphing
{
  [Serializable()]
  internal class LGPane
  {
    public enum ColorTotals
    {
      TOTAL_COLORS = 20
    };

    /// <summary>
    /// Indexed by ColorTableToRGB, which holds 20 entries and so matches TOTAL_COLORS.
    /// </summary>
    public static Color[] sColorArray = new Color[]
      {
        Color.FromArgb(255,255,255),
        Color.FromArgb(238,238,238),
        Color.FromArgb(221,221,221),
        Color.FromArgb(204,204,204),
        Color.FromArgb(187,187,187),
        Color.FromArgb(170,170,170),
        Color.FromArgb(153,153,153),
        Color.FromArgb(136,136,136),
        Color.FromArgb(119,119,119),
        Color.FromArgb(102,102,102),
        Color.FromArgb(85,85,85),
        Color.FromArgb(68,68,68),
        Color.FromArgb(51,51,51),
        Color.FromArgb(34,34,34),
        Color.FromArgb(17,17,17),
        Color.FromArgb(0,0,0),
        Color.FromArgb(255,255,0),
        Color.FromArgb(255,0,0),
        Color.FromArgb(0,255,0),
        Color.FromArgb(0,0,255)
    };

    public static Color[] sSmartColorArray = new Color[]
      {
        Color.Black,
        Color.Blue,
        Color.OliveDrab,
        Color.Teal,
        Color.Purple,
        Color.DeepPink,
        Color.LimeGreen,
        Color.Navy,
        Color.Crimson,
        Color.Goldenrod,
        Color.SeaGreen,
        Color.MediumOrchid,
        Color.Brown,
        Color.DeepSkyBlue,
        Color.Green,
        Color.Red,
        Color.Orange,
        Color.Black,
        Color.Red,
        Color.Lime,
        Color.Cyan,
        Color.DarkGoldenrod,
        Color.Orange,
        Color.Gold,
        Color.Violet,
        Color.DarkGray,
        Color.Wheat,
        Color.Blue,
        Color.OliveDrab,
        Color.Teal,
        Color.Purple,
        Color.DeepPink,
        Color.LimeGreen,
        Color.Navy,
        Color.Crimson,
        Color.Goldenrod,
        Color.SeaGreen,
        Color.MediumOrchid,
        Color.Brown,
        Color.DeepSkyBlue,
        Color.Green,
        Color.Orange
      };
    /// <summary>
    /// GDI+ reads dash patterns as multiples of the pen width, as dash length then gap length. The
    /// lsSel variants are used only for legend panes.
    /// </summary>
    public float[] lsDot      = { 1F, 1F };
    public float[] lsDashed   = { 6F, 6F };
    public float[] lsLongDashed = { 20F, 20F };
    public float[] lsDashDot  = { 6F, 6F, 1F, 6F };
    public float[] lsSelDot = { 1F, 1F };
    public float[] lsSelDashed   = { 2F, 2F };
    public float[] lsSelLongDashed = { 3F, 3F };
    public float[] lsSeldDashDot  = { 2F, 2F, 1F, 2F };
    public float mLineWidth = 1;
    public bool mCustomFont;
    public LGLineStyle mLineStyle = LGLineStyle.Solid;
    public ushort mPtRadius;

    public enum LGLineStyle
    {
      Dot = 0,
      Solid,
      Dashed,
      LongDash,
      DashDot
    }
        
    /// <summary>
    /// Pen and brush both start in the pane color, and the border starts as an empty rectangle at
    /// the origin.
    /// </summary>
    public LGPane()
    {
      mPaneColor = Color.FromArgb(0, 0, 0);
      mPen = new Pen(mPaneColor);      
      mPen.LineJoin = LineJoin.Bevel;
      mBrush = new SolidBrush(mPaneColor);
      mFont = new Font("Arial", 9, FontStyle.Bold);
      mName = "";
      mBorder.top = 0;
      mBorder.bottom = 0;
      mBorder.left = 0;
      mBorder.right = 0;
      mPrinting = false;
      mSelected = false;
      mCustomFont = false;
      mPtRadius = 3;
    }

    public virtual void Draw()
    {
      DebugDraw(mBorder);
    }

    /// <summary>
    /// Each shape is laid out from the centre (x, y) with an offset of r multiplied by the border's
    /// sign. With x=10, y=20, r=3 and a normal border, the diamond's corners are (10,17), (13,20),
    /// (10,23) and (7,20). An inverted border flips those offsets.
    /// </summary>
    public virtual void DrawSinglePoint(int x, int y, LG.PointType inPointType, int r)
    {
      int h = HeightSign();
      int w = WidthSign();

      // Pts in the form of rects
      LGPixRect rect;
      rect = new LGPixRect(y - r * h, x - r * w, y + r * h, x + r * w);

      switch (inPointType)
      {
        case LG.PointType.Pt_Oval:
            LGSolidOval(rect);
            break;

        case LG.PointType.Pt_Rect:
            LGSolidRect(rect);
            break;

        case LG.PointType.Pt_Frame_Oval:
            LGFrameOval(rect);
            break;

        case LG.PointType.Pt_Frame_Rectangle:
            LGFrameRect(rect);
            break;

        case LG.PointType.Pt_Diamond:
        case LG.PointType.Pt_Frame_Diamond:
            // lgPoint is a shared 8-slot buffer. Diamonds fill four slots and triangles and arrows
            // fill three, and only that many are passed on.
            lgPoint[0].x = x;
            lgPoint[0].y = y - r * h;
            lgPoint[1].x = x + r * w;
            lgPoint[1].y = y;
            lgPoint[2].x = x;
            lgPoint[2].y = y + r * h;
            lgPoint[3].x = x - r * w;
            lgPoint[3].y = y;
            if (inPointType == LG.PointType.Pt_Diamond)
                LGSolidPoly(lgPoint, 4);
            else
                LGFramePoly(lgPoint, 4);
            break;

        case LG.PointType.Pt_Triangle:
        case LG.PointType.Pt_Frame_Triangle:
            lgPoint[0].x = x - r * w;
            lgPoint[0].y = y + r * h;
            lgPoint[1].x = x + r * w;
            lgPoint[1].y = y + r * h;
            lgPoint[2].x = x;
            lgPoint[2].y = y - r * h;
            if (inPointType == LG.PointType.Pt_Triangle)
                LGSolidPoly(lgPoint, 3);
            else
                LGFramePoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_Inverse_Triangle:
        case LG.PointType.Pt_Frame_Inv_Tri:
            lgPoint[0].x = x;
            lgPoint[0].y = y + r * h;
            lgPoint[1].x = x + r * w;
            lgPoint[1].y = y - r * h;
            lgPoint[2].x = x - r * w;
            lgPoint[2].y = y - r * h;
            if (inPointType == LG.PointType.Pt_Inverse_Triangle)
                LGSolidPoly(lgPoint, 3);
            else
                LGFramePoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_X:
            // LGLineTo does not move the origin, so each spoke starts with its own LGMoveTo back
            // to the centre.
            LGMoveTo(x, y);
            LGLineTo(x + r * w, y + r * h);
            LGMoveTo(x, y);
            LGLineTo(x + r * w, y - r * h);
            LGMoveTo(x, y);
            LGLineTo(x - r * w, y + r * h);
            LGMoveTo(x, y);
            LGLineTo(x - r * w, y - r * h);
            break;

        case LG.PointType.Pt_Cross:
            LGMoveTo(x, y);
            LGLineTo(x, y - r * h);
            LGMoveTo(x, y);
            LGLineTo(x, y + r * h);
            LGMoveTo(x, y);
            LGLineTo(x - r * w, y);
            LGMoveTo(x, y);
            LGLineTo(x + r * w, y);
            break;

        case LG.PointType.Pt_UpArrow:
            lgPoint[0].x = x - r * w;
            lgPoint[0].y = y;
            lgPoint[1].x = x + r * w;
            lgPoint[1].y = y;
            lgPoint[2].x = x;
            // The arrow tip reaches twice the radius from the centre, while the base spans one
            // radius on each side.
            lgPoint[2].y = y - 2 * r * h;
            LGSolidPoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_DownArrow:
            lgPoint[0].x = x;
            lgPoint[0].y = y + 2 * r * h;
            lgPoint[1].x = x + r * w;
            lgPoint[1].y = y;
            lgPoint[2].x = x - r * w;
            lgPoint[2].y = y;
            LGSolidPoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_LeftArrow:
            lgPoint[0].x = x - 2 * r * w;
            lgPoint[0].y = y;
            lgPoint[1].x = x;
            lgPoint[1].y = y - r * h;
            lgPoint[2].x = x;
            lgPoint[2].y = y + r * h;
            LGSolidPoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_RightArrow:
            lgPoint[0].x = x + 2 * r * w;
            lgPoint[0].y = y;
            lgPoint[1].x = x;
            lgPoint[1].y = y - r * h;
            lgPoint[2].x = x;
            lgPoint[2].y = y + r * h;
            LGSolidPoly(lgPoint, 3);
            break;

        case LG.PointType.Pt_Marker:
            // Draws two short ticks at each of the four corners, pointing inward. r / 2 is integer
            // division done before the sign is applied. With r=4, the tick from (x-4, y-4) ends at
            // (x-4, y-2).
            LGMoveTo(x - r * w, y - r * h);
            LGLineTo(x - r * w, y - r / 2 * h);
            LGMoveTo(x - r * w, y - r * h);
            LGLineTo(x - r / 2 * w, y - r * h);
            LGMoveTo(x + r * w, y + r * h);
            LGLineTo(x + r * w, (y + (r * h) / 2));
            LGMoveTo(x + r * w, y + r * h);
            LGLineTo((x + (r * w) / 2), y + r * h);
            LGMoveTo(x + r * w, y - r * h);
            LGLineTo(x + r * w, y - r / 2 * h);
            LGMoveTo(x + r * w, y - r * h);
            LGLineTo(x + r / 2 * w, y - r * h);
            LGMoveTo(x - r * w, y + r * h);
            LGLineTo(x - r * w, (y + (r * h) / 2));
            LGMoveTo(x - r * w, y + r * h);
            LGLineTo((x - (r * w) / 2), y + r * h);
            break;

        case LG.PointType.Pt_Thin_Rect:
            // This shape and Pt_Dot use fixed pixel sizes and ignore r.
            LGFrameRect(new LGPixRect(y - 4 * h, x - w, y + 5 * h, x + 2 * w));
            break;

        case LG.PointType.Pt_Dot:
            LGSolidRect(new LGPixRect(y - h, x - w, y + 2 * h, x + 2 * w));
            break;

        default:
          break;
      }
    }

    /// <summary>
    /// ControlPaint.DrawReversibleLine needs screen coordinates, hence the PointToScreen calls.
    /// Drawing the same line a second time undoes the first.
    /// </summary>
    public virtual void ReversableLine(
      int x1, int y1,
      int x2, int y2,
      Control c)
    {
      // Convert to screen coordinates, and draw a reversable line.

      ControlPaint.DrawReversibleLine(c.PointToScreen(new Point(x1, y1)), c.PointToScreen(new Point(x2, y2)), mPaneColor);
    }

    /// <summary>
    /// Shades the whole border with black at alpha 16, then puts back the pane color. It then draws
    /// eight radius-2 hollow handles: one at each corner and one at the middle of each edge. With
    /// left 0 and right 100, the top-middle handle sits at x=50.
    /// </summary>
    public virtual void DrawSelected()
    {
      LGApplyColor(Color.FromArgb(16, 0, 0, 0));
      LGSolidRect(mBorder);
      LGRestoreColor();

      // Draw pts around perimeter
      DrawSinglePoint(mBorder.left, mBorder.top, LG.PointType.Pt_Frame_Oval, 2);
      DrawSinglePoint(mBorder.left, mBorder.bottom, LG.PointType.Pt_Frame_Oval, 2);
      DrawSinglePoint(mBorder.right, mBorder.top, LG.PointType.Pt_Frame_Oval, 2);
      DrawSinglePoint(mBorder.right, mBorder.bottom, LG.PointType.Pt_Frame_Oval, 2);
      DrawSinglePoint(
        mBorder.left + (mBorder.right - mBorder.left) / 2, mBorder.top,
        LG.PointType.Pt_Frame_Oval,
        2);
      DrawSinglePoint(
        mBorder.left, mBorder.top + (mBorder.bottom - mBorder.top) / 2,
        LG.PointType.Pt_Frame_Oval,
        2);
      DrawSinglePoint(
        mBorder.right, mBorder.top + (mBorder.bottom - mBorder.top) / 2,
        LG.PointType.Pt_Frame_Oval,
        2);
      DrawSinglePoint(
        mBorder.left + (mBorder.right - mBorder.left) / 2, mBorder.bottom,
        LG.PointType.Pt_Frame_Oval,
        2);
    }
    public virtual void DebugDraw(
      LGPixRect inRect)
    {
    } 

    /// <summary>
    /// The white fill covers whatever lies underneath, so a framed shape looks hollow rather than
    /// transparent. inNumPoints must not exceed the length of inPoint.
    /// </summary>
    public virtual void LGFramePoly(LGPixPoint[] inPoint, short inNumPoints)
    {
      short i;
      Point[] pts = new Point[inNumPoints];
      for (i = 0; i < inNumPoints; i++)
      {
        pts[i].X = inPoint[i].x;
        pts[i].Y = inPoint[i].y;
      }
      g.FillPolygon(Brushes.White, pts);
      g.DrawPolygon(mPen, pts);
    }
    public virtual void LGSolidPoly(LGPixPoint[] inPoint, short inNumPoints)
    {
      short i;
      Point[] pts = new Point[inNumPoints];
      for (i = 0; i < inNumPoints; i++)
      {
        pts[i].X = inPoint[i].x;
        pts[i].Y = inPoint[i].y;
      }
      g.FillPolygon(mBrush, pts);
      g.DrawPolygon(mPen, pts);
    }
    /// <summary>
    /// Moves the origin to the rectangle's centre and rotates it 180 degrees, so the vertical text
    /// reads upward. Because the text runs sideways, its height sets the x offset and its width
    /// sets the y offset, which centres it on the new origin. The saved state is restored so that
    /// the transform does not affect later drawing.
    /// </summary>
    public virtual void LGVertString(string inString, LGPixRect inRect)
    {
      int rectHCenter = inRect.left + (inRect.right - inRect.left) / 2;
      int stringHCenter = LGStringHeight(inString) / 2;
      int w = WidthSign();
      int rectVCenter = inRect.top + (inRect.bottom - inRect.top) / 2;
      int stringVCenter = LGStringWidth(inString) / 2;
      int h = HeightSign();
      System.Drawing.Drawing2D.GraphicsState gState = g.Save();
      g.TranslateTransform(inRect.left + (inRect.right - inRect.left) / 2, inRect.top + (inRect.bottom - inRect.top) / 2);
      g.RotateTransform(180f);
      using (System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionVertical))
        g.DrawString(inString, mFont, mBrush,
          - LGStringHeight(inString) / 2 * WidthSign(),
          - LGStringWidth(inString) / 2 * HeightSign(),
          format);
      g.Restore(gState);
    }
    /// <summary>
    /// Vertical text with no rotation, so it reads downward. It is centred by taking half its
    /// measured extent, multiplied by the signs, away from the rectangle's centre.
    /// </summary>
    public virtual void LGVertStringBackwards(string inString, LGPixRect inRect)
    {
      int rectHCenter = inRect.left + (inRect.right - inRect.left) / 2;
      int textHCenter = LGStringHeight(inString) / 2 * WidthSign();
      int rectVCenter = inRect.top + (inRect.bottom - inRect.top) / 2;
      int textVCenter = LGStringWidth(inString) / 2 * HeightSign();
      int textX = rectHCenter - textHCenter;
      int textY = rectVCenter - textVCenter;
      using (System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionVertical))
        g.DrawString(inString, mFont, mBrush, textX, textY, format);
    }

    /// <summary>
    /// Centres the text in inRect. With left 0, right 100, top 0, bottom 20, a text width of 40 and
    /// a height of 14, the text is drawn at (30, 3).
    /// </summary>
    public virtual void LGHorizString(string inString, LGPixRect inRect)
    {
      int rectHCenter = inRect.left + (inRect.right - inRect.left) / 2;
      int textHCenter = LGStringWidth(inString)/2*WidthSign();
      int rectVCenter = inRect.top + (inRect.bottom - inRect.top) / 2;
      int textVCenter = LGStringHeight(inString) / 2 * HeightSign();
      int textX = rectHCenter - textHCenter;
      int textY = rectVCenter - textVCenter;
      g.DrawString(inString, mFont, mBrush, textX, textY);
    }
    public virtual int LGStringWidth(string inString)
    {
      // The fractional width is truncated toward zero by the cast.
      return (int)g.MeasureString(inString, mFont).Width;
    }
    public virtual int LGStringHeight(string inString)
    {
      SizeF sizef;
      // Null or empty text is measured as a sample word, so an empty label still gets one line of
      // height. One pixel is added after truncating.
      if ((inString == null) || (inString == ""))
        sizef = g.MeasureString("Placeholder", mFont);
      else
        sizef = g.MeasureString(inString, mFont);
      return ((int)sizef.Height) + 1;
    }
    public virtual void SetPixelBounds(LGPixRect inBounds)
    {
      mBorder = inBounds;
    }
    public virtual void GetPixelBounds(out LGPixRect outBounds)
    {
      outBounds = mBorder;
    }

    /// <summary>
    /// The test is inclusive on all four edges and assumes left &lt;= right and top &lt;= bottom.
    /// With an inverted border, no pixel passes.
    /// </summary>
    public virtual bool PixelInPane(int inH, int inV)
    {
      if (inH < mBorder.left || inH > mBorder.right
        || inV < mBorder.top || inV > mBorder.bottom)
        return false;
      else
        return true;
    }
    /// <summary>
    /// A zero width counts as positive. HeightSign applies the same rule to the height.
    /// </summary>
    public short WidthSign()
    {
      if (LGPixWidth() >= 0)
        return 1;
      return -1;
    }
    public short HeightSign()
    {
      if (LGPixHeight() >= 0)
        return 1;
      return -1;
    }
    /// <summary>
    /// inColorID is used directly as the index, so any value outside 0 to 19 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static Color ColorTableToRGB(short inColorID)
    {
      return sColorArray[inColorID];
    }
    protected Color mPaneColor;
    public virtual void SetPaneColor(Color inPaneColor)
    {
      mPaneColor = inPaneColor;
    }
    public virtual Color GetPaneColor()
    {
      return mPaneColor;
    }
    /// <summary>
    /// The base pane reports a fixed -1 to 1 range in both axes and maps every pixel to 0.
    /// </summary>
    public virtual void CommonRealBounds(out double outXmin, out double outXmax,
      out double outYmin, out double outYmax)
    {
      outXmin = -1;
      outXmax = 1;
      outYmin = -1;
      outYmax = 1;
    }
    public virtual double CommonRealX(int x)
    {
      return 0;
    }
    public virtual double CommonRealY(int y)
    {
      return 0;
    }

    /// <summary>
    /// Gives the straight-line distance. For example, (0,0) to (3,4) gives 5.
    /// </summary>
    public static double Distance(double inX1, double inY1,
      double inX2, double inY2)
    {
      return Math.Sqrt((inX1 - inX2)*(inX1 - inX2) +
        (inY1 - inY2)*(inY1 - inY2));
    }

    protected bool mPrinting;
    public virtual void SetPrintingFlag(bool inPrinting)
    {
      mPrinting = inPrinting;
    }
    public virtual bool IsPrinting()
    {
      return mPrinting;
    }

    protected bool mColorPrint = true;
    public virtual void SetColorPrintFlag(bool inColorPrint)
    {
      mColorPrint = inColorPrint;
    }
    public virtual bool IsColorPrint()
    {
      return mColorPrint;
    }

    protected bool mSelected;
    public virtual void SetSelectedFlag(bool inSelected)
    {
      mSelected = inSelected;
    }
    public virtual bool IsSelected()
    {
      return mSelected;
    }

    protected string mName;
    public virtual void SetName(string inName)
    {
      mName = inName;
    }
    public virtual string GetName()
    {
      return mName;
    }

    /// <summary>
    /// Pixel bounds used by every layout and drawing helper. right - left and bottom - top may be
    /// negative, and the sign methods follow that.
    /// </summary>
    protected LGPixRect mBorder;
    [NonSerialized]
    protected Graphics g;
    [NonSerialized]
    protected Pen mPen;
    [NonSerialized]
    protected Brush mBrush;
    private LGPixPoint[] lgPoint = new LGPixPoint[8];

    /// <summary>
    /// Legend panes use the shorter lsSel patterns and return early, so their dashes are never
    /// rescaled. Setting a DashPattern turns the pen into a custom dash style, which
    /// LGRestoreLineStyle undoes.
    /// </summary>
    public void LGApplyLineStyle(LGLineStyle ls)
    {
      if (this is LGLegend)
      {
        
        switch (ls)
        {
          case LGLineStyle.Solid:
            mPen.DashStyle = DashStyle.Solid; break;
          case LGLineStyle.Dot:
            mPen.DashPattern = lsSelDot; break;
          case LGLineStyle.Dashed:
            mPen.DashPattern = lsSelDashed; break;
          case LGLineStyle.LongDash:
            mPen.DashPattern = lsSelLongDashed; break;
          case LGLineStyle.DashDot:
            mPen.DashPattern = lsSeldDashDot; break;
          default: break;
        }
        return;
      }
      else
      {
        switch (ls)
        {
          case LGLineStyle.Solid:
            mPen.DashStyle = DashStyle.Solid; break;
          case LGLineStyle.Dot:
            mPen.DashPattern = lsDot; break;
          case LGLineStyle.Dashed:
            mPen.DashPattern = lsDashed; break;
          case LGLineStyle.LongDash:
            mPen.DashPattern = lsLongDashed; break;
          case LGLineStyle.DashDot:
            mPen.DashPattern = lsDashDot; break;
          default:
            break;
        }
      }

      // Scale Dash Style based on the width the line thickness.
      // Dash Style is length relative to line width

      if (mPen.Width > 1 && ls != LGLineStyle.Solid)
      {
        // Dividing by the width keeps dashes at about their pixel length. With width 3, {6,6}
        // becomes {2,2}, which is drawn as 6-pixel dashes. The change is made on a clone, so the
        // pattern fields always keep their unscaled values.
        float[] scaleDash = (float[])mPen.DashPattern.Clone();
        for (int i = 0; i < scaleDash.Length; i++)
        {
          scaleDash[i] /= mPen.Width;
        }

        // Update the Pen's dash pattern
        mPen.DashPattern = scaleDash;
      }
     
    }

    /// <summary>
    /// Clears any dash pattern so the next line is solid.
    /// </summary>
    public void LGRestoreLineStyle()
    {
      mPen.DashStyle = DashStyle.Solid;
    }

    protected void LGApplyPenWidth(float inSize)
    {
      mPen.Width = inSize;
    }
    protected void LGRestorePenWidth()
    {
      mPen.Width = 1;
    }
    /// <summary>
    /// Must be paired with LGRestoreColor, which puts the pen and brush back to mPaneColor, not to
    /// whatever color was set before.
    /// </summary>
    public void LGApplyColor(Color color)
    {
      LGApplyPenColor(color);
      LGApplyBrushColor(color);
    }
    public void LGRestoreColor()
    {
      LGRestoreBrushColor();
      LGRestorePenColor();
    }
    protected void LGApplyPenColor(Color color)
    {
      mPen.Color = color;
    }
    protected void LGRestorePenColor()
    {
      mPen.Color = mPaneColor;
    }
    /// <summary>
    /// A SolidBrush's color is fixed when it is created, so a color change needs a new brush.
    /// </summary>
    protected void LGApplyBrushColor(Color color)
    {
      // A new brush is created on every call and the one it replaces is released.
      mBrush.Dispose();
      mBrush = new SolidBrush(color);
    }
    protected void LGRestoreBrushColor()
    {
      mBrush.Dispose();
      mBrush = new SolidBrush(mPaneColor);
    }
    /// <summary>
    /// Starting point for the next LGLineTo. Only LGMoveTo changes it.
    /// </summary>
    protected Point mOrigin;
    public void LGMoveTo(int x, int y)
    {
      mOrigin = new Point(x, y);
    }
    public void LGLineTo(int x, int y)
    {
      g.DrawLine(mPen, mOrigin.X, mOrigin.Y, x, y);
    }
    /// <summary>
    /// The first call made while not printing installs the default font through the virtual
    /// SetCustomFont. After that, mCustomFont stops it from running again. While printing, the
    /// current font is kept.
    /// </summary>
    public virtual void SetGraphics(Graphics g)
    {
      this.g = g;
      if (!mCustomFont && !IsPrinting())
      {
        mCustomFont = true;
        SetCustomFont();
      }
    }
    public virtual Graphics GetGraphics()
    {
      return g;
    }
    public virtual void SetCustomFont()
    {
      SetFont(new Font("Arial", 9, FontStyle.Bold));
    }
    /// <summary>
    /// Frame shapes fill white and then outline in the pen color. The Solid shapes fill with the
    /// current brush instead.
    /// </summary>
    public void LGFrameOval(LGPixRect inRect)
    {
      g.FillEllipse (Brushes.White , inRect.R);
      g.DrawEllipse(mPen, inRect.R);
    }
    public void LGFrameRect(LGPixRect inRect)
    {
      g.FillRectangle(Brushes.White , inRect.R);
      g.DrawRectangle(mPen, inRect.R);
    }
    public void LGSolidOval(LGPixRect inRect)
    {
      g.FillEllipse(mBrush, inRect.R);
      g.DrawEllipse(mPen, inRect.R);
    }
    public void LGSolidRect(LGPixRect inRect)
    {
      g.FillRectangle(mBrush, inRect.R);
      g.DrawRectangle(mPen, inRect.R);
    }
    [NonSerialized]
    protected Font mFont;
    public virtual void SetFont(Font inFont)
    {
      mFont = inFont;
    }
    public virtual Font GetFont()
    {
      return mFont;
    }
    protected int LGPixTop()
    {
      return mBorder.top;
    }
    protected int LGPixLeft()
    {
      return mBorder.left;
    }
    protected int LGPixBottom()
    {
      return mBorder.bottom;
    }
    protected int LGPixRight()
    {
      return mBorder.right;
    }
    protected int LGPixWidth()
    {
      return mBorder.right - mBorder.left;
    }
    protected int LGPixHeight()
    {
      return mBorder.bottom - mBorder.top;
    }
    /// <summary>
    /// Recreates the fields that serialization skips, so it must run on a deserialized pane before
    /// it draws. Pen and brush take the stored pane color, and title panes get a 12-point font
    /// instead of 9-point.
    /// </summary>
    public virtual void InitNonSerialized(Graphics g)
    {
      this.g = g;
      this.mPen = new Pen(mPaneColor);
      mPen.LineJoin = LineJoin.Bevel;
      this.mBrush = new SolidBrush(mPaneColor);
      if (this is LGTitle)
        mFont = new Font("Arial", 12, FontStyle.Bold);
      else
        mFont = new Font("Arial", 9, FontStyle.Bold);
    }
  }
}
