/*
 * Shows two sequence stages side by side as a column of ZedGraph bar charts under one title and
 * one shared legend. OpenSummary drives the work: it disposes the previous graphs, fonts and
 * brushes, builds or recolours the legend through initLegend, then for each measurement calls
 * addGraph to append a ZedGraphPanel row and initGraph to fill it with two bar series plus marker
 * curves for out-of-bounds and missing readings. The marker curves sit on the secondary axes,
 * whose X range is four times the text axis, so a marker can be placed beside either bar of a
 * pair. The control sizes itself to its parent by hooking the parent's Layout event, and
 * updateRowStyles shares the table height among the graph rows. Format handlers turn axis and
 * hover values into SI-prefixed strings using the unit kept in each pane's Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using ZedGraph;
using VALRADOR.Dalterex;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public partial class SequenceSummaryView : UserControl
    {
        #region Fields

        /// <summary>
        /// Brushes handed to graph symbols by initGraph; they stay alive while the graphs draw and
        /// are disposed on the next OpenSummary or in Dispose.
        /// </summary>
        List<Brush> currentBrushes;
        /// <summary>
        /// Closed outline of a diagonal cross on a 10 by 10 grid, painted into 11 by 11 bitmaps
        /// that become the texture of the "No Data" markers.
        /// </summary>
        GraphicsPath gpX;
        /// <summary>
        /// Parent whose Layout event is currently hooked, kept so the handler can be removed from
        /// the right control after the parent changes or on disposal.
        /// </summary>
        private Control lastParent;
     
        /// <summary>
        /// Selects which measurement initGraph loads and which unit label it uses.
        /// </summary>
        private enum SUMMARY_GRAPHS
        {
            VDC_GRAPH,
            VAC_GRAPH,
            R_GRAPH,
            AUDIO_GRAPH,
            CAP_GRAPH
        }
        #endregion
        #region Methods

        /// <summary>
        /// Unhooks the parent Layout handler first, so a parent that outlives this control stops
        /// calling into it, then releases designer components, the tracked brushes and the cross
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (lastParent != null)
            {
                try
                {
                    this.lastParent.Layout -= Parent_Layout;
                }
                catch(Exception ex)
                {
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Covers brushes from the most recent OpenSummary; earlier ones were already disposed
            // there.
            foreach(Brush b in currentBrushes)
            {
                b.Dispose();
            }
            if(gpX != null)
            {
                gpX.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cross path and the brush list are created before InitializeComponent, so they exist
        /// by the time any designer-wired handler or Dispose can run.
        /// </summary>
        public SequenceSummaryView()
        {
            gpX = new GraphicsPath();
            // Traces the cross's outer edge: arms run corner to corner and meet in a 3-by-3
            // centre, and the last point repeats the first to close the shape.
            gpX.AddLines(new Point[] { new Point(0, 0), new Point(1, 0), new Point(4, 3), new Point(5, 3), new Point(8, 0),
                new Point(9, 0), new Point(9, 1), new Point(6, 4), new Point(6, 5), new Point(9, 8), new Point(9, 9),
                new Point(8, 9), new Point(5, 6), new Point(4, 6), new Point(1, 9), new Point(0, 9), new Point(0, 8), new Point(3, 5),
                new Point(3, 4), new Point(0, 1), new Point(0, 0)});
            this.lastParent = null;
            currentBrushes = new List<Brush>();
            InitializeComponent();

            // The table starts empty and gains one row per graph; AddRows lets it grow when a
            // control is added past the last row.
            this.tblSequenceSummaryMain.RowCount = 0;
            this.tblSequenceSummaryMain.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            this.zedLegend.Resize += new EventHandler(this.zedLegend_Resize);
            this.zedLegend.Paint += new PaintEventHandler(zedLegend_Paint);

            // Layout tracking depends on the parent, so it is rewired on every parent change.
            this.ParentChanged += new EventHandler(SequenceSummaryView_ParentChanged);
        }

        /// <summary>
        /// Moves the Layout subscription from the previous parent to the new one, so at most one
        /// parent drives this control's size.
        /// </summary>
        void SequenceSummaryView_ParentChanged(object sender, EventArgs e)
        {
            if (this.lastParent != null)
            {
                try
                {
                    this.lastParent.Layout -= Parent_Layout;
                }
                catch (Exception ex)
                {
                }
            }

            if(this.Parent != null)
            {
                try
                {
                    this.Parent.Layout += Parent_Layout;
                }
                catch (Exception ex)
                {
                }
            }

            // Remembered even when null, so a later change does not try to unhook again.
            this.lastParent = this.Parent;
        }

        /// <summary>
        /// Stretches the control to fill the parent less both controls' margins and the parent's
        /// padding. Example: parent 900 wide, parent margin 6, no padding, own margin 6 gives 888.
        /// When the control is already wider than its minimum, the target is raised to the minimum
        /// rather than shrinking past it; a target below the minimum is otherwise ignored.
        /// </summary>
        void Parent_Layout(object sender, LayoutEventArgs e)
        {
            if(this.Parent == null)
            {
                return;
            }

            // Size is a struct, so editing s does not touch the parent.
            Size s = Parent.Size;
            s.Width -= (this.Parent.Margin.Horizontal + this.Parent.Padding.Horizontal + this.Margin.Horizontal);
            s.Height -= (this.Parent.Margin.Vertical + this.Parent.Padding.Vertical + this.Margin.Vertical);
            
            if(this.Width > this.MinimumSize.Width)
            {
                if(s.Width < this.MinimumSize.Width)
                {
                    s.Width = this.MinimumSize.Width;
                }
            }
            if(this.Height > this.MinimumSize.Height)
            {
                if(s.Height < this.MinimumSize.Height)
                {
                    s.Height = this.MinimumSize.Height;
                }
            }

            // Only widths and heights that still meet the minimum are applied, so the control
            // never sets itself below MinimumSize.
            if (this.MinimumSize.Width <= s.Width)
            {
                this.Width = s.Width;
            }
            if (this.MinimumSize.Height <= s.Height)
            {
                this.Height = s.Height;
            }
            
            // The graph table takes all height below the header.
            this.tblSequenceSummaryMain.Height = this.Height - this.tblHeader.Height;
            // Pins the table to the bottom edge, inside the control's bottom padding and its own
            // bottom margin.
            this.tblSequenceSummaryMain.Top = this.Height - this.tblSequenceSummaryMain.Height - this.Padding.Bottom - this.tblSequenceSummaryMain.Margin.Bottom;
                                
            // Row heights depend on the table height just set, so they are recomputed after it.
            this.updateRowStyles();
        }
        /// <summary>
        /// Draws the legend by itself instead of the whole pane. If the computed legend box is
        /// taller than the control, the control grows to the rounded height and repaints, and this
        /// pass draws nothing.
        /// </summary>
        private void zedLegend_Paint(object sender, PaintEventArgs e)
        {
            RectangleF rect = this.zedLegend.GraphPane.Legend.Rect;
            // Adding 0.5 before the int cast rounds to the nearest pixel, e.g. 29.6 becomes 30.
            if (this.zedLegend.Height < (int)(rect.Height + 0.5))
            {
                this.zedLegend.Height = (int)(rect.Height + 0.5);
                this.zedLegend.Invalidate();
                this.zedLegend.Update();
            }
            else
            {
                // Clears the whole clip area first, since only the legend is drawn and nothing
                // else covers the background.
                using (Brush brush = new SolidBrush(this.zedLegend.BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.ClipRectangle);
                }

                this.zedLegend.GraphPane.Legend.Draw(e.Graphics, this.zedLegend.GraphPane, 1f);
            }
        }

        /// <summary>
        /// Recomputes the legend box for the current width, since horizontal stacking can wrap onto
        /// more lines, and fits the control's height to it.
        /// </summary>
        private void zedLegend_Resize(object sender, EventArgs e)
        {
            GraphPane pane = this.zedLegend.GraphPane;
            
            using (Graphics g = this.CreateGraphics())
            {
                RectangleF rect = pane.Chart.Rect;
                // The client rect must be current before the legend rect is calculated from it.
                pane.CalcClientRect(g, 1f);
                pane.Legend.CalcRect(g, this.zedLegend.GraphPane, 1f, ref rect);

                rect = pane.Legend.Rect;
                // Reads the legend rect after CalcRect, not the chart rect passed in by reference.
                this.zedLegend.Height = (int)(rect.Height + 0.5);
            }
            this.zedLegend.Invalidate();
            this.zedLegend.Update();
        }

        
        
        /// <summary>
        /// Refreshes MinimumSize before the base resize: width is the largest of the current
        /// minimum and each graph panel's minimum width, height is the header plus the table's
        /// minimum height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int minWidth = this.MinimumSize.Width;
            int minHeight = this.tblHeader.Height + this.tblSequenceSummaryMain.MinimumSize.Height;

            foreach (Control c in this.tblSequenceSummaryMain.Controls)
            {
                ZedGraphPanel graph = c as ZedGraphPanel;
                if (graph != null)
                {
                    // Makes the panel recompute its width so its MinimumSize is current before it
                    // is read.
                    graph.ForceComputeWidth();
                    minWidth = Math.Max(minWidth, graph.MinimumSize.Width);
                }
            }
            this.MinimumSize = new Size(minWidth, minHeight);

            base.OnResize(e);
        }
    
		/// <summary>
		/// Sets up the shared legend pane. On a pane that does not hold exactly two bars, it clears
		/// the pane, hides every part but the legend, and adds two hidden bars and two hidden
		/// marker curves purely to create four legend entries. On a pane that already has two bars,
		/// only their colours and stage labels are updated.
		/// </summary>
		private void initLegend(Sequence.Stage stage1, Color color1,
							   Sequence.Stage stage2, Color color2)
		{
            // Matching the parent's background makes the legend blend into the header.
            if (this.zedLegend.Parent != null)
            {
                this.zedLegend.BackColor = this.zedLegend.Parent.BackColor;
            }
            
            this.zedLegend.BorderStyle = BorderStyle.None;
            this.zedLegend.MasterPane.Border.IsVisible = false;
            this.zedLegend.MasterPane.Fill.IsVisible = false;
            
            // Get a reference to the GraphPane instance in the ZedGraphControl
			GraphPane myPane = this.zedLegend.GraphPane;
            // Counts bars to tell a pane built by an earlier call from a fresh one.
            int legendBars = 0;
            foreach (CurveItem c in myPane.CurveList)
            {
                BarItem b = c as BarItem;
                if (b != null)
                {
                    legendBars++;
                }
            }

            if (legendBars == 2)
            {
                foreach (CurveItem c in myPane.CurveList)
                {
                    BarItem b = c as BarItem;
                    // Bars come first in the curve list, so the counter labels the first bar with
                    // stage 1 and the second with stage 2; later marker curves are reached with
                    // the counter at zero and left alone.
                    if (legendBars == 2)
                    {
                        b.Color = color1;
                        b.Label.Text = Utility.GetStageText(stage1);
                        legendBars--;
                    }
                    else if (legendBars == 1)
                    {
                        b.Color = color2;
                        b.Label.Text = Utility.GetStageText(stage2);
                        legendBars--;
                    }
                }
            }
            else
            {
                // Clearing first means a pane with a stray number of bars is rebuilt from nothing.
                myPane.CurveList.Clear();
                myPane.Border.IsVisible = false;
                myPane.Fill.IsVisible = false;
                myPane.IsFontsScaled = false;
                myPane.IsPenWidthScaled = false;
                myPane.Title.IsVisible = false;
                myPane.XAxis.IsVisible = false;
                myPane.YAxis.IsVisible = false;
                myPane.Margin.All = 0;

                myPane.Legend.IsVisible = true;
                myPane.Legend.IsHStack = true;
                myPane.Legend.IsShowLegendSymbols = true;
                myPane.Legend.Position = LegendPos.Top;
                myPane.Legend.Border.IsVisible = false;
                myPane.Legend.Gap = (float)0.001;
                myPane.Legend.Fill.IsVisible = false;

                myPane.Chart.Border.IsVisible = false;
                myPane.Chart.Fill.IsVisible = false;

                // One dummy point is enough for the curves to exist; none of them is drawn in the
                // chart.
                PointPairList list1 = new PointPairList(new double[] { 0 }, new double[] { 1 });

                // Add data to the chart.
                BarItem curve = myPane.AddBar(Utility.GetStageText(stage1), list1, color1);
                // Hidden curves still get legend entries, which is all this pane shows.
                curve.IsVisible = false;
                curve = myPane.AddBar(Utility.GetStageText(stage2), list1, color2);
                curve.IsVisible = false;

                // Black cross bitmap used as the legend sample for missing data.
                Bitmap b = new Bitmap(11, 11);
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.FillPath(Brushes.Black, gpX);
                    g.DrawPath(Pens.Black, gpX);
                }
                
                // Add curve so that they show up in legend
                LineItem MarkerCurve = myPane.AddCurve("No Data", list1, Color.Transparent, SymbolType.Square);
                MarkerCurve.Symbol.IsAntiAlias = false;
                // SystemColors.Control is set as the fill colour after the texture brush is
                // assigned.
                MarkerCurve.Symbol.Fill = new Fill(new TextureBrush(b));
                MarkerCurve.Symbol.Fill.Color = SystemColors.Control;
                MarkerCurve.Symbol.Fill.IsVisible = true;
                MarkerCurve.Symbol.Size = 10;
                MarkerCurve.Line.IsVisible = false;
                MarkerCurve.IsVisible = false;
                // Black diamond sample for the out-of-bounds markers.
                MarkerCurve = myPane.AddCurve("Out-of-Bounds", list1, Color.Transparent, SymbolType.Diamond);
                MarkerCurve.Symbol.Fill.IsVisible = true;
                MarkerCurve.Symbol.Fill.Brush = Brushes.Black;
                MarkerCurve.Symbol.Size = 10;
                MarkerCurve.Line.IsVisible = false;
                MarkerCurve.IsVisible = false;

                // adjusts legend height to fit bars
                using (Graphics g1 = this.CreateGraphics())
                {
                    // Same sizing steps as zedLegend_Resize, so the legend is the right height
                    // before its first paint.
                    RectangleF rect = myPane.Chart.Rect;
                    myPane.CalcClientRect(g1, 1f);
                    myPane.Legend.CalcRect(g1, this.zedLegend.GraphPane, 1f, ref rect);

                    rect = myPane.Legend.Rect;
                    this.zedLegend.Height = (int)(rect.Height + 0.5);
                }

                // Commits the scale changes to the pane after the curves were added.
                myPane.AxisChange();
            }
        }

        /// <summary>
        /// Appends one graph panel as a new table row, growing the table and the control by 100
        /// pixels of minimum height per graph, and returns the panel for initGraph to fill.
        /// </summary>
        private ZedGraphPanel addGraph(string graphName)
        {
            ZedGraphPanel pnl = new ZedGraphPanel();
            pnl.Visible = true;
            pnl.Dock = DockStyle.Fill;
            // Initial position only, stacked 100 pixels per existing control below the header's 23
            // pixels; the table layout then places the panel in its cell.
            pnl.Location = new System.Drawing.Point(3, 23 + (this.tblSequenceSummaryMain.Controls.Count - 1) * 100);
            pnl.MinimumSize = new Size(this.tblSequenceSummaryMain.MinimumSize.Width, 100);
            pnl.Name = graphName;
            pnl.TabIndex = 3;
			pnl.AllowAutoScroll = false; //needs to be after set minimumSize

            // After four graphs from OpenSummary's 20-pixel start, the table minimum is 420.
            this.tblSequenceSummaryMain.MinimumSize = new Size(this.tblSequenceSummaryMain.MinimumSize.Width, this.tblSequenceSummaryMain.MinimumSize.Height + 100);

            // The control's minimum follows the table's here; OnResize later adds the header
            // height.
            this.MinimumSize = tblSequenceSummaryMain.MinimumSize;
            if (this.Size.Height < this.MinimumSize.Height)
            {
                this.Size = new Size(this.Size.Width, this.MinimumSize.Height);
            }
            
            // The row count is raised right after the add so updateRowStyles sees one row per
            // graph plus the leading thin row.
            this.tblSequenceSummaryMain.Controls.Add(pnl);
            this.tblSequenceSummaryMain.RowCount++;
            this.updateRowStyles();
            // Controls.Count is taken after the add, so the first graph goes to row 1, below the
            // 1-pixel row 0, and the n-th graph to row n.
            this.tblSequenceSummaryMain.SetCellPosition(pnl, new TableLayoutPanelCellPosition(0, this.tblSequenceSummaryMain.Controls.Count));

            return pnl;
        }

        /// <summary>
        /// Rebuilds row styles: row 0 gets a fixed 1 pixel and every other row an equal percentage.
        /// Each control i-1 is paired with row i and given the even share of the table height, or
        /// its own minimum height if the share is smaller. Example: table height 400 and RowCount 5
        /// give 100 pixels and 25 percent per graph row.
        /// </summary>
        private void updateRowStyles()
        {
            int rowCount = this.tblSequenceSummaryMain.RowCount;
            
            // we need to set the default to rowCount-1 because there will be 1 Absolute row for the control indicator
            int height = (int)((double)this.tblSequenceSummaryMain.Height / (rowCount - 1));
            this.tblSequenceSummaryMain.SuspendLayout();
            this.tblSequenceSummaryMain.RowStyles.Clear();
            // Row 0 is the thin absolute row that keeps graphs from starting at row 0.
            this.tblSequenceSummaryMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 1));
            
            for (int i = 1; i < rowCount; i++)
            {
                this.tblSequenceSummaryMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / (rowCount - 1f)));
                // Rows may outnumber controls while the table is being rebuilt; only rows with a
                // matching control have a height to set.
                if (this.tblSequenceSummaryMain.Controls.Count >= i)
                {
                    if (height >= this.tblSequenceSummaryMain.Controls[i - 1].MinimumSize.Height)
                    {
                        this.tblSequenceSummaryMain.Controls[i - 1].Height = height;
                    }
                    else
                    {
                        this.tblSequenceSummaryMain.Controls[i - 1].Height =
                            this.tblSequenceSummaryMain.Controls[i - 1].MinimumSize.Height;
                    }
                }
            }
            // Layout is suspended while styles are replaced so the table is not laid out against a
            // half-built style list.
            this.tblSequenceSummaryMain.ResumeLayout();
            this.tblSequenceSummaryMain.PerformLayout();
        }
        /// <summary>
        /// Creates the DMM summary graphs 
        /// </summary>
        public void OpenSummary(Sequence seq1, Sequence.Stage stage1, Color color1,
                                Sequence seq2, Sequence.Stage stage2, Color color2)
        {           
            // Reloads the whole view for a new pair of sequences and stages; the title shows only
            // the first sequence's name.
            lblTitle.Text = "Sequence: " + seq1.Name + 
                            "     Stages: " + Utility.GetStageText(stage1) + " vs. " + Utility.GetStageText(stage2);

            // Resets the table and the control to their empty sizes so addGraph can grow them
            // again one graph at a time.
            this.tblSequenceSummaryMain.RowCount = 1;
            this.tblSequenceSummaryMain.MinimumSize = new Size(0, 20);
            this.MinimumSize = new Size(580, 20);
            this.Size = new Size(this.Size.Width, this.MinimumSize.Height);

            // Controls are copied out before Clear because disposing them while looping over the
            // live collection would change it under the loop.
            List<Control> oldControls = new List<Control>();
            foreach (Control c in tblSequenceSummaryMain.Controls)
            {
                oldControls.Add(c);
            }
            tblSequenceSummaryMain.Controls.Clear();
            foreach (Control c in oldControls) 
            {
                // Each panel got a new bold Font in initGraph, so the font is released together
                // with the panel.
                Font font = c.Font;
                c.Dispose();
                font.Dispose();
            }
            // Brushes used by the graphs just removed are no longer needed.
            foreach(Brush b in currentBrushes)
            {
                b.Dispose();
            }
            currentBrushes.Clear();
            tblSequenceSummaryMain.RowStyles.Clear();
            this.updateRowStyles();
              
            // sets up the graphs for the vdc, vac, r and audio readings 
			if (this.tblSequenceSummaryMain.RowCount <= 1)
			{
				// Builds or recolours the legend before any graph is added, while the table still
				// has only its first row.
				this.initLegend(stage1, color1, stage2, color2);
			}

            // Each graph is added as a row first, then filled, so initGraph can size the chart to
            // the table's current width.
            this.initGraph(this.addGraph("vdcGraph"), SUMMARY_GRAPHS.VDC_GRAPH, 
                           seq1, stage1, color1, seq2, stage2, color2);

            this.initGraph(this.addGraph("vacGraph"), SUMMARY_GRAPHS.VAC_GRAPH, 
                           seq1, stage1, color1, seq2, stage2, color2);

            this.initGraph(this.addGraph("rGraph"), SUMMARY_GRAPHS.R_GRAPH, 
                           seq1, stage1, color1, seq2, stage2, color2);
            
            this.initGraph(this.addGraph("audioGraph"), SUMMARY_GRAPHS.AUDIO_GRAPH, 
                           seq1, stage1, color1, seq2, stage2, color2);
        }

		/// <summary>
		/// Fills one panel with the chosen measurement for both stages: two bar series on the text
		/// X axis, and marker curves on the secondary axes for out-of-bounds and missing values.
		/// Returns early, leaving an empty chart with only handlers and size set, when either
		/// sequence lacks the requested stage. The unit string is stored as a Tag on both bars and
		/// the pane for the formatting handlers.
		/// </summary>
		private void initGraph(ZedGraphPanel pnl, SUMMARY_GRAPHS graphType, 
                               Sequence seq1, Sequence.Stage stageType1, Color color1,
                               Sequence seq2, Sequence.Stage stageType2, Color color2)
		{
            ZedGraphControl zedGraph = pnl.Graph;
        	GraphPane myGraphPane = zedGraph.GraphPane;
			PointPairList data1List = new PointPairList();
			PointPairList data2List = new PointPairList();
            //holds out of bound points
            PointPairList oobList1 = new PointPairList(), oobList2 = new PointPairList();
            PointPairList noDataList1 = new PointPairList(), noDataList2 = new PointPairList();
	        string tag = "";

			// These handlers keep the Y step at half the range and the secondary Y axis at 0 to 10
			// whenever the chart rescales.
			zedGraph.ZoomEvent += new ZedGraphControl.ZoomEventHandler(this.graph_ZoomEvent);
			zedGraph.GraphPane.AxisChangeEvent += new GraphPane.AxisChangeEventHandler(this.GraphPane_AxisChangeEvent);
            zedGraph.PointValueEvent += new ZedGraphControl.PointValueHandler(this.graph_PointValueEvent);
            myGraphPane.YAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(this.YAxis_ScaleFormatEvent);
            // Each call creates a new Font; OpenSummary disposes it together with the panel.
            pnl.Font = new Font(pnl.Font, System.Drawing.FontStyle.Bold);
			zedGraph.ZoomStepFraction = 0;
			zedGraph.GraphPane.IsFontsScaled = false;
            
			#region Graph Helper Settings       
			// Fixed 100-pixel height matches the panel minimum set in addGraph.
			zedGraph.MinimumSize = new Size(zedGraph.MinimumSize.Width, 100);
            zedGraph.Size = new Size(this.tblSequenceSummaryMain.Width, 100);
			#endregion

            SequenceCoreStage s1 = Utility.GetStage(seq1, stageType1);
            if (s1 == null)
            {
                return;
            }

            SequenceCoreStage s2 = Utility.GetStage(seq2, stageType2);
            if (s2 == null)
            {
                return;
            }
            
			// Audio readings are raw integers turned into percent by dividing by 1.28, so 128 maps
			// to 100 and 64 to 50. A negative reading is drawn as a zero bar plus a no-data
			// marker.
			if(graphType == SUMMARY_GRAPHS.AUDIO_GRAPH)
			{
				pnl.Text = "Analog Audio";
				tag = "\\%";
				myGraphPane.YAxis.Scale.Max = 100;
				myGraphPane.YAxis.Scale.Min = 0;
				int[] data = s1.Audio.GetAnalogData();
				for(int i = 0; i < data.Length; i ++)
                {
                    if(data[i] < 0)
                    {
                        data1List.Add(i, 0);
                        // Secondary X runs at four times the text axis, so for index i, 4(i+1)
                        // lines up with label i+1; minus 1 puts stage 1's marker a quarter step to
                        // the left. Example: i = 0 gives X2 = 3, a quarter step left of the first
                        // label.
                        noDataList1.Add((i + 1) * 4 - 1, 1);
                    }
                    else
                    {
                        data1List.Add(i, data[i] / 1.28);
                    }
                }
				data = s2.Audio.GetAnalogData();
				for(int i = 0; i < data.Length; i ++)
				{
                    if (data[i] < 0)
                    {
                        data2List.Add(i, 0);
                        // Plus 1 puts stage 2's marker a quarter step right of the label, e.g. X2
                        // = 5 for i = 0.
                        noDataList2.Add((i + 1) * 4 + 1, 1);
                    }
                    else
                    {
                        data2List.Add(i, data[i] / 1.28);
                    }
                }
			}
			else if(graphType == SUMMARY_GRAPHS.R_GRAPH)
			{
				pnl.Text = "DMM - R";
				tag = "Ω";   
				double[] data = s1.DMM.getRData();
                double max = 0;
                double min = 0;
                bool maxChanged = false;
                bool minChanged = false;
                // Both stages share max and min by reference, so the tracked extremes cover the
                // two data sets together.
                loadData(data, data1List, noDataList1, oobList1, ref max, ref min, ref maxChanged, ref minChanged);
				data = s2.DMM.getRData();
                loadData(data, data2List, noDataList2, oobList2, ref max, ref min, ref maxChanged, ref minChanged);
                
                // loadData places every marker on the left; shifting stage 2's by 2 moves them
                // from 4(i+1) - 1 to 4(i+1) + 1, the right side of the pair.
                foreach(PointPair pp in oobList2)
                {
                    pp.X += 2;
                }
                foreach (PointPair pp in noDataList2)
                {
                    pp.X += 2;
                }
                if (maxChanged)
                {
                    max = max * 1.1;
                }
                else
                {
                    max = 1;
                }                
                // Resistance keeps a fixed floor of 0 while the top scales to the data.
                myGraphPane.YAxis.Scale.MaxAuto = true;
                myGraphPane.YAxis.Scale.Min = 0;
			}
			else if(graphType == SUMMARY_GRAPHS.VDC_GRAPH)
			{
				pnl.Text = "DMM - VDC";
				tag = "V";
				double[] data = s1.DMM.getVDCData();
                double max = 0;
                double min = 0;
                bool maxChanged = false;
                bool minChanged = false;
				loadData(data, data1List, noDataList1, oobList1, ref max, ref min, ref maxChanged, ref minChanged);
				data = s2.DMM.getVDCData();
                loadData(data, data2List, noDataList2, oobList2, ref max, ref min, ref maxChanged, ref minChanged);

                foreach (PointPair pp in oobList2)
                {
                    pp.X += 2;
                }
                foreach (PointPair pp in noDataList2)
                {
                    pp.X += 2;
                }
                if (maxChanged)
                {
                    max = max * 1.1;
                }
                else
                {
                    max = 1;
                }
                if (minChanged)
                {
                    min = -max;
                }
                myGraphPane.YAxis.Scale.MaxAuto = true;
                myGraphPane.YAxis.Scale.MinAuto = true;			
			}
			else if(graphType == SUMMARY_GRAPHS.VAC_GRAPH)
			{
				pnl.Text = "DMM - VAC";
				tag = "V";
				double[] data = s1.DMM.getVACData();
                double max = 0;
                double min = 0;
                bool maxChanged = false;
                bool minChanged = false;
				loadData(data, data1List, noDataList1, oobList1, ref max, ref min, ref maxChanged, ref minChanged);
				data = s2.DMM.getVACData();
                loadData(data, data2List, noDataList2, oobList2, ref max, ref min, ref maxChanged, ref minChanged);

                foreach (PointPair pp in oobList2)
                {
                    pp.X += 2;
                }
                foreach (PointPair pp in noDataList2)
                {
                    pp.X += 2;
                }
                if (maxChanged)
                {
                    max = max * 1.1;
                }
                else
                {
                    max = 1;
                }
                if (minChanged)
                {
                    min = -max;
                }
                myGraphPane.YAxis.Scale.MaxAuto = true;
                myGraphPane.YAxis.Scale.MinAuto = true;	
			}
			else if(graphType == SUMMARY_GRAPHS.CAP_GRAPH)
			{
				pnl.Text = "DMM - CAP";
				tag = "F";
				double[] data = s1.DMM.getCData();
                double max = 0;
                double min = 0;
                bool maxChanged = false;
                bool minChanged = false;
				loadData(data, data1List, noDataList1, oobList1, ref max, ref min, ref maxChanged, ref minChanged);
				data = s2.DMM.getCData();
                loadData(data, data2List, noDataList2, oobList2, ref max, ref min, ref maxChanged, ref minChanged);

                foreach (PointPair pp in oobList2)
                {
                    pp.X += 2;
                }
                foreach (PointPair pp in noDataList2)
                {
                    pp.X += 2;
                }
                if (maxChanged)
                {
                    max = max * 1.1;
                }
                else
                {
                    max = 1;
                }
                if (minChanged)
                {
                    min = -max;
                }
                myGraphPane.YAxis.Scale.MaxAuto = true;
                myGraphPane.YAxis.Scale.MinAuto = true;
			}
			
			// Bars go on the primary axes; marker curves added later go on the secondary axes and
			// do not affect this Y scale.
			BarItem barItem1 = myGraphPane.AddBar(Utility.GetStageText(stageType1), data1List, color1);
			BarItem barItem2 = myGraphPane.AddBar(Utility.GetStageText(stageType2), data2List, color2);
			myGraphPane.AxisChange();

            // The unit in Tag is what the formatting handlers append to every value shown.
            barItem1.Tag = tag;
            barItem2.Tag = tag;
            myGraphPane.Tag = tag;
		
			#region set Y axis step and tick
			// Two major steps cover just under the full range; for 0 to 100 the step is 49.995 and
			// the minor step half of that.
			myGraphPane.YAxis.Scale.MajorStep = 
                (myGraphPane.YAxis.Scale.Max - myGraphPane.YAxis.Scale.Min) * 0.9999 / 2;
			myGraphPane.YAxis.Scale.MinorStep = myGraphPane.YAxis.Scale.MajorStep / 2;
			
			myGraphPane.YAxis.MajorTic.Size = 5;
			myGraphPane.YAxis.MinorTic.Size = 5;
			myGraphPane.YAxis.MinorTic.IsInside = true;
			myGraphPane.YAxis.MinorTic.IsOutside = false;
			myGraphPane.YAxis.MinorTic.IsCrossInside = false;
			myGraphPane.YAxis.Scale.Align = AlignP.Inside;
			#endregion
            #region Out of Bounds AddCurve
            // Stage label text is reused so the hover text can name the stage; the pane's legend
            // is hidden, so this does not show as a second entry.
            LineItem OOBCurve = myGraphPane.AddCurve(Utility.GetStageText(stageType1), oobList1,
                                                     Color.Transparent, SymbolType.Diamond);
            OOBCurve.Tag = "OOB";
            // Secondary axes let markers sit at the fixed height Y2 = 1 on a 0 to 10 scale
            // whatever the data range.
            OOBCurve.IsX2Axis = true;
            OOBCurve.IsY2Axis = true;
            OOBCurve.Symbol.Fill.IsVisible = true;
            Brush seq1Brush = new SolidBrush(color1);
            OOBCurve.Symbol.Fill.Brush = seq1Brush;
            // Tracked so the brush is disposed when the graphs are replaced.
            this.currentBrushes.Add(seq1Brush);
            OOBCurve.Symbol.Size = 10;
            OOBCurve.Line.IsVisible = false;
            OOBCurve = myGraphPane.AddCurve(Utility.GetStageText(stageType2), oobList2,
                                            Color.Transparent, SymbolType.Diamond);
            OOBCurve.Tag = "OOB";
            OOBCurve.IsX2Axis = true;
            OOBCurve.IsY2Axis = true;
            OOBCurve.Symbol.Fill.IsVisible = true;
            Brush seq2Brush = new SolidBrush(color2);
            OOBCurve.Symbol.Fill.Brush = seq2Brush;
            this.currentBrushes.Add(seq2Brush);
            OOBCurve.Symbol.Size = 10;
            OOBCurve.Line.IsVisible = false;
            #endregion
            #region No Data AddCurves
            // Cross bitmap in stage 1's colour, used as the texture for that stage's no-data
            // markers.
            Bitmap m1 = new Bitmap(11, 11);
            {
                using (Graphics gm = Graphics.FromImage(m1))
                {
                    using (Brush brush = new SolidBrush(color1))
                    {
                        using (Pen pen = new Pen(brush))
                        {
                            gm.FillPath(brush, gpX);
                            gm.DrawPath(pen, gpX);
                        }
                    }
                }
            }

            LineItem NoDataCurve = myGraphPane.AddCurve(Utility.GetStageText(stageType1), noDataList1,
                                                        Color.Transparent, SymbolType.Square);
            NoDataCurve.Tag = "noData";
            NoDataCurve.IsX2Axis = true;
            NoDataCurve.IsY2Axis = true;
            NoDataCurve.Symbol.IsAntiAlias = false;
            // The texture brush is disposed right after the Fill is built; the brush that is
            // tracked and later disposed is the one the Fill exposes.
            using (TextureBrush texture = new TextureBrush(m1))
            {
                NoDataCurve.Symbol.Fill = new Fill(texture);
            }
            this.currentBrushes.Add(NoDataCurve.Symbol.Fill.Brush);
            // The bitmap is released once the Fill has been created from it.
            m1.Dispose();
            NoDataCurve.Symbol.Fill.IsVisible = true;
            // No-data markers are drawn much larger than the size-10 out-of-bounds diamonds.
            NoDataCurve.Symbol.Size = 35;
            NoDataCurve.Line.IsVisible = false;
            
            Bitmap m2 = new Bitmap(11, 11);
            {
                using (Graphics gm = Graphics.FromImage(m2))
                {
                    using (Brush brush = new SolidBrush(color2))
                    {
                        using (Pen pen = new Pen(brush))
                        {
                            gm.FillPath(brush, gpX);
                            gm.DrawPath(pen, gpX);
                        }
                    }
                }
            }

            NoDataCurve = myGraphPane.AddCurve(Utility.GetStageText(stageType2), noDataList2,
                                               Color.Transparent, SymbolType.Square);
            NoDataCurve.Tag = "noData";
            NoDataCurve.IsX2Axis = true;
            NoDataCurve.IsY2Axis = true;
            NoDataCurve.Symbol.IsAntiAlias = false;
            using (TextureBrush texture = new TextureBrush(m2))
            {
                NoDataCurve.Symbol.Fill = new Fill(texture);
            }
            this.currentBrushes.Add(NoDataCurve.Symbol.Fill.Brush);
            m2.Dispose();
            NoDataCurve.Symbol.Fill.IsVisible = true;
            NoDataCurve.Symbol.Size = 35;
            NoDataCurve.Line.IsVisible = false;
            #endregion

			//remove legend from control pannel because only need 1 legend for all
			myGraphPane.Legend.IsVisible = false;
			myGraphPane.Chart.Fill = new Fill(Brushes.White);
			myGraphPane.Fill = new Fill(SystemColors.Control);
			myGraphPane.Border.IsVisible = false;

            #region Axis Properties
            zedGraph.IsEnableHEdit = false;
            zedGraph.IsEnableHPan = false;
			zedGraph.IsEnableHZoom = false;
			myGraphPane.YAxis.Title.FontSpec.Size = 10;
			myGraphPane.YAxis.Scale.FontSpec.Size = 10;
			// Switches the X scale to a text scale so the label strings below name the bar
			// positions.
			myGraphPane.XAxis.Scale.MakeNewScale(myGraphPane.XAxis.Scale, AxisType.Text).SetupScaleData(myGraphPane, myGraphPane.XAxis);

            // 28 labels, one for each pair of the numbers 1 to 8; label index i matches data index
            // i.
            myGraphPane.XAxis.Scale.TextLabels = new string[] { "1-2", "1-3", "1-4", "1-5", "1-6", "1-7", "1-8", 
                                                                        "2-3", "2-4", "2-5", "2-6", "2-7", "2-8", 
                                                                               "3-4", "3-5", "3-6", "3-7", "3-8", 
                                                                                      "4-5", "4-6", "4-7", "4-8", 
                                                                                             "5-6", "5-7", "5-8", 
                                                                                                    "6-7", "6-8", 
                                                                                                           "7-8"};
			myGraphPane.XAxis.Scale.FontSpec.Size = 12;
			myGraphPane.XAxis.MajorTic.IsBetweenLabels = true;
			myGraphPane.XAxis.MajorGrid.IsVisible = true;
			myGraphPane.XAxis.MajorGrid.PenWidth = 1;
			myGraphPane.XAxis.Type = AxisType.Text;
			// Half-unit padding centres each of the 28 label positions in its slot.
			myGraphPane.XAxis.Scale.Max = 28.5;
			myGraphPane.XAxis.Scale.Min = 0.5;
			myGraphPane.XAxis.Scale.MajorStep = 1;
            // X2 covers 2 to 114, exactly four times the X range, which keeps marker positions
            // 4(i+1) plus or minus 1 aligned with label i+1.
            myGraphPane.X2Axis.Scale.Max = myGraphPane.XAxis.Scale.Max * 4;
			myGraphPane.X2Axis.Scale.Min = myGraphPane.XAxis.Scale.Min * 4;
			// With markers at Y2 = 1, they sit near the bottom of each chart.
			myGraphPane.Y2Axis.Scale.Max = 10;
			myGraphPane.Y2Axis.Scale.Min = 0;
			myGraphPane.Title.IsVisible = false;
			myGraphPane.Title.Text = " ";
			myGraphPane.XAxis.Title.IsVisible = false;
			myGraphPane.YAxis.Title.IsVisible = false;
            #endregion

            // Turns on hover text, produced by graph_PointValueEvent.
            zedGraph.IsShowPointValues = true;
			myGraphPane.AxisChange();
        }
		/// <summary>
		/// Formats a Y axis label. Unless the pane's unit is the escaped percent sign, the
		/// magnitude is scaled by factors of 1000 until it falls in [0.1, 99.5) and the matching SI
		/// prefix is added. Example: 0.0025 with unit V becomes 2.5 with exp -3 and prints as "
		/// 2.50 mV".
		/// </summary>
		private string YAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
		{
			int exp = 0;

			// Values that are effectively zero return early; scaling them would never reach 0.1.
			if(Math.Abs(val) < Math.Pow(10.0, -18))
			{
				string s = "0.00   "; //need extra spaces for 2 decimal points
                if(pane.Tag != null)
				    s += (pane.Tag).ToString().Trim('\\');
				return s;
			}

			// Percent values stay unscaled; the backslash-escaped % in the format below prints a
			// literal percent sign instead of multiplying by 100.
			if(pane.Tag == null || ((pane.Tag).ToString() != ("\\%")))
			{
				if(val < 0)
				{
					val *= -1;
					while(val < 0.1)
					{
						val *= 1000;
						exp -= 3;
					}
					// Switching at 99.5 rather than 100 keeps a value such as 99.7 from printing
					// as 100 with the one-digit format.
					while(val >= 99.5)
					{
						val /= 1000;
						exp += 3;
					}
					val *= -1;
				}
				else
				{
					while(val < 0.1)
					{
						val *= 1000;
						exp -= 3;
					}
					while(val >= 99.5)
					{
						val /= 1000;
						exp += 3;
					}
				}
			}

			// exp is 0 when no scaling happened, or for percent, and the default spacing is kept.
			string strExp = "   ";
			switch(exp)
			{
				case 3:strExp = "  k";
					break;
				case 6:strExp = " M";
					break;
				case 9:strExp = " G";
					break;
				case -3:strExp = " m";
					break;
				case -6:strExp = " μ";
					break;
				case -9:strExp = "  n";
					break;
				case -12:strExp = " p";
					break;
				case -15:strExp = "  f";
					break;
                default:
                    break;
			}
            if (pane.Tag != null)
            strExp += (pane.Tag).ToString();
			// Digit count shrinks as magnitude grows so labels keep about three significant
			// digits: 150 prints as " 150", 25 as " 25.0", 2.5 as " 2.50".
			if(val >= 99.9 || val <= -99.9)
				return val.ToString(" 0" + strExp + ";-0" + strExp);
			else if(val >= 9.9 || val <= -9.9)
				return val.ToString(" 0.0" + strExp + ";-0.0" + strExp);
			else
				return val.ToString(" 0.00" + strExp + ";-0.00" + strExp);
		}
		/// <summary>
		/// Builds hover text. Marker curves report the stage, the pair label and their status; bars
		/// report the stage, the pair label and the value with an SI prefix and unit, scaled as on
		/// the axis.
		/// </summary>
		private string graph_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
		{
            if (curve.Tag.ToString() == "OOB")
            {
                // Inverts the marker position: X2 = 4(i+1) plus or minus 1, so (X - 2) / 4 in
                // integer division gives i. Example: X = 3 or X = 5 both give index 0, label
                // "1-2".
                return curve.Label.Text + "  " + pane.XAxis.Scale.TextLabels[((int)curve[iPt].X - 2) / 4].ToString() + ": Out of Bounds";
            }
            if (curve.Tag.ToString() == "noData")
            {
                return curve.Label.Text + "  " + pane.XAxis.Scale.TextLabels[((int)curve[iPt].X - 2) / 4].ToString() + ": No Data";
            }

			// For bars the point index is the data index, so it also indexes the label list.
			double val = curve[iPt].Y;
			int exp = 0;

			if(val < 0)
			{
				val *= -1;
				while(val < 0.1)
				{
					val *= 1000;
					exp -= 3;
				}
				while(val >= 99.5)
				{
					val /= 1000;
					exp += 3;
				}
				val *= -1;
			}
			else
			{
				// The val > 0 guard lets zero skip scaling; multiplying 0 by 1000 would never
				// reach 0.1.
				while(val > 0 && val < 0.1)
				{
					val *= 1000;
					exp -= 3;
				}
				while(val >= 99.5)
				{
					val /= 1000;
					exp += 3;
				}
			}

			string strExp = "  ";
			switch(exp)
			{
				case 3:strExp = " k";
					break;
				case 6:strExp = " M";
					break;
				case 9:strExp = " G";
					break;
				case -3:strExp = " m";
					break;
				case -6:strExp = " μ";
					break;
				case -9:strExp = " n";
					break;
				case -12:strExp = " p";
					break;
				case -15:strExp = " f";
					break;
			}
			// The pane's unit follows the prefix in the format string; for audio it is the escaped
			// percent sign.
			strExp += pane.Tag.ToString();
			string format;
			if(val >= 99.9 || val <= -99.9)
				format = (" 0" + strExp + ";-0" + strExp);
			else if(val >= 9.9 || val <= -9.9)
				format = (" 0.0" + strExp + ";-0.0" + strExp);
			else
				format = (" 0.00" + strExp + ";-0.00" + strExp);
			return curve.Label.Text + "  " 
                 + pane.XAxis.Scale.TextLabels[iPt] + ": " 
                 + val.ToString(format);
		}
        /// <summary>
        /// Turns one measurement array into a bar list: every index gets a bar, and unusable
        /// readings get a zero-height bar plus a marker at X2 = 4(i+1) - 1, Y2 = 1. Positive
        /// infinity counts as out of bounds; NaN and negative infinity count as no data. max and
        /// min are passed by reference so two calls can track extremes over both stages.
        /// </summary>
        private void loadData(double[] data, PointPairList list, PointPairList noDataList, PointPairList oobList, ref double max, ref double min, 
                              ref bool maxChanged, ref bool minChanged)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // Out-of-bounds readings never update max or min, so they do not stretch the
                // tracked range.
                if (double.IsPositiveInfinity(data[i]))
                {
                    list.Add(i, 0);
                    oobList.Add((i + 1) * 4 - 1, 1);
                }
                else if (double.IsNaN(data[i]) || 
                        double.IsNegativeInfinity(data[i]))
                {
                    // Missing readings are charted as 0 so the bar list keeps one point per index.
                    noDataList.Add((i + 1) * 4 - 1, 1);
                    list.Add(i, 0);
                }
                else if (data[i] > max)
                {
                    // max only moves above its starting value of 0, so maxChanged stays false for
                    // data that is all zero or negative.
                    list.Add(i, data[i]);
                    max = data[i];
                    maxChanged = true;
                }
                else if (data[i] < min)
                {
                    list.Add(i, data[i]);
                    min = data[i];
                    minChanged = true;
                }
                else
                {
                    list.Add(i, data[i]);
                }
            }
        }
		/// <summary>
		/// Runs after every AxisChange: the secondary Y axis is reset to 0 to 10 so markers keep
		/// their place, and the Y step is set to half the new range.
		/// </summary>
		private void GraphPane_AxisChangeEvent(GraphPane pane)
		{
			pane.Y2Axis.Scale.Max = 10;
			pane.Y2Axis.Scale.Min = 0;
			Scale scale = pane.YAxis.Scale;
			scale.MajorStep = (scale.Max - scale.Min) / 2;
			scale.MinorStep = scale.MajorStep / 2;
		}
		/// <summary>
		/// Same step and secondary-axis rules as after an axis change, applied after a zoom,
		/// followed by a repaint.
		/// </summary>
		private void graph_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
		{
			Scale scale = sender.GraphPane.YAxis.Scale;
			scale.MajorStep = (scale.Max - scale.Min) / 2;
			scale.MinorStep = scale.MajorStep / 2;
			sender.GraphPane.Y2Axis.Scale.Max = 10;
			sender.GraphPane.Y2Axis.Scale.Min = 0;

			sender.Invalidate();
			sender.Update();
		}

        /// <summary>
        /// Shows the legend with data series and colour reference for the graphs.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
		private void chkLegend_CheckedChanged(System.Object sender, System.EventArgs e) 
		{
            // On show, the legend is repainted, resized to its computed height and repainted
            // again, since its height may have changed while hidden.
            if (chkLegend.Checked)
            {
				zedLegend.Visible = true;
                zedLegend.Invalidate();
                zedLegend.Update();
                zedLegend_Resize(zedLegend, e);
                zedLegend.Invalidate();
                zedLegend.Update();
            }
            else
            {
				zedLegend.Visible = false;
            }
		}

        /// <summary>
        /// Clicking the title, the header or the graph table moves focus to the title label.
        /// </summary>
        private void lblTitle_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }

        private void tblHeader_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }

        private void tblSequenceSummaryMain_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }



        #endregion
    }
}
