/*
 * Draws a numeric axis on any of the four borders, with ticks, labels and grid lines placed at
 * positions produced by ULGMarker.CalcValueTicks. Each drawing method picks an interval and turns
 * it into a tick array through the two-pass BuildTickArray. The interval is the stored minor or
 * major value when mCustomTicksFlag is set, and a ULGMarker suggestion otherwise. Horizontal
 * positions come from PixX and vertical ones from PixY, both inherited from LGAxis. LGAxis.Draw
 * calls the label, tick and tick-label overrides; grid lines come from DrawAllGridlines.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Summary description for LGValueAxis.
    /// </summary>
	[Serializable()]
    class LGValueAxis : LGAxis
    {
        public LGValueAxis() { }

        #region constructors
        /// <summary>
        /// Copies another value axis into a fresh state. The lock is cleared before SetRealBounds,
        /// which ignores changes on a locked axis, and the source's lock is copied last. The range
        /// still has to pass ValidBounds.
        /// </summary>
        public LGValueAxis(LGValueAxis srcAxis)
        {
            // Note that this code makes this Axis look like a newly created Axis
            Init();
            SetLocation(srcAxis.GetLocation());
            SetName(srcAxis.GetName());
            mLocked = false;
            double inMinReal, inMaxReal;
            srcAxis.GetRealBounds(out inMinReal, out inMaxReal);
            SetRealBounds(inMinReal, inMaxReal);
            mGridFlag = srcAxis.mGridFlag;
            mCustomTicksFlag = srcAxis.mCustomTicksFlag;
            mMinorTickValue = srcAxis.mMinorTickValue;
            mMajorTickValue = srcAxis.mMajorTickValue;
            SetPaneColor(srcAxis.GetPaneColor());
            mLocked = srcAxis.mLocked;
        }

        public LGValueAxis(LGBorderPane.Location inLoc, String inName, double inMinReal, double inMaxReal)
            : base(inLoc, inName, inMinReal, inMaxReal)
        {
        }
        #endregion

        /// <summary>
        /// Requires the span to exceed .0001. For example, 2.0 and 2.00005 fail, while equal input
        /// that SetRealBounds has widened, such as 5 and 5 becoming 4 and 6, passes.
        /// </summary>
        public override bool ValidBounds(double inMinReal, double inMaxReal)
        {
            if (base.ValidBounds(inMinReal, inMaxReal) == true)
            {
                // if the bounds are valid then return true, i.e. see that maxReal is somewhat greater than minReal
                if (inMaxReal - inMinReal > .0001)
                {
                    return true;
                }
            }
            return false;
        }

        #region Draw functions
        /// <summary>
        /// Gridlines run across the series area of mView, so it must be set before drawing.
        /// With custom ticks, styles other than minor and major draw nothing.
        /// </summary>
        protected override void DrawGridLines(ULGMarker.TickStyle inStyle)
        {
            LGPixRect graphRect = mView.GetSeriesBorderPixelBounds();

            double[] tickArray = null;
            ushort markerTotal = 0;

            if (mCustomTicksFlag)
            {
                if (inStyle == ULGMarker.TickStyle.MINOR_TICKS)
                    tickArray = BuildTickArray(mMinorTickValue, out markerTotal);

                if (inStyle == ULGMarker.TickStyle.MAJOR_TICKS)
                    tickArray = BuildTickArray(mMajorTickValue, out markerTotal);
            }
            else
                tickArray = BuildTickArray(ULGMarker.SmartCalcValueInterval(mMinReal, mMaxReal, inStyle), out markerTotal);

            // Each line is horizontal, across the series area at the tick's PixY position,
            // whatever the axis location. A null array draws nothing.
            if (tickArray != null)
            {
                for (ushort l = 0; l < markerTotal; l++)
                {
                    LGMoveTo(graphRect.left, PixY(tickArray[l]));
                    LGLineTo(graphRect.right, PixY(tickArray[l]));
                }
            }
            tickArray = null;
        }

        /// <summary>
        /// Writes the name in a strip one text line thick along the outer edge. LEFT uses
        /// LGVertString in a strip starting one pixel in from the left edge, and RIGHT uses
        /// LGVertStringBackwards against the right edge. TOP and BOTTOM use horizontal text.
        /// </summary>
        protected override void DrawLabel()
        {
            LGPixRect labelRect;
            int labelH = LGStringHeight(mName);

            switch (mLocation)
            {
                case LGBorderPane.Location.LEFT:
                    labelRect.top = LGPixTop();
                    labelRect.left = LGPixLeft() + 1;
                    labelRect.bottom = LGPixBottom();
                    labelRect.right = LGPixLeft() + labelH * WidthSign();
                    LGVertString(mName, labelRect);
                    break;
                case LGBorderPane.Location.RIGHT:
                    labelRect.top = LGPixTop();
                    labelRect.left = LGPixRight() - labelH * WidthSign();
                    labelRect.bottom = LGPixBottom();
                    labelRect.right = LGPixRight();
                    LGVertStringBackwards(mName, labelRect);
                    break;
                case LGBorderPane.Location.TOP:
                    labelRect.top = LGPixTop();
                    labelRect.bottom = LGPixTop() + labelH * HeightSign();
                    labelRect.left = LGPixLeft();
                    labelRect.right = LGPixRight();
                    LGHorizString(mName, labelRect);
                    break;
                case LGBorderPane.Location.BOTTOM:
                    labelRect.top = LGPixBottom() - labelH * HeightSign();
                    labelRect.bottom = LGPixBottom();
                    labelRect.left = LGPixLeft();
                    labelRect.right = LGPixRight();
                    LGHorizString(mName, labelRect);
                    break;
            }
        }

        /// <summary>
        /// Labels every tick at the custom major interval or at ULGMarker's label interval, with no
        /// overlap check. On vertical axes each label is centred on its tick and ends 6 pixels from
        /// the edge facing the plot, clear of the 6-pixel major ticks. On horizontal axes each
        /// label is centred on its tick, 6 pixels from that edge.
        /// </summary>
        protected override void DrawTickLabels()
        {
            double[] tickArray = null;
            ushort markerTotal = 0;

            if (mCustomTicksFlag)
            {
                tickArray = BuildTickArray(mMajorTickValue, out markerTotal);
            }
            else
            {
                tickArray = BuildTickArray(ULGMarker.SmartCalcValueLabelInterval(mMinReal, mMaxReal), out markerTotal);
            }

            for (ushort l = 0; l < markerTotal; l++)
            {
                string strLabel = ULGMarker.GetValueString(tickArray[l]);

                int labelW = LGStringWidth(strLabel);
                int labelH = LGStringHeight(strLabel);

                LGPixRect labelRect;
                switch (mLocation)
                {
                    case LGBorderPane.Location.LEFT:
                        labelRect.top = PixY(tickArray[l]) - labelH / 2 * HeightSign();
                        labelRect.bottom = PixY(tickArray[l]) + labelH / 2 * HeightSign();
                        labelRect.left = LGPixRight() - (6 + labelW) * WidthSign();
                        labelRect.right = LGPixRight() - 6 * WidthSign();
                        LGHorizString(strLabel, labelRect);
                        break;
                    case LGBorderPane.Location.RIGHT:
                        labelRect.top = PixY(tickArray[l]) - labelH / 2 * HeightSign();
                        labelRect.bottom = PixY(tickArray[l]) + labelH / 2 * HeightSign();
                        labelRect.left = LGPixLeft() + 6 * WidthSign();
                        labelRect.right = LGPixLeft() + (6 + labelW) * WidthSign();
                        LGHorizString(strLabel, labelRect);
                        break;
                    case LGBorderPane.Location.TOP:
                        labelRect.top = LGPixBottom() - (6 + labelH) * HeightSign();
                        labelRect.bottom = LGPixBottom() - 6 * HeightSign();
                        labelRect.left = PixX(tickArray[l]) - labelW / 2 * WidthSign();
                        labelRect.right = PixX(tickArray[l]) + labelW / 2 * WidthSign();
                        LGHorizString(strLabel, labelRect);
                        break;
                    case LGBorderPane.Location.BOTTOM:
                        labelRect.top = LGPixTop() + 6 * HeightSign();
                        labelRect.bottom = LGPixTop() + (6 + labelH) * HeightSign();
                        labelRect.left = PixX(tickArray[l]) - labelW / 2 * WidthSign();
                        labelRect.right = PixX(tickArray[l]) + labelW / 2 * WidthSign();
                        LGHorizString(strLabel, labelRect);
                        break;
                }
            }
            tickArray = null;
        }

        /// <summary>
        /// With custom ticks only minor and major styles get an interval; any other style leaves
        /// tickArray null, and DrawTickArray then draws just the axis line.
        /// </summary>
        protected override void DrawTicks(ULGMarker.TickStyle inStyle, short inPixLength)
        {
            double[] tickArray = null;
            ushort markerTotal = 0;

            if (mCustomTicksFlag)
            {
                if (inStyle == ULGMarker.TickStyle.MINOR_TICKS)
                {
                    tickArray = BuildTickArray(mMinorTickValue, out markerTotal);
                }

                if (inStyle == ULGMarker.TickStyle.MAJOR_TICKS)
                {
                    tickArray = BuildTickArray(mMajorTickValue, out markerTotal);
                }
            }
            else
            {
                tickArray = BuildTickArray(ULGMarker.SmartCalcValueInterval(mMinReal, mMaxReal, inStyle), out markerTotal);
            }

            // let the base draw the ticks
            DrawTickArray(tickArray, markerTotal, inPixLength);

            tickArray = null;
        }
        #endregion

        #region build, get, utility functions
        /// <summary>
        /// Asks CalcValueTicks for the count with a null array, then allocates exactly that many
        /// slots and calls it again to fill them. A zero count returns null and leaves markerTotal
        /// at 0, so the drawing loops run zero times.
        /// </summary>
        protected virtual double[] BuildTickArray(double inInterval, out ushort markerTotal)
        {
            double[] inArray = null;
            markerTotal = 0;

            // calc the array size, call with null for array
            markerTotal = ULGMarker.CalcValueTicks(mMinReal, mMaxReal, inInterval, null);

            if (markerTotal != 0)
            {
                // allocate an array for the ticks
                inArray = new double[markerTotal];

                // fill in the ticks, call with the pointer to the array
                ULGMarker.CalcValueTicks(mMinReal, mMaxReal, inInterval, inArray);
            }

            return inArray;
        }
        #endregion
    }
}
