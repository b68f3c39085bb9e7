/*
 * Draws a horizontal time axis whose real range holds timestamps converted by
 * ULGHelp.DateTimeToDouble and kept between two fixed DateTime limits. Ticks, tick labels and grid
 * lines all come from the same two-pass BuildTickArray, which asks ULGMarker.CalcTimeTicks for a
 * count and then fills an array of that size. The spacing is either the stored minor and major
 * tick values, when mCustomTicksFlag is set, or an interval ULGMarker picks from the current
 * range. LGAxis.Draw calls the label, tick and tick-label overrides here, while grid lines come
 * from a separate DrawAllGridlines pass that reads mView.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Summary description for LGAbsTimeAxis.
    /// </summary>
    [Serializable()]
    class LGAbsTimeAxis : LGTimeAxis
    {
        public LGAbsTimeAxis()
        {
        }
        
        public LGAbsTimeAxis(LGBorderPane.Location inLoc, string inName, double inMinReal, double inMaxReal) : base(inLoc, inName, inMinReal, inMaxReal)
        {
        }

        /// <summary>
        /// Builds a fresh axis from srcAxis: Init resets the flags, then placement, range, grid
        /// flag, tick spacing and pane colour are taken from the source.
        /// </summary>
        public LGAbsTimeAxis(LGAbsTimeAxis srcAxis)
        {
            // Note that this code makes this Axis look like a newly created Axis
            Init();

            // Use Set() functions where available
            SetLocation(srcAxis.GetLocation());
            SetName(srcAxis.GetName());
            // The lock is cleared before SetRealBounds because SetRealBounds ignores new bounds on
            // a locked axis; the range still has to pass ValidBounds, so a source range outside
            // the date limits leaves this axis's range unset.
            mLocked = false;

            double inMinReal, inMaxReal;
            srcAxis.GetRealBounds(out inMinReal, out inMaxReal);
            SetRealBounds(inMinReal, inMaxReal);
            mGridFlag = srcAxis.mGridFlag;

            // Copy tick spacing
            mCustomTicksFlag = srcAxis.mCustomTicksFlag;
            mMinorTickValue = srcAxis.mMinorTickValue;
            mMajorTickValue = srcAxis.mMajorTickValue;

            SetPaneColor(srcAxis.GetPaneColor());
            // The source's lock is copied only now, after the range has been stored.
            mLocked = srcAxis.mLocked;
        }

        /// <summary>
        /// Accepts a range only when the base accepts it, the span exceeds .0005 and both ends lie
        /// inside the two DateTime limits converted with ULGHelp.DateTimeToDouble. For example,
        /// 10.0 and 10.0003 fail because the span is only 0.0003. SetRealBounds keeps or drops a
        /// new range on this result.
        /// </summary>
        public override bool ValidBounds(double inMinReal, double inMaxReal)
        {
            if (base.ValidBounds(inMinReal, inMaxReal))
            {
                System.DateTime dt = new System.DateTime(1980, 1, 1, 0, 0, 0);
                double minValue = ULGHelp.DateTimeToDouble(dt);
                dt = new System.DateTime(2038, 1, 1, 0, 0, 0);
                double maxValue = ULGHelp.DateTimeToDouble(dt);

                // if the bounds are valid then return true, i.e. see that maxReal is somewhat greater than minReal and that the
                // values are withina  valid range
                if (inMaxReal - inMinReal > .0005 && minValue <= inMinReal && inMaxReal <= maxValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the axis name in a strip one text line tall along the outer edge. That is the top
        /// edge for a TOP axis and the bottom edge for a BOTTOM axis, with HeightSign giving the
        /// direction the strip grows. LEFT and RIGHT locations draw no name. DrawTimeStartLabel
        /// then adds the timestamps for both ends of the range.
        /// </summary>
        protected override void DrawLabel()
        {
            LGStringWidth(mName);
            int labelH = LGStringHeight(mName);

            switch (mLocation)
            {
                case LGBorderPane.Location.TOP:
                    {
                        LGPixRect labelRect;
                        labelRect.top = this.LGPixTop();
                        labelRect.bottom = this.LGPixTop() + labelH * (this.HeightSign());
                        labelRect.left = this.LGPixLeft();
                        labelRect.right = this.LGPixRight();
                        LGHorizString(mName, labelRect);
                    }
                    break;
                case LGBorderPane.Location.BOTTOM:
                    {
                        LGPixRect labelRect;
                        labelRect.top = this.LGPixBottom() - labelH * (this.HeightSign());
                        labelRect.bottom = this.LGPixBottom();
                        labelRect.left = this.LGPixLeft();
                        labelRect.right = this.LGPixRight();
                        LGHorizString(mName, labelRect);
                    }
                    break;
            }

            DrawTimeStartLabel();
        }

        /// <summary>
        /// Centres the formatted mMinReal timestamp on the left end of the axis, in the same outer
        /// strip as the name. Only TOP and BOTTOM locations draw anything. Integer halving trims
        /// odd widths: a 41-pixel label gets 20 pixels on each side.
        /// </summary>
        protected virtual void DrawTimeStartLabel()
        {
            string strLabel = ULGMarker.DateTimeStr(mMinReal);
            int labelW = LGStringWidth(strLabel);
            int labelH = LGStringHeight(strLabel);

            LGPixRect labelRect;

            switch (mLocation)
            {
                case LGBorderPane.Location.TOP:
                    labelRect.top = LGPixTop();
                    labelRect.bottom = LGPixTop() + labelH * (HeightSign());
                    labelRect.left  = LGPixLeft() - labelW / 2 * WidthSign();
                    labelRect.right = LGPixLeft() + labelW / 2 * WidthSign();
                    LGHorizString(strLabel, labelRect);
                    break;
                case LGBorderPane.Location.BOTTOM:
                    labelRect.top = LGPixBottom() - labelH * (HeightSign());
                    labelRect.bottom = LGPixBottom();
                    labelRect.left = LGPixLeft() - labelW / 2 * WidthSign();
                    labelRect.right = LGPixLeft() + labelW / 2 * WidthSign();
                    LGHorizString(strLabel, labelRect);
                    break;
            }

            // the end time goes at the right end of the axis
            strLabel = ULGMarker.DateTimeStr(mMaxReal);
            labelW = LGStringWidth(strLabel);
            labelH = LGStringHeight(strLabel);

            switch (mLocation)
            {
                case LGBorderPane.Location.TOP:
                    labelRect.top = LGPixTop();
                    labelRect.bottom = LGPixTop() + labelH * (HeightSign());
                    labelRect.left = LGPixRight() - labelW / 2 * WidthSign();
                    labelRect.right = LGPixRight() + labelW / 2 * WidthSign();
                    LGHorizString(strLabel, labelRect);
                    break;
                case LGBorderPane.Location.BOTTOM:
                    labelRect.top = LGPixBottom() - labelH * (HeightSign());
                    labelRect.bottom = LGPixBottom();
                    labelRect.left = LGPixRight() - labelW / 2 * WidthSign();
                    labelRect.right = LGPixRight() + labelW / 2 * WidthSign();
                    LGHorizString(strLabel, labelRect);
                    break;
            }
        }
       

        /// <summary>
        /// Labels ticks at the custom major interval, or at ULGMarker's label interval. One time
        /// format is chosen from the whole range, so every label shares it.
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
                tickArray = BuildTickArray(ULGMarker.SmartCalcTimeLabelInterval(mMinReal, mMaxReal), out markerTotal);
            }

            string timeFormat = ULGMarker.GetTimeFormatString(mMinReal, mMaxReal);
            // lastlabelPos holds the right edge of the last label drawn, so a label that would
            // crowd it is skipped rather than drawn over it.
            int lastlabelPos = 0;

            for (ushort l = 0; l < markerTotal; l++)
            {
                string strLabel = ULGMarker.GetTimeString(tickArray[l], timeFormat);

                int labelW = LGStringWidth(strLabel);
                int labelH = LGStringHeight(strLabel);

                // Skips a label whose left edge would fall within 4 pixels of the previous label's
                // right edge. Example: a 40-pixel label at x=100 sets lastlabelPos to 120; the
                // next tick at x=130 has its left edge at 110, and 124 >= 110, so it is skipped.
                // With the starting value 0, a label whose left edge is at pixel 4 or less is
                // skipped too.
                if (lastlabelPos + 4 >= PixX(tickArray[l]) - labelW / 2 )
                {
                    continue;
                }

                lastlabelPos = PixX(tickArray[l]) + labelW / 2;

                LGPixRect labelRect;

                switch (mLocation)
                {
                    case LGBorderPane.Location.TOP:
                        // Labels sit 6 pixels in from the edge facing the plot, which clears the
                        // 6-pixel major ticks; on a TOP axis that edge is the bottom one.
                        labelRect.top = LGPixBottom() - (6 + labelH) * (HeightSign());
                        labelRect.bottom = LGPixBottom() - 6 * (HeightSign());
                        labelRect.left = PixX(tickArray[l]) - labelW / 2 * WidthSign();
                        labelRect.right = PixX(tickArray[l]) + labelW / 2 * WidthSign();
                        LGHorizString(strLabel, labelRect);
                        break;
                    case LGBorderPane.Location.BOTTOM:
                        // On a BOTTOM axis the labels start 6 pixels below the top edge, where the
                        // ticks begin.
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
        /// Picks the interval for inStyle and hands the ticks to DrawTickArray. With custom ticks
        /// only MINOR_TICKS and MAJOR_TICKS get an interval; any other style leaves tickArray null,
        /// so DrawTickArray draws just the axis line.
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
                tickArray = BuildTickArray(ULGMarker.SmartCalcTimeInterval(mMinReal, mMaxReal, inStyle), out markerTotal);
            }

            // let the base draw the ticks
            DrawTickArray(tickArray, markerTotal, inPixLength);

            tickArray = null;
        }
        
        /// <summary>
        /// Lines span the series area of mView, which must be set before grid lines are drawn.
        /// </summary>
        protected override void DrawGridLines(ULGMarker.TickStyle inStyle)
        {
            LGPixRect graphRect = this.mView.GetSeriesBorderPixelBounds();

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
                tickArray = BuildTickArray(ULGMarker.SmartCalcTimeInterval(mMinReal, mMaxReal, inStyle), out markerTotal);
            }

            // Each line is vertical, at the tick's PixX position, running from the top to the
            // bottom of the series area. A null array draws nothing: this happens when there are
            // no ticks, or when custom ticks are set and the style is neither minor nor major.
            if (tickArray != null)
            {
                for (ushort l = 0; l < markerTotal; l++)
                {
                    LGMoveTo(PixX(tickArray[l]), graphRect.top);
                    LGLineTo(PixX(tickArray[l]), graphRect.bottom);
                }
            }
            tickArray = null;
        }

        /// <summary>
        /// Two-pass build: CalcTimeTicks is first called with a null array and returns the tick
        /// count, then it is called again with an array of exactly that size to fill it. A count of
        /// 0 returns null with markerTotal 0, and the callers' loops then do nothing.
        /// mCustomTicksFlag is passed to both calls.
        /// </summary>
        protected virtual double[] BuildTickArray(double inInterval, out ushort markerTotal)
        {
            double[] inArray = null;
            markerTotal = 0;

            // calc the array size, call with null for array
            markerTotal = ULGMarker.CalcTimeTicks(mMinReal, mMaxReal, inInterval, null, mCustomTicksFlag);

            if (markerTotal != 0)
            {
                // allocate an array for the ticks
                inArray = new double[markerTotal];

                // fill in the ticks, call with the pointer to the array
                ULGMarker.CalcTimeTicks(mMinReal, mMaxReal, inInterval, inArray, mCustomTicksFlag);
            }

            return inArray;
        }
    }
}
