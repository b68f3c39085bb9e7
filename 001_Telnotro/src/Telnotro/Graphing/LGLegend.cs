/*
 * Draws a legend pane that lists each series of a cached view, with a line or point sample, a
 * label and, when the view's point indicator is on, a second row holding the selected value.
 * SetView must be called before Draw or either size getter, since all of them read the series
 * group through mView. The size getters recompute the pane's width and height from the same label
 * strings that Draw prints, and report zero while the pane is hidden. Draw then lays entries out
 * from the base pane's mBorder rectangle, scaling every pixel offset by WidthSign() or
 * HeightSign().
 */
using Telnotro.Campfire;
using System;
using System.Drawing;

namespace Telnotro.Graphing
{
    [Serializable]
    class LGLegend : LGBorderPane
    {
        protected enum Enums { DMZ_HEIGHT = 12, DMZ_WIDTH = 12, INDICATOR_WIDTH = 12};  // Drawing specific constants relative to view/labels

        /// <summary>
        /// Set only through SetView; Draw and CalculateSemiStaticBorders dereference it without a
        /// null check.
        /// </summary>
        protected LGView mView;     // Cached view 
        public bool mDrawBorderFlag;          // Should we draw a border
        /// <summary>
        /// When true each entry is drawn in its series' pane color; otherwise every entry uses the
        /// legend's own pane color.
        /// </summary>
        public bool mUseSeriesColors;


        /// <summary>
        /// Starts at 150 wide by 40 high, docked on the right, with a black pane color and a framed
        /// border; the size is replaced once CalculateSemiStaticBorders runs.
        /// </summary>
        public LGLegend()
        {
            mSemiStaticHeight = 40;
            mSemiStaticWidth = 150;
            mLocation = LGBorderPane.Location.RIGHT;
            

            mView = null;
            mDrawBorderFlag = true;
            mUseSeriesColors = true;
            mPaneColor = Color.FromArgb(0,0,0);
        }      

