/*
 * Builds and updates line-graph views: it attaches series to shared time and value axes, styles
 * them by their special-case flags, and appends live points to named series. AddPointToView and
 * CopyPoints make new series and hand them to AppendSeriesToView or AppendSeriesToViewIndex, which
 * add the series as a pane. Those two methods then find or create the time axis and the value
 * axis, rescale both axes over all attached series, and set the legend and gridlines. After the
 * append, the callers copy the old series' styling back onto the new series, so the append has to
 * run before that copy. BuildView makes the empty view that these methods fill.
 */
using System;
using System.Drawing; //For points and stuff
using System.Xml.Serialization;
using Telnotro.Campfire.Properties;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Holds only static helpers. Being abstract, it is never instantiated, and each method works
    /// on the LGView passed in.
    /// </summary>
    abstract class ULGGraphMaker
    {
        /// <summary>
        /// Adds a series to the end of the view's pane list and attaches it to axes. It reuses the
        /// single unnamed time axis and any value axis whose name matches series.mValueAxisName,
        /// and creates each axis if it is missing. It always returns true.
        /// </summary>
        public static bool AppendSeriesToView(LGSeries series, LGView ioView)
        {
            //For pane iteration/replacement
            LGAxis anAxis = null;
            double dStartTime, dEndTime;
            double dMinVal, dMaxVal;

            //Check if there's already a value axis
            LGValueAxis existingValueAxis = null;
            // This looks for a value axis before the new series or its axis is added. So existingValueAxis
            // is non-null only if some earlier series already made one, and it is used below to
            // hide the axis of an event series.
            for (int i = 0; i < ioView.GetNumPanes(); i++)
            {
                existingValueAxis = (ioView.GetPaneAtIndex(i) as LGValueAxis);
                if (existingValueAxis != null)
                {
                    break;
                }
            }

            // The series must be a pane before the colour and point-type pickers run and before
            // the line-style count below scans the panes.
            ioView.AddPane(series);
            ioView.SmartPickColor(series);
            ioView.SmartPickPointType(series);
            if (series.GetNumPoints() < 50 || Settings.Default.plotPointsEnabled)
                series.ShowPoints = true;
            series.mPointType = LG.PointType.Pt_Dot;
            series.ShowPoints = true;

            // State and plain event series draw as steps. A named event turns stepping back off in
            // the block below.
            if ((series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_STATE)) ||
                (series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_EVENT)))
                series.mStepFlag = true;
            if (series.GetSpecialCase(LGSeries.SpecialCases.SC_HAS_ALARMS))
                series.mAlarmsFlag = true;
    
            //Special cases, standard event checkboxes
            if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
            {
                // Named events ignore the colour chosen by SmartPickColor and use a fixed colour,
                // with unjoined points of radius 4. Only the point shape depends on the event
                // code.
                series.SetPaneColor(Color.DarkSlateGray);
                series.ShowPoints = true;
                series.mLinesFlag = false;
                series.mPtRadius = 4;
                series.mStepFlag = false;
                // Codes not listed here, such as 7 to 14 or anything above 15, keep the Pt_Dot
                // shape set earlier.
                switch (series.mEventCode)
                {
                    case 0: //User start
                        series.mPointType = LG.PointType.Pt_Triangle;
                        break;
                    case 1: //User stop
                        series.mPointType = LG.PointType.Pt_Inverse_Triangle;
                        break;
                    case 2: //Button up
                        series.mPointType = LG.PointType.Pt_Oval;
                        break;
                    case 3: //Button down
                        series.mPointType = LG.PointType.Pt_Frame_Oval;
                        break;
                    case 4: //Host connect
                        series.mPointType = LG.PointType.Pt_Rect;
                        series.SetPaneColor(Color.Red);
                        break;
                    case 5: //Host disconnect
                        series.mPointType = LG.PointType.Pt_Frame_Rectangle;
                        break;
                    case 6: //Rollover
                        series.mPointType = LG.PointType.Pt_Diamond;
                        break;
                    case 15: //Mission start
                        series.mPointType = LG.PointType.Pt_X;
                        break;
                    default: 
                        break;
                }
            }

            //TIME AXIS
            double thisMinVal, thisMaxVal;
            // The series' own base bounds are used only to seed a newly created axis. Existing
            // axes are rescaled from every attached series further down.
            series.GetRealBaseBounds(out dStartTime, out dEndTime, out dMinVal, out dMaxVal);
            // All series share one time axis, looked up by channel type with an empty name. So the
            // first series appended creates it and every later series reuses it.
            anAxis = ioView.FindAxisType("", (ushort)LGSeries.ChanTypes.CHAN_TIME); //Find the time axis
            if (anAxis != null)
            {
                series.SetAxis(LGSeries.ChanTypes.CHAN_TIME, anAxis);
            }
            else
            {
                anAxis = new LGAbsTimeAxis(ioView.SmartPickLocation(LGSeries.ChanTypes.CHAN_TIME), "",
                    dStartTime, dEndTime);
                anAxis.SetPaneColor(series.GetPaneColor());
                ioView.AddPane(anAxis);
                series.SetAxis(LGSeries.ChanTypes.CHAN_TIME, anAxis);
            }
            // Takes the union of the bounds of all series attached to the time axis, rounds it
            // with SmartScaleTime, and then pushes the new bounds back to those series. If this
            // step is skipped, earlier series keep the old range and the newly added data may fall
            // off-screen.
            ioView.UnionAttachedSeries(anAxis, out thisMinVal, out thisMaxVal);
            ULGMarker.SmartScaleTime(ref thisMinVal, ref thisMaxVal);
            anAxis.SetRealBounds(thisMinVal, thisMaxVal);
            ioView.UpdateSeriesToAxisBounds(anAxis);

            //VALUE AXIS
            anAxis = ioView.FindAxisType(series.mValueAxisName, (ushort)LGSeries.ChanTypes.CHAN_VALUE); //Find the value axis the same name
            if (anAxis != null)
            {
                // A different value axis - assign a different line style
                // Ignoring event points and setting this for everything else.
                if (!series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                {
                    // Counts series panes whose value axis is already this axis. For example, one
                    // earlier series on the axis gives 1 and a Dashed line, and three give
                    // DashDot. With four or more, the line style is left as it was and points are
                    // shown.
                    int usesAxis = 0;
                    for (int i = 0; i < ioView.GetNumPanes(); i++)
                    {
                        LGSeries aSeries = (ioView.GetPaneAtIndex(i) as LGSeries);
                        if (aSeries != null && anAxis == aSeries.GetAxis(LGSeries.ChanTypes.CHAN_VALUE))
                        {
                            usesAxis++;
                        }
                    }
                    switch (usesAxis)
                    {
                        case 0:
                            series.mLineStyle = LGPane.LGLineStyle.Solid;
                            break;
                        case 1:
                            series.mLineStyle = LGPane.LGLineStyle.Dashed;
                            break;
                        case 2:
                            series.mLineStyle = LGPane.LGLineStyle.LongDash;
                            break;
                        case 3:
                            series.mLineStyle = LGPane.LGLineStyle.DashDot;
                            break;
                        default:
                            series.ShowPoints = true;
                            break;
                    }
                }
                series.SetAxis(LGSeries.ChanTypes.CHAN_VALUE, anAxis);
            }
            else
            {
                // A new value axis starts from this series' value range, and the union below may
                // widen it.
                anAxis = new LGValueAxis(ioView.SmartPickLocation(LGSeries.ChanTypes.CHAN_VALUE),
                    series.mValueAxisName, dMinVal, dMaxVal);
                if (series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_STATE))
                {
                    // A state series plots 0 and 1, so the axis is pinned a little beyond that
                    // range with ticks every 1, and locked.
                    anAxis.SetRealBounds(-0.1, 1.1);
                    anAxis.mCustomTicksFlag = true;
                    anAxis.mMajorTickValue = 1;
                    anAxis.mMinorTickValue = 1;
                    anAxis.SetLocked(true);

                    // A series flagged as both state and named event is hidden here when another
                    // value axis exists. The event block below then runs as well, and its zero
                    // tick values replace the ones set above.
                    if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                        if (existingValueAxis != null)
                            anAxis.mHidden = true;

                }
                //Event series get a fixed, locked axis
                if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                {
                    // An event axis keeps the same -0.1 to 1.1 range, but its tick values are set
                    // to 0.
                    anAxis.SetRealBounds(-0.1, 1.1);
                    anAxis.mCustomTicksFlag = true;
                    anAxis.mMajorTickValue = 0;
                    anAxis.mMinorTickValue = 0;
                    anAxis.SetLocked(true);

                    // When a value axis already exists, the event axis is hidden so it does not
                    // stack a second scale next to it. The grid pass below also skips hidden value
                    // axes.
                    if (existingValueAxis != null)
                        anAxis.mHidden = true;
                }
                anAxis.SetPaneColor(series.GetPaneColor());
                ioView.AddPane(anAxis);
                series.SetAxis(LGSeries.ChanTypes.CHAN_VALUE, anAxis);
            }
            // Rescales the chosen value axis in the same way as the time axis, but over the series
            // attached to this axis only.
            ioView.UnionAttachedSeries(anAxis, out thisMinVal, out thisMaxVal);
            ULGMarker.SmartScaleValue(ref thisMinVal, ref thisMaxVal);
            anAxis.SetRealBounds(thisMinVal, thisMaxVal);
            ioView.UpdateSeriesToAxisBounds(anAxis);

            //SHOW LEGEND
            if (ioView.GetSeriesGroup().GetNumSeries() > 1)
                ioView.SetShowLegend(true);

            //Gridlines
            LGValueAxis vaxis = null;
            // Only the first time axis and the first visible value axis are looked at. Each one
            // shows a grid only when it is the only axis of its kind. For example, with two
            // visible value axes the first gets SetGrid(false), and the second is not touched.
            LGAbsTimeAxis taxis = null;
            int numTA = 0, numVA = 0;
            for (int i = 0; i < ioView.GetNumPanes(); i++)
            {
                if (ioView.GetPaneAtIndex(i) is LGAbsTimeAxis)
                {
                    if (numTA == 0)
                        taxis = ioView.GetPaneAtIndex(i) as LGAbsTimeAxis;
                    numTA++;
                }
                if (ioView.GetPaneAtIndex(i) is LGValueAxis && !((LGValueAxis)ioView.GetPaneAtIndex(i)).mHidden)
                {
                    if (numVA == 0)
                        vaxis = ioView.GetPaneAtIndex(i) as LGValueAxis;
                    numVA++;
                }
            }

            if (vaxis != null)
                vaxis.SetGrid(numVA == 1);
            if (taxis != null)
                taxis.SetGrid(numTA == 1);

            return true;
        }

        /// <summary>
        /// Does the same as AppendSeriesToView, but the series is inserted at pane position index
        /// instead of at the end. AddPointToView uses this to put a replacement series where the
        /// old one stood. New axes are still appended with AddPane, so only the series goes to that
        /// position.
        /// </summary>
        public static bool AppendSeriesToViewIndex(LGSeries series, LGView ioView, int index)
        {
            //For pane iteration/replacement
            LGAxis anAxis = null;
            double dStartTime, dEndTime;
            double dMinVal, dMaxVal;

            //Check if there's already a value axis
            LGValueAxis existingValueAxis = null;
            for (int i = 0; i < ioView.GetNumPanes(); i++)
            {
                existingValueAxis = (ioView.GetPaneAtIndex(i) as LGValueAxis);
                if (existingValueAxis != null)
                {
                    break;
                }
            }

            // The insert happens before the replaced series is removed, so the caller's index
            // still points at the old pane's slot.
            ioView.AddPaneIndex(series, index);
            ioView.SmartPickColor(series);
            ioView.SmartPickPointType(series);
            if (series.GetNumPoints() < 50 || Settings.Default.plotPointsEnabled)
                series.ShowPoints = true;
            series.mPointType = LG.PointType.Pt_Dot;
            series.ShowPoints = true;

            if ((series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_STATE)) ||
                (series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_EVENT)))
                series.mStepFlag = true;
            if (series.GetSpecialCase(LGSeries.SpecialCases.SC_HAS_ALARMS))
                series.mAlarmsFlag = true;

            //Special cases, standard event checkboxes
            if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
            {
                series.SetPaneColor(Color.DarkSlateGray);
                series.ShowPoints = true;
                series.mLinesFlag = false;
                series.mPtRadius = 4;
                series.mStepFlag = false;
                switch (series.mEventCode)
                {
                    case 0: //User start
                        series.mPointType = LG.PointType.Pt_Triangle;
                        break;
                    case 1: //User stop
                        series.mPointType = LG.PointType.Pt_Inverse_Triangle;
                        break;
                    case 2: //Button up
                        series.mPointType = LG.PointType.Pt_Oval;
                        break;
                    case 3: //Button down
                        series.mPointType = LG.PointType.Pt_Frame_Oval;
                        break;
                    case 4: //Host connect
                        series.mPointType = LG.PointType.Pt_Rect;
                        series.SetPaneColor(Color.Red);
                        break;
                    case 5: //Host disconnect
                        series.mPointType = LG.PointType.Pt_Frame_Rectangle;
                        break;
                    case 6: //Rollover
                        series.mPointType = LG.PointType.Pt_Diamond;
                        break;
                    case 15: //Mission start
                        series.mPointType = LG.PointType.Pt_X;
                        break;
                    default: 
                        break;
                }
            }

            //TIME AXIS
            double thisMinVal, thisMaxVal;
            // From here on the axis, legend and grid steps are the same as in AppendSeriesToView,
            // with the same bounds union and the same rules for shared axes.
            series.GetRealBaseBounds(out dStartTime, out dEndTime, out dMinVal, out dMaxVal);
            anAxis = ioView.FindAxisType("", (ushort)LGSeries.ChanTypes.CHAN_TIME); //Find the time axis
            if (anAxis != null)
            {
                series.SetAxis(LGSeries.ChanTypes.CHAN_TIME, anAxis);
            }
            else
            {
                anAxis = new LGAbsTimeAxis(ioView.SmartPickLocation(LGSeries.ChanTypes.CHAN_TIME), "",
                    dStartTime, dEndTime);
                anAxis.SetPaneColor(series.GetPaneColor());
                ioView.AddPane(anAxis);
                series.SetAxis(LGSeries.ChanTypes.CHAN_TIME, anAxis);
            }
            ioView.UnionAttachedSeries(anAxis, out thisMinVal, out thisMaxVal);
            ULGMarker.SmartScaleTime(ref thisMinVal, ref thisMaxVal);
            anAxis.SetRealBounds(thisMinVal, thisMaxVal);
            ioView.UpdateSeriesToAxisBounds(anAxis);

            //VALUE AXIS
            anAxis = ioView.FindAxisType(series.mValueAxisName, (ushort)LGSeries.ChanTypes.CHAN_VALUE); //Find the value axis the same name
            if (anAxis != null)
            {
                // A different value axis - assign a different line style
                // Ignoring event points and setting this for everything else.
                if (!series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                {
                    int usesAxis = 0;
                    for (int i = 0; i < ioView.GetNumPanes(); i++)
                    {
                        LGSeries aSeries = (ioView.GetPaneAtIndex(i) as LGSeries);
                        // This count also sees the old series that is about to be replaced, so a
                        // replacement series can get a non-solid style here. AddPointToView then
                        // copies the old series' line style over it.
                        if (aSeries != null && anAxis == aSeries.GetAxis(LGSeries.ChanTypes.CHAN_VALUE)) {
                            usesAxis++;
                        }
                    }
                    switch (usesAxis)
                    {
                        case 0:
                            series.mLineStyle = LGPane.LGLineStyle.Solid;
                            break;
                        case 1:
                            series.mLineStyle = LGPane.LGLineStyle.Dashed;
                            break;
                        case 2:
                            series.mLineStyle = LGPane.LGLineStyle.LongDash;
                            break;
                        case 3:
                            series.mLineStyle = LGPane.LGLineStyle.DashDot;
                            break;
                        default:
                            series.ShowPoints = true;
                            break;
                    }
                }
                series.SetAxis(LGSeries.ChanTypes.CHAN_VALUE, anAxis);
            }
            else
            {
                anAxis = new LGValueAxis(ioView.SmartPickLocation(LGSeries.ChanTypes.CHAN_VALUE),
                    series.mValueAxisName, dMinVal, dMaxVal);
                if (series.GetSpecialCase(LGSeries.SpecialCases.SC_IS_STATE))
                {
                    anAxis.SetRealBounds(-0.1, 1.1);
                    anAxis.mCustomTicksFlag = true;
                    anAxis.mMajorTickValue = 1;
                    anAxis.mMinorTickValue = 1;
                    anAxis.SetLocked(true);

                    if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                        if (existingValueAxis != null)
                            anAxis.mHidden = true;

                }
                //Event series get a fixed, locked axis
                if (series.GetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT))
                {
                    anAxis.SetRealBounds(-0.1, 1.1);
                    anAxis.mCustomTicksFlag = true;
                    anAxis.mMajorTickValue = 0;
                    anAxis.mMinorTickValue = 0;
                    anAxis.SetLocked(true);

                    if (existingValueAxis != null)
                        anAxis.mHidden = true;
                }
                anAxis.SetPaneColor(series.GetPaneColor());
                ioView.AddPane(anAxis);
                series.SetAxis(LGSeries.ChanTypes.CHAN_VALUE, anAxis);
            }
            ioView.UnionAttachedSeries(anAxis, out thisMinVal, out thisMaxVal);
            ULGMarker.SmartScaleValue(ref thisMinVal, ref thisMaxVal);
            anAxis.SetRealBounds(thisMinVal, thisMaxVal);
            ioView.UpdateSeriesToAxisBounds(anAxis);

            //SHOW LEGEND
            if (ioView.GetSeriesGroup().GetNumSeries() > 1)
                ioView.SetShowLegend(true);

            //Gridlines
            LGValueAxis vaxis = null;
            LGAbsTimeAxis taxis = null;
            int numTA = 0, numVA = 0;
            // After the series is inserted, the pane list holds both the old and the new series.
            // Only axis panes count here, so that does not change the grid choice.
            for (int i = 0; i < ioView.GetNumPanes(); i++)
            {
                if (ioView.GetPaneAtIndex(i) is LGAbsTimeAxis)
                {
                    if (numTA == 0)
                        taxis = ioView.GetPaneAtIndex(i) as LGAbsTimeAxis;
                    numTA++;
                }
                if (ioView.GetPaneAtIndex(i) is LGValueAxis && !((LGValueAxis)ioView.GetPaneAtIndex(i)).mHidden)
                {
                    if (numVA == 0)
                        vaxis = ioView.GetPaneAtIndex(i) as LGValueAxis;
                    numVA++;
                }
            }

            if (vaxis != null)
                vaxis.SetGrid(numVA == 1);
            if (taxis != null)
                taxis.SetGrid(numTA == 1);

            return true;
        }

        /// <summary>
        /// Adds one sample to the series for a unit, source and serial number, or starts that
        /// series. Series cannot grow in place, so the series is rebuilt one point longer, capped
        /// at Settings.Default.MaxPlotPoints, and swapped in at the same pane position.
        /// </summary>
        public static void AddPointToView(ulong inSN, double inTime, double inVal, string inUnit, LGView ioView, string inSource, string label)
        {
            string snStr = "";
            // The name doubles as the lookup key. For example, unit "V", source "A" and serial 12
            // give "V [A] #12". An empty source and a zero serial give "V" followed by two spaces,
            // so the spacing has to stay the same for later points to match.
            if (inSource != "")
                inSource = String.Format("[{0}]", inSource);
            if (inSN != 0)
                snStr = String.Format("#{0}", inSN);

            string searchStr =
                String.Format("{0} {1} {2}", inUnit, inSource, snStr);

            LGSeries series = null;
            LGSeries newSeries = null;
            for (ushort i = 0; i < ioView.GetNumPanes(); i++)
            {
                series = ioView.GetPaneAtIndex(i) as LGSeries;
                if (series != null)
                {
                    // A pane named "No Points" is also taken over. It is replaced by a series
                    // carrying this key, so it only ever matches the first point added after it
                    // exists.
                    if (string.Compare(series.GetName(), searchStr) == 0 ||
                        string.Compare(series.GetName(), "No Points") == 0)
                    {
                        int maxPlotPoints = Settings.Default.MaxPlotPoints;
                        // The new length is the old count plus one, capped at the maximum. For
                        // example, with a cap of 100: 5 old points give 6, and 100 old points give
                        // 100.
                        newSeries = new LGSeries(2, series.GetNumPoints() + 1 >= maxPlotPoints ? maxPlotPoints : series.GetNumPoints() + 1);
                        newSeries.SetName(searchStr);
                        newSeries.mValueAxisName = inUnit;
                        SeriesChannel timeChannel = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_TIME);
                        SeriesChannel valueChannel = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_VALUE);
                        for (int j = 0; j < newSeries.GetNumPoints(); j++)
                        {
                            if (j < newSeries.GetNumPoints() - 1)
                            {
                                // When capped, the copy skips the oldest points. With 100 old
                                // points and a cap of 100, slots 0 to 98 take old indices 1 to 99,
                                // which drops index 0. With 99 old points the offset is 0, so all
                                // 99 are kept.
                                if (series.GetNumPoints() + 1 >= maxPlotPoints)
                                {
                                    timeChannel.SetValueAtIndex(j,
                                        series.GetTimeAtIndex(series.GetNumPoints() + 1 - maxPlotPoints + j));
                                    valueChannel.SetValueAtIndex(j,
                                        series.GetValueAtIndex(
                                         series.GetNumPoints() + 1 - maxPlotPoints + j, LGSeries.ChanTypes.CHAN_VALUE));
                                }
                                else
                                {
                                    timeChannel.SetValueAtIndex(j,
                                        series.GetTimeAtIndex(j));
                                    valueChannel.SetValueAtIndex(j,
                                        series.GetValueAtIndex(j, LGSeries.ChanTypes.CHAN_VALUE));
                                }
                            }
                            else
                            {
                                // The last slot always holds the new sample, so samples must
                                // arrive in time order for the series to stay sorted.
                                timeChannel.SetValueAtIndex(j, inTime);
                                valueChannel.SetValueAtIndex(j, inVal);
                            }
                        }
                        // The incoming label wins. It is written to the old series first and then
                        // copied from there to the new one.
                        if (series.GetLabel() != label)
                            series.SetLabel(label);
                        newSeries.SetLabel(series.GetLabel());
                        newSeries.SetNoPointsTime(series.GetNoPointsTime());
                        // Bounds must be computed before the append, because the axis code reads
                        // them through GetRealBaseBounds.
                        newSeries.CalcBaseBounds();
                        AppendSeriesToViewIndex(newSeries, ioView, i);
                        // Styling is copied only after the append, because the append overwrites
                        // colour, point type, line style and stepping. Copying before it would
                        // lose the look the series already had.
                        newSeries.SetPaneColor(series.GetPaneColor());
                        newSeries.mPointType = series.mPointType;
                        newSeries.mLineStyle = series.mLineStyle;
                        newSeries.mLineWidth = series.mLineWidth;
                        newSeries.mPtRadius = series.mPtRadius;
                        newSeries.mLinesFlag = series.mLinesFlag;
                        newSeries.mPointIndicator = series.mPointIndicator;
                        newSeries.mStepFlag = series.mStepFlag;
                        newSeries.ShowPoints = series.ShowPoints;
                        // The old series is removed only after the new one sits at index i. The
                        // break is needed because the pane list has changed and the loop index no
                        // longer lines up.
                        ioView.TryRemovePane(series);
                        break;
                    }
                }
            }

            if (newSeries == null)
            {
                // No matching series was found, so a one-point series is started. Its no-points
                // time is the time of this first sample.
                newSeries = new LGSeries(2, 1);
                if (label != "<none>")
                    newSeries.SetLabel(label);
                SeriesChannel timeChannel = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_TIME);
                SeriesChannel valueChannel = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_VALUE);
                newSeries.SetName(searchStr);
                timeChannel.SetValueAtIndex(0, inTime);
                newSeries.mValueAxisName = inUnit;
                valueChannel.SetValueAtIndex(0, inVal);
                newSeries.SetNoPointsTime(inTime);
                newSeries.CalcBaseBounds();
                AppendSeriesToView(newSeries, ioView);
            }
            else
            {
                // Replacing the copied ShowPoints with the 50-point rule means points get hidden
                // once a series grows long, unless plotPointsEnabled is set.
                if (newSeries.GetNumPoints() >= 50 && !Settings.Default.plotPointsEnabled)
                    newSeries.ShowPoints = false;
                else
                    newSeries.ShowPoints = true;
            }
            // The unit "LI" always plots as steps, whether the series was new or replaced.
            if (inUnit == "LI")
            {
                newSeries.mStepFlag = true;
            }
        }

        /// <summary>
        /// Rebuilds every series of oldView in newView in pane order, with all points and the same
        /// styling. Axes, legend and title panes are not copied; the axes are created again by
        /// AppendSeriesToView as each series is appended.
        /// </summary>
        public static void CopyPoints(LGView oldView, LGView newView)
        {
            LGSeries series = null;
            LGSeries newSeries = null;
            for (ushort i = 0; i < oldView.GetNumPanes(); i++)
            {
                series = oldView.GetPaneAtIndex(i) as LGSeries;
                if (series != null)
                {
                    // The copy has exactly the source's point count, with no MaxPlotPoints cap,
                    // and it copies only the time and value channels.
                    newSeries = new LGSeries(2, series.GetNumPoints());
                    newSeries.SetName(series.GetName());
                    newSeries.mValueAxisName = series.mValueAxisName;
                    newSeries.SetLabel(series.GetLabel());
                    SeriesChannel time = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_TIME);
                    SeriesChannel val = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_VALUE);
                    for (int j = 0; j < series.GetNumPoints(); j++)
                    {
                        time.SetValueAtIndex(j, series.GetTimeAtIndex(j));
                        val.SetValueAtIndex(j, series.GetValueAtIndex(j, LGSeries.ChanTypes.CHAN_VALUE));
                    }
                    newSeries.SetNoPointsTime(series.GetNoPointsTime());
                    newSeries.CalcBaseBounds();
                    AppendSeriesToView(newSeries, newView);
                    // As in AddPointToView, the styling is restored after the append, because the
                    // append sets its own choices.
                    newSeries.SetPaneColor(series.GetPaneColor());
                    newSeries.mPointType = series.mPointType;
                    newSeries.mLineStyle = series.mLineStyle;
                    newSeries.mLineWidth = series.mLineWidth;
                    newSeries.mPtRadius = series.mPtRadius;
                    newSeries.mLinesFlag = series.mLinesFlag;
                    newSeries.mPointIndicator = series.mPointIndicator;
                    newSeries.mStepFlag = series.mStepFlag;
                    newSeries.ShowPoints = series.ShowPoints;
                }
            }
        }

        /// <summary>
        /// Makes an empty view with a title pane at the top and, if asked, a legend pane added
        /// before the title. Series and axes are added later through the append methods.
        /// </summary>
        public static LGView BuildView(string plotName, bool showLegend)
        {
            LGTitle title = null;
            LGLegend legend = null;

            LGView newView = new LGView();
            legend = new LGLegend();
            title = new LGTitle(LGBorderPane.Location.TOP, plotName);

            if (showLegend)
                newView.AddPane(legend);
            newView.AddPane(title);

            return newView;
        }
    }
}
