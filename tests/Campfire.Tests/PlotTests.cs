/*
 * Draws PlotControl plots into bitmaps and checks four things: readings land at the pixels their
 * series computes, copying and printing keep the layout, the title keeps its font, and the context
 * menu's show/hide, scale and remove items change the view. NewPlot builds two series of two
 * points each. Readings turns each point into a pixel and its pane colour. Pixel positions follow
 * the last layout, so tests draw before reading or pointing at them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telnotro.Campfire;
using Telnotro.Graphing;
using Xunit;

namespace Campfire.Tests
{
    public class PlotTests
    {
        static readonly DateTime T0 = new DateTime(2020, 1, 1, 12, 0, 0);

        // The calls Packet.TryAddPointToPlot makes for a new unit plot: readings of two sensors
        // at two times each.
        static PlotControl NewPlot()
        {
            PlotControl c = new PlotControl();
            c.plotViewState.view = ULGGraphMaker.BuildView("degF", true);
            c.plotViewState.view.SetName("degF");
            // Serial 101 gives readings 70 and 75 at T0 plus 1 and 6 minutes. Serial 202 gives 80
            // and 85 at T0 plus 2 and 7 minutes.
            foreach (int serial in new[] { 101, 202 })
                for (int m = 0; m < 2; m++)
                    ULGGraphMaker.AddPointToView((ulong)serial, ULGHelp.DateTimeToDouble(T0.AddMinutes(5 * m + serial / 100)),
                        60 + serial / 10 + 5 * m, "degF", c.plotViewState.view, "", "<none>");
            c.Dock = DockStyle.Fill;
            return c;
        }

        static Bitmap Draw(PlotControl c)
        {
            // The bitmap matches the client size. DrawPlot lays the view out for the rectangle it
            // gets, so positions read afterwards belong to this drawing.
            Bitmap b = new Bitmap(c.ClientSize.Width, c.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(b))
                c.DrawPlot(g, c.ClientRectangle);
            return b;
        }

        static LGSeries Series(PlotControl c, int i)
        {
            return c.plotViewState.view.GetSeriesGroup().GetSeriesAtIndex(i);
        }

        /// <summary>
        /// Counts the non-white pixels in r, one GetPixel call per pixel.
        /// </summary>
        static int Ink(Bitmap b, Rectangle r)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    if (b.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        n++;
            return n;
        }

        // Pixel and colour of every reading, after checking it lies in the series area.
        static int[][] Readings(PlotControl c)
        {
            Rectangle area = c.plotViewState.view.GetSeriesBorderPixelBounds().R;
            // i / 2 picks the series and i % 2 the point, so entries 0 and 1 belong to series 0.
            // Each entry holds x, y and the ARGB colour.
            int[][] r = new int[4][];
            for (int i = 0; i < 4; i++)
            {
                LGSeries s = Series(c, i / 2);
                r[i] = new[] { s.PixX(s.GetTimeAtIndex(i % 2)), s.PixY(s.GetValueAtIndex(i % 2, LGSeries.ChanTypes.CHAN_VALUE)), s.GetPaneColor().ToArgb() };
                Assert.True(area.Contains(r[i][0], r[i][1]));
            }
            return r;
        }

        static void AssertDrawn(Bitmap b, int[][] readings)
        {
            // Each reading's own pixel must carry its series' pane colour.
            foreach (int[] r in readings)
                Assert.Equal(r[2], b.GetPixel(r[0], r[1]).ToArgb());
        }

        [Fact]
        public void ReadingsAreDrawnInThePlotArea()
        {
            using (Form f = new Form())
            {
                // The plot sits in a table's second row under a label, so its Top is not 0, which
                // the copy check needs.
                f.Size = new Size(700, 600);
                TableLayoutPanel table = new TableLayoutPanel();
                table.Dock = DockStyle.Fill;
                table.RowCount = 2;
                table.ColumnCount = 1;
                f.Controls.Add(table);
                table.Controls.Add(new Label());
                PlotControl c = NewPlot();
                table.Controls.Add(c);
                f.Show();
                // DoEvents lets the form lay out and paint before the test draws.
                Application.DoEvents();

                LGView view = c.plotViewState.view;
                Assert.Equal(2, view.GetSeriesGroup().GetNumSeries());
                Assert.Equal(2, Series(c, 1).GetNumPoints());
                Assert.NotEqual(Series(c, 0).GetPaneColor(), Series(c, 1).GetPaneColor());

                Bitmap b = Draw(c);
                b.Save("/tmp/plot.png");
                int[][] readings = Readings(c);
                AssertDrawn(b, readings);

                // Copy and Save Plot Image go through GetBitmap, which draws the client area even
                // when the control sits away from its parent's corner.
                Assert.NotEqual(0, c.Top);
                // GetBitmap is private and reached by reflection.
                Bitmap copy = (Bitmap)typeof(PlotControl).GetMethod("GetBitmap", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, null);
                AssertDrawn(copy, readings);

                // Printing draws into the page's margin bounds, whose left and top can differ.
                Rectangle page = new Rectangle(60, 20, c.ClientSize.Width, c.ClientSize.Height);
                // The expected area is the current one shifted by the page's offset of (60, 20).
                Rectangle area = view.GetSeriesBorderPixelBounds().R;
                area.Offset(page.Location);
                using (Graphics g = Graphics.FromImage(new Bitmap(page.Right, page.Bottom)))
                    c.DrawPlot(g, page);
                Assert.Equal(area, view.GetSeriesBorderPixelBounds().R);

                // Mouse moves set the tool's cursor, loaded from the embedded cursor resources.
                c.plotViewState.mCurrPixPt.x = view.GetSeriesBorderPixelBounds().R.X + 10;
                c.plotViewState.mCurrPixPt.y = view.GetSeriesBorderPixelBounds().R.Y + 10;
                // The point lies 10 pixels inside the series area's corner. The cursor must then
                // differ from Cross, and the context menu must be the plot's own.
                c.plotViewState.SetCursorState();
                Assert.NotSame(Cursors.Cross, c.Cursor);
                Assert.Same(c.PlotContextMenu, c.ContextMenu);
            }
        }

        [Fact]
        public void TitleKeepsTheFontItIsGiven()
        {
            using (PlotControl c = NewPlot())
            {
                LGTitle title = null;
                // Keeps the last pane that is an LGTitle. The drawing must then leave the very
                // font object in place.
                for (int i = 0; i < c.plotViewState.view.GetNumPanes(); i++)
                    title = c.plotViewState.view.GetPaneAtIndex(i) as LGTitle ?? title;
                Font font = new Font("Arial", 20, FontStyle.Italic);
                title.SetFont(font);
                Draw(c);
                Assert.Same(font, title.GetFont());
            }
        }

        [Fact]
        public void ContextMenuActions()
        {
            using (PlotControl c = NewPlot())
            {
                // A fixed size keeps the area stable between draws. above spans the area's columns
                // from the control's top to 2 pixels above the area.
                c.Size = new Size(546, 300);
                LGView view = c.plotViewState.view;
                Menu.MenuItemCollection items = c.PlotContextMenu.MenuItems;
                Bitmap shown = Draw(c);
                LGPixRect area = view.GetSeriesBorderPixelBounds();
                Rectangle above = new Rectangle(area.left, 0, area.right - area.left, area.top - 2);

                // Hiding the legend gives its room to the series area; a hidden title is not drawn.
                items[9].PerformClick();
                items[8].PerformClick();
                Bitmap hidden = Draw(c);
                Assert.False(view.GetShowLegend() || view.GetShowTitle());
                Assert.True(view.GetSeriesBorderPixelBounds().right > area.right);
                Assert.True(Ink(shown, above) > 0);
                Assert.Equal(0, Ink(hidden, above));
                // Items 8 and 9 toggle the title and legend. Clicking both again and drawing
                // brings the series area back to its first bounds.
                items[8].PerformClick();
                items[9].PerformClick();
                Draw(c);
                Assert.Equal(area.R, view.GetSeriesBorderPixelBounds().R);

                // Restore goes back to the union of the series; SmartScale rounds the current
                // bounds out to label steps.
                LGAxis value = Series(c, 0).GetAxis(LGSeries.ChanTypes.CHAN_VALUE);
                LGAxis time = Series(c, 0).GetAxis(LGSeries.ChanTypes.CHAN_TIME);
                double min0, max0, tmin0, tmax0, min, max, tmin, tmax;
                value.GetRealBounds(out min0, out max0);
                time.GetRealBounds(out tmin0, out tmax0);
                // Inside the data, SmartScale, item 12, is expected to round 70.3 to 74.6 out to
                // 70 and 75. Restore, item 11, then puts both axes back, and series 1 reports the
                // same bounds.
                value.SetRealBounds(70.3, 74.6);
                // Time is narrowed by 61 at each end, so Restore has both axes to put back.
                time.SetRealBounds(tmin0 + 61, tmax0 - 61);
                items[12].PerformClick();
                value.GetRealBounds(out min, out max);
                Assert.Equal(70.0, min, 6);
                Assert.Equal(75.0, max, 6);
                items[11].PerformClick();
                value.GetRealBounds(out min, out max);
                time.GetRealBounds(out tmin, out tmax);
                Assert.Equal(new[] { min0, max0, tmin0, tmax0 }, new[] { min, max, tmin, tmax });
                double smin, smax, st, et;
                Series(c, 1).GetRealBounds(out st, out et, out smin, out smax);
                Assert.Equal(new[] { min0, max0, tmin0, tmax0 }, new[] { smin, smax, st, et });

                // Remove Series takes the series under the click, never the last one.
                Draw(c);
                // Drawn just before, so PixX and PixY match the current layout. The click point is
                // series 1's second reading.
                LGSeries gone = Series(c, 1);
                c.plotViewState.mCurrPixPt.x = gone.PixX(gone.GetTimeAtIndex(1));
                c.plotViewState.mCurrPixPt.y = gone.PixY(gone.GetValueAtIndex(1, LGSeries.ChanTypes.CHAN_VALUE));
                Assert.True(c.plotViewState.RemoveSeries());
                Assert.Equal(1, view.GetSeriesGroup().GetNumSeries());
                Assert.NotSame(gone, Series(c, 0));
                Draw(c);
                // Redrawn after the removal, so the remaining series' pixels are current before
                // pointing at its first reading.
                c.plotViewState.mCurrPixPt.x = Series(c, 0).PixX(Series(c, 0).GetTimeAtIndex(0));
                c.plotViewState.mCurrPixPt.y = Series(c, 0).PixY(Series(c, 0).GetValueAtIndex(0, LGSeries.ChanTypes.CHAN_VALUE));
                Assert.False(c.plotViewState.RemoveSeries());
                Assert.Equal(1, view.GetSeriesGroup().GetNumSeries());
            }
        }
    }
}
