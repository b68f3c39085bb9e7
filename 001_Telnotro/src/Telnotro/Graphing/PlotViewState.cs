/*
 * Holds the interaction state of one plot: the LGView being shown, the active tool, key and mouse
 * flags, and the pixel and real-coordinate snapshots that zoom, pan, marquee and crosshair
 * gestures work from. The view is built with BuildView or BuildRFView, filled by AppendToView, and
 * drawn by Draw, OffscreenDraw or OverlayDraw once a Graphics has been supplied. Gestures run as a
 * start call followed by repeated steps: ValidStartSpot or StartZoom records the pane under
 * mCurrPixPt, SetupRealBasePoints snapshots its real bounds, and each Do step computes new axis or
 * series bounds from that snapshot. Modifier turns the raw key flags into tool modifiers, and
 * SetCursorState combines them with the tool and the hovered pane to pick one of the cursors
 * loaded on demand for the parent control.
 */
using System;
using Telnotro.Graphing;
using Telnotro.Cumulous.Persistence;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Nothing here reads the mouse or keyboard directly: callers store the pointer position in
    /// mCurrPixPt and the button and key state in the flag fields before calling the gesture,
    /// drawing and cursor methods.
    /// </summary>
    class PlotViewState
    {
        /// <summary>
        /// The graph being shown. It is null after construction and after Initialize until
        /// BuildView or BuildRFView runs, and nearly every method dereferences it.
        /// </summary>
        public LGView view;

        /// <summary>
        /// Set by the crosshair methods when a series has a sample at the marked time; together
        /// with mMARKED_TIME it feeds GetSelectedPointIndex.
        /// </summary>
        public bool mTIME_FOUND;
        /// <summary>
        /// While true, SetCursorState takes the pane from mClickedPaneP instead of hit-testing, so
        /// the cursor keeps its gesture shape even if the pointer leaves the pane.
        /// </summary>
        public bool mMouseDown;
        /// <summary>
        /// Key flags written by SetModifierFlag and read only through Modifier: Control feeds
        /// REVERSE_ZOOM, Shift feeds MULTI_SELECT and Space feeds FORCE_HAND.
        /// </summary>
        public bool mControl;
        public bool mShift;
        public bool mSpace;
        /// <summary>
        /// X answers RESTRICT_VERT, while Z and Y both answer RESTRICT_HORIZ.
        /// </summary>
        public bool mXKey;
        public bool mZKey;
        public bool mYKey;
        /// <summary>
        /// True until the first crosshair pass, so DoCrosshair skips the pass at a previous point
        /// that was never drawn.
        /// </summary>
        public bool mDrawFirstCrosshair;
        /// <summary>
        /// Set by StartMarqueeDrag; while true, ValidStartSpot accepts only series panes for the
        /// zoom tool and SetCursorState shows the drag cursor.
        /// </summary>
        public bool mDraggingMarquee;
        /// <summary>
        /// True until DoMarqueeDrag has drawn one frame, so the first call has no old frame to draw
        /// over.
        /// </summary>
        public bool mDrawFirstMarquee;
        /// <summary>
        /// Right button state; it inverts what Control means for REVERSE_ZOOM.
        /// </summary>
        public bool mRMouseDown;
        /// <summary>
        /// Graphics used by OffscreenDraw, OverlayDraw and DrawRect; null until SetGraphics runs or
        /// a caller assigns it.
        /// </summary>
        public Graphics g;

        /// <summary>
        /// Last marquee drawn, in client pixels and clamped to the series area; DoMarqueeZoom
        /// converts it to real bounds.
        /// </summary>
        public LGPixRect mMarqueeRect;
        /// <summary>
        /// Active tool; SetCurrentTool also swaps the parent's context menu when it changes this.
        /// </summary>
        public PlotTool mCurrTool;
        /// <summary>
        /// Pane under the pointer when a gesture began, set by ValidStartSpot or StartZoom; it must
        /// be non-null before SetupRealBasePoints, StartHandDrag or DoHandDrag run.
        /// </summary>
        public LGPane mClickedPaneP;
        /// <summary>
        /// Pointer position in client pixels, written by the caller before each gesture or cursor
        /// call.
        /// </summary>
        public LGPixPoint mCurrPixPt;
        /// <summary>
        /// Anchor point: the marquee corner opposite the pointer, and for the crosshair the point
        /// drawn on the previous pass.
        /// </summary>
        public LGPixPoint mPrevPixPt;
        /// <summary>
        /// Pixel bounds of mClickedPaneP at gesture start; DoHandDrag compares the pointer against
        /// them to tell whether it has left the pane.
        /// </summary>
        public LGPixRect mPixRect;

        /// <summary>
        /// Real bounds of the clicked pane, or of the whole view when a series was clicked, as
        /// captured by SetupRealBasePoints; the zoom and pan steps compute new bounds from these.
        /// </summary>
        public double mXmin;
        public double mXmax;
        public double mYmin;
        public double mYmax;
        /// <summary>
        /// Real coordinates under mCurrPixPt at the last SetupRealBasePoints call; the zoom centre
        /// and the pan grab point.
        /// </summary>
        public LGRealPoint mBaseRealPt;
        /// <summary>
        /// Time of the sample marked by the crosshair; reset to 0 at the start of each crosshair
        /// call.
        /// </summary>
        public double mMARKED_TIME;

        /// <summary>
        /// Owning control: it supplies the screen mapping, the cursor, the context menu and the
        /// marquee redraw timer.
        /// </summary>
        Campfire.PlotControl mParent;
        /// <summary>
        /// Cursors loaded from embedded resources on the first SetCursorID call; cursorsBuilt stops
        /// them being loaded again.
        /// </summary>
        Cursor CurCrosshair;
        Cursor CurGrab;
        Cursor CurGrabH;
        Cursor CurGrabV;
        Cursor CurHand;
        Cursor CurHandH;
        Cursor CurHandV;
        Cursor CurInvalid;
        Cursor CurArrow;
        Cursor CurSkull;
        Cursor CurZoom;
        Cursor CurZoomDrag;
        Cursor CurZoomIn;
        Cursor CurZoomInH;
        Cursor CurZoomInV;
        Cursor CurZoomOut;
        Cursor CurZoomOutH;
        Cursor CurZoomOutV;
        Boolean cursorsBuilt;

        #region Helper functions
        /// <summary>
        /// Builds a new view holding only a legend and a top title showing inDescription, and
        /// replaces any earlier view with it.
        /// </summary>
        public void BuildView(string inDescription)
        {
            //create a new view
            LGView newView = new LGView();

            //create the legend object
            LGLegend newLegend = new LGLegend();
            newLegend.SetName("");
            newView.AddPane(newLegend);

            //create a title object
            LGTitle newTitle = new LGTitle(LGBorderPane.Location.TOP,inDescription);
            newView.AddPane(newTitle);

            //set the view
            view = newView;
        }

        public void BuildRFView(string plotName)
        {
            // Replaces view wholesale with the one ULGGraphMaker builds for plotName.
            view = ULGGraphMaker.BuildView(plotName, true);
        }

        /// <summary>
        /// Wraps parallel time and value arrays in an LGSeries and adds it to the current view.
        /// Only the first inLength entries are copied, so both arrays need at least that many, and
        /// view must already exist.
        /// </summary>
        public void AppendToView(string inProp, string inUnit, double[] inTime, double[] inVal, int inLength, int inCode)
        {
            // The series is created with 2 channels and a size of inLength, and its time and value
            // channels are then fetched by ChanTypes.
            LGSeries newSeries = new LGSeries(2, inLength);
            SeriesChannel timeSc = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_TIME);
            SeriesChannel valSc = newSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_VALUE);

            //transfer the data to seriesChannel object

            newSeries.SetName(inProp);
            newSeries.mValueAxisName = inUnit;

            // An empty series still gets a time to sit at: the current UTC time shifted by the
            // form's local offset; otherwise the first sample's time is used.
            if (inLength == 0)
            {
                newSeries.SetNoPointsTime(ULGHelp.DateTimeToDouble(DateTime.UtcNow + Campfire.CampfireForm.LocalTZOffset));
            }
            else
            {
                newSeries.SetNoPointsTime(inTime[0]);
            }

            // Copies index by index; with inLength 3 the channels receive inTime[0..2] and
            // inVal[0..2].
            for (int i = 0; i < inLength; i++)
            {
                timeSc.SetValueAtIndex(i, inTime[i]);
                valSc.SetValueAtIndex(i, inVal[i]);
            }
            // Bounds are calculated only after every sample is in, so they cover all the copied
            // data.
            newSeries.CalcBaseBounds();

            //set special cases before appending incase it is a EVENT

            if (inCode < 16)
            {
                // Codes below 16, negative ones included, mark the series as a named event
                // carrying that code; 16 and above leave it an ordinary series.
                newSeries.SetSpecialCase(LGSeries.SpecialCases.SC_NAMED_EVENT, true);
                newSeries.mEventCode = inCode;
            }

            ULGGraphMaker.AppendSeriesToView(newSeries, view);

        }

        /// <summary>
        /// Parameters arrive in left, top, right, bottom order while LGPixRect takes top, left,
        /// bottom, right, hence the reordering. Sets the view's pixel bounds to the frame, paints
        /// it solid white and restores the previous colour.
        /// </summary>
        public void ClearPlotFrame(int left, int top, int right, int bottom)
        {
            view.SetPixelBounds(new LGPixRect(top, left, bottom, right));
            view.LGApplyColor(Color.White);
            view.LGSolidRect(new LGPixRect(top, left, bottom, right));
            view.LGRestoreColor();

        }
        /// <summary>
        /// Zooms around a clicked pixel without touching the gesture fields. A click in the series
        /// area uses the whole view's bounds, an axis click uses that axis's bounds, and any other
        /// pane, such as the legend or title, changes nothing. Example with bounds 0..100 and a
        /// click at real 40: zoom in gives 15..65, zoom out gives -60..140.
        /// </summary>
        public void ClickZoom(int x, int y, bool zoomin)
        {
            LGPixPoint thePoint;
            thePoint.x = x;
            thePoint.y = y;
            LGPane thePaneP;
            // No pane under the point means there is nothing to zoom.
            thePaneP = view.GetPaneAtPoint(x, y);
            if (thePaneP == null)
                return;
            LGPixRect thePixRect;
            thePaneP.GetPixelBounds(out thePixRect);
            LGRealPoint baseRealPt;
            baseRealPt.x = 0;
            baseRealPt.y = 0;
            double Xmin = -1;
            double Xmax = 1;
            double Ymin = -1;
            double Ymax = 1;
            LGPane tempPane = thePaneP;
            // Series panes share the view's common coordinates, so the view supplies the bounds
            // and the click's real position.
            if ((thePaneP as LGSeries) != null)
            {
                tempPane = view;
            }
            // These are out parameters, so the -1..1 defaults above are always replaced.
            tempPane.CommonRealBounds(out Xmin, out Xmax, out Ymin, out Ymax);
            baseRealPt.x = tempPane.CommonRealX(thePoint.x);
            baseRealPt.y = tempPane.CommonRealY(thePoint.y);
            LGSeries clickedSeriesP = thePaneP  as LGSeries;
            LGAxis clickedAxisP = thePaneP as LGAxis;

            double tempXmin = Xmin;
            double tempXmax = Xmax;
            double tempYmin = Ymin;
            double tempYmax = Ymax;
            double newXmin = tempXmin;
            double newXmax = tempXmax;
            double newYmin = tempYmin;
            double newYmax = tempYmax;


            if(zoomin)
            {
                // Zoom in: a range half the old width, centred on the click.
                newXmin = baseRealPt.x - (tempXmax - tempXmin) / 4;
                newXmax = baseRealPt.x + (tempXmax - tempXmin) / 4;
                newYmin = baseRealPt.y - (tempYmax - tempYmin) / 4;
                newYmax = baseRealPt.y + (tempYmax - tempYmin) / 4;
            }
            else
            {
                // Zoom out: a range twice the old width, centred on the click.
                newXmin = baseRealPt.x - (tempXmax - tempXmin);
                newXmax = baseRealPt.x + (tempXmax - tempXmin);
                newYmin = baseRealPt.y - (tempYmax - tempYmin);
                newYmax = baseRealPt.y + (tempYmax - tempYmin);
            }

            // A series click sets both ranges of the series area at once.
            if (clickedSeriesP != null)
                view.SetSeriesBorderRealBounds(newXmin, newXmax, newYmin,
                    newYmax);

            // An axis keeps only the range along its own direction: top and bottom axes take X,
            // left and right take Y, and the series are then brought in line with that axis.
            if (clickedAxisP != null)
            {
                switch (clickedAxisP.GetLocation())
                {
                    case LGBorderPane.Location.TOP:
                    case LGBorderPane.Location.BOTTOM:
                        clickedAxisP.SetRealBounds(newXmin, newXmax);
                        break;
                    case LGBorderPane.Location.LEFT:
                    case LGBorderPane.Location.RIGHT:
                        clickedAxisP.SetRealBounds(newYmin, newYmax);
                        break;
                }
                view.UpdateSeriesToAxisBounds(clickedAxisP);
            }
        }
        /// <summary>
        /// Calls UnionAll on the view, the same call ResetBounds makes.
        /// </summary>
        public void RestorePlot()
        {
            view.UnionAll();
        }
        #endregion



        #region Override/Virtual functions
        /// <summary>
        /// Constructor -- takes the parent PlotControl.
        /// </summary>
        /// <param name="inParent"></param>
        public PlotViewState(Campfire.PlotControl inParent)
        {
            // Initialize clears view again, so a view must be built before any drawing or gesture
            // method runs.
            mParent = inParent;
            view = null;
            Initialize();
        }

        //destructor
        ~PlotViewState()
        {
            // CleanUp is virtual, so a subclass override runs here during finalization.
            CleanUp();
        }

        /// <summary>
        /// Draws the whole plot into theRect. The rectangle is inset 5 pixels, then further so that
        /// at least 70 pixels remain for each side border and 20 for top and bottom; HeightSign and
        /// WidthSign turn each inset inward whichever way the axes run. If the space left for the
        /// series is inverted, a warning is drawn instead.
        /// </summary>
        public virtual void Draw(LGPixRect theRect)
        {
            // Untouched copy of the full rectangle, used by the too-small fallback.
            LGPixRect pbRect = theRect;

            view.SetPixelBounds(theRect);

            // Outlines the full area in white before the inner layout is worked out.
            view.LGApplyColor(Color.White);
            view.LGFrameRect(theRect);
            view.LGRestoreColor();


            short border = 5;
            theRect.top = (short)(theRect.top + border * view.HeightSign());
            theRect.bottom = (short)(theRect.bottom - border * view.HeightSign());
            theRect.left = (short)(theRect.left + border * view.WidthSign());
            theRect.right = (short)(theRect.right - border * view.WidthSign());
            // Example: a right border needing 30 pixels moves the right edge in by 40 more, 45 in
            // all with the 5-pixel inset; a border of 70 or more adds nothing. Results are cast
            // back to short, the field type of LGPixRect.
            if (view.GetBorderSize(LGBorderPane.Location.RIGHT, view.GetNumBorderItems
                    (LGBorderPane.Location.RIGHT)) < 70)
            {
                theRect.right = (short)(theRect.right - (70
                    - view.GetBorderSize(LGBorderPane.Location.RIGHT, view.
                        GetNumBorderItems(LGBorderPane.Location.RIGHT))) *
                    view.WidthSign());
            }
            if (view.GetBorderSize(LGBorderPane.Location.LEFT, view.GetNumBorderItems
                    (LGBorderPane.Location.LEFT)) < 70)
            {
                theRect.left = (short)(theRect.left + (70
                    - view.GetBorderSize(LGBorderPane.Location.LEFT, view.
                        GetNumBorderItems(LGBorderPane.Location.LEFT))) *
                    view.WidthSign());
            }
            if (view.GetBorderSize(LGBorderPane.Location.TOP,
                     view.GetNumBorderItems(LGBorderPane.Location.TOP)) < 20)
            {
                theRect.top = (short)(theRect.top + (20
                    - view.GetBorderSize(LGBorderPane.Location.TOP,
                        view.GetNumBorderItems(LGBorderPane.Location.TOP))) *
                    view.HeightSign());
            }
            if (view.GetBorderSize(LGBorderPane.Location.BOTTOM,
                    view.GetNumBorderItems(LGBorderPane.Location.BOTTOM)) < 20)
            {
                theRect.bottom = (short)(theRect.bottom - (20
                    - view.GetBorderSize(LGBorderPane.Location.BOTTOM,
                        view.GetNumBorderItems(LGBorderPane.Location.BOTTOM))) *
                    view.HeightSign());
            }

            // The reduced rectangle becomes the view's bounds, which fixes where the series area
            // lands.
            view.SetPixelBounds(theRect);

            // If the insets have pushed the series area's right edge left of its left edge, or its
            // bottom above its top, there is no room to plot.
            LGPixRect seriesBorderRect = view.GetSeriesBorderPixelBounds();
            if (seriesBorderRect.right < seriesBorderRect.left ||
                    seriesBorderRect.bottom < seriesBorderRect.top)
            {
                // On screen only the series are drawn, over the full rectangle, with a notice;
                // when printing, this branch is skipped and the normal draw goes ahead.
                if (!view.IsPrinting())
                {
                    view.SetPixelBounds(pbRect);
                    view.DrawJustSeries();

                    // The notice is drawn in white at +1,+1 and at -1,-1 and then in red at the
                    // true position, giving red text with a white outline.
                    Rectangle tempRect = pbRect.R;
                    tempRect.Offset(1, 1);

                    view.LGApplyColor(Color.White);
                    view.LGHorizString("Plot Panel Too Small",
                        new LGPixRect(tempRect));
                    view.LGRestoreColor();

                    tempRect.Offset(-2, -2);

                    view.LGApplyColor(Color.White);
                    view.LGHorizString("Plot Panel Too Small",
                        new LGPixRect(tempRect));
                    view.LGRestoreColor();

                    view.LGApplyColor(Color.Red);
                    view.LGHorizString("Plot Panel Too Small",
                        pbRect);
                    view.LGRestoreColor();

                    return;
                }
            }
            // The normal draw runs first, then an error message is layered over the series area
            // when needed.
            view.Draw();
            // An AnyPoints result of 2 is the only one taken as having data; 0 means no series are
            // selected and any other value means the selected series are empty.
            if (view.AnyPoints() != 2)
            {
                string errString = view.AnyPoints() == 0 ? "No Series Selected" :
                                                            "Selected Series Have No Samples";
                LGPixRect rect = view.GetSeriesBorderPixelBounds();

                Rectangle tempRect = rect.R;
                tempRect.Offset(1, 1);

                view.LGApplyColor(Color.White);
                view.LGHorizString(errString, new LGPixRect(tempRect));
                view.LGRestoreColor();

                tempRect.Offset(-2, -2);

                view.LGApplyColor(Color.White);
                view.LGHorizString(errString, new LGPixRect(tempRect));
                view.LGRestoreColor();

                view.LGApplyColor(Color.Red);
                // The red pass lands on the rect itself, between the two white copies, as it does
                // in the panel-too-small case.
                view.LGHorizString(errString, rect);
                view.LGRestoreColor();
            }
        }

        /// <summary>
        /// Points the view at g before drawing, so g must be set first.
        /// </summary>
        public virtual void OffscreenDraw(LGPixRect theRect)
        {
           view.SetGraphics(g);
           Draw(theRect);
        }

        /// <summary>
        /// Redraws only the selected items on g, without a full Draw.
        /// </summary>
        public virtual void OverlayDraw()
        {
            view.SetGraphics(g);
            view.DrawSelected();
        }


        /// <summary>
        /// Starts a zoom gesture at mCurrPixPt: records the pane there, its pixel bounds and the
        /// anchor, then snapshots the real bounds. A pane must be under the point, since
        /// GetPixelBounds is called on it straight away.
        /// </summary>
        public virtual void StartZoom()
        {
            mClickedPaneP = view.GetPaneAtPoint(mCurrPixPt.x, mCurrPixPt.y);
            mClickedPaneP.GetPixelBounds(out mPixRect);
            mPrevPixPt = mCurrPixPt;
            SetupRealBasePoints();
        }

        /// <summary>
        /// Click zoom driven by the modifier keys. REVERSE_ZOOM switches from halving to doubling
        /// each range around the clicked point; RESTRICT_HORIZ keeps the X range and RESTRICT_VERT
        /// keeps the Y range unchanged. Example: with Y 0..10 clicked at 4 and Z held, X stays put
        /// and Y becomes 1.5..6.5.
        /// </summary>
        public virtual void DoClickZoom()
        {
            // Refreshes the snapshot so the bounds and the zoom centre reflect the current
            // pointer.
            SetupRealBasePoints();

            LGSeries clickedSeriesP = mClickedPaneP as LGSeries;
            LGAxis clickedAxisP = mClickedPaneP as LGAxis;

            double tempXmin = mXmin;
            double tempXmax = mXmax;
            double tempYmin = mYmin;
            double tempYmax = mYmax;
            double newXmin;
            double newXmax;
            double newYmin;
            double newYmax;

            if (!Modifier(ToolModifer.RESTRICT_HORIZ))
            {
                if (!Modifier(ToolModifer.REVERSE_ZOOM))
                {
                    newXmin = mBaseRealPt.x - (tempXmax - tempXmin) / 4;
                    newXmax = mBaseRealPt.x + (tempXmax - tempXmin) / 4;
                }
                else
                {
                    newXmin = mBaseRealPt.x - (tempXmax - tempXmin);
                    newXmax = mBaseRealPt.x + (tempXmax - tempXmin);
                }
            }
            else
            {
                newXmin = tempXmin;
                newXmax = tempXmax;
            }
            if (!Modifier(ToolModifer.RESTRICT_VERT))
            {
                if (!Modifier(ToolModifer.REVERSE_ZOOM))
                {
                    newYmin = mBaseRealPt.y - (tempYmax - tempYmin) / 4;
                    newYmax = mBaseRealPt.y + (tempYmax - tempYmin) / 4;
                }
                else
                {
                    newYmin = mBaseRealPt.y - (tempYmax - tempYmin);
                    newYmax = mBaseRealPt.y + (tempYmax - tempYmin);
                }
            }
            else
            {
                newYmin = tempYmin;
                newYmax = tempYmax;
            }
            // Results are applied as in ClickZoom: a series click sets the series area, an axis
            // click sets that axis and then updates the series to it.
            if (clickedSeriesP != null)
                view.SetSeriesBorderRealBounds(newXmin, newXmax, newYmin,
                    newYmax);

            if (clickedAxisP != null)
            {
                switch (clickedAxisP.GetLocation())
                {
                    case LGBorderPane.Location.TOP:
                    case LGBorderPane.Location.BOTTOM:
                        clickedAxisP.SetRealBounds(newXmin, newXmax);
                        break;
                    case LGBorderPane.Location.LEFT:
                    case LGBorderPane.Location.RIGHT:
                        clickedAxisP.SetRealBounds(newYmin, newYmax);
                        break;
                }
                view.UpdateSeriesToAxisBounds(clickedAxisP);
            }
        }

        /// <summary>
        /// Continuous zoom step: each edge moves one twentieth of its distance to the pointer's
        /// real position, inward, or outward with REVERSE_ZOOM. X 0..100 with the pointer at 40
        /// becomes 2..97, or -2..103 reversed. The value under the pointer keeps its place, and
        /// because the snapshot is re-read first, repeated calls compound at 5 percent of the width
        /// each.
        /// </summary>
        public virtual void DoSlowZoom()
        {
            // The cursor is refreshed first so that modifier changes made mid-gesture show at
            // once.
            SetCursorState();
            SetupRealBasePoints();

            LGSeries clickedSeriesP = mClickedPaneP as LGSeries;
            LGAxis clickedAxisP = mClickedPaneP as LGAxis;

            double tempXmin = mXmin;
            double tempXmax = mXmax;
            double tempYmin = mYmin;
            double tempYmax = mYmax;
            double newXmin;
            double newXmax;
            double newYmin;
            double newYmax;
            if (!Modifier(ToolModifer.RESTRICT_HORIZ))
            {
                if (!Modifier(ToolModifer.REVERSE_ZOOM))
                {
                    newXmin = tempXmin + (mBaseRealPt.x - tempXmin) / 20;
                    newXmax = tempXmax - (tempXmax - mBaseRealPt.x) / 20;
                }
                else
                {
                    newXmin = tempXmin - (mBaseRealPt.x - tempXmin) / 20;
                    newXmax = tempXmax + (tempXmax - mBaseRealPt.x) / 20;
                }
            }
            else
            {
                newXmin = tempXmin;
                newXmax = tempXmax;
            }
            if (!Modifier(ToolModifer.RESTRICT_VERT))
            {
                if (!Modifier(ToolModifer.REVERSE_ZOOM))
                {
                    newYmin = tempYmin + (mBaseRealPt.y - tempYmin) / 20;
                    newYmax = tempYmax - (tempYmax - mBaseRealPt.y) / 20;
                }
                else
                {
                    newYmin = tempYmin - (mBaseRealPt.y - tempYmin) / 20;
                    newYmax = tempYmax + (tempYmax - mBaseRealPt.y) / 20;
                }
            }
            else
            {
                newYmin = tempYmin;
                newYmax = tempYmax;
            }
            if (clickedSeriesP != null)
                view.SetSeriesBorderRealBounds(newXmin, newXmax, newYmin, newYmax);

            if (clickedAxisP != null)
            {
                switch (clickedAxisP.GetLocation())
                {
                    case LGBorderPane.Location.TOP:
                    case LGBorderPane.Location.BOTTOM:
                        clickedAxisP.SetRealBounds(newXmin, newXmax);
                        break;
                    case LGBorderPane.Location.LEFT:
                    case LGBorderPane.Location.RIGHT:
                        clickedAxisP.SetRealBounds(newYmin, newYmax);
                        break;
                }
                view.UpdateSeriesToAxisBounds(clickedAxisP);
            }
        }

        /// <summary>
        /// Marks the marquee drag as started with its first frame still pending, then re-picks the
        /// cursor.
        /// </summary>
        public virtual void StartMarqueeDrag()
        {
            mDraggingMarquee = true;
            mDrawFirstMarquee = true;
            SetCursorState();
        }

      

        /// <summary>
        /// Rubber-band update. Reversible frames undo themselves when drawn twice in the same
        /// place, so the previous frame is drawn again to erase it; then a new frame spanning the
        /// anchor mPrevPixPt and mCurrPixPt is clamped to the series area and drawn.
        /// </summary>
        public virtual void DoMarqueeDrag()
        {
            if (!mDrawFirstMarquee)
            {
                Rectangle r = mMarqueeRect.R;

                // DrawReversibleFrame works in screen coordinates, so the client corner is mapped
                // with PointToScreen.
                Rectangle rr = new Rectangle(mParent.PointToScreen(new Point(
                    r.X, r.Y)),
                    new Size(r.Width, r.Height));

                ControlPaint.DrawReversibleFrame(rr, view.GetPaneColor(),
                    System.Windows.Forms.FrameStyle.Dashed);
            }
            LGPixRect newMarqueeRect;

            // The clamp area starts one pixel inside the series area on the top and left.
            LGPixRect plotRect = view.GetSeriesBorderPixelBounds();
            plotRect.top = (short)(plotRect.top + 1);
            plotRect.left = (short)(plotRect.left + 1);

            // Normalizes the two corners into a rectangle. Example: anchor (100,50) and pointer
            // (60,200) give left 60, right 100, top 50, bottom 200.
            newMarqueeRect.top = mCurrPixPt.y < mPrevPixPt.y ? mCurrPixPt.y :
                mPrevPixPt.y;
            newMarqueeRect.bottom = mCurrPixPt.y < mPrevPixPt.y ? mPrevPixPt.y :
                mCurrPixPt.y;
            newMarqueeRect.left = mCurrPixPt.x < mPrevPixPt.x ? mCurrPixPt.x :
                mPrevPixPt.x;
            newMarqueeRect.right = mCurrPixPt.x < mPrevPixPt.x ? mPrevPixPt.x :
                mCurrPixPt.x;

            // Each edge is clamped between the series area's limits, so a drag past an edge stops
            // there; with a series area bottom of 180 the example's bottom becomes 180.
            if (newMarqueeRect.top < plotRect.top)
                newMarqueeRect.top = plotRect.top;
            if (newMarqueeRect.bottom < plotRect.top)
                newMarqueeRect.bottom = plotRect.top;
            if (newMarqueeRect.bottom > plotRect.bottom)
                newMarqueeRect.bottom = plotRect.bottom;
            if (newMarqueeRect.top > plotRect.bottom)
                newMarqueeRect.top = plotRect.bottom;

            if (newMarqueeRect.right < plotRect.left)
                newMarqueeRect.right = plotRect.left;
            if (newMarqueeRect.left < plotRect.left)
                newMarqueeRect.left = plotRect.left;
            if (newMarqueeRect.right > plotRect.right)
                newMarqueeRect.right = plotRect.right;
            if (newMarqueeRect.left > plotRect.right)
                newMarqueeRect.left = plotRect.right;

            Rectangle newR = newMarqueeRect.R;
            Rectangle newRR = new Rectangle(
                mParent.PointToScreen(new Point(newR.X, newR.Y)),
                new Size(newR.Width, newR.Height));
							  

            ControlPaint.DrawReversibleFrame(newRR, view.GetPaneColor(),
                FrameStyle.Dashed);

            // Remembers the frame just drawn so the next call can erase it.
            mMarqueeRect = newMarqueeRect;
            mDrawFirstMarquee = false;
        }

        /// <summary>
        /// Draws the stored marquee outline with a black pen on g, so g must be set.
        /// </summary>
        public virtual void DoMarqueeCycle()
        {
            DrawRect(mMarqueeRect);
        }

        /// <summary>
        /// Confirms a marquee: the zoom happens only when the pointer is strictly inside
        /// mMarqueeRect, otherwise nothing changes. The rectangle's edges are mapped to real
        /// series-area coordinates, with the bottom edge giving the lower Y bound and the top edge
        /// the upper one.
        /// </summary>
        public virtual void DoMarqueeZoom()
        {
            // Do zoom if move is completed
            if (mMarqueeRect.left < mCurrPixPt.x &&
                    mCurrPixPt.x < mMarqueeRect.right &&
                    mMarqueeRect.top < mCurrPixPt.y &&
                    mCurrPixPt.y < mMarqueeRect.bottom)
            {
                double newYmin = view.RealYSeriesBorder(mMarqueeRect.bottom);
                double newYmax = view.RealYSeriesBorder(mMarqueeRect.top);
                double newXmin = view.RealXSeriesBorder(mMarqueeRect.left);
                double newXmax = view.RealXSeriesBorder(mMarqueeRect.right);
                view.SetSeriesBorderRealBounds(newXmin, newXmax, newYmin,
                    newYmax);
            }
        }

        /// <summary>
        /// Begins a crosshair; the next DoCrosshair then draws only at the current point.
        /// </summary>
        public virtual void StartCrosshair()
        {
            mDrawFirstCrosshair = true;
            mPrevPixPt = mCurrPixPt;
        }

        /// <summary>
        /// Tracks the crosshair to the sample nearest the pointer. Each pass takes that sample's
        /// time, draws the intersect line at the pass's x, and for every series either marks its
        /// own sample at that time, when it falls in the same pixel column, or marks where it meets
        /// the nearest point's position. Later calls repeat the previous point's drawing before
        /// drawing at mCurrPixPt.
        /// </summary>
        public virtual void DoCrosshair()
        {
            mMARKED_TIME = 0;
            mTIME_FOUND = false;
            LGRealPoint iPt;
            LGPixPoint currPt;

            // The series group is read once, and every series in it is visited on each pass.
            SeriesGroup sg = view.GetSeriesGroup();
            for (int mode = mDrawFirstCrosshair ? 1 : 0; mode < 2; mode++)
            {
                currPt = mode == 0 ? mPrevPixPt : mCurrPixPt;
                LGSeries nearestSeriesP, selSeriesP;
                int nearestIndex;
                nearestSeriesP = view.FindNearestPoint(out nearestIndex, currPt.x,
                    currPt.y);
                // With nothing near the pointer, or an empty nearest series, the method stops,
                // leaving the previous point and the first-draw flag unchanged.
                if (nearestSeriesP == null || nearestSeriesP.GetNumPoints() == 0)
                    return;
                int selIndex;
                double inTime = nearestSeriesP.GetValueAtIndex(nearestIndex,
                    LGSeries.ChanTypes.CHAN_TIME);
                view.DrawReversableIntersectLine(currPt.x, mParent);
                for (ushort s = 0; s < sg.GetNumSeries(); s++)
                {
                    selSeriesP = sg.GetSeriesAtIndex(s);

                    if (selSeriesP.GetNumPoints() == 0)
                        continue;
                    // A matching pixel column is required as well as a sample at inTime, so a
                    // series whose own mapping puts that time elsewhere falls through to the
                    // intersect branch.
                    if (selSeriesP.GetIndexAtTime(inTime, out selIndex) &&
                            nearestSeriesP.PixX(inTime) == selSeriesP.PixX(inTime))
                    {
                        selSeriesP.mPointIndicator = true;
                        selSeriesP.SetSelectedPointIndex(selIndex);
                        selSeriesP.DrawPointLocationIndicators();
                        mMARKED_TIME = inTime;
                        mTIME_FOUND = true;
                        selSeriesP.mPointIndicator = true;
                        selSeriesP.mIntersect = false;
                    }
                    else
                    {
                        selSeriesP.mPointIndicator = false;
                        // The nearest sample's pixel position is the target for finding where this
                        // series meets it.
                        if (selSeriesP.NearestIntersect(out iPt,
                            nearestSeriesP.PixX(inTime), nearestSeriesP.PixY(
                                nearestSeriesP.GetValueAtIndex(nearestIndex,
                                LGSeries.ChanTypes.CHAN_VALUE))))
                        {
                            selSeriesP.mIntersectPt = iPt;
                            selSeriesP.DrawIntersectMarker();
                            selSeriesP.mIntersect = true;
                        }
                        else
                        {
                            selSeriesP.mIntersect = false;
                        }
                    }
                }
                // After the current-point pass, the pointer becomes the previous point for the
                // next call.
                if (mode == 1)
                {
                    mDrawFirstCrosshair = false;
                    mPrevPixPt = mCurrPixPt;
                }
            }
        }

        //cursor version
        public virtual void DoCrosshair(int inIndex)
        {
            // This overload takes its time from the series group at inIndex instead of from the
            // nearest sample, so every series with a sample at that time is marked without any
            // pixel-column check, and every series also gets an intersect test at the pass's own
            // point.
            mMARKED_TIME = 0;
            mTIME_FOUND = false;
            LGRealPoint iPt;
            LGPixPoint currPt;

            SeriesGroup sg = view.GetSeriesGroup();
            for (int mode = mDrawFirstCrosshair ? 1 : 0; mode < 2; mode++)
            {
                currPt = mode == 0 ? mPrevPixPt : mCurrPixPt;
                LGSeries selSeriesP;
                int selIndex;
                double inTime = sg.GetTimeAtIndex(inIndex);
                // This overload uses the plain DrawIntersectLine, which takes only the x position.
                view.DrawIntersectLine(currPt.x);
                for (ushort s = 0; s < sg.GetNumSeries(); s++)
                {
                    selSeriesP = sg.GetSeriesAtIndex(s);

                    if (selSeriesP.GetNumPoints() == 0)
                        continue;
                    if (selSeriesP.GetIndexAtTime(inTime, out selIndex))
                    {
                        selSeriesP.mPointIndicator = true;
                        selSeriesP.SetSelectedPointIndex(selIndex);
                        selSeriesP.DrawPointLocationIndicators();
                        mMARKED_TIME = inTime;
                        mTIME_FOUND = true;
                    }
                    else
                    {
                        selSeriesP.mPointIndicator = false;

                    }
                    if (selSeriesP.NearestIntersect(out iPt, currPt.x, currPt.y))
                    {
                        selSeriesP.mIntersectPt = iPt;
                        selSeriesP.DrawIntersectMarker();
                        selSeriesP.mIntersect = true;
                    }
                    else
                    {
                        selSeriesP.mIntersect = false;
                    }
                    
                }
                if (mode == 1)
                {
                    mDrawFirstCrosshair = false;
                    mPrevPixPt = mCurrPixPt;
                }
            }
        }

        /// <summary>
        /// Turns the marked crosshair time into an index into the series group. The result is
        /// false, with outIndex 0, when no time was marked; otherwise it is whatever the group's
        /// lookup returns.
        /// </summary>
        public virtual bool GetSelectedPointIndex(out int outIndex)
        {
            outIndex = 0;
            return mTIME_FOUND && view.GetSeriesGroup().GetIndexAtTime(mMARKED_TIME, out outIndex);
        }

        /// <summary>
        /// Selects the pane under the pointer. In the series area the nearest series is chosen, or
        /// the view itself when none is found. With Shift held (MULTI_SELECT) the pane is passed to
        /// GlobalSelect, otherwise null is passed; the pane's selected flag is set either way.
        /// </summary>
        public virtual void DoSelection()
        {
            LGPane thePane = view.GetPaneAtPoint(mCurrPixPt.x, mCurrPixPt.y);

            if ((thePane as LGSeries) != null)
            {
                LGPane seriesPaneP = view.FindNearestSeries(mCurrPixPt.x, mCurrPixPt.y);
                if (seriesPaneP != null)
                    thePane = seriesPaneP;
                else
                    thePane = view;
            }
            // A point over no pane selects nothing.
            if (thePane == null)
				return;

            if (Modifier(ToolModifer.MULTI_SELECT))
                view.GlobalSelect(thePane, false);
            else
                view.GlobalSelect(null, false);

            thePane.SetSelectedFlag(true);
        }


        /// <summary>
        /// Starts a pan on mClickedPaneP, which ValidStartSpot must already have set: records its
        /// pixel bounds, the anchor and the real snapshot.
        /// </summary>
        public virtual void StartHandDrag()
        {
            mClickedPaneP.GetPixelBounds(out mPixRect);
            mPrevPixPt = mCurrPixPt;
            SetupRealBasePoints();
        }


        /// <summary>
        /// Pan step. While the pointer is inside the pane's starting bounds, each range shifts by
        /// the grab point minus the pointer's real position, so the grabbed value stays under the
        /// pointer: X 0..100 grabbed at 40, with the pointer now at 45, gives -5..95. Outside the
        /// bounds the shift is instead the real distance from the crossed edge to the pointer.
        /// RESTRICT_HORIZ keeps X and RESTRICT_VERT keeps Y.
        /// </summary>
        public virtual void DoHandDrag()
        {
            SetCursorState();

            double newXmin;
            double newXmax;
            double newYmin;
            double newYmax;
            double deltax = 0;
            double deltay = 0;
            LGRealPoint iPt;
            iPt.x = 0;
            iPt.y = 0;

            LGPane tempPane = mClickedPaneP;

            if ((mClickedPaneP as LGSeries) != null)
            {
                tempPane = view;
            }

            newXmin = mXmin;
            newXmax = mXmax;
            newYmin = mYmin;
            newYmax = mYmax;
            if (!Modifier(ToolModifer.RESTRICT_HORIZ) && mPixRect.left <= mCurrPixPt.x
                && mCurrPixPt.x <= mPixRect.right)
            {
                iPt.x = tempPane.CommonRealX(mCurrPixPt.x);
                newXmin = mXmin + mBaseRealPt.x - iPt.x;
                newXmax = mXmax + mBaseRealPt.x - iPt.x;
            }
            if (!Modifier(ToolModifer.RESTRICT_VERT) && mPixRect.top <= mCurrPixPt.y
                && mCurrPixPt.y <= mPixRect.bottom)
            {
                iPt.y = tempPane.CommonRealY(mCurrPixPt.y);
                newYmin = mYmin + mBaseRealPt.y - iPt.y;
                newYmax = mYmax + mBaseRealPt.y - iPt.y;
            }
            // Beyond an edge, deltax or deltay is the real distance past that edge; each call with
            // the pointer held there shifts by that amount again, so repeated calls keep
            // scrolling.
            if (mCurrPixPt.x < mPixRect.left)
                deltax = tempPane.CommonRealX(mCurrPixPt.x) -
                    tempPane.CommonRealX(mPixRect.left);
            if (mPixRect.right < mCurrPixPt.x)
                deltax = tempPane.CommonRealX(mCurrPixPt.x) -
                    tempPane.CommonRealX(mPixRect.right);
            if (mCurrPixPt.y < mPixRect.top)
                deltay = tempPane.CommonRealY(mCurrPixPt.y) -
                    tempPane.CommonRealY(mPixRect.top);
            if (mPixRect.bottom < mCurrPixPt.y)
                deltay = tempPane.CommonRealY(mCurrPixPt.y) -
                    tempPane.CommonRealY(mPixRect.bottom);
            if (!Modifier(ToolModifer.RESTRICT_HORIZ))
            {
                if (mCurrPixPt.x < mPixRect.left || mPixRect.right < mCurrPixPt.x)
                {
                    newXmin = mXmin - deltax;
                    newXmax = mXmax - deltax;
                    iPt.x = mBaseRealPt.x - deltax;
                }
            }
            if (!Modifier(ToolModifer.RESTRICT_VERT))
            {
                if (mCurrPixPt.y < mPixRect.top || mPixRect.bottom < mCurrPixPt.y)
                {
                    newYmin = mYmin - deltay;
                    newYmax = mYmax - deltay;
                    iPt.y = mBaseRealPt.y - deltay;
                }
            }

            LGSeries clickedSeriesP = mClickedPaneP as LGSeries;
            LGAxis clickedAxisP = mClickedPaneP as LGAxis;
            // A series pan moves the whole series area; an axis pan moves only that axis and then
            // updates the series to match it.
            if (clickedSeriesP != null)
            {
                view.SetSeriesBorderRealBounds(newXmin, newXmax, newYmin, newYmax);
                mBaseRealPt = iPt;
            }

            if (clickedAxisP != null)
            {
                switch (clickedAxisP.GetLocation())
                {
                    case LGBorderPane.Location.TOP:
                    case LGBorderPane.Location.BOTTOM:
                        clickedAxisP.SetRealBounds(newXmin, newXmax);
                        break;
                    case LGBorderPane.Location.LEFT:
                    case LGBorderPane.Location.RIGHT:
                        clickedAxisP.SetRealBounds(newYmin, newYmax);
                        break;
                }
                view.UpdateSeriesToAxisBounds(clickedAxisP);
            }
            // The snapshot is re-read from the new bounds, so the next call measures only the
            // movement made since this one.
            SetupRealBasePoints();
        }

        public virtual void ResetBounds()
        {   
            // Same call as RestorePlot.
            view.UnionAll();
        }

        public virtual void SmartScale()
        {
            // Passes straight through to the view's SmartScaleAll.
            view.SmartScaleAll();
        }

        /// <summary>
        /// Removes the series nearest the pointer, and only when the pointer is over the series
        /// area. Returns TryRemovePane's result, or false when no series was found or the pointer
        /// was elsewhere.
        /// </summary>
        public virtual bool RemoveSeries()
        {
            LGPane thePane = view.GetPaneAtPoint(mCurrPixPt.x, mCurrPixPt.y);

            if ((thePane as LGSeries) != null)
            {
                thePane = view.FindNearestSeries(mCurrPixPt.x, mCurrPixPt.y);
                if (thePane != null)
                    return view.TryRemovePane(thePane);
            }
            return false;
        }

        public virtual void MoveToFront()
        {
            // Only the first selected pane counts, and only if it is a series; MoveSeries is given
            // false here and true in MoveToBack.
            LGSeries selectedSeriesP = view.GetSelectedPaneAtIndex(0) as LGSeries;
            if (selectedSeriesP != null)
                view.MoveSeries(selectedSeriesP, false);
        }

        public virtual void MoveToBack()
        {
            LGSeries selectedSeriesP = view.GetSelectedPaneAtIndex(0) as LGSeries;
            if (selectedSeriesP != null)
                view.MoveSeries(selectedSeriesP, true);
        }

        public virtual bool CanRemoveSeries()
        {
            // True only with two or more series in the group.
            if (view.GetSeriesGroup().GetNumSeries() > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The plot context menu is offered for the arrow, hand and crosshair tools; any other
        /// tool, zoom included, clears it.
        /// </summary>
        public virtual void SetCurrentTool(PlotTool inTool)
        {
            mCurrTool = inTool;
            if (inTool == PlotTool.PT_Arrow || inTool == PlotTool.PT_Hand
                || inTool == PlotTool.PT_Crosshair)
                mParent.ContextMenu = mParent.PlotContextMenu;
            else
                mParent.ContextMenu = null;
        }

        /// <summary>
        /// Maps a tool modifier to the raw key state. REVERSE_ZOOM is normally the Control state,
        /// but with the right button down it is inverted: the right button alone reverses, while
        /// the right button with Control does not. Unknown modifiers give false.
        /// </summary>
        public virtual bool Modifier(ToolModifer inMod)
        {
            switch (inMod)
            {
                case ToolModifer.FORCE_HAND:
                    return(mSpace);
                case ToolModifer.MULTI_SELECT:
                    return(mShift);
                case ToolModifer.RESTRICT_VERT:
                    return(mXKey);
                case ToolModifer.RESTRICT_HORIZ:
                    return(mZKey || mYKey);
                case ToolModifer.REVERSE_ZOOM:
                    if (!mRMouseDown)
                        return(mControl);
                    else
                        return(!mControl);
                default:
                    return(false);
            }
        }

        /// <summary>
        /// Records a key going down (true) or up (false); keys other than the six handled are
        /// ignored.
        /// </summary>
        public virtual void SetModifierFlag(System.Windows.Forms.Keys code,bool inState)
        {
            switch (code)
            {
                case Keys.Space:
                    mSpace = inState;
                    break;
                case Keys.ControlKey:
                    mControl = inState;
                    break;
                case Keys.ShiftKey:
                    mShift = inState;
                    break;
                case Keys.X:
                    mXKey = inState;
                    break;
                case Keys.Z:
                    mZKey = inState;
                    break;
                case Keys.Y:
                    mYKey = inState;
                    break;
            }
        }

        /// <summary>
        /// Captures the real bounds and the real point under mCurrPixPt for mClickedPaneP, using
        /// the view's common coordinates when that pane is a series. The -1..1 and 0 values are
        /// replaced by the out calls below; mClickedPaneP must not be null.
        /// </summary>
        public virtual void SetupRealBasePoints()
        {
            mBaseRealPt.x = 0;
            mBaseRealPt.y = 0;
            mXmin = -1;
            mXmax = 1;
            mYmin = -1;
            mYmax = 1;

            LGPane tempPane = mClickedPaneP;

            if (mClickedPaneP as LGSeries != null)
            {
                tempPane = view;
            }

            tempPane.CommonRealBounds(out mXmin, out mXmax, out mYmin, out mYmax);
            mBaseRealPt.x = tempPane.CommonRealX(mCurrPixPt.x);
            mBaseRealPt.y = tempPane.CommonRealY(mCurrPixPt.y);
        }

        /// <summary>
        /// Hit-tests mCurrPixPt, stores the pane in mClickedPaneP and reports whether the current
        /// tool may start there: zoom on an axis or series (series only once a marquee is
        /// dragging), hand on an axis or series, crosshair on a series, arrow on any pane. No pane,
        /// or any other tool, gives false.
        /// </summary>
        public virtual bool ValidStartSpot()
        {
            mClickedPaneP = view.GetPaneAtPoint(mCurrPixPt.x, mCurrPixPt.y);
            if (mClickedPaneP == null)
                return(false);
            switch (mCurrTool)
            {
                case PlotTool.PT_Zoom:
                    if (!mDraggingMarquee)
                    {
                        if (mClickedPaneP as LGAxis != null || mClickedPaneP as
                                LGSeries != null)
                            return true;
                    }
                    else if (mClickedPaneP as LGSeries != null)
                        return true;
                    break;
                case PlotTool.PT_Hand:
                    if (mClickedPaneP as LGAxis != null || mClickedPaneP as LGSeries
                            != null)
                        return true;
                    break;
                case PlotTool.PT_Arrow:
                    return true;
                case PlotTool.PT_Crosshair:
                    if (mClickedPaneP as LGSeries != null)
                        return (true);
                    break;
            }
            return(false);
        }

        /// <summary>
        /// Resets the tool to the arrow and clears the view, the key and mouse flags, the marquee
        /// drag flag and the graphics.
        /// </summary>
        public virtual void Initialize()
        {
            mDraggingMarquee = false;
            mCurrTool = PlotTool.PT_Arrow;
            view = null;
            mControl = false;
            mShift = false;
            mSpace = false;
            mXKey = false;
            mZKey = false;
            mYKey = false;
            mMouseDown = false;
            mRMouseDown = false;
            g = null;
        }

        public virtual void CleanUp()
        {

        }
        #endregion


        #region State functions
        //good assumption: view has already been rendered so do a hit test
        //method for determining cursor type
        //NOTE: mCurrPixPt should already be set!!
        public virtual void SetCursorState()
        {
            // Without a view there is nothing to hit-test, so the invalid cursor shows.
            if (view == null)
            {
                SetCursorID(IDC.INVALID);
                return;
            }
            LGPane hovering = null;
            if (mMouseDown)
            {
                hovering = mClickedPaneP;
            }
            else
            {
                hovering = view.GetPaneAtPoint(mCurrPixPt.x, mCurrPixPt.y);
            }

            // A pointer over no pane, or a gesture that began off every pane, shows the invalid
            // cursor.
            if (hovering == null)
            {
                SetCursorID(IDC.INVALID);
                return;
            }

            LGSeries hoveringSeries = hovering as LGSeries;

            LGAxis hoveringAxis = hovering as LGAxis;

            switch (mCurrTool)
            {
                // For the hand tool, the horizontal or vertical choice is crossed between hovering
                // and pressing: RESTRICT_HORIZ shows HANDH before the press but GRABV during it.
                // Because CurHandH is loaded from handv.cur, both stages show the v images. Both
                // restrictions together show the plain hand or grab.
                case PlotTool.PT_Hand:
                    if (!mMouseDown)
                    {
                        if (hoveringSeries != null)
                        {
                            if (Modifier(ToolModifer.RESTRICT_HORIZ) &&
                                Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.HANDCURSOR);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_HORIZ))
                            {
                                SetCursorID(IDC.HANDH);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.HANDV);
                            }
                            else
                            {
                                SetCursorID(IDC.HANDCURSOR);
                            }
                        }
                        else if (hoveringAxis != null)
                        {
                            // Top and bottom axes show HANDV, which is loaded from handh.cur,
                            // matching the GRABH shown for them while pressing.
                            switch (hoveringAxis.GetLocation())
                            {
                                default:
                                    break;
                                case LGBorderPane.Location.TOP:
                                case LGBorderPane.Location.BOTTOM:
                                    SetCursorID(IDC.HANDV);
                                    break;
                                case LGBorderPane.Location.LEFT:
                                case LGBorderPane.Location.RIGHT:
                                    SetCursorID(IDC.HANDH);
                                    break;
                            }
                        }
                        else
                        {
                            //should never get here but just incase, eg. not on plot, axis,
                            //or legend
                            SetCursorID(IDC.INVALID);
                        }
                    }
                    else
                    {
                        if (hoveringSeries != null)
                        {
                            if (Modifier(ToolModifer.RESTRICT_HORIZ) &&
                                Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.GRAB);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_HORIZ))
                            {
                                SetCursorID(IDC.GRABV);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.GRABH);
                            }
                            else
                            {
                                SetCursorID(IDC.GRAB);
                            }
                        }
                        else if (hoveringAxis != null)
                        {
                            switch (hoveringAxis.GetLocation())
                            {
                                default:
                                    break;
                                case LGBorderPane.Location.TOP:
                                case LGBorderPane.Location.BOTTOM:
                                    SetCursorID(IDC.GRABH);
                                    break;
                                case LGBorderPane.Location.LEFT:
                                case LGBorderPane.Location.RIGHT:
                                    SetCursorID(IDC.GRABV);
                                    break;
                            }
                        }
                        else
                        {
                            //should never get here but just incase, eg. not on plot, axis,
                            //or legend
                            SetCursorID(IDC.INVALID);
                        }
                    }
                    break;
                case PlotTool.PT_Crosshair:
                    // The crosshair cursor appears only over the series area.
                    if (hoveringSeries != null)
                        SetCursorID(IDC.CROSHAIR);
                    else
                        SetCursorID(IDC.INVALID);
                    break;
                case PlotTool.PT_Arrow:
                    // The arrow tool shows the arrow over any pane.
                    SetCursorID(IDC.LGARROW);
                    break;
                case PlotTool.PT_Zoom:
                    // Zoom cursor priority: while the parent's marquee redraw timer runs, zoom-in
                    // inside the marquee and plain zoom outside it, matching DoMarqueeZoom's
                    // inside test; next the drag cursor during a marquee drag; then the series or
                    // axis shapes.
                    if (mParent.MarqueeRedrawTimer.Enabled)
                    {
                        if (mMarqueeRect.left < mCurrPixPt.x &&
                                mCurrPixPt.x < mMarqueeRect.right &&
                                mMarqueeRect.top < mCurrPixPt.y &&
                                mCurrPixPt.y < mMarqueeRect.bottom)
                        {
                            SetCursorID(IDC.ZOOMIN);
                        }
                        else
                        {
                            SetCursorID(IDC.ZOOM);
                        }

                    }
                    else if (mDraggingMarquee)
                    {
                        SetCursorID(IDC.ZOOMDRAG);
                    }
                    else if (hoveringSeries != null)
                    {
                        if (Modifier(ToolModifer.REVERSE_ZOOM))
                        {
                            // Both restrictions leave nothing to zoom, so the neutral zoom cursor
                            // shows; a single restriction shows the cursor for the free direction,
                            // so RESTRICT_HORIZ gives the V variant.
                            if (Modifier(ToolModifer.RESTRICT_HORIZ) &&
                                    Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.ZOOM);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_HORIZ))
                            {
                                SetCursorID(IDC.ZOOMOUTV);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.ZOOMOUTH);
                            }
                            else
                            {
                                SetCursorID(IDC.ZOOMOUT);
                            }
                        }
                        else
                        {
                            if (Modifier(ToolModifer.RESTRICT_HORIZ) &&
                                    Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.ZOOM);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_HORIZ))
                            {
                                SetCursorID(IDC.ZOOMINV);
                            }
                            else if (Modifier(ToolModifer.RESTRICT_VERT))
                            {
                                SetCursorID(IDC.ZOOMINH);
                            }
                            else
                            {
                                SetCursorID(IDC.ZOOMIN);
                            }
                        }
                    }
                    else if (hoveringAxis != null)
                    {
                        // Axis zoom follows the axis direction: top and bottom get the H shapes,
                        // left and right the V shapes, in or out according to REVERSE_ZOOM.
                        switch (hoveringAxis.GetLocation())
                        {
                            default:
                                break;

                            case LGBorderPane.Location.TOP:
                            case LGBorderPane.Location.BOTTOM:
                                {
                                    if (Modifier(ToolModifer.REVERSE_ZOOM))
                                    {
                                        SetCursorID(IDC.ZOOMOUTH);
                                    }
                                    else
                                    {
                                        SetCursorID(IDC.ZOOMINH);
                                    }
                                }
                                break;

                            case LGBorderPane.Location.LEFT:
                            case LGBorderPane.Location.RIGHT:
                                {
                                    if (Modifier(ToolModifer.REVERSE_ZOOM))
                                    {
                                        SetCursorID(IDC.ZOOMOUTV);
                                    }
                                    else
                                    {
                                        SetCursorID(IDC.ZOOMINV);
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        //should never get here but just incase, eg. not on plot, axis,
                        //or legend
                        SetCursorID(IDC.INVALID);
                    }
                    break;
            }
        }
        /// <summary>
        /// Sets the parent's cursor for inCursor. On the first call all 18 cursors are loaded from
        /// resources in this type's assembly; an ID with no case shows the skull cursor.
        /// </summary>
        public virtual void SetCursorID(IDC inCursor)
        {
            //check if cursors have been built yet
            //create  em if they havent
            if (!cursorsBuilt)
            {
                //create the cursors here
                CurCrosshair = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.croshair.cur"));
                CurGrab = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.grab.cur"));
                CurGrabH = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.grabh.cur"));
                CurGrabV = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.grabv.cur"));
                CurHand = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.hand.cur"));
                // HandH is loaded from handv.cur and HandV from handh.cur; SetCursorState relies
                // on this pairing when it chooses HANDH and HANDV.
                CurHandH = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.handv.cur"));
                CurHandV = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.handh.cur"));
                CurInvalid = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.invalid.cur"));
                CurArrow = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.arrow.cur"));
                CurZoom = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoom.cur"));
                CurZoomDrag = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoomdrag.cur"));
                CurZoomIn = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoomin.cur"));
                CurZoomInH = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoominh.cur"));
                CurZoomInV = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoominv.cur"));
                CurZoomOut = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoomout.cur"));
                CurZoomOutH = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoomouth.cur"));
                CurZoomOutV = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.zoomoutv.cur"));
                CurSkull = new Cursor(GetType().Module.Assembly.GetManifestResourceStream(
                    "Telnotro.Campfire.Resources.skull.cur"));
                // Set only after every load has succeeded, so a failed load is attempted again on
                // the next call.
                cursorsBuilt = true;
            }
			
            switch (inCursor)
            {
                case IDC.CROSHAIR:
                    mParent.Cursor = CurCrosshair;
                    break;
                case IDC.GRAB:
                    mParent.Cursor = CurGrab;
                    break;
                case IDC.GRABH:
                    mParent.Cursor = CurGrabH;
                    break;
                case IDC.GRABV:
                    mParent.Cursor = CurGrabV;
                    break;
                case IDC.HANDCURSOR:
                    mParent.Cursor = CurHand;
                    break;
                case IDC.HANDH:
                    mParent.Cursor = CurHandH;
                    break;
                case IDC.HANDV:
                    mParent.Cursor = CurHandV;
                    break;
                case IDC.INVALID:
                    mParent.Cursor = CurInvalid;
                    break;
                case IDC.LGARROW:
                    mParent.Cursor = CurArrow;
                    break;
                case IDC.ZOOM:
                    mParent.Cursor = CurZoom;
                    break;
                case IDC.ZOOMDRAG:
                    mParent.Cursor = CurZoomDrag;
                    break;
                case IDC.ZOOMIN:
                    mParent.Cursor = CurZoomIn;
                    break;
                case IDC.ZOOMINH:
                    mParent.Cursor = CurZoomInH;
                    break;
                case IDC.ZOOMINV:
                    mParent.Cursor = CurZoomInV;
                    break;
                case IDC.ZOOMOUT:
                    mParent.Cursor = CurZoomOut;
                    break;
                case IDC.ZOOMOUTH:
                    mParent.Cursor = CurZoomOutH;
                    break;
                case IDC.ZOOMOUTV:
                    mParent.Cursor = CurZoomOutV;
                    break;
                default:
                    mParent.Cursor = CurSkull;
                    break;
            }
        }
        #endregion



        #region Other methods
        public void DrawRect(LGPixRect r)
        {
            // Outlines r with a black pen on g, so g must be set first.
            g.DrawRectangle(Pens.Black, r.R);
        }

        public virtual void SetGraphics(Graphics g)
        {
            // Stores g and hands it to the view; view must already exist.
            this.g = g;
            view.SetGraphics(this.g);
        }


        #endregion
        
    }

}
