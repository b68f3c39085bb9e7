/*
 * Lays out and draws a graph made of child panes: series, axes, legend and title, all kept in one
 * ordered list. SetPixelBounds first moves the legend and title to an end of the list and then
 * carves the series rectangle out of the view bounds. It then places each border pane by summing
 * the sizes of the panes ahead of it on the same side. The list order is also the drawing,
 * hit-testing and border-stacking order. After every series is added, moved or removed, the series
 * group is rebuilt from that list. The axis helpers rescale axes and push the new ranges into each
 * series attached to them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace Telnotro.Graphing {

	/// <summary>
	/// Owns the child panes in paneList, whose order sets draw order, hit-test order and each
	/// border pane's place on its side. mSeriesPixBorder is the inner plot rectangle that is left
	/// once every border pane has taken its strip.
	/// </summary>
	[Serializable]
	internal class LGView : LGPane {
		
		// ******** Members ********
		// ##############################
		protected ArrayList	paneList;				// Graph's 'children'
		
		/// <summary>
		/// Worked out again on each SetPixelBounds call. Series panes get exactly this rectangle,
		/// and RealXSeriesBorder and RealYSeriesBorder map pixels to the range -1..1 across it.
		/// </summary>
		protected LGPixRect mSeriesPixBorder;		// Dimensions in pixels of series space.
													
		/// <summary>
		/// Rebuilt by BuildSeriesGroup from the series in paneList. The point-indicator methods
		/// read it rather than the list.
		/// </summary>
		protected SeriesGroup mSeriesGroupP;
		
		// View flags for certain children that live on the Graph level
		protected bool	mShowLegend;
		protected bool	mShowTitle;
		
		/// <summary>
		/// Draw frames the series rectangle in the pane colour when this is set.
		/// </summary>
		public bool		mDrawBorder;
		/// <summary>
		/// When set, Draw fills the series rectangle and the gridlines use the pane colour instead
		/// of white.
		/// </summary>
		public bool		mDrawFilled;
		
		/// <summary>
		/// Passes the same Graphics to every child so that they all draw onto one surface.
		/// </summary>
		public override void SetGraphics(Graphics g) {
			base.SetGraphics(g);
			// Call set graphics for all the children
			foreach (LGPane p in paneList) {
				p.SetGraphics(g);
			}
		}

		// ******** Public Methods ********
		// ######################################
		// Constructor
		public LGView() {
			// BuildSeriesGroup runs before any pane exists, so the group is never null, even for
			// an empty view.
			paneList = new ArrayList();
			mSeriesGroupP = null;
			
			mShowLegend = true;
			mShowTitle = true;
			
			mDrawBorder = false;
			mDrawFilled = false;
			
			mPaneColor = Color.FromArgb(0,0,0);
			
			BuildSeriesGroup();
			
		}
		
		/// <summary>
		/// Empties the child list and drops the references to it and to the group.
		/// </summary>
		~LGView() {
			paneList.Clear();
			paneList = null;
			mSeriesGroupP = null;
		}
		
		/// <summary>
		/// Order matters: the background and border come first, then every axis's gridlines, then
		/// each child, and last the selection marks. Later steps therefore paint over earlier ones.
		/// </summary>
		public override void Draw() {
			base.Draw();
			// Draw a border if need be
			if (mDrawBorder) {
				LGApplyColor(mPaneColor);
				LGFrameRect(mSeriesPixBorder);
				LGRestoreColor();
			}
			// Draw filled if graph enabled
			if (mDrawFilled) {
				// The fill is skipped only while printing in monochrome.
				if ((!IsPrinting() || IsColorPrint())) {
					LGApplyColor(mPaneColor);
					LGSolidRect(mSeriesPixBorder);
					LGRestoreColor();
				}
			}
			// Draw children
			foreach (LGPane p in paneList) {
				
				// The printing flags are copied to every child before any child draws, so each
				// pane sees the same print mode.
				p.SetPrintingFlag(IsPrinting());
				p.SetColorPrintFlag(IsColorPrint());
				if (p is LGAxis) {
					// With a filled background the gridlines use the fill colour; otherwise they
					// use white.
					if (mDrawFilled) {
						((LGAxis)p).DrawAllGridlines(mPaneColor);
					} else {
						((LGAxis)p).DrawAllGridlines(Color.White);
					}
				}
				
			}
			
			// Children draw in list order, so a pane later in paneList paints over earlier ones.
			foreach (LGPane p in paneList) {
				p.Draw();		
			}
			// Draw 'selected' indicators
			foreach (LGPane p in paneList) {
				// Selection marks are drawn after all children, so nothing covers them.
				if (p.IsSelected()) {
					p.DrawSelected();
				}
			}
		}
		/// <summary>
		/// Hides every border pane for a moment and lays the view out again. The series rectangle
		/// then takes up the whole bounds for this one Draw, and the flags are cleared afterwards.
		/// </summary>
		public virtual void DrawJustSeries() {
			foreach (LGPane p in paneList) {
				if (p is LGBorderPane) {
					((LGBorderPane)p).mTempHidden = true;
				}
			}
			
			// Feeding the current bounds back through SetPixelBounds works out the layout again,
			// now that the border panes are hidden.
			LGPixRect bounds;
			GetPixelBounds(out bounds);
			SetPixelBounds(bounds);
			
			Draw();
			
			foreach (LGPane p in paneList) {
				if (p is LGBorderPane) {
					((LGBorderPane)p).mTempHidden = false;
				}
			}
		}

		/// <summary>
		/// Returns 0 when there is no series, 1 when there are series but none has points, and 2 as
		/// soon as any series has at least one point.
		/// </summary>
		public virtual int AnyPoints() {
			int returnVal;
			returnVal = 0;
			
			foreach (LGPane p in paneList) {
				if (p is LGSeries) {
					returnVal = 1;
					if (((LGSeries)p).GetNumPoints() > 0) {
						returnVal = 2;
						break;
					}
				}
			}
			
			return returnVal;
		}
		
		/// <summary>
		/// The line is drawn only strictly inside the series rectangle; an x on the left or right
		/// edge draws nothing.
		/// </summary>
		public virtual void DrawIntersectLine(int inPixX) {
			if (mSeriesPixBorder.left < inPixX && inPixX < mSeriesPixBorder.right) {
				LGMoveTo(inPixX, mSeriesPixBorder.top);
				LGLineTo(inPixX, mSeriesPixBorder.bottom);
			}
		}
		
		/// <summary>
		/// Uses the same strict interior test, but draws through ReversableLine on the given
		/// control.
		/// </summary>
		public virtual void DrawReversableIntersectLine(int inPixX, Control c) {
			if (mSeriesPixBorder.left < inPixX && inPixX < mSeriesPixBorder.right) {
				ReversableLine(inPixX, mSeriesPixBorder.top, inPixX, mSeriesPixBorder.bottom, c);
			}
		}
		
		/// <summary>
		/// Links axes and legends back to this view, and rebuilds the series group whenever a
		/// series joins.
		/// </summary>
		public virtual void AddPane(LGPane inPane) {
			paneList.Add(inPane);
			if (inPane is LGAxis) {
				((LGAxis)inPane).mView = this;
			}
			if (inPane is LGLegend) {
				((LGLegend)inPane).SetView(this);
			}
			if (inPane is LGSeries) {
				BuildSeriesGroup();
			}
		}
		
		/// <summary>
		/// A legend is always appended and ignores index. Any other pane is inserted at index,
		/// which must lie between 0 and the current count.
		/// </summary>
		public virtual void AddPaneIndex(LGPane inPane, int index) {
			if (inPane is LGLegend) {
				paneList.Add(inPane);
			} else {
				paneList.Insert(index, inPane);
			}
			
			if (inPane is LGAxis) {
				((LGAxis)inPane).mView = this;
			}
			
			if (inPane is LGLegend) {
				((LGLegend)inPane).SetView(this);
			}
			if (inPane is LGSeries) {
				BuildSeriesGroup();
			}
		}
		
		/// <summary>
		/// Moving a series to the front makes it draw first, so the others paint over it. Moving it
		/// to the end draws it on top. The series group is then rebuilt in the new order.
		/// </summary>
		public virtual void MoveSeries(LGSeries series, bool moveBack) {
			paneList.Remove(series);
			if (moveBack) {
				paneList.Insert(0, series);
			} else {
				paneList.Add(series);
			}
			BuildSeriesGroup();
		}
		
		/// <summary>
		/// Removes a series only when it is in the list and at least one other series stays. Its
		/// time and value axes go with it when this series is their only user. An axis is removed
		/// only when no series uses it. Any other pane is refused.
		/// </summary>
		public virtual bool TryRemovePane(LGPane inPane) {	
			if (inPane is LGSeries) {
				bool		foundOtherSeries;
				bool		removeAxis;
				LGSeries	removeSeries;
				LGAxis		removeAxisAtLocation;

				// Set flags - how many series in view, is this a removable axis, etc...
				removeAxis = false;
				foundOtherSeries = false;
				removeSeries = (LGSeries)inPane;

				foreach(LGPane p in paneList) {
					if (p is LGSeries) {
						if (p == removeSeries) {
							removeAxis = true;
						} else {
							foundOtherSeries = true;
						}
					}
				}
				
				//Don't remove anything if there won't be any data left over
				if(!(removeAxis && foundOtherSeries))
				{
					return false;
				}
				
				removeAxisAtLocation = removeSeries.GetAxis(LGSeries.ChanTypes.CHAN_TIME);
				
				// A count of 1 means this series is the axis's only user, so the axis would be
				// left with nothing attached.
				if (GetNumSeriesUsingAxis(removeAxisAtLocation) == 1) {
					paneList.Remove(removeAxisAtLocation);
				}
				removeAxisAtLocation = removeSeries.GetAxis(LGSeries.ChanTypes.CHAN_VALUE);
				
				if (GetNumSeriesUsingAxis(removeAxisAtLocation) == 1) {
					paneList.Remove(removeAxisAtLocation);
				}
				
				paneList.Remove(removeSeries);
				BuildSeriesGroup();
				return true;
			} else if (inPane is LGAxis) {
				LGAxis removeAxis;
				removeAxis = (LGAxis)inPane;
				
				if (GetNumSeriesUsingAxis(removeAxis) == 0) {
					paneList.Remove(removeAxis);
					return true;
				} else {
					//do not allow removal of axes that have anything attached
					return false;
				}
			}
			return false;
		}
		
		/// <summary>
		/// UpdateLocations must run first so that the legend and title sit at the list ends before
		/// indices and sizes are measured.
		/// </summary>
		public override void SetPixelBounds(LGPixRect inBounds) {
			UpdateLocations();
			base.SetPixelBounds(inBounds);
			// Each edge moves inward by the total thickness of the border panes on that side. For
			// example, left panes 30 and 20 wide give GetBorderSize of 50 and a left edge at
			// bounds.left + 49 × WidthSign().
			mSeriesPixBorder.left = inBounds.left + (GetBorderSize(LGBorderPane.Location.LEFT, GetNumBorderItems(LGBorderPane.Location.LEFT))  - 1)*WidthSign();
			mSeriesPixBorder.top = inBounds.top + (GetBorderSize(LGBorderPane.Location.TOP, GetNumBorderItems(LGBorderPane.Location.TOP))  - 1)*HeightSign();
			mSeriesPixBorder.right = inBounds.right - (GetBorderSize(LGBorderPane.Location.RIGHT, GetNumBorderItems(LGBorderPane.Location.RIGHT))   - 1)*WidthSign();
			mSeriesPixBorder.bottom = inBounds.bottom - (GetBorderSize(LGBorderPane.Location.BOTTOM, GetNumBorderItems(LGBorderPane.Location.BOTTOM))  + 1)*HeightSign();
			LGPixRect newBounds = default(LGPixRect);
			
			foreach(LGPane p in paneList) {
				if (p is LGBorderPane) {
					LGBorderPane ubp;
					ushort i;
					ubp = (LGBorderPane)p;
					i = GetIndex(ubp);
					switch(ubp.GetLocation()) {
						case LGBorderPane.Location.LEFT:
							// A left pane starts after the widths of the left panes ahead of it,
							// so index 0 sits against the outer edge.
							newBounds.left = inBounds.left + GetBorderSize(LGBorderPane.Location.LEFT, i)*WidthSign();
							newBounds.top = mSeriesPixBorder.top;
							newBounds.right = newBounds.left + (ubp.GetSemiStaticWidth() - 1)*WidthSign();
							newBounds.bottom = mSeriesPixBorder.bottom;
							break;
						case LGBorderPane.Location.TOP:
							newBounds.left = mSeriesPixBorder.left;
							newBounds.top = inBounds.top + GetBorderSize(LGBorderPane.Location.TOP, i)*HeightSign();
							newBounds.right = mSeriesPixBorder.right;
							newBounds.bottom = newBounds.top + (ubp.GetSemiStaticHeight() - 1)*HeightSign();
							break;
						case LGBorderPane.Location.RIGHT:
							// Counts back from the right edge. With right panes 30 and 20 wide (a
							// total of 50), index 0 starts at right − 49 and index 1 at right −
							// 19, so index 0 is the innermost.
							newBounds.left = inBounds.right - (GetBorderSize(LGBorderPane.Location.RIGHT, GetNumBorderItems(LGBorderPane.Location.RIGHT)) - GetBorderSize(LGBorderPane.Location.RIGHT, i) - 1)*WidthSign();
							newBounds.top = mSeriesPixBorder.top;
							newBounds.right = newBounds.left + (ubp.GetSemiStaticWidth() - 1)*WidthSign();
							newBounds.bottom = mSeriesPixBorder.bottom;
							break;
						case LGBorderPane.Location.BOTTOM:
							newBounds.left = mSeriesPixBorder.left;
							// Counts up from the bottom edge. The distance is the total minus (the
							// size before this pane − 1), so a pane with more panes ahead of it
							// lies nearer the bottom.
							newBounds.top = inBounds.bottom - (GetBorderSize(LGBorderPane.Location.BOTTOM, GetNumBorderItems(LGBorderPane.Location.BOTTOM)) - (GetBorderSize(LGBorderPane.Location.BOTTOM, i) - 1))*HeightSign();
							newBounds.right = mSeriesPixBorder.right;
							newBounds.bottom = newBounds.top + (ubp.GetSemiStaticHeight() - 1)*HeightSign();
							break;
						default:
							// A location outside the four sides stops the loop, and panes after it
							// get no new bounds.
							return; // Can't do it
					}
					ubp.SetPixelBounds(newBounds);
				}
				if (p is LGSeries) {
					// Each series draws into the shared plot rectangle.
					p.SetPixelBounds(this.mSeriesPixBorder);
				}
			}
		}
		
		/// <summary>
		/// The first pane in list order that holds the pixel wins, which is the one drawn earliest.
		/// </summary>
		public virtual LGPane GetPaneAtPoint(int pH, int pV) {
			foreach (LGPane p in paneList) {
				if (p.PixelInPane(pH, pV)) {
					return p;
				}
			}
			return null;
		}
		
		/// <summary>
		/// The view's own flag changes unless inPane is a view. Each child changes only when it is
		/// one of the listed kinds and inPane is not that kind. For example, passing a series
		/// selects the axes, legend and title but leaves every series unchanged, and passing null
		/// changes all the listed kinds.
		/// </summary>
		public virtual void GlobalSelect(LGPane inPane, bool inSelected) {
			if (inPane == null || !(inPane is LGView)) {
				SetSelectedFlag(inSelected);
			}
			foreach (LGPane p in paneList) {
				if (p == null || p is LGSeries && !(inPane is LGSeries) || 
					p is LGValueAxis && !(inPane is LGValueAxis) ||
					p is LGAbsTimeAxis && !(inPane is LGAbsTimeAxis) ||
					p is LGLegend && !(inPane is LGLegend) ||
					p is LGTitle && !(inPane is LGTitle)) {
					p.SetSelectedFlag(inSelected);
				}
			}
		}
			
		
		public virtual LGPane GetPaneAtIndex(int inIndex) {
			return (LGPane)paneList[inIndex];
		}

		public virtual int GetNumPanes() {
			return paneList.Count;
		}

		/// <summary>
		/// Counts the view itself first when it is selected, so the view is index 0, and then the
		/// selected children in list order. Returns null when inIndex is past the last one.
		/// </summary>
		public virtual LGPane GetSelectedPaneAtIndex(int inIndex) {
			int count = 0;
			if (IsSelected()) {
				if (count == inIndex) {
					return this;
				} else {
					count++;
				}
			}
			
			foreach (LGPane p in paneList) {
				if (p.IsSelected()) {
					if(count == inIndex ) return p;
					else count++;
				}
			}
			return null;
		}
		
		public virtual int GetNumSelectedPanes() {
			int count = 0;
			if (IsSelected()) {
				count++;
			}
			foreach (LGPane p in paneList) {
				if (p.IsSelected()) {
					count++;
				}
			}
			return count;
		}
		
		public virtual LGPixRect GetSeriesBorderPixelBounds() {
			return mSeriesPixBorder;
		}
		
		/// <summary>
		/// Sums the thickness (width for left and right, height for top and bottom) of the panes at
		/// inLoc whose same-side index is below inIndex. Passing the item count gives the whole
		/// side.
		/// </summary>
		public virtual int GetBorderSize(LGBorderPane.Location inLoc, int inIndex) {
			int size = 0;
			
			foreach(LGPane p in paneList) {
				if (p is LGBorderPane) {
					LGBorderPane ubp = (LGBorderPane)p;
					if (inLoc == ubp.GetLocation() && inIndex > GetIndex(ubp)) {
						switch(inLoc) {
							case LGBorderPane.Location.LEFT:
							case LGBorderPane.Location.RIGHT:
								size += ubp.GetSemiStaticWidth();
								break;
							case LGBorderPane.Location.TOP:
							case LGBorderPane.Location.BOTTOM:
								size += ubp.GetSemiStaticHeight();
								break;
						}
					}
				}
			}
			return size;
		}
		
		public virtual ushort GetNumBorderItems(LGBorderPane.Location inLoc) {
			ushort number = 0;
			
			foreach(LGPane p in paneList) {
				if (p is LGBorderPane) {
					LGBorderPane ubp = (LGBorderPane)p;
					if (inLoc == ubp.GetLocation()) {
						number++;
					}
				}
			}
			return number;
		}

		/// <summary>
		/// Gives the pane's position among the border panes on its own side, in list order. For a
		/// pane not in the list it returns that side's item count.
		/// </summary>
		public virtual ushort GetIndex(LGBorderPane inPane) {
			ushort i = 0;
			foreach (LGPane p in paneList) {
				if (p is LGBorderPane) {
					LGBorderPane ubp = (LGBorderPane)p;
					if (inPane == ubp) {
						return i;
					}
					if (inPane.GetLocation() == ubp.GetLocation()) {
						i++;
					}
				}
			}
			return i;
		}

		/// <summary>
		/// The series rectangle is always treated as the fixed range -1..1 on both axes, which
		/// matches RealXSeriesBorder and RealYSeriesBorder.
		/// </summary>
		public virtual void GetSeriesBorderRealBounds(out double outXmin, out double outXmax, out double outYmin, out double outYmax) {
			outXmin = -1.0;
			outXmax = 1.0;
			outYmin = -1.0;
			outYmax = 1.0;
		}
		
		/// <summary>
		/// Maps a sub-range of -1..1 onto each unlocked axis's current range. For example, an axis
		/// at 0..100 with inXmin −0.5 and inXmax 0.5 becomes 25..75. Every axis, locked or not,
		/// then pushes its range into its series.
		/// </summary>
		public virtual void SetSeriesBorderRealBounds(double inXmin, double inXmax, double inYmin, double inYmax) {
			double xmin, xmax, ymin, ymax, newXmin, newXmax, newYmin, newYmax;
			LGAxis axis;
			foreach(LGPane p in paneList) {
				if(p is LGAxis) {
					axis = (LGAxis)p;
					switch(axis.GetLocation()) {
						case LGBorderPane.Location.TOP:
						case LGBorderPane.Location.BOTTOM:
							if(!axis.GetLocked()) {
								axis.GetRealBounds(out xmin, out xmax);
								newXmin = (inXmin + 1.0)*(xmax - xmin)/2.0 + xmin;
								newXmax = (inXmax + 1.0)*(xmax - xmin)/2.0 + xmin;
								axis.SetRealBounds(newXmin, newXmax);
							}
							break;
						case LGBorderPane.Location.RIGHT:
						case LGBorderPane.Location.LEFT:
							if(!axis.GetLocked()) {
								axis.GetRealBounds(out ymin, out ymax);
								newYmin = (inYmin + 1.0)*(ymax - ymin)/2.0 + ymin;
								newYmax = (inYmax + 1.0)*(ymax - ymin)/2.0 + ymin;
								axis.SetRealBounds(newYmin, newYmax);
							}
							break;
					}
					UpdateSeriesToAxisBounds(axis);
				}
			}
		}
		
		/// <summary>
		/// Left maps to −1 and right to +1. For example, with left 10 and right 110, x = 60 gives
		/// 50 × 2 / 100 − 1 = 0.
		/// </summary>
		public virtual double RealXSeriesBorder(int x) {
			return ((double)(x - mSeriesPixBorder.left))*2.0/((double)(mSeriesPixBorder.right) - (double)(mSeriesPixBorder.left)) - 1.0;
		}

		/// <summary>
		/// Top maps to +1 and bottom to −1, so higher on the screen is a larger value.
		/// </summary>
		public virtual double RealYSeriesBorder(int y) {
			return ((double)(y - mSeriesPixBorder.top))*2.0/((double)(mSeriesPixBorder.top) - (double)(mSeriesPixBorder.bottom)) + 1.0;
		}

		public override void CommonRealBounds(out double outXmin, out double outXmax, out double outYmin, out double outYmax) {
			GetSeriesBorderRealBounds(out outXmin, out outXmax, out outYmin, out outYmax);
		}

		public override double CommonRealX(int x) {
			return RealXSeriesBorder(x);
		}

		public override double CommonRealY(int y) {
			return RealYSeriesBorder(y);
		}
		
		/// <summary>
		/// Records the winner as its position among the series, not as a reference. The second loop
		/// turns that position back into a series. A match must be under 20 pixels away, or the
		/// result is null.
		/// </summary>
		public virtual LGSeries FindNearestSeries(int inPixH, int inPixV)  {
			int thisPoint;
			LGPixPoint nearPixel = default(LGPixPoint);
			LGRealPoint intersectPoint;
			ushort count = 0, nearSeries = 0;
			double nearDistance = 10000.0;

			foreach (LGPane p in paneList) {
				LGSeries ser;
				ser = p as LGSeries;
				if (ser != null) {
				
					// Test real intersections (interpolations)
					if (ser.NearestIntersect(out intersectPoint, inPixH, inPixV)) {
						nearPixel.x = ser.PixX(intersectPoint.x);
						nearPixel.y = ser.PixY(intersectPoint.y);
						// The interpolated intersection and the discrete nearest point are both
						// tested, and either can win if it is closer.
						if (LGPane.Distance(inPixH, inPixV, nearPixel.x, nearPixel.y) < nearDistance) {
							nearDistance = LGPane.Distance(inPixH, inPixV, nearPixel.x, nearPixel.y);
							nearSeries = count;
						}
					}
					
					// Test discreet points
					
					if(ser.FindNearestPoint(out thisPoint, inPixH, inPixV)) {
						ser.GetPointLocation(thisPoint, out nearPixel.x, out nearPixel.y);
						if (LGPane.Distance(inPixH, inPixV, nearPixel.x, nearPixel.y) < nearDistance) {
							nearDistance = LGPane.Distance(inPixH, inPixV, nearPixel.x, nearPixel.y);
							nearSeries = count;
						}
					}
					count++;
				}
			}
			count = 0;
			foreach (LGPane p in paneList) {
				LGSeries ser;
				ser = p as LGSeries;
				if (ser != null) {
					if (nearSeries == count && nearDistance < 20.0) {
						return ser;
					} else {
						count++;
					}
				}
			}
			
			
			return null;
		}
		
		/// <summary>
		/// Compares only the horizontal pixel distance of each series' nearest point. Returns null
		/// only when there is no series.
		/// </summary>
		public virtual LGSeries FindNearestPoint(out int ptIndex, int inPixH, int inPixV)  {
			LGPixPoint nearPixel = default(LGPixPoint);
			int nearPoint = 0, thisPoint = 0;
			ushort count = 0, nearSeries = 0;
			double nearDistance = 1000.0;
			double thisDistance = 1000.0;
			ptIndex = 0;
			
			// Find point which is closest on one dimension or the other
			
			foreach (LGPane p in paneList) {
				LGSeries ser;
				ser = p as LGSeries;
				if (ser != null) {
				
					// Test discreet points
					
					if (ser.FindNearestPoint(out thisPoint, inPixH, inPixV)) {
						ser.GetPointLocation(thisPoint, out nearPixel.x, out nearPixel.y);
						thisDistance = Math.Abs(nearPixel.x - inPixH);
					}
					if (thisDistance < nearDistance) {
						nearDistance = thisDistance;
						nearSeries = count;
						nearPoint = thisPoint;
					}
					count++;
				}
			}
			count = 0;
			foreach (LGPane p in paneList) {
				LGSeries ser;
				ser = p as LGSeries;
				if (ser != null) {
					if (nearSeries == count) {
						ptIndex = nearPoint;
						return ser;
					} else {
						count++;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Starts from each series' own bounds and replaces only the channel that uses inAxis: the
		/// x range for the time axis and the y range for the value axis.
		/// </summary>
		public virtual void UpdateSeriesToAxisBounds(LGAxis inAxis) {
			if (inAxis == null) return;
			double xmin, xmax, ymin, ymax;
			LGSeries ser;
			foreach (LGPane p in paneList) {
				if (p is LGSeries) {
					ser = (LGSeries)p;
					ser.GetRealBounds(out xmin, out xmax, out ymin, out ymax);
					if (ser.GetAxis(LGSeries.ChanTypes.CHAN_TIME) == inAxis) {
						inAxis.GetRealBounds(out xmin, out xmax);
					}
					if (ser.GetAxis(LGSeries.ChanTypes.CHAN_VALUE) == inAxis) {
						inAxis.GetRealBounds(out ymin, out ymax);
					}
					ser.SetRealBounds(xmin, xmax, ymin, ymax);
				}
			}
		}
		
		/// <summary>
		/// Counts references rather than series, so a series that uses inAxis on both channels adds
		/// 2.
		/// </summary>
		public virtual ushort GetNumSeriesUsingAxis(LGAxis inAxis) {
			ushort count = 0;
			LGSeries ser;
			foreach (LGPane p in paneList) {
				if (p is LGSeries) {
					ser = (LGSeries)p;
					if (ser.GetAxis(LGSeries.ChanTypes.CHAN_TIME) == inAxis) {
						count++;
					}
					if (ser.GetAxis(LGSeries.ChanTypes.CHAN_VALUE) == inAxis) {
						count++;
					}
				}
			}
			return count;
		}
		
		/// <summary>
		/// Counts how often each palette colour is used by the other series, comparing RGB only and
		/// ignoring alpha, then picks the least used. Ties go to the lowest index; for example,
		/// counts [2,1,1] pick index 1.
		/// </summary>
		public virtual void SmartPickColor(LGSeries inSeries) {
			ushort[] useArray = new ushort[LGPane.sSmartColorArray.Length];
			for (int i = 0; i < LGPane.sSmartColorArray.Length; i++) {
				useArray[i] = 0;
			}
			
			foreach (LGPane p in paneList) {
				if (p is LGSeries && p != inSeries) {
					for (int i = 0; i < LGPane.sSmartColorArray.Length; i++) {
						Color thecolor;
						thecolor = ((LGSeries)p).GetPaneColor();
						if (thecolor.R == LGPane.sSmartColorArray[i].R && thecolor.G == LGPane.sSmartColorArray[i].G && thecolor.B == LGPane.sSmartColorArray[i].B) {
							useArray[i]++;
						}
					}
				}
			}
			
			int bestIndex;
			bestIndex = 0;
			ushort bestUse;
			
			bestUse = useArray[bestIndex];
			for (int i = 0; i < LGPane.sSmartColorArray.Length; i++) {
				if (useArray[i] < bestUse) {
					bestUse = useArray[i];
					bestIndex = i;
				}
			}

			inSeries.SetPaneColor(LGPane.sSmartColorArray[bestIndex]);
		}
		
		/// <summary>
		/// Uses the same least-used rule over point-type values 0 to 11, each made from its index.
		/// Ties go to the lowest value.
		/// </summary>
		public virtual void SmartPickPointType(LGSeries inSeries) {
			ushort[] useArray = new ushort[12];
			ushort i = 0;
			for (; i < 12; i++) {
				useArray[i] = 0;
			}
			
			foreach (LGPane p in paneList) {
				if (p is LGSeries && p != inSeries) {
					for (i = 0; i < 12; i++) {
						if (((LGSeries)p).mPointType == (LG.PointType)i) {
							useArray[i]++;
						}
					}
				}
			}
			
			ushort bestIndex;
			bestIndex = 0;
			ushort bestUse;
			bestUse = useArray[bestIndex];
			
			for (i = 0; i < 12; i++) {
				if (useArray[i] < bestUse) {
					bestUse = useArray[i];
					bestIndex = i;
				}
			}
			
			inSeries.mPointType = (LG.PointType)bestIndex;
		}
		
		/// <summary>
		/// A time channel matches only top or bottom axes, and a value channel only left or right
		/// ones. The name must compare equal, and the first match in list order is returned.
		/// </summary>
		public virtual LGAxis FindAxisType(string inName, ushort inChan) {
			LGAxis axis;

			foreach (LGPane p in paneList) {
				if (p is LGAxis) {
					axis = (LGAxis)p;
					switch (axis.GetLocation()) {
						case LGBorderPane.Location.TOP:
						case LGBorderPane.Location.BOTTOM:
							if (inChan == (ushort)LGSeries.ChanTypes.CHAN_TIME && string.Compare(inName, axis.GetName()) == 0) {
								return axis;
							}
							break;
						case LGBorderPane.Location.LEFT:
						case LGBorderPane.Location.RIGHT:
							if (inChan == (ushort)LGSeries.ChanTypes.CHAN_VALUE && string.Compare(inName, axis.GetName()) == 0) {
								return axis;
							}
							break;
					}		
				}
			}

			return null;
		}
		
		public virtual SeriesGroup GetSeriesGroup() {
			return mSeriesGroupP;
		}
		
		/// <summary>
		/// Rebuilt from scratch so that the group's order always follows paneList. If there is more
		/// than one title, the last one in the list sets the name.
		/// </summary>
		public virtual void BuildSeriesGroup() {
			if (mSeriesGroupP != null) {
				// Free it up and recreate it next
				mSeriesGroupP = null;
			}
			mSeriesGroupP = new SeriesGroup();
			mSeriesGroupP.SetName("");	// Always recreate
			foreach (LGPane p in paneList) {
				if (p is LGSeries) {
					mSeriesGroupP.AddSeries((LGSeries)p);
				}
				if (p is LGTitle) {
					mSeriesGroupP.SetName(((LGTitle)p).GetName());
				}
			}
		}
		
		/// <summary>
		/// Takes the union of the base bounds of series attached to inAxis: the y range for the
		/// value channel and the x range for the time channel. The result is then widened by 1e-05
		/// on each side. With no attached series it is −1e-05..1e-05.
		/// </summary>
		public virtual void UnionAttachedSeries(LGAxis inAxis, out double outMin, out double outMax) {
			double xmin, xmax, ymin, ymax;
			bool someSeriesFound = false;
			outMin = outMax = 0;

			foreach (LGPane p in paneList) {
				if (p is LGSeries) {
					LGSeries ser;
					ser = (LGSeries)p;
					ser.GetRealBaseBounds(out xmin, out xmax, out ymin, out ymax);
					if (inAxis == ser.GetAxis(LGSeries.ChanTypes.CHAN_VALUE)) {
						if (!someSeriesFound) {
							outMin = ymin;
							outMax = ymax;
							someSeriesFound = true;
						} else {
							if (outMin > ymin) outMin = ymin;
							if (outMax < ymax) outMax = ymax;
						}
					}
					if (inAxis == ser.GetAxis(LGSeries.ChanTypes.CHAN_TIME)) {
						if (!someSeriesFound) {
							outMin = xmin;
							outMax = xmax;
							someSeriesFound = true;
						} else {
							if (outMin > xmin) outMin = xmin;
							if (outMax < xmax) outMax = xmax;
						}
					}
				}
			}
			outMin = outMin - 1e-05;
			outMax = outMax + 1e-05;
		}

		/// <summary>
		/// Fits every axis to its attached series, rounds the range with the smart scaling, and
		/// pushes it back into the series.
		/// </summary>
		public virtual void UnionAll() {
			double min, max;
			LGAxis axis;
			foreach (LGPane p in paneList) {
				if (p is LGAxis) {
					axis = (LGAxis)p;
					UnionAttachedSeries(axis, out min, out max);
					if (axis is LGAbsTimeAxis) {
						// A time axis drops the 1e-05 padding before smart scaling; a value axis
						// keeps it.
						min += 1e-05;
						max -= 1e-05;
						ULGMarker.SmartScaleTime(ref min, ref max);
					}
					if (axis is LGValueAxis) {
						ULGMarker.SmartScaleValue(ref min, ref max);					
					}
					axis.SetRealBounds(min, max);
					UpdateSeriesToAxisBounds(axis);
				}
			}
		}

		/// <summary>
		/// Like UnionAll, but rounds each axis's current range instead of its series' data.
		/// </summary>
		public virtual void SmartScaleAll() {
			double min, max;
			LGAxis axis;
			foreach (LGPane p in paneList) {
				if (p is LGAxis) {
					axis = (LGAxis)p;
					axis.GetRealBounds(out min, out max);
					if (axis is LGAbsTimeAxis) {
						min += 1e-05;
						max -= 1e-05;
						ULGMarker.SmartScaleTime(ref min, ref max);
					}
					if (axis is LGValueAxis) {
						ULGMarker.SmartScaleValue(ref min, ref max);
					}
					axis.SetRealBounds(min, max);
					UpdateSeriesToAxisBounds(axis);
				}
			}
		}

		/// <summary>
		/// Picks the less crowded side. Top or right is chosen only when it has strictly fewer
		/// items, so a tie goes to bottom or left.
		/// </summary>
		public virtual LGBorderPane.Location SmartPickLocation(LGSeries.ChanTypes inChan) {
			if (inChan == LGSeries.ChanTypes.CHAN_TIME) {
				if (GetNumBorderItems(LGBorderPane.Location.TOP) < GetNumBorderItems(LGBorderPane.Location.BOTTOM)) {
					return LGBorderPane.Location.TOP;
				} else {
					return LGBorderPane.Location.BOTTOM;
				}
			} else {
				if (GetNumBorderItems(LGBorderPane.Location.RIGHT) < GetNumBorderItems(LGBorderPane.Location.LEFT)) {
					return LGBorderPane.Location.RIGHT;
				} else {
					return LGBorderPane.Location.LEFT;
				}
			}
		}
				
		/// <summary>
		/// Moves the legend and then the title to the list front for left or top, or to the list
		/// end for right or bottom. When both share a side, the title ends up outermost. If there
		/// are several of either, only the last one found is moved.
		/// </summary>
		public virtual void UpdateLocations() {
			LGLegend legend = null;
			LGTitle	title = null;
			foreach (LGPane p in paneList) {
				if (p is LGLegend) legend = (LGLegend)p;
				if (p is LGTitle) title = (LGTitle)p;
			}
			if (legend != null) {
				if (legend.GetLocation() == LGBorderPane.Location.LEFT || legend.GetLocation() == LGBorderPane.Location.TOP) {
					paneList.Remove(legend);
					paneList.Insert(0, legend);
				}
				if (legend.GetLocation() == LGBorderPane.Location.RIGHT || legend.GetLocation() == LGBorderPane.Location.BOTTOM) {
					paneList.Remove(legend);
					paneList.Add(legend);
				}
			}
			if (title != null) {
				if (title.GetLocation() == LGBorderPane.Location.LEFT || title.GetLocation() == LGBorderPane.Location.TOP) {
					paneList.Remove(title);
					paneList.Insert(0, title);
				}
				if (title.GetLocation() == LGBorderPane.Location.RIGHT || title.GetLocation() == LGBorderPane.Location.BOTTOM) {
					paneList.Remove(title);
					paneList.Add(title);
				}
			}
		}
		
		/// <summary>
		/// These point-indicator helpers walk the series group instead of paneList, so the group
		/// must be current.
		/// </summary>
		public virtual bool GetPointIndicatorFlag() {
			for (int i = 0; i < mSeriesGroupP.GetNumSeries(); i++) {
				LGSeries ser;
				ser = mSeriesGroupP.GetSeriesAtIndex(i);
				if (ser.mPointIndicator) return true;
			}
			return false;
		}
		
		public virtual void ClearPointIndicators() {
			for (int i = 0; i < mSeriesGroupP.GetNumSeries(); i++) {
				LGSeries ser;
				ser = mSeriesGroupP.GetSeriesAtIndex(i);
				if (ser != null) {
					ser.mPointIndicator = false;
				}
			}
		}
		
		/// <summary>
		/// Returns the time of the selected point in the first series whose indicator is on, or 0
		/// when none is on.
		/// </summary>
		public virtual double GetPointIndicatorTime() {
			for (int i = 0; i < mSeriesGroupP.GetNumSeries(); i++) {
				LGSeries ser;
				ser = mSeriesGroupP.GetSeriesAtIndex(i);
				if (ser.mPointIndicator) return ser.GetValueAtIndex(ser.mSelectedPoint, LGSeries.ChanTypes.CHAN_TIME);
			}
			return 0;
		}

		public bool GetShowLegend() {
			return mShowLegend;
		}

		/// <summary>
		/// Also sets the hidden flag on every legend already in the list; panes added later are not
		/// touched here.
		/// </summary>
		public void SetShowLegend(bool inShowLegend) {
			mShowLegend = inShowLegend;
			foreach (LGPane p in paneList) {
				if (p is LGLegend) {
					((LGLegend)p).mHidden = !inShowLegend;
				}
			}
		}

		public bool GetShowTitle() {
			return mShowTitle;
		}
		
		/// <summary>
		/// Works the same way for titles: the stored flag is saved, and existing titles are hidden
		/// or shown.
		/// </summary>
		public void SetShowTitle(bool inShowTitle) {
			mShowTitle = inShowTitle;
			foreach (LGPane p in paneList) {
				if (p is LGTitle) {
					((LGTitle)p).mHidden = !inShowTitle;
				}
			}
		}

		/// <summary>
		/// Runs after deserialization so that the view and then each child rebuild their
		/// non-serialized state against the same Graphics.
		/// </summary>
		public override void InitNonSerialized(Graphics g) {
			base.InitNonSerialized(g);
			foreach (LGPane p in paneList) {
				// Initialize all the children
				p.InitNonSerialized(g);
			}
		}

	}
}
