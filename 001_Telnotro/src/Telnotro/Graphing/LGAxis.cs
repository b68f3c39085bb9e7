/*
 * Abstract base for an axis that fills one border pane: it keeps the real range
 * mMinReal..mMaxReal, the tick spacing, and the lock and grid flags, and it maps between real
 * values and pixels inside mBorder. Draw runs a fixed sequence: it applies the pane colour, calls
 * the subclass hooks for the label, then minor, major and super ticks, then tick labels, and
 * restores the colour. Grid lines are a separate pass, DrawAllGridlines, which sets colour and pen
 * by print mode around each DrawGridLines call. Every range change goes through SetRealBounds,
 * which orders and widens the pair before checking the lock and the virtual ValidBounds.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Summary description for LGAxis.
    /// </summary>
	[Serializable]
	abstract class LGAxis : LGBorderPane
	{
        #region constants
		/// <summary>
		/// MAX_TICK_LENGTH equals the 6-pixel major tick length used in Draw and the 6-pixel label
		/// offset in the subclasses; SetGraphics reserves it in the pane size.
		/// </summary>
		protected enum Misc
		{
            MAX_TICK_LENGTH = 6
		}
        #endregion

        #region Member Variables

        // Axis tick spacing
        public bool mCustomTicksFlag;
        /// <summary>
        /// Tick intervals in real units. Subclasses use them only when mCustomTicksFlag is true;
        /// otherwise ULGMarker computes the intervals from the range.
        /// </summary>
        public double mMinorTickValue;
        public double mMajorTickValue;

        // Axis range
        protected double mMinReal;
        /// <summary>
        /// Once SetRealBounds has stored a pair, mMinReal is strictly below mMaxReal. Real, PixX
        /// and PixY all scale by this span.
        /// </summary>
        protected double mMaxReal;

        // Axis attributes
        protected bool mLocked;
        /// <summary>
        /// mLocked makes SetRealBounds ignore new ranges; mGridFlag switches DrawAllGridlines on or
        /// off.
        /// </summary>
        protected bool mGridFlag;

        /// <summary>
        /// No constructor or Init here assigns it, yet the subclasses' DrawGridLines read the
        /// series bounds from it.
        /// </summary>
        public LGView mView;
        #endregion

        #region Abstract Functions
		// Draw the axis label (text)
		protected abstract void DrawLabel();

        // Draw the values & units on the axis
        protected abstract void DrawTickLabels();

        // Draw the gridlines for this axis
        protected abstract void DrawGridLines(ULGMarker.TickStyle inStyle);

        // Draw the ticks on the axis
        protected abstract void DrawTicks(ULGMarker.TickStyle inStyle, short inPixLength);
        #endregion

        #region Construction, Initialization

		public LGAxis()
		{
			Init();
		}

        /// <summary>
        /// Init runs first so the lock is clear and SetRealBounds can store the range.
        /// SetRealBounds calls the virtual ValidBounds, so the most-derived override decides here,
        /// even though the derived constructor body has not run yet.
        /// </summary>
        public LGAxis(LGBorderPane.Location inLoc, String inName, double inMinReal, double inMaxReal)
        {
            Init();
            SetLocation(inLoc);
            SetName(inName);

            SetRealBounds(inMinReal, inMaxReal);
        }

        /// <summary>
        /// Resets the flags only; range, tick values, name and location keep whatever values they
        /// already have.
        /// </summary>
        public void Init()
        {
            mCustomTicksFlag = false;
            mGridFlag = false;
            mLocked = false;
            mHidden = false;
            mTempHidden = false;
        }
        #endregion


        #region Overrides for base class behavior
		/// <summary>
		/// Sizes the pane from text metrics once a Graphics is available. Height is two name lines
		/// plus the longest tick. Width is the sample "-0.0000" plus one line height for a vertical
		/// label, plus the tick. Example: a 13-pixel line height gives a height of 13*2+6 = 32.
		/// </summary>
		public override void SetGraphics(System.Drawing.Graphics g)
		{
			base.SetGraphics(g);
			mSemiStaticHeight = (short)(LGStringHeight(mName)*2+Misc.MAX_TICK_LENGTH);
			mSemiStaticWidth = (short)(LGStringWidth("-0.0000")+LGStringHeight(mName)+Misc.MAX_TICK_LENGTH);
		}

        /// <summary>
        /// A hidden or temporarily hidden axis draws nothing. Every hook runs between the one
        /// colour apply and its matching restore.
        /// </summary>
        public override void Draw()
        {
 	        if (mHidden || mTempHidden)
		        return;

            base.Draw();

            // set color for the Axis
            LGApplyColor(GetPaneColor());

            // draw the label
            DrawLabel();

            // draw the ticks
            DrawTicks(ULGMarker.TickStyle.MINOR_TICKS, 3);
            // Major and super ticks use the full 6-pixel MAX_TICK_LENGTH, while the minor ticks
            // just above use 3.
            DrawTicks(ULGMarker.TickStyle.MAJOR_TICKS, 6);
            DrawTicks(ULGMarker.TickStyle.SUPER_TICKS, 6);

            // draw the tick labels
            DrawTickLabels();

            LGRestoreColor();
        }
        #endregion

        #region names

        public override void SetName(string inName)
        {
            base.SetName(inName);
        }


        #endregion


        #region Real-pixel conversions (used by zoom and the grid lines)
		// For figuring the Real value of a pixel value along the Do Axis
		public virtual double Real(int val)
		{
			// Horizontal axes map mBorder.left to mMinReal and mBorder.right to mMaxReal: with
			// left 10, right 110 and range 0..50, pixel 60 gives 25. Vertical axes map top to
			// mMaxReal and bottom to mMinReal, because the denominator top - bottom is negative
			// when bottom is below top: with top 0, bottom 200 and range 0..100, pixel 50 gives
			// 75. Any other location returns 0.
			switch (mLocation)
			{
                case LGBorderPane.Location.TOP:
                case LGBorderPane.Location.BOTTOM:
                    return (((double)val - this.mBorder.left) * (this.mMaxReal - this.mMinReal) / (double)(this.mBorder.right - this.mBorder.left) + this.mMinReal);
                case LGBorderPane.Location.LEFT:
                case LGBorderPane.Location.RIGHT:
                    return (((double)val - this.mBorder.top) * (this.mMaxReal - this.mMinReal) / (double)(this.mBorder.top - this.mBorder.bottom) + this.mMaxReal);
                default:
                    return 0;
			}
		}
        #endregion

        #region upper & lower bound functions
		/// <summary>
		/// Normalises a new range, then stores it. Reversed input is swapped, so (9, 3) becomes (3,
		/// 9). Equal input is widened by one unit each way, so (5, 5) becomes (4, 6). The pair is
		/// then dropped without any signal, keeping the old range, when the axis is locked or
		/// ValidBounds rejects it.
		/// </summary>
		public virtual void SetRealBounds(double inMinReal, double inMaxReal)
		{
		    double tempMin = 0.0;

			// Make sure that they don't overlap
			if (inMinReal > inMaxReal)
			{
				tempMin = inMaxReal;
				inMaxReal = inMinReal;
				inMinReal = tempMin;
			}

			// Prevent a zero bound
			if (inMinReal == inMaxReal)
			{
				inMinReal--;
				inMaxReal++;
			}

			if (!GetLocked())
			{
                if (ValidBounds(inMinReal, inMaxReal) == true)
                {
                    mMinReal = inMinReal;
                    mMaxReal = inMaxReal;
                }
            }
		}

        public virtual void GetRealBounds(out double outMinReal, out double outMaxReal)
        {
            outMinReal = mMinReal;
            outMaxReal = mMaxReal;
        }

        /// <summary>
        /// The base accepts any pair; subclasses narrow it.
        /// </summary>
        public virtual bool ValidBounds(double inMinReal, double inMaxReal)
        {
            return true;
        }
        #endregion

        #region get & const Set functions
        public virtual void SetGrid(bool inGrid)
		{
			mGridFlag = inGrid;
		}
		
		public virtual bool GetGrid()
		{
			return mGridFlag;
		}

		public virtual void SetLocked(bool inLocked)
		{
			mLocked = inLocked;
		}

		public virtual bool GetLocked()
		{
			return mLocked;
		}
        #endregion

        // Draw all gridlines for an axis
        public virtual void DrawAllGridlines(System.Drawing.Color inBackColor)
        {
	        // Runs three passes, minor, major and super, and each pops exactly what it pushed.
	        // Monochrome printing pushes line style, pen width and colour; colour printing and
	        // screen push only colour. The restore branches therefore test the same conditions as
	        // the apply branches.
	        if(mGridFlag)
	        {
                if (IsPrinting() && !IsColorPrint())
                {
                    // black-n-white print for the minor gridlines
                    LGApplyLineStyle(LGLineStyle.Solid);
                    LGApplyPenWidth(0);
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.DkGray)));
                }
                else if (IsPrinting())
                {
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.Lt_Gray)));
                }
                else
                {
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.Gray)));
                }
                DrawGridLines(ULGMarker.TickStyle.MINOR_TICKS);
                
                // restore
                if (IsPrinting() && !IsColorPrint())
                {
                    LGRestoreLineStyle();
                    LGRestorePenWidth();
                    LGRestoreColor();
                }
                else
                {
        		    LGRestoreColor();
                }

                //major gridlines
                if (IsPrinting() && !IsColorPrint())
                {
                    // black-n-white print for the major gridlines
                    LGApplyLineStyle(LGLineStyle.Solid);
                    LGApplyPenWidth(0);
                    LGApplyColor(GetGridColor(inBackColor, System.Drawing.Color.Black));
                }
                else if (IsPrinting())
                {
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.Dk_Gray)));
                }
                else
                {
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.Lt_Gray)));
                }
                DrawGridLines(ULGMarker.TickStyle.MAJOR_TICKS);
                
                // restore
                if (IsPrinting() && !IsColorPrint())
                {
                    LGRestoreLineStyle();
                    LGRestorePenWidth();
                    LGRestoreColor();
                }
                else
                {
        		    LGRestoreColor();
                }

                //custom gridlines
                if (IsPrinting() && !IsColorPrint())
                {
                    // black-n-white print for the custom gridlines
                    LGApplyLineStyle(LGLineStyle.Solid);
                    // The super pass uses pen width 1 in monochrome print, where the minor and
                    // major passes used 0.
                    LGApplyPenWidth(1);
                    LGApplyColor(GetGridColor(inBackColor, System.Drawing.Color.Black));
                }
                else
                {
                    LGApplyColor(GetGridColor(inBackColor, ColorTableToRGB((int)ULGHelp.ColorIdx.Dk_Gray)));
                }
                
                DrawGridLines(ULGMarker.TickStyle.SUPER_TICKS);
                
                // restore
                if (IsPrinting() && !IsColorPrint())
                {
                    LGRestoreLineStyle();
                    LGRestorePenWidth();
                    LGRestoreColor();
                }
                else
                {
        		    LGRestoreColor();
                }
	        }
        }

        /// <summary>
        /// Works per channel. When the background channel is above 127, the grid channel is used as
        /// is, since base - (base - grid) = grid. Otherwise it is mirrored about the background as
        /// 2*base - grid, with negatives wrapped by adding 256. Example: background 30 and grid 128
        /// give 60 - 128 = -68, which becomes 188. Results stay within 0..255, because 2*base -
        /// grid lies between -255 and 254.
        /// </summary>
        public virtual System.Drawing.Color GetGridColor(System.Drawing.Color inBase, System.Drawing.Color inGrid)
        {
            int r = inBase.R > 127 ? inBase.R - (inBase.R - inGrid.R) : inBase.R + (inBase.R - inGrid.R);
            int g = inBase.G > 127 ? inBase.G - (inBase.G - inGrid.G) : inBase.G + (inBase.G - inGrid.G);
            int b = inBase.B > 127 ? inBase.B - (inBase.B - inGrid.B) : inBase.B + (inBase.B - inGrid.B);

            if(r < 0) r += 256;
            if(g < 0) g += 256;
            if(b < 0) b += 256;

            
            return System.Drawing.Color.FromArgb(r,g,b);
        }

        #region Functions to assist with drawing Rubber Band Zooms
		/// <summary>
		/// A horizontal axis fills only the X pair and a vertical axis only the Y pair; the other
		/// pair stays 0.
		/// </summary>
		public override void CommonRealBounds (out double outXmin, out double outXmax, out double outYmin, out double outYmax)
        {
            outXmin = 0;
    		outXmax = 0;
		    outYmin = 0;
		    outYmax = 0;

		    if((this.GetLocation() == LGBorderPane.Location.TOP) || (this.GetLocation() == LGBorderPane.Location.BOTTOM))
                this.GetRealBounds(out outXmin, out outXmax);
           
            if((this.GetLocation() == LGBorderPane.Location.LEFT) || (this.GetLocation() == LGBorderPane.Location.RIGHT))
                this.GetRealBounds (out outYmin, out outYmax);
        }

		/// <summary>
		/// Returns 0.0 unless the axis is TOP or BOTTOM; CommonRealY below does the same for LEFT
		/// and RIGHT.
		/// </summary>
		public override double CommonRealX(int x)
        {
            if((this.GetLocation() == LGBorderPane.Location.TOP) || (this.GetLocation() == LGBorderPane.Location.BOTTOM))
                return this.Real(x);
	        
            return 0.0;
        }

        public override double CommonRealY(int y)
        {	
            if((this.GetLocation() == LGBorderPane.Location.LEFT) || (this.GetLocation() == LGBorderPane.Location.RIGHT))
                return this.Real(y);

	        return 0.0;
        }
        #endregion

        #region Axis helper functions (used by tick & gridline drawing functions)
        /// <summary>
        /// Inverse of Real for horizontal axes, truncated to short: a range of 0..50 over left 10
        /// and right 110 maps 25 to pixel 60.
        /// </summary>
        protected short PixX(double x)
        {
	        return (short)((x - mMinReal) * (mBorder.right - mBorder.left) / (mMaxReal - mMinReal) + mBorder.left);
        }
        
        /// <summary>
        /// Puts mMaxReal at mBorder.top and mMinReal at mBorder.bottom, so larger values sit higher
        /// on screen when bottom is greater than top.
        /// </summary>
        protected short PixY(double y)
        {
	        return (short)((y - mMaxReal)* (mBorder.top - mBorder.bottom) / (mMaxReal - mMinReal) + mBorder.top);
        }

        // Draws tick marks longer than the passed in _pixLength
        protected virtual void DrawTickArray(double[] markArray, ushort markerTotal, short inPixLength)
        {
            // Draws the baseline on the pane edge facing the plot: the right edge of a LEFT axis,
            // the bottom edge of a TOP axis, and so on. Each tick then runs from that edge into
            // the axis pane, with HeightSign or WidthSign setting the direction. A null markArray
            // draws only the baseline.
            switch (mLocation)
            {
                // draw the top line first
                case LGBorderPane.Location.LEFT:
                    LGMoveTo(LGPixRight(), LGPixTop());
                    LGLineTo(LGPixRight(), LGPixBottom());
                    break;
                case LGBorderPane.Location.TOP:
                    LGMoveTo(LGPixLeft(), LGPixBottom());
                    LGLineTo(LGPixRight(), LGPixBottom());
                    break;
                case LGBorderPane.Location.RIGHT:
                    LGMoveTo(LGPixLeft(), LGPixTop());
                    LGLineTo(LGPixLeft(), LGPixBottom());
                    break;
                case LGBorderPane.Location.BOTTOM:
                    LGMoveTo(LGPixLeft(), LGPixTop());
                    LGLineTo(LGPixRight(), LGPixTop());
                    break;
            }

            // draw the lines along the axis
            if (markArray != null)
            {
                for (ushort l = 0; l < markerTotal; l++)
                {
                    switch (mLocation)
                    {
                        case LGBorderPane.Location.TOP:
                            LGMoveTo(PixX(markArray[l]), LGPixBottom());
                            LGLineTo(PixX(markArray[l]), LGPixBottom() - inPixLength * HeightSign());
                            break;
                        case LGBorderPane.Location.LEFT:
                            LGMoveTo(LGPixRight(), PixY(markArray[l]));
                            LGLineTo(LGPixRight() - inPixLength * WidthSign(), PixY(markArray[l]));
                            break;
                        case LGBorderPane.Location.BOTTOM:
                            LGMoveTo(PixX(markArray[l]), LGPixTop());
                            LGLineTo(PixX(markArray[l]), LGPixTop() + inPixLength * HeightSign());
                            break;
                        case LGBorderPane.Location.RIGHT:
                            LGMoveTo(LGPixLeft(), PixY(markArray[l]));
                            LGLineTo(LGPixLeft() + inPixLength * WidthSign(), PixY(markArray[l]));
                            break;
                    }
                }
            }
        }
        #endregion
	}
}