        /*--------------------------------------------------------------------------------------------
         * Draw
         *
         * Draw the legend into the drawing context
         *--------------------------------------------------------------------------------------------*/
        public override void Draw()
        {
            UInt16 i = 0;
            LGPixRect borderPR, titlePR, labelsPR;
            int width, height;

            string legendLabel;

            // Fetched before the hidden check, so mView must already be set even when the legend
            // is hidden.
            SeriesGroup seriesGroup = mView.GetSeriesGroup();
            
            if ((mHidden == true) || (mTempHidden == true))
                return;

            // Call base draw to handle the outline and area for this border
            base.Draw();

            // Don't both if there is nothing to plot
            if (seriesGroup.GetNumSeries() == 0)
                return;

            // A fixed sample string gives one text row height for sizing the frame, before any
            // real label is measured.
            height = LGStringHeight("filler"); // Could make better text fitting

            LGSeries ser;

            ushort numStr;
            // Each entry takes two text rows when the view shows the point indicator (label plus
            // value), otherwise one.
            if (mView.GetPointIndicatorFlag())
                numStr = 2;
            else
                numStr = 1;

            borderPR.left = mBorder.left + 6 * WidthSign();
            borderPR.right = mBorder.right - 6 * WidthSign();
            borderPR.top = mBorder.top + 6 * HeightSign();
            // The frame's bottom grows with the entry count: for 3 series, a row height of 10 and
            // two rows each, it sits (6 + 60 + 24) = 90 pixels below mBorder.top.
            borderPR.bottom = (mBorder.top +  (6 + seriesGroup.GetNumSeries()*height*numStr + 24)*HeightSign());

            // Entries start 12 pixels in from the pane edge, 6 pixels inside the frame.
            labelsPR.left = mBorder.left + 12 * WidthSign();
            labelsPR.right = mBorder.right - 12 * WidthSign();
            labelsPR.top = mBorder.top + 12 * HeightSign();
            labelsPR.bottom = mBorder.bottom;
        
            if (mDrawBorderFlag == true)
            {
                LGApplyColor(GetPaneColor());
                LGFrameRect(borderPR);
                LGRestoreColor();
            }

            // Draw form title at the top of the pane
            if (mName.Length != 0)
            {
                width = LGStringWidth(mName);
                height = LGStringHeight(mName);
              
                titlePR.left = borderPR.left;
                titlePR.right = borderPR.right;
                // The title box is centred on the frame's top line, so the text straddles the
                // border like a group box caption.
                titlePR.top = borderPR.top - (height / 2)*HeightSign();
                titlePR.bottom = borderPR.top + (height / 2) * HeightSign();

                titlePR.left = borderPR.left+ ((borderPR.right-borderPR.left) / 2) - (width / 2) * WidthSign();
                titlePR.right = borderPR.left + ((borderPR.right - borderPR.left) / 2) + (width / 2) * WidthSign();

                // Erase behind the text - just in case
                LGApplyColor(Color.White);
                // The white fill hides the part of the frame line that would otherwise run through
                // the title text.
                LGSolidRect(titlePR);
                LGRestoreColor();

                LGApplyColor(GetPaneColor());
                LGHorizString(mName, titlePR);
                LGRestoreColor();
            }  
            // Iterate through the series group and plot the labels/type for
            // each series down the list
            for (i = 0; i < seriesGroup.GetNumSeries(); i++)
            {
                ser = seriesGroup.GetSeriesAtIndex(i);

                // Legend label = Channel number + Units + Label (if exists)
                if (ser.GetLabel() == "<none>")
                {
                    legendLabel = ser.GetName();
                } else
                {
                    string[] seriesNameSplit = ser.GetName().Split(' ');
                    // Keeps the first two space-separated words of the series name and appends the
                    // label, so the name must contain at least one space; for example a name "Ch1
                    // degF Probe" with label "Kitchen" becomes "Ch1 degF Kitchen".
                    legendLabel = seriesNameSplit[0] + " " + seriesNameSplit[1] + " " + ser.GetLabel();
                }

                // Each entry is one or two lines depending on the settings
                // of the view.
                width = LGStringWidth(legendLabel);
                // From here height is a whole entry (one or two text rows), so entry i's anchor
                // line lies 12 + i * height below labelsPR.top.
                height = LGStringHeight(legendLabel) * numStr;

                switch (mLocation)
                {
                    case LGBorderPane.Location.TOP:
                        // Entries are only laid out for a legend docked left or right; top, bottom
                        // and any other location skip every series.
                        continue;
                    case LGBorderPane.Location.BOTTOM:
                        continue;
                    case LGBorderPane.Location.LEFT:
                    case LGBorderPane.Location.RIGHT:
                        // Change colors to that of the series
                        if (mUseSeriesColors)
                        {
                            LGApplyColor(ser.GetPaneColor());
                        } else
                        {
                            LGApplyColor(GetPaneColor());
                        }

                        // Draw the steal appropriately
                        if (ser.mLinesFlag && ser.ShowPoints == false && ser.GetNumPoints() != 1)
                        {
                            // A line sample is drawn only for line series that hide points and do
                            // not hold exactly one point; it is two parallel strokes one pixel
                            // apart to give it weight.
                            LGApplyLineStyle(ser.mLineStyle);
                            // The sample runs from labelsPR.left to 10 pixels inward.
                            LGMoveTo(labelsPR.left, labelsPR.top + (12 + i * height) * HeightSign());
                            LGLineTo(labelsPR.left + 10 * WidthSign(), labelsPR.top + (12 + i * height) * HeightSign());
                            LGMoveTo(labelsPR.left, labelsPR.top + (12 + i * height + 1) * HeightSign());
                            LGLineTo(labelsPR.left + 10 * WidthSign(), labelsPR.top + (12 + i * height + 1) * HeightSign());
                            LGRestoreLineStyle();
                        }
                        
                        // Draw the point if it exists and show points
                        if ((ser.ShowPoints == true) || (ser.GetNumPoints() == 1))
                        {
                            // A series with exactly one point gets a point marker even with points
                            // hidden, since a single point cannot show as a line sample.
                            DrawSinglePoint(labelsPR.left + 5 * WidthSign(), labelsPR.top + (12 + i * height) * HeightSign(), ser.mPointType, 3);
                        }

                        // Draw the label of the point in a box either below or to the left of the
                        // current identity marker
                        titlePR.left = labelsPR.left + 12 * WidthSign();
                        // The label box spans half an entry above and below the anchor line,
                        // starting 12 pixels right so it clears the 10-pixel sample.
                        titlePR.top = labelsPR.top + (12 + (i * height - height / 2)) * HeightSign();
                        titlePR.right = labelsPR.left + (12 + width) * WidthSign();
                        titlePR.bottom = labelsPR.top + (12 + (i * height + height / 2)) * HeightSign();

                        LGHorizString(legendLabel, titlePR);                        
                
                        // See if we need to display a second row with the value of the series in here
                        // as well
                        if (mView.GetPointIndicatorFlag())
                        {
                            if (ser.mPointIndicator)
                            {
                                if (ser.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                                {
                                    // Named event series have no numeric value to print, so an
                                    // indicator hit just shows "True" and an intersect shows
                                    // "(...)".
                                    legendLabel = "True";
                                } else
                                {
                                    legendLabel = ULGMarker.GetValueString(ser.GetValueAtIndex(ser.mSelectedPoint, LGSeries.ChanTypes.CHAN_VALUE));
                                }
                            }
                            else if (ser.mIntersect)
                            {
                                if (ser.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                                {
                                    legendLabel = "(...)";
                                }
                                else
                                {
                                    // Parentheses mark a value read at the intersect rather than
                                    // at the selected point indicator; series with neither show
                                    // "...".
                                    legendLabel = "(" + ULGMarker.GetValueString(ser.GetValueAtIndex(ser.mSelectedPoint, LGSeries.ChanTypes.CHAN_VALUE)) + ")";
                                }
                            }
                            else
                            {
                                legendLabel = "...";
                            }

                            width = LGStringWidth(legendLabel);
                            titlePR.right = labelsPR.left + (12 + width) * WidthSign();
                            titlePR.left = labelsPR.left + 12 * WidthSign();
                            // Moving the box down by half an entry equals one text row, because
                            // height here covers two rows; with rows of 10 the value sits 10
                            // pixels below the label.
                            titlePR.top = titlePR.top + (height / 2) * HeightSign();
                            titlePR.bottom = titlePR.bottom + (height / 2) * HeightSign();

                            LGHorizString(legendLabel, titlePR);
                        }

                        // Undoes the series or pane color applied at the start of this case, so
                        // each entry's color does not leak into the next.
                        LGRestoreColor();
                        break;
                    default:
                        continue;
                }
            }

            // Add time of the show points indicator in a horizontal box at the bottom
            if (mView.GetPointIndicatorFlag())
            {
                // The indicator time is centred on the frame's bottom line, mirroring how the
                // title sits on the top line.
                legendLabel = ULGMarker.DateTimePartSecStr(mView.GetPointIndicatorTime());
                width = LGStringWidth(legendLabel);
                height = LGStringHeight(legendLabel);

                titlePR.left = borderPR.left;
                titlePR.top = borderPR.bottom - (height / 2) * HeightSign();
                titlePR.right = borderPR.right;
                titlePR.bottom = borderPR.bottom + (height / 2)*HeightSign();

                titlePR.left = borderPR.left+((borderPR.right-borderPR.left) / 2) - (width / 2) * WidthSign();
                titlePR.right = borderPR.left+((borderPR.right-borderPR.left) / 2) + (width / 2) * WidthSign();

                // Erase behind the text - just in case
                LGApplyColor(Color.White);
                // Clears the frame line behind the time text before it is printed.
                LGSolidRect(titlePR);
                LGRestoreColor();

                LGApplyColor(GetPaneColor());
                LGHorizString(legendLabel, titlePR);
                LGRestoreColor();
            }

            // Add a dash on top of the series that is being affected by the drag
            for (i = 0; i < seriesGroup.GetNumSeries(); i++)
            {
                // A second pass draws over the finished entries so the selection mark lies on top
                // of the label text.
                if (seriesGroup.GetSeriesAtIndex(i).IsSelected())
                {
                    ser = seriesGroup.GetSeriesAtIndex(i);
                    legendLabel = ser.GetName();

                    // The dash length is measured from the series name, not from the composed
                    // legend label printed above.
                    width = LGStringWidth(legendLabel);
                    height = LGStringHeight(legendLabel) * numStr;

                    switch (mLocation)
                    {
                        case LGBorderPane.Location.TOP:
                            continue;
                        case LGBorderPane.Location.BOTTOM:
                            continue;
                        case LGBorderPane.Location.LEFT:
                        case LGBorderPane.Location.RIGHT:
                            // Change colors to that of the series
                            if (mUseSeriesColors == true)
                            {
                                LGApplyColor(ser.GetPaneColor());
                            }
                            else
                            {
                                LGApplyColor(GetPaneColor());
                            }

                            // height / (2 * numStr) is half of one text row, so the dash runs
                            // through the vertical middle of the label row, for both one and two
                            // rows per entry.
                            LGMoveTo(labelsPR.left + 12 * WidthSign(), labelsPR.top + (12 + (i * height + height / (2 * numStr))) * HeightSign());
                            LGLineTo(labelsPR.left + (12 + width) * WidthSign(), labelsPR.top + (12 + (i * height + height / (2 * numStr))) * HeightSign());

                            LGRestoreColor();
                            break;
                        default:
                            continue;
                    }
                }
            }


        }


        /*--------------------------------------------------------------------------------------------
         * SetView
         * 
         * Cache the view object this legend is associated with
         *--------------------------------------------------------------------------------------------*/
        public virtual void SetView(LGView inView)
        {
            // Only stores the reference; no sizes are recomputed until a size getter or Draw is
            // called.
            mView = inView;
        }

        /*--------------------------------------------------------------------------------------------
         * CalculateSemiStaticBorders
         *
         * Calculate the static borders based on what is inside of the legend
         *
         * DOES NOT INCLUDE THE OFFSET by mXOffset NOR mYOffset
         *--------------------------------------------------------------------------------------------*/
        public virtual void CalculateSemiStaticBorders()
        {
            int height, width, tempHeight, tempWidth;

            SeriesGroup seriesGroup = mView.GetSeriesGroup();

            height = LGStringHeight(mName);
            width = LGStringWidth(mName);

            string workingString;

            if (mView.GetPointIndicatorFlag())
            {
                // A fixed sample date is formatted just to measure how wide and tall the indicator
                // time text can be, so the pane reserves room for it.
                workingString = ULGMarker.DateTimePartSecStr(ULGHelp.DateTimeToDouble(new System.DateTime(2000, 12, 30, 12, 55, 55)));
                tempHeight = LGStringHeight(workingString);
                tempWidth = LGStringWidth(workingString);
                if (tempWidth > width)
                    width = tempWidth;

                if (tempHeight > height)
                    height = tempHeight;
            }

            string[] seriesNameSplit;
            for (int i = 0; i < seriesGroup.GetNumSeries(); i++)
            {
                LGSeries ser = seriesGroup.GetSeriesAtIndex(i);
                if (ser.GetLabel() == "<none>")
                {
                    workingString = ser.GetName();
                }
                else
                {
                    seriesNameSplit = ser.GetName().Split(' ');
                    workingString = seriesNameSplit[0] + " " + seriesNameSplit[1] + " " + ser.GetLabel();
                }
                tempHeight = LGStringHeight(workingString);
                // The extra 12 covers the sample marker that sits to the left of each label.
                tempWidth = LGStringWidth(workingString) + 12;
                if (tempWidth > width)
                    width = tempWidth;

                if (tempHeight > height)
                    height = tempHeight;

                // If the show indicator of point is on, then each item in the legend variable
                // spacing could be larger
                if (ser.mPointIndicator)
                {
                    // Value rows are only measured for series with the point indicator set, using
                    // the value at the currently selected point.
                    workingString = ULGMarker.GetValueString(ser.GetValueAtIndex(ser.mSelectedPoint,LGSeries.ChanTypes.CHAN_VALUE));
                    tempHeight = LGStringHeight(workingString);
                    tempWidth = LGStringWidth(workingString);
                    if (tempWidth > width)
                        width = tempWidth;

                    if (tempHeight > height)
                        height = tempHeight;
                }

            }

            // Width and height are the largest single measured string plus a 24-pixel margin;
            // height is not summed over the series count.
            mSemiStaticWidth = width + 24 * WidthSign();
            mSemiStaticHeight = (height + 24 * HeightSign());
        }

        public override int GetSemiStaticHeight()
        {
            // A hidden legend reports zero so the layout gives it no space; the same hidden flags
            // make Draw return early.
            if ((mHidden == true) || (mTempHidden == true))
                return 0;

            // Sizes are recomputed on every call, so changes to labels, series or the selected
            // point are picked up without a separate refresh.
            CalculateSemiStaticBorders();
            return mSemiStaticHeight;
        }

        public override int GetSemiStaticWidth()
        {
            if ((mHidden == true) || (mTempHidden == true))
                return 0;

            // Recomputes both dimensions even though only the width is returned.
            CalculateSemiStaticBorders();
            return mSemiStaticWidth;
        }
    }
}
