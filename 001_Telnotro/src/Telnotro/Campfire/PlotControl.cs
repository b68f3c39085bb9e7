/*
 * A Windows Forms control that shows one plot and hands all plot logic to a PlotViewState, which
 * the constructor creates with a reference back to this control. Mouse, keyboard, timer and
 * context-menu events update that state's flags and pixel position, call its actions, then call
 * REFRESH to repaint. Painting goes through a kept off-screen bitmap: REFRESH sets replot, OnPaint
 * redraws that bitmap through DrawPlot only when replot is set, and every paint copies the bitmap
 * to the screen. While a resize is in progress the plot is not drawn until the application goes
 * idle. Printing, bitmap, metafile and file exports all draw through DrawPlot, and each of them
 * first clears the selection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Telnotro.Graphing;

namespace Telnotro.Campfire
{
	internal class PlotControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raw clipboard calls that Metafile2Clipboard uses in the order Open, Empty,
		/// SetClipboardData, Close, to hand over an enhanced-metafile handle.
		/// </summary>
		internal class Win32{
			[DllImport("user32.dll", CharSet=CharSet.Auto)]public static extern bool OpenClipboard(IntPtr h); 
			[DllImport("user32.dll", CharSet=CharSet.Auto)]public static extern bool EmptyClipboard(); 
			[DllImport("user32.dll", CharSet=CharSet.Auto)]public static extern bool SetClipboardData(int type, IntPtr h); 
			[DllImport("user32.dll", CharSet=CharSet.Auto)]public static extern bool CloseClipboard(); 
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent assigns this menu as the control's ContextMenu, but the constructor
		/// sets ContextMenu back to null, so the menu is reached only through this public field.
		/// </summary>
		public System.Windows.Forms.ContextMenu PlotContextMenu;
		/// <summary>
		/// Interval 500 ms: if the left button is held that long in the zoom tool without a marquee
		/// drag starting, the tick hands over to SlowZoomRedrawTimer.
		/// </summary>
		private System.Windows.Forms.Timer SlowZoomDelayTimer;
		/// <summary>
		/// Repeats every 50 ms while the zoom button is held, calling DoSlowZoom and repainting on
		/// each tick; OnMouseUp stops it.
		/// </summary>
		private System.Windows.Forms.Timer SlowZoomRedrawTimer;
		/// <summary>
		/// No interval is set, so it runs at the Timer default; its tick does no work, and its
		/// Enabled flag marks that a dragged marquee is waiting for the next click to be applied.
		/// </summary>
		public System.Windows.Forms.Timer MarqueeRedrawTimer;
		private System.Windows.Forms.MenuItem DeselectAllMenuItem;
		private System.Windows.Forms.MenuItem RemoveCrosshairMenuItem;
		public System.Windows.Forms.MenuItem ShowTitleMenuItem;
		public System.Windows.Forms.MenuItem ShowLegendMenuItem;
		private System.Windows.Forms.MenuItem RemoveSeriesMenuItem;
		private System.Windows.Forms.MenuItem menuItem4;
		public System.Windows.Forms.MenuItem SaveAsBitmapMenuItem;
		public System.Windows.Forms.MenuItem CopyPlotAsBitmapMenuItem;
		public System.Windows.Forms.MenuItem CopyPlotAsMetaFileMenuItem;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem PanePropertiesMenuItem;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem PlotItemPropertiesMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem RestorePlotMenuItem;
		private System.Windows.Forms.MenuItem SmartScaleMenuItem;

		private System.Windows.Forms.MenuItem paneSep;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem SendToFrontMenuItem;
		private System.Windows.Forms.MenuItem SendToBackMenuItem;
		/// <summary>
		/// Repeats every 51 ms during a hand-tool drag, calling DoHandDrag and repainting on each
		/// tick.
		/// </summary>
		private System.Windows.Forms.Timer HandDragRedrawTimer;
		private bool ignoreNextClick = false;

		#region StateMachineHandling members

		// ***********************
		// ***** MEMBER DATA *****

		public PlotViewState	plotViewState;

		/// <summary>
		/// Read-only access to the same PlotViewState instance held in plotViewState.
		/// </summary>
		public Telnotro.Graphing.PlotViewState State
		{
			get
			{
				return this.plotViewState;
			}
		}
	
		// ***********************

		#endregion

		public String Label = "<none>";

		public PlotControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//  Make the Windows Forms PlotControl not show the context menu,
			//  We want to show the ctx menu of the PlotViewState, so the form
			//  does not show it, we copy it over.

			this.ContextMenu = null;

			// Force a control repaint instead of a child paint, to help reduce flicker.
			this.SetStyle( ControlStyles.Opaque, true);

			// Allow us to handle the painting.
			this.SetStyle( ControlStyles.UserPaint, true);

			// Prevent the BeginInvoke from erasing the background.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// The state object is built only after InitializeComponent, because it gets this
			// control and the timers and menu items must already exist; the arrow is the starting
			// tool.
			plotViewState = new Telnotro.Graphing.PlotViewState(this);
			plotViewState.Initialize();
			plotViewState.SetCurrentTool(PlotTool.PT_Arrow);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Release the back buffer OnPaint draws into.
				if (osg != null)
					osg.Dispose();
				if (osi != null)
					osi.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		/// 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.PlotContextMenu = new System.Windows.Forms.ContextMenu();
			this.PanePropertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.paneSep = new System.Windows.Forms.MenuItem();
			this.PlotItemPropertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.CopyPlotAsBitmapMenuItem = new System.Windows.Forms.MenuItem();
			this.CopyPlotAsMetaFileMenuItem = new System.Windows.Forms.MenuItem();
			this.SaveAsBitmapMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.ShowTitleMenuItem = new System.Windows.Forms.MenuItem();
			this.ShowLegendMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.RestorePlotMenuItem = new System.Windows.Forms.MenuItem();
			this.SmartScaleMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.DeselectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.RemoveCrosshairMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.RemoveSeriesMenuItem = new System.Windows.Forms.MenuItem();
			this.SendToFrontMenuItem = new System.Windows.Forms.MenuItem();
			this.SendToBackMenuItem = new System.Windows.Forms.MenuItem();
			this.SlowZoomDelayTimer = new System.Windows.Forms.Timer( this.components );
			this.SlowZoomRedrawTimer = new System.Windows.Forms.Timer( this.components );
			this.MarqueeRedrawTimer = new System.Windows.Forms.Timer( this.components );
			this.HandDragRedrawTimer = new System.Windows.Forms.Timer( this.components );
			this.SuspendLayout();
			//
			// PlotContextMenu
			//
			this.PlotContextMenu.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
              this.PanePropertiesMenuItem,
              this.paneSep,
              this.PlotItemPropertiesMenuItem,
              this.menuItem2,
              this.CopyPlotAsBitmapMenuItem,
              this.CopyPlotAsMetaFileMenuItem,
              this.SaveAsBitmapMenuItem,
              this.menuItem4,
              this.ShowTitleMenuItem,
              this.ShowLegendMenuItem,
              this.menuItem1,
              this.RestorePlotMenuItem,
              this.SmartScaleMenuItem,
              this.menuItem7,
              this.DeselectAllMenuItem,
              this.RemoveCrosshairMenuItem,
              this.menuItem9,
              this.RemoveSeriesMenuItem,
              this.SendToFrontMenuItem,
              this.SendToBackMenuItem} );
			this.PlotContextMenu.Popup += new System.EventHandler( this.PlotContextMenu_Popup );
			//
			// PanePropertiesMenuItem
			//
			this.PanePropertiesMenuItem.Index = 0;
			this.PanePropertiesMenuItem.Text = "Pane Properties...";
			this.PanePropertiesMenuItem.Click += new System.EventHandler( this.MyMessageHandler );
			//
			// paneSep
			//
			this.paneSep.Index = 1;
			this.paneSep.Text = "-";

			//
			// PlotItemPropertiesMenuItem
			//
			this.PlotItemPropertiesMenuItem.Index = 2;
			this.PlotItemPropertiesMenuItem.Text = "Plot Properties";
			this.PlotItemPropertiesMenuItem.Popup += new System.EventHandler( this.PlotItemPropertiesMenuItem_Popup );
			this.PlotItemPropertiesMenuItem.Click += new System.EventHandler( this.MyMessageHandler );

			//
			// menuItem2
			//
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";
			//
			// CopyPlotAsBitmapMenuItem
			//
			this.CopyPlotAsBitmapMenuItem.Index = 4;
			this.CopyPlotAsBitmapMenuItem.Text = "&Copy as Bitmap";
			this.CopyPlotAsBitmapMenuItem.Click += new System.EventHandler( this.CopyPlotMenuItem_Click );
			//
			// CopyPlotAsMetaFileMenuItem
			//
			this.CopyPlotAsMetaFileMenuItem.Index = 5;
			this.CopyPlotAsMetaFileMenuItem.Text = "&Copy as Metafile";
			this.CopyPlotAsMetaFileMenuItem.Click += new System.EventHandler( this.CopyPlotAsMetaFileMenuItem_Click );
			//
			// SaveAsBitmapMenuItem
			//
			this.SaveAsBitmapMenuItem.Index = 6;
			this.SaveAsBitmapMenuItem.Text = "Save Plot &Image...";
			this.SaveAsBitmapMenuItem.Click += new System.EventHandler( this.SaveAsImageMenuItem_Click );
			//
			// menuItem4
			//
			this.menuItem4.Index = 7;
			this.menuItem4.Text = "-";
			//
			// ShowTitleMenuItem
			//
			this.ShowTitleMenuItem.Index = 8;
			this.ShowTitleMenuItem.Text = "Show Title";
			this.ShowTitleMenuItem.Click += new System.EventHandler( this.ShowTitleMenuItem_Click );
			//
			// ShowLegendMenuItem
			//
			this.ShowLegendMenuItem.Index = 9;
			this.ShowLegendMenuItem.Text = "Show Legend";
			this.ShowLegendMenuItem.Click += new System.EventHandler( this.ShowLegendMenuItem_Click );
			//
			// menuItem1
			//
			this.menuItem1.Index = 10;
			this.menuItem1.Text = "-";
			//
			// RestorePlotMenuItem
			//
			this.RestorePlotMenuItem.Index = 11;
			this.RestorePlotMenuItem.Text = "&Original Plot Scale";
			this.RestorePlotMenuItem.Click += new System.EventHandler( this.MyMessageHandler );
			//
			// SmartScaleMenuItem
			//
			this.SmartScaleMenuItem.Index = 12;
			this.SmartScaleMenuItem.Text = "&SmartScale Plot";
			this.SmartScaleMenuItem.Click += new System.EventHandler( this.MyMessageHandler );
			//
			// menuItem7
			//
			this.menuItem7.Index = 13;
			this.menuItem7.Text = "-";
			//
			// DeselectAllMenuItem
			//
			this.DeselectAllMenuItem.Index = 14;
			this.DeselectAllMenuItem.Text = "Select &None";
			this.DeselectAllMenuItem.Click += new System.EventHandler( this.DeselectAllMenuItem_Click );
			//
			// RemoveCrosshairMenuItem
			//
			this.RemoveCrosshairMenuItem.Index = 15;
			this.RemoveCrosshairMenuItem.Text = "&Remove Crosshair";
			this.RemoveCrosshairMenuItem.Click += new System.EventHandler( this.RemoveCrosshairMenuItem_Click );
			//
			// menuItem9
			//
			this.menuItem9.Index = 16;
			this.menuItem9.Text = "-";
			//
			// RemoveSeriesMenuItem
			//
			this.RemoveSeriesMenuItem.Index = 17;
			this.RemoveSeriesMenuItem.Text = "Remove Series...";
			this.RemoveSeriesMenuItem.Click += new System.EventHandler( this.RemoveSeriesMenuItem_Click );
			//
			// SendToFrontMenuItem
			//
			this.SendToFrontMenuItem.Index = 18;
			this.SendToFrontMenuItem.Text = "Bring Series to Front";
			this.SendToFrontMenuItem.Click += new System.EventHandler( this.SendToFrontMenuItem_Click );
			//
			// SendToBackMenuItem
			//
			this.SendToBackMenuItem.Index = 19;
			this.SendToBackMenuItem.Text = "Send Series to Back";
			this.SendToBackMenuItem.Click += new System.EventHandler( this.SendToBackMenuItem_Click );
			//
			// SlowZoomDelayTimer
			//
			this.SlowZoomDelayTimer.Interval = 500;
			this.SlowZoomDelayTimer.Tick += new System.EventHandler( this.GeneralTimers_Tick );
			//
			// SlowZoomRedrawTimer
			//
			this.SlowZoomRedrawTimer.Interval = 50;
			this.SlowZoomRedrawTimer.Tick += new System.EventHandler( this.GeneralTimers_Tick );
			//
			// MarqueeRedrawTimer
			//
			this.MarqueeRedrawTimer.Tick += new System.EventHandler( this.GeneralTimers_Tick );
			//
			// HandDragRedrawTimer
			//
			this.HandDragRedrawTimer.Interval = 51;
			this.HandDragRedrawTimer.Tick += new System.EventHandler( this.GeneralTimers_Tick );
			//
			// PlotControl
			//
			this.AllowDrop = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ContextMenu = this.PlotContextMenu;
			this.Cursor = System.Windows.Forms.Cursors.Cross;
			this.Name = "PlotControl";
			this.Size = new System.Drawing.Size( 546, 204 );
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Back buffer kept between paints; it is only replaced when the control grows past it, so
		/// after a shrink the larger bitmap is reused.
		/// </summary>
		private Graphics osg;
		private Image osi;
		/// <summary>
		/// True from the first resize until the next Application.Idle; while true, OnPaint only
		/// clears the control.
		/// </summary>
		private bool idleSet = false;
		/// <summary>
		/// Set by REFRESH and cleared by OnPaint; when false, a paint only copies the existing back
		/// buffer to the screen.
		/// </summary>
		private bool replot = true;
		
		protected override void OnPaint(PaintEventArgs pea)
		{
			// Clears the control instead of drawing the plot for each size it passes through
			// during a resize; OnIdle later calls REFRESH at the final size.
			if ( idleSet )
			{
				pea.Graphics.Clear(SystemColors.Window);
				return;
			}
		
			if ( replot ) {//non-repaint requests just bitblt the backbuffer out
				replot = false;
		
				// For example, a 546x204 control widened to 600x204 has 600 > 546, so both the
				// bitmap and its Graphics are disposed and built again at the new client size.
				if (osi != null)
					if (this.Size.Width > osi.Width || this.Size.Height > osi.Height)
					{
						osi.Dispose(); osi = null;
						osg.Dispose();  osg = null;
					}
		
				if (osi == null || osg == null)
				{
					osi = new Bitmap(this.ClientSize.Width, this.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					osg = Graphics.FromImage(osi);
					//draw on backbuffer using AntiAlias mode
					osg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				}
		
				//draw /entire/ client area not /this.Bounds/
				DrawPlot(osg, new Rectangle(new Point(0,0), this.ClientSize));
			}
			// Runs on every paint, so an invalidation that did not come from REFRESH costs only
			// this copy.
			pea.Graphics.DrawImageUnscaled(osi, 0, 0);
		}

		#region Overrides of standard mouse and keyboard
		protected override void OnGotFocus(EventArgs e)
		{
			ignoreNextClick = false;
			base.OnGotFocus (e);
		}
		
		/// <summary>
		/// The left button starts the current tool's gesture; Capture keeps move and up events
		/// coming here even when the pointer leaves the control.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (!ignoreNextClick)
				{
					// Antialiasing on the back buffer is turned off while a non-arrow tool is
					// active with the button down; OnMouseUp turns it back on.
					if ((osg!=null) && (plotViewState.mCurrTool != PlotTool.PT_Arrow))
						osg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			
					plotViewState.mMouseDown = true;
					plotViewState.mCurrPixPt.x = e.X;
					plotViewState.mCurrPixPt.y = e.Y;
			
					if( plotViewState.ValidStartSpot() )
					{
						this.Capture = true;
						switch( plotViewState.mCurrTool )
						{
							case PlotTool.PT_Zoom:
							// If a dragged marquee is still pending, this press does not start a
							// new zoom, and the matching mouse up applies the pending marquee
							// instead.
							if ( !MarqueeRedrawTimer.Enabled )
							{
								plotViewState.StartZoom();
								SlowZoomDelayTimer.Start();
							}
							break;
					
							case PlotTool.PT_Hand:
							plotViewState.StartHandDrag();
							HandDragRedrawTimer.Start();
							break;
					
							case PlotTool.PT_Arrow:
							plotViewState.DoSelection();
							REFRESH();
							break;
					
							case PlotTool.PT_Crosshair:
							plotViewState.StartCrosshair();
							break;
						}
					}
				}
				ignoreNextClick = false;
			}
			else if (e.Button == MouseButtons.Right)
			{
				switch( plotViewState.mCurrTool )
				{
					// mRMouseDown flips on every right press, and OnMouseUp never resets it, so
					// two right clicks bring it back to where it was; CleanUp forces it to false.
					case PlotTool.PT_Zoom:
					// See DoClickZoom. Not actual mouse down, but we want SetCursorState to act on it.
						plotViewState.mRMouseDown = !plotViewState.mRMouseDown;
						plotViewState.SetCursorState();
						break;
					case PlotTool.PT_Arrow:
						// Allow selection by right clicking with the arrow.
						plotViewState.mMouseDown = true;
						plotViewState.mCurrPixPt.x = e.X;
						plotViewState.mCurrPixPt.y= e.Y;
						if (plotViewState.ValidStartSpot()) {
							plotViewState.DoSelection();
							REFRESH();
						}
						break;	
				}
				ignoreNextClick = false;
			}
		
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Zoom tool traces. A quick click: the delay timer is still running, so it is stopped and
		/// DoClickZoom runs. A hold longer than 500 ms: the delay timer has already handed over, so
		/// only the slow-zoom timer is stopped. A drag: mDraggingMarquee is set, so
		/// MarqueeRedrawTimer starts and the marquee waits until the next left up, which runs
		/// DoMarqueeZoom.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (osg != null)
					osg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				plotViewState.mMouseDown = false;
				plotViewState.mCurrPixPt.x = e.X;
				plotViewState.mCurrPixPt.y = e.Y;
				this.Capture = false;
				switch( plotViewState.mCurrTool )
				{
					case PlotTool.PT_Zoom:
					SlowZoomRedrawTimer.Stop();
					if (this.MarqueeRedrawTimer.Enabled)
					{
						this.MarqueeRedrawTimer.Stop();
						plotViewState.DoMarqueeZoom();
						REFRESH();
					}
				
					if (plotViewState.mDraggingMarquee)
					{
						MarqueeRedrawTimer.Start();
						plotViewState.mDraggingMarquee = false;
					}
					else
						REFRESH();
				
					if ( SlowZoomDelayTimer.Enabled )
					{
						SlowZoomDelayTimer.Stop();
						plotViewState.DoClickZoom();
						REFRESH();
					}
					break;
					case PlotTool.PT_Hand:
					HandDragRedrawTimer.Stop();
					REFRESH();
					break;
					case PlotTool.PT_Crosshair:
					plotViewState.DoCrosshair();
					REFRESH();
					break;
				}
			}
		
			if (e.Button == MouseButtons.Right)
			{
				switch( plotViewState.mCurrTool )
				{
					case PlotTool.PT_Zoom:
					// See DoClickZoom. Not actual mouse up, but we want SetCursorState to act on it.
						plotViewState.SetCursorState();
						break;
				}
			}

			base.OnMouseUp(e);
		}

		/// <summary>
		/// mCurrPixPt is updated before the tool switch, so DoMarqueeDrag and DoCrosshair read the
		/// new position, and d always measures from the previous event, or from the press point on
		/// the first move.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) 
		{
			plotViewState.SetCursorState();

			double d = LGPane.Distance(plotViewState.mCurrPixPt.x, plotViewState.mCurrPixPt.y, e.X, e.Y);  //0=same point 1->1.4 = adjacent 

			plotViewState.mCurrPixPt.x = e.X;
			plotViewState.mCurrPixPt.y = e.Y;

			// Included !Capture check because this will be true for even the zoom and scroll
			// tools when the left button is down.  Problem arises when someone switches to the zoom tool
			// using the button while they have the left button down. Move events come in, and suddenly we 
			// are in crosshair mode because the tool state is set to crosshair.
			if (this.Capture && (e.Button == MouseButtons.Left))
			{
				switch( plotViewState.mCurrTool )
				{
					case PlotTool.PT_Arrow:
						break;
					case PlotTool.PT_Zoom:
					// Going by the note on d, a one-pixel move straight across gives 1 and does
					// not start a marquee, while a diagonal neighbour (about 1.4) or any farther
					// point does, as long as the 500 ms delay has not run out.
					if ((d > 1) && this.SlowZoomDelayTimer.Enabled)
					{
						SlowZoomDelayTimer.Stop();
						plotViewState.StartMarqueeDrag();
					}
				
					if (plotViewState.mDraggingMarquee) 
						plotViewState.DoMarqueeDrag();

					break;

					case PlotTool.PT_Crosshair:
						plotViewState.DoCrosshair();
						break;
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{		
			base.OnDoubleClick (e);
		}

		// Fires when the control is resized
		protected override void OnResize(EventArgs e)
		{
			if( !idleSet ) 
			{
				idleSet = true;
				Application.Idle += new EventHandler(OnIdle);
				REFRESH();
			}
			base.OnResize(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Key presses and releases only update modifier flags in the state and the cursor
			// shape; no plot action runs here.
			plotViewState.SetModifierFlag(e.KeyCode, true);
			plotViewState.SetCursorState();

			base.OnKeyDown (e);
		}
		
		protected override void OnKeyUp(KeyEventArgs e) 
		{
			plotViewState.SetModifierFlag(e.KeyCode, false);
			plotViewState.SetCursorState();
			ignoreNextClick = false;

			base.OnKeyUp(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
		}

		protected override void OnLoad(EventArgs e) 
		{
			// This actually draws the plot
			REFRESH();

			SetDateTimeStrings();

			base.OnLoad (e);
		}

		protected override void OnCursorChanged(System.EventArgs e)
		{
			if ( plotViewState != null )
				plotViewState.SetCursorState();

			base.OnCursorChanged (e);
		}
		#endregion


		/// <summary>
		/// CleanUp runs first so timers, key flags and button flags left from the old tool's
		/// gesture do not carry over to the new tool.
		/// </summary>
		public void SetPlotTool(PlotTool pt)
		{
			CleanUp();
			plotViewState.SetCurrentTool(pt);
		}

		/// <summary>
		/// Color is used only when both the page and the printer allow it. Afterwards the flags are
		/// set to color on and printing off, whatever they were before, and the selection cleared
		/// for printing stays cleared on screen.
		/// </summary>
		public void PrintPlot(PrintPageEventArgs e)
		{
			plotViewState.view.SetColorPrintFlag(e.PageSettings.Color && e.PageSettings.PrinterSettings.SupportsColor);
			plotViewState.view.SetPrintingFlag(true);
			plotViewState.view.GlobalSelect(null, false);
			DrawPlot(e.Graphics, e.MarginBounds);
			plotViewState.view.SetColorPrintFlag(true);
			plotViewState.view.SetPrintingFlag(false);
		
			REFRESH();
		}

		/// <summary>
		/// Sets the state's target Graphics, then clears and draws inside r. For example, r =
		/// (0,0,546,204) gives ClearPlotFrame(0,0,546,204) and LGPixRect(0,0,204,546).
		/// </summary>
		public void DrawPlot(Graphics g, Rectangle r)
		{
			if (plotViewState != null)
			{
				plotViewState.SetGraphics(g);
				plotViewState.ClearPlotFrame(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
				// LGPixRect takes top, left, bottom, right in that order, unlike the
				// ClearPlotFrame call above, which takes left, top, right, bottom.
				plotViewState.Draw(new LGPixRect(r.Y, r.X, r.Y + r.Height, r.X + r.Width));
			}
			else //Bad times. Just draw a wireframe object with an X in it!
			{
				//draw an X
				g.DrawLine(SystemPens.WindowText, r.X, r.Y, r.X + r.Width-1,r.Y + r.Height-1);
				g.DrawLine(SystemPens.WindowText, r.X, r.Y + r.Height-1, r.X + r.Width-1,r.Y);
			}
		}

		public void BuildView(String name)
		{
			plotViewState.BuildView(name);
		}

		// Passes data arrays of Doubles and puts them in a plot
		public void AppendToView(String prop, String unit, double[] times, double[] values, int length, int code)
		{
			plotViewState.AppendToView (prop, unit, times, values, length, code);
		}

		/// <summary>
		/// Restore and SmartScale only change the state and do not repaint; MyMessageHandler calls
		/// REFRESH after them.
		/// </summary>
		public void Restore()
		{
			plotViewState.RestorePlot();
		}

		public void SmartScale()
		{
			plotViewState.SmartScale();
		}

		/// <summary>
		/// Invalidate followed by Update paints at once instead of waiting for the message queue,
		/// and replot makes that paint rebuild the back buffer.
		/// </summary>
		public void REFRESH()
		{
			replot = true;
			this.Invalidate();
			this.Update();
		}

		void SetDateTimeStrings()
		{
		}
		
		/// <summary>
		/// The new delegate is equal to the one added in OnResize, because it has the same target
		/// and method, so this removes that subscription before repainting at the final size.
		/// </summary>
		private void OnIdle(object sender, EventArgs e)
		{
			idleSet = false;
			Application.Idle -= new EventHandler(OnIdle);
			REFRESH();
		}

		/// <summary>
		/// Reads whether a marquee was pending before the timers are stopped, and repaints only in
		/// that case, so the leftover marquee is drawn away.
		/// </summary>
		void CleanUp()
		{
			bool marqueeEnabled = false;
		
			if (MarqueeRedrawTimer.Enabled) marqueeEnabled = true;
		
			HandDragRedrawTimer.Stop();
			SlowZoomDelayTimer.Stop();
			SlowZoomRedrawTimer.Stop();
			MarqueeRedrawTimer.Stop();
		
			plotViewState.view.GlobalSelect(null, false);
		
			plotViewState.mControl = false;
			plotViewState.mShift = false;
			plotViewState.mSpace = false;
			plotViewState.mXKey = false;
			plotViewState.mZKey = false;
			plotViewState.mMouseDown = false;
			plotViewState.mRMouseDown = false;
		
			if (marqueeEnabled) REFRESH();
		}
		
		/// <summary>
		/// One handler serves all four timers, told apart by sender. Stop then Start on the
		/// repeating timers restarts the full interval counted from this tick.
		/// </summary>
		private void GeneralTimers_Tick(object sender, EventArgs e)
		{
			if (sender == SlowZoomDelayTimer)
			{
				SlowZoomDelayTimer.Stop();
				// Moves from the one-time 500 ms delay to the repeating 50 ms slow zoom.
				SlowZoomRedrawTimer.Start();
			}

			if (sender == SlowZoomRedrawTimer)
			{
				SlowZoomRedrawTimer.Stop();
				SlowZoomRedrawTimer.Start();

				plotViewState.DoSlowZoom();
				REFRESH();
			}
		
			if (sender == MarqueeRedrawTimer)
			{
				MarqueeRedrawTimer.Stop();
				MarqueeRedrawTimer.Start();
			}


			if (sender == HandDragRedrawTimer)
			{
				HandDragRedrawTimer.Stop();
				HandDragRedrawTimer.Start();

				plotViewState.DoHandDrag();
				REFRESH();
			}
		}
		
		/// <summary>
		/// Opens a non-modal 1024x512 window with a new PlotControl that has its own PlotViewState
		/// but is given this control's view object, and starts it with the zoom tool.
		/// </summary>
		public void PlotPropertiesDialog(LGPane pane, LGView view)
		{
			Form form = new Form();
			form.SetBounds(0, 0, 1024, 512);

			form.Text = plotViewState.view.GetName() + " Detailed Snapshot";
			form.SuspendLayout();
		
			PlotControl plotWnd = new PlotControl();
			
			form.Controls.Add(plotWnd);
			plotWnd.plotViewState.view = plotViewState.view;
			plotWnd.Dock = DockStyle.Fill;

			plotWnd.plotViewState.SetCurrentTool(PlotTool.PT_Zoom);
			
			form.ResumeLayout();
			form.Show();
		}

		/// <summary>
		/// The bitmap takes the screen Graphics' resolution and the control's full Width and
		/// Height, but the plot is drawn into ClientRectangle; the cleared selection stays cleared
		/// on screen.
		/// </summary>
		Bitmap GetBitmap() 
		{
			// Rendering hints are ignored with CreateCompatibleBitmap
			Graphics g1 = CreateGraphics();
			Bitmap b = new Bitmap(Width, Height, g1);
			g1.Dispose();
			g1 = Graphics.FromImage(b);

			g1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			plotViewState.view.GlobalSelect(null, false);
			DrawPlot(g1, this.ClientRectangle);
			g1.Dispose();

			return b;
		}

		// Gets a metafile. Stores EMF, not EMF+, as Office can't handle it
		Metafile GetMetaFile() 
		{
			Graphics g1 = CreateGraphics();
			IntPtr hDC = g1.GetHdc();
			Metafile mf = new Metafile(hDC, EmfType.EmfOnly);
			g1.ReleaseHdc(hDC);
			g1.Dispose();

			g1 = Graphics.FromImage(mf);
			plotViewState.view.GlobalSelect(null, false);
			DrawPlot(g1, this.ClientRectangle);
			g1.Dispose();

			return mf;
		}
		

		/// <summary>
		/// The metafile records against the screen's device context as reference and holds plain
		/// EMF records, as GetMetaFile's note explains.
		/// </summary>
		void Metafile2Clipboard() 
		{
			// Set metafile to clipboard
			Graphics g1 = CreateGraphics();
			IntPtr hDC = g1.GetHdc();
			Metafile mf = new Metafile(hDC, EmfType.EmfOnly);

			g1.ReleaseHdc(hDC);
			g1.Dispose();

			g1 = Graphics.FromImage(mf);
			plotViewState.view.GlobalSelect(null, false);
			DrawPlot(g1, this.ClientRectangle);      
			g1.Dispose();

			// The clipboard is opened with this control's window handle as owner; if opening
			// fails, nothing is put on the clipboard and the metafile is freed.
			IntPtr hwnd = this.Handle;
			// Open the clipboard for the main window
			if (!Win32.OpenClipboard(hwnd))
			{
				mf.Dispose();
				return;
			}

			// Empty the clipboard
			Win32.EmptyClipboard();

			// Get the metafile handle from the Metafile object
			IntPtr metahandle = mf.GetHenhmetafile();

			// Set the metafile data
			Win32.SetClipboardData(14 /* CF_ENHMETAFILE */, metahandle);

			// Close the clipboard
			Win32.CloseClipboard();
			// The clipboard now owns the metafile handle; only the Metafile object is released.
			mf.Dispose();
		}

		// Use GDI+ to render the metafile to a bitmap. Returns the bitmap.
		Bitmap MetafileToBitmap(Metafile mf) 
		{
			Graphics g1 = CreateGraphics();
			int w = (int)(g1.DpiX*(mf.Width / mf.HorizontalResolution));
			int h = (int)(g1.DpiY*(mf.Height / mf.VerticalResolution));
			Bitmap b = new Bitmap(w, h, g1);
			g1.Dispose();
		
			g1 = Graphics.FromImage(b);
			g1.DrawImage(mf, 0,0,w,h);
			g1.Dispose();
		
			return b;
		}
		
		/// <summary>
		/// On confirmation, RemoveSeries returns false when the series is the last one in the view;
		/// only when it succeeds are the crosshair point indicators cleared, and the plot is
		/// repainted in both cases.
		/// </summary>
		private void RemoveSeriesMenuItem_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			result = System.Windows.Forms.MessageBox.Show("If you remove the series, it can only be recovered by reopening the datafile and rebuilding the plot.\r\n\r\nClick \"Continue\" to remove the series.", "Remove Series?", MessageBoxButtons.YesNo);

			if (result == DialogResult.Yes)
			{
				if (!plotViewState.RemoveSeries())
					MessageBox.Show("The last series in a view cannot be removed.", "Unable to Remove Series");
				else				
					plotViewState.view.ClearPointIndicators();

				this.REFRESH(); 
			}
		}

		private void SendToBackMenuItem_Click(object sender, System.EventArgs e)
		{
			// Reordering runs only when the view holds more than one series, and it clears the
			// point indicators each time.
			if (plotViewState.view.GetSeriesGroup().GetNumSeries() > 1)
			{
				plotViewState.MoveToBack();
				plotViewState.view.ClearPointIndicators();
			
				this.REFRESH();
			}
		}

		private void SendToFrontMenuItem_Click(object sender, System.EventArgs e)
		{
			if (plotViewState.view.GetSeriesGroup().GetNumSeries() > 1)
			{
				plotViewState.MoveToFront();
				plotViewState.view.ClearPointIndicators();
				this.REFRESH();
			}
		}

		private void ShowLegendMenuItem_Click(object sender, System.EventArgs e)
		{
			// Flips the current legend flag; the menu check mark is refreshed from it the next
			// time the context menu pops up.
			if (plotViewState.view.GetShowLegend())
				plotViewState.view.SetShowLegend(false);
			else
				plotViewState.view.SetShowLegend(true);
		
			this.REFRESH();
		}

		private void ShowTitleMenuItem_Click(object sender, System.EventArgs e)
		{
			if (plotViewState.view.GetShowTitle())
				plotViewState.view.SetShowTitle(false);
			else
				plotViewState.view.SetShowTitle(true);
		
			this.REFRESH();
		}

		private void DeselectAllMenuItem_Click(object sender, System.EventArgs e)
		{
			plotViewState.view.GlobalSelect(null, false);
			this.REFRESH();
		}

		private void RemoveCrosshairMenuItem_Click(object sender, System.EventArgs e)
		{
			plotViewState.view.ClearPointIndicators();
			this.REFRESH();
		}

		private void CopyPlotMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copying puts the image data itself on the clipboard, so the bitmap can go at once.
			using (Bitmap b = GetBitmap())
				System.Windows.Forms.Clipboard.SetDataObject(b, true);
		}

		private void CopyPlotAsMetaFileMenuItem_Click(object sender, System.EventArgs e)
		{
			Metafile2Clipboard();
		}

		private void SaveAsImageMenuItem_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "PNG Image (*.png)|*.png|Bitmap Image (*.bmp)|*.bmp";
			// FilterIndex counts from 1, so 2 picks the BMP entry and any other value saves as
			// PNG.
			if (dlg.ShowDialog() == DialogResult.OK)
				using (Bitmap b = GetBitmap())
					b.Save(dlg.FileName, dlg.FilterIndex == 2 ? ImageFormat.Bmp : ImageFormat.Png);
		}

		#region PopupMenu Handlers

		/// <summary>
		/// Shared Click handler for the pane-properties, restore, smart-scale and
		/// properties-submenu items, told apart by the sender.
		/// </summary>
		private void MyMessageHandler(Object s, EventArgs e)
		{
			if (s == this.PanePropertiesMenuItem)
			{
				LGPane pane = plotViewState.view.GetSelectedPaneAtIndex(0);
				PlotPropertiesDialog(pane, plotViewState.view);
			}
			else if (s == this.RestorePlotMenuItem || s == this.SmartScaleMenuItem)
			{
				if (s == this.RestorePlotMenuItem)
					Restore();
				else
					SmartScale();
				REFRESH();
			}
				// We know it is a MenuItem
			else if (s is MenuItem && ((MenuItem) s).Parent == PlotItemPropertiesMenuItem)
			{
				int i = 0;
			
				foreach(MenuItem m in ((MenuItem) s).Parent.MenuItems)
				{
					if (m == s)
					{
						// Only open one instance at a time.
						PlotItemPropertiesMenuItem.MenuItems.Clear();   
					
						LGView view = plotViewState.view;
						LGPane pane;
						// Submenu position 0 stands for the view itself, and position i for pane
						// i-1; for example, the third entry (i = 2) opens view.GetPaneAtIndex(1).
						if (i == 0)
							pane = view;
						else 
							pane = view.GetPaneAtIndex(i-1);  //first item in list is view
						PlotPropertiesDialog(pane, view);
					}
					i++;
				}
			}
		}

		private void PlotItemPropertiesMenuItem_Popup(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Runs each time the menu opens, so all labels and enabled states come from the selection
		/// at that moment.
		/// </summary>
		private void PlotContextMenu_Popup(object sender, EventArgs e)
		{
			// Context menu for plot pops up.
			// Gets the selected pane.
			// Sets menu options based on the selected pane.
			LGPane selpane = plotViewState.view.GetSelectedPaneAtIndex(0);

		
			if (selpane != null)
			{
				this.PanePropertiesMenuItem.Enabled = true;
				this.PanePropertiesMenuItem.Visible = true;
				this.PlotItemPropertiesMenuItem.Text = "Other Plot Items";
				this.paneSep.Visible = true;
				String spn;
				// For a selected series named Temp this builds Series: "Temp" Properties..., and
				// an empty or null name gives Series Properties....
				if (selpane.GetName() == "" || selpane.GetName() == null)
					spn = " Properties...";
				else
					spn = ": \"" + selpane.GetName() + "\" Properties...";

				if (selpane is LGSeries)
				{
					this.PanePropertiesMenuItem.Text = "Series" + spn;
			
				}
				else if (selpane is LGAbsTimeAxis)
				{
					this.PanePropertiesMenuItem.Text = "Time Axis" + spn;
				}
				else if (selpane is LGValueAxis)
				{
					this.PanePropertiesMenuItem.Text = "Axis" + spn;
				}
				else if (selpane is LGLegend)
				{
					this.PanePropertiesMenuItem.Text = "Legend" + spn;
				}
				else if (selpane is LGView)
				{
					this.PanePropertiesMenuItem.Text = "View" + spn;
				}
				else if (selpane is LGTitle)
				{
					this.PanePropertiesMenuItem.Text = "Title" + spn;
				}
				else 
				{
					// A selected pane of any other type leaves the item visible but disabled.
					this.PanePropertiesMenuItem.Enabled = false;
					this.PanePropertiesMenuItem.Text = "???";
				}
			}
			else
			{
				this.paneSep.Visible = false;
				this.PlotItemPropertiesMenuItem.Text = "Plot Properties";
				this.PanePropertiesMenuItem.Visible = false;
				this.PanePropertiesMenuItem.Text = "???";
			}

			// The is-test is false for a null selection, so these three items are enabled only
			// when a series is selected.
			this.RemoveSeriesMenuItem.Enabled = selpane is LGSeries;
			this.SendToBackMenuItem.Enabled = selpane is LGSeries;
			this.SendToFrontMenuItem.Enabled = selpane is LGSeries;
		
			// Temporary menu while building full one.
			MenuItem mi = new MenuItem("NONE");
			mi.Enabled = false;
			// The submenu is reset on each popup to a single disabled NONE entry, so entries from
			// an earlier popup do not pile up.
			this.PlotItemPropertiesMenuItem.MenuItems.Clear();
			this.PlotItemPropertiesMenuItem.MenuItems.Add(mi);
			
			// RemoveCrosshairMenuItem is active if there is a crosshair to remove.			
			this.RemoveCrosshairMenuItem.Enabled = plotViewState.view.GetPointIndicatorFlag();
			
			// Item selected?
			this.DeselectAllMenuItem.Enabled = (plotViewState.view.GetSelectedPaneAtIndex(0) != null);
			
			// Check title and legend
			this.ShowLegendMenuItem.Checked = plotViewState.view.GetShowLegend();
			this.ShowTitleMenuItem.Checked =  plotViewState.view.GetShowTitle();
		}
		#endregion
	}
}
