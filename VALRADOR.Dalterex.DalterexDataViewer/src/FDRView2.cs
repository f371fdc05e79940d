/*
 * A WinForms user control that plots FDR traces for wire pairs on a ZedGraph panel, with controls
 * for units, velocity coefficient, short or long range and gain, plus a grid with one row per
 * pair. OpenGraph binds an FDRGraphInfo, hooks the graph and test events, then calls initGraph,
 * which rebuilds every curve, the pair availability and the axes from the current control
 * settings. Almost every settings handler calls initGraph again, and several save the visible x
 * range first and restore it afterwards. FDRGraphInfo reports tests added or removed, and tests
 * whose visibility changes, through events that lead back to a rebuild. The selectedPair field is
 * shared by the grid handlers and initGraph, with byte.MaxValue meaning no pair is chosen yet.
 */
namespace VALRADOR.Dalterex.DalterexDataViewer{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using ZedGraph;
	using VALRADOR.Dalterex.DalterexDataViewer;

	public partial class FDRView2 : UserControl
	{
		/// <summary>
		/// Table layout panel with double buffering on; DoubleBuffered is protected, so a subclass
		/// is needed to set it.
		/// </summary>
		private class DBTableLayout : TableLayoutPanel
		{
			public DBTableLayout()
			{
				DoubleBuffered = true;
			}
		}

		/// <summary>
		/// Track bar that, while the main form is being resized, paints a snapshot bitmap of itself
		/// instead of redrawing the native control.
		/// </summary>
		private class DBTrackBar : TrackBar
		{
			/// <summary>
			/// Non-null only between StaticResizeBegin and StaticResizeEnd; OnPaint uses it to
			/// decide between the snapshot and normal painting.
			/// </summary>
			private Bitmap bmp;
			public DBTrackBar()
			{
				bmp = null;
				// These are static events, so they keep this instance reachable until Dispose
				// removes the handlers.
				frmDalterexDataViewer.StaticResizeBegin += new EventHandler(frmDalterexDataViewer_StaticResizeBegin);
				frmDalterexDataViewer.StaticResizeEnd += new EventHandler(frmDalterexDataViewer_StaticResizeEnd);
			}

			protected override void Dispose(bool disposing)
			{
				// Removing a newly created delegate works because delegate equality compares the
				// target and the method.
				frmDalterexDataViewer.StaticResizeBegin -= new EventHandler(frmDalterexDataViewer_StaticResizeBegin);
				frmDalterexDataViewer.StaticResizeEnd -= new EventHandler(frmDalterexDataViewer_StaticResizeEnd);
				base.Dispose(disposing);
			}

			private void frmDalterexDataViewer_StaticResizeBegin(object sender, EventArgs e)
			{
				// The snapshot is taken at the size the control has when resizing starts and is
				// drawn unscaled at 0,0 until resizing ends.
				bmp = new Bitmap(Width, Height);
				DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
				// UserPaint routes painting through OnPaint instead of the native control, and
				// Opaque skips the background erase, so only the bitmap is drawn.
				SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (bmp != null)
				{
					e.Graphics.DrawImage(bmp, new Point(0, 0));
				}
				else
				{
					base.OnPaint(e);
				}
			}

			/// <summary>
			/// Expects StaticResizeBegin to have run first, because bmp is disposed without a
			/// check. Clearing the styles hands painting back to the native control, and Invalidate
			/// plus Update repaint it at once at the new size.
			/// </summary>
			private void frmDalterexDataViewer_StaticResizeEnd(object sender, EventArgs e)
			{
				bmp.Dispose();
				bmp = null;
				SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, false);
				Invalidate();
				Update();
			}
		}

		private IContainer components;
		private DBTableLayout tblFDRMain;
		private ZedGraphPanel graph;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblUnits;
		private System.Windows.Forms.Label lblVelocityCoeff;
		private System.Windows.Forms.Label lblDistance;
		private System.Windows.Forms.Label lblGain;
		private ComboBox cboVelocityCoeff;
		private FlowLayoutPanel flowUnits;
		private RadioButton rdoEnglish;
		private RadioButton rdoMetric;
		private FlowLayoutPanel flowDistance;
		private RadioButton rdoDistanceShort;
		private RadioButton rdoDistanceLong;
		private FDRPairTable grdPairs;
		private DataGridViewCheckBoxColumn colShow;
		private DataGridViewTextBoxColumn colPrimary;
		private DataGridViewTextBoxColumn colSecondary;
		private DBTrackBar trkGain;
		private FlowLayoutPanel flowShowHideAllBtns;
		private Button btnShowAll;
		private Button btnHideAll;
		/// <summary>
		/// Row index of the highlighted pair. byte.MaxValue means none, and initGraph then selects
		/// the first available row.
		/// </summary>
		private byte selectedPair;
		/// <summary>
		/// One flag per pair holding the colShow check state; grdPairs_CellValueChanged writes it.
		/// </summary>
		private bool[] activePairs;
		/// <summary>
		/// Null until OpenGraph runs; grdPairs_SelectionChanged checks for this before doing any
		/// graph work.
		/// </summary>
		private FDRGraphInfo graphInfo;
		private ToolTip toolTip;
		/// <summary>
		/// True while grdPairs_SelectionChanged changes the selection itself, so the nested
		/// SelectionChanged call returns at once.
		/// </summary>
		private bool fixingGrdPairsSelection;

		public FDRView2()
		{
			InitializeComponent();

			// Boolean true and false values let grdPairs_CellValueChanged match the value with "is
			// bool" and let initGraph cast it to bool.
			colShow.FalseValue = false;
			colShow.TrueValue = true;
			selectedPair = byte.MaxValue;
			graphInfo = null;
			activePairs = new bool[ManualFDRTest.PAIR_COUNT];

			// Scales the designer row height by the screen DPI; at 144 DPI, 17 * (144/96) = 25.5,
			// truncated to 25.
			using(Graphics g = CreateGraphics())
				grdPairs.RowTemplate.Height = (int) (grdPairs.RowTemplate.Height*(g.DpiY/96d));
			// Row index equals the data item index. ConvertDataItemToPair turns it into the
			// primary and secondary numbers, and every method here indexes rows, availability
			// flags and data by that same number.
			for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
			{
				int primary, secondary;
				Utility.ConvertDataItemToPair(i, out primary, out secondary);
				grdPairs.Rows.Add();
				grdPairs["colShow", i].Value = true;
				grdPairs["colPrimary", i].Value = primary;
				grdPairs["colSecondary", i].Value = secondary;
				grdPairs["colShow", i].ToolTipText = "Display FDR Data for Pair "+primary+"-"+secondary;
				grdPairs["colPrimary", i].ToolTipText = "Highlight Pair "+primary+"-"+secondary;
				grdPairs["colSecondary", i].ToolTipText = "Highlight Pair "+primary+"-"+secondary;
				activePairs[i] = true;
			}

			// Handlers are attached after the rows are filled, so the programmatic Rows.Add and
			// Value assignments above do not run them.
			grdPairs.SelectionChanged += new EventHandler(grdPairs_SelectionChanged);
			grdPairs.CellValueChanged += new DataGridViewCellEventHandler(grdPairs_CellValueChanged);

			grdPairs.CreateControl();

			// Items are parsed with the invariant culture in initGraph. Index 2 makes ".67" the
			// default. The SelectedIndexChanged this fires does nothing, because the curve list is
			// still empty.
			cboVelocityCoeff.Items.AddRange(new object[] {".65", ".66", ".67", ".68", ".69", ".70", ".71", ".72", ".73"});
			cboVelocityCoeff.SelectedIndex = 2;

			// Created in code rather than in components, so Dispose disposes it on its own.
			toolTip = new ToolTip();
			toolTip.InitialDelay = 500;
			toolTip.ReshowDelay = 500;
			toolTip.AutoPopDelay = 10000;
			toolTip.ShowAlways = true;
			toolTip.SetToolTip(rdoDistanceLong, "View Long-Range FDR Data");
			toolTip.SetToolTip(rdoDistanceShort, "View Short-Range FDR Data");
			toolTip.SetToolTip(trkGain, "Adjust FDR Gain");
			toolTip.SetToolTip(rdoEnglish, "Use English Units (Feet)");
			toolTip.SetToolTip(rdoMetric, "Use Metric Units (Meters)");
			toolTip.SetToolTip(cboVelocityCoeff, "Select Velocity Coefficient");
			toolTip.SetToolTip(btnHideAll, "Hide Data for All Wire Pairs");
			toolTip.SetToolTip(btnShowAll, "Show Data for All Wire Pairs");
		}

		protected override void Dispose(bool disposing)
		{
			graphInfo = null;
			if(disposing && components != null) components.Dispose();
			toolTip.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout is a 5x5 table: title in row 0 and graph in row 1, both spanning four
		/// columns; labels in row 2, unit/coefficient/range controls in row 3, gain in row 4; the
		/// show/hide buttons in the 100-pixel column 3 from row 2; and the pair grid in column 4
		/// across all rows.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tblFDRMain = new VALRADOR.Dalterex.DalterexDataViewer.FDRView2.DBTableLayout();
			this.graph = new VALRADOR.Dalterex.DalterexDataViewer.ZedGraphPanel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblUnits = new System.Windows.Forms.Label();
			this.lblVelocityCoeff = new System.Windows.Forms.Label();
			this.lblDistance = new System.Windows.Forms.Label();
			this.cboVelocityCoeff = new System.Windows.Forms.ComboBox();
			this.flowUnits = new System.Windows.Forms.FlowLayoutPanel();
			this.rdoEnglish = new System.Windows.Forms.RadioButton();
			this.rdoMetric = new System.Windows.Forms.RadioButton();
			this.flowDistance = new System.Windows.Forms.FlowLayoutPanel();
			this.rdoDistanceShort = new System.Windows.Forms.RadioButton();
			this.rdoDistanceLong = new System.Windows.Forms.RadioButton();
			this.trkGain = new VALRADOR.Dalterex.DalterexDataViewer.FDRView2.DBTrackBar();
			this.lblGain = new System.Windows.Forms.Label();
			this.grdPairs = new VALRADOR.Dalterex.DalterexDataViewer.FDRView2.FDRPairTable();
			this.colShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colPrimary = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSecondary = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.flowShowHideAllBtns = new System.Windows.Forms.FlowLayoutPanel();
			this.btnShowAll = new System.Windows.Forms.Button();
			this.btnHideAll = new System.Windows.Forms.Button();
			this.tblFDRMain.SuspendLayout();
			this.flowUnits.SuspendLayout();
			this.flowDistance.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdPairs)).BeginInit();
			this.flowShowHideAllBtns.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblFDRMain
			// 
			this.tblFDRMain.ColumnCount = 5;
			this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
			this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblFDRMain.Controls.Add(this.graph, 0, 1);
			this.tblFDRMain.Controls.Add(this.lblTitle, 0, 0);
			this.tblFDRMain.Controls.Add(this.lblUnits, 0, 2);
			this.tblFDRMain.Controls.Add(this.lblVelocityCoeff, 1, 2);
			this.tblFDRMain.Controls.Add(this.lblDistance, 2, 2);
			this.tblFDRMain.Controls.Add(this.cboVelocityCoeff, 1, 3);
			this.tblFDRMain.Controls.Add(this.flowUnits, 0, 3);
			this.tblFDRMain.Controls.Add(this.flowDistance, 2, 3);
			this.tblFDRMain.Controls.Add(this.trkGain, 1, 4);
			this.tblFDRMain.Controls.Add(this.lblGain, 0, 4);
			this.tblFDRMain.Controls.Add(this.grdPairs, 4, 0);
			this.tblFDRMain.Controls.Add(this.flowShowHideAllBtns, 3, 2);
			this.tblFDRMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblFDRMain.Location = new System.Drawing.Point(0, 0);
			this.tblFDRMain.Name = "tblFDRMain";
			this.tblFDRMain.RowCount = 5;
			this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
			this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.tblFDRMain.Size = new System.Drawing.Size(941, 500);
			this.tblFDRMain.TabIndex = 0;
			this.tblFDRMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblFDRMain_MouseClick);
			// 
			// graph
			// 
			this.tblFDRMain.SetColumnSpan(this.graph, 4);
			this.graph.DataXMax = 100d;
			this.graph.DataXMin = 0d;
			this.graph.DisplayControls = true;
			this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graph.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.graph.Location = new System.Drawing.Point(3, 38);
			this.graph.MaxHorizontalZoomFactor = 8d;
			this.graph.MinimumSize = new System.Drawing.Size(451, 0);
			this.graph.Name = "graph";
			this.graph.Size = new System.Drawing.Size(860, 351);
			this.graph.TabIndex = 0;
			this.graph.ZoomChangedEvent += new System.EventHandler(this.graph_ZoomChangedEvent);
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblTitle.AutoSize = true;
			this.tblFDRMain.SetColumnSpan(this.lblTitle, 4);
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(402, 11);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(61, 13);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "FDR Title";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseClick);
			// 
			// lblUnits
			// 
			this.lblUnits.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.lblUnits.AutoSize = true;
			this.lblUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUnits.Location = new System.Drawing.Point(86, 397);
			this.lblUnits.Name = "lblUnits";
			this.lblUnits.Size = new System.Drawing.Size(82, 13);
			this.lblUnits.TabIndex = 3;
			this.lblUnits.Text = "Measurement";
			this.lblUnits.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblUnits_MouseClick);
			// 
			// lblVelocityCoeff
			// 
			this.lblVelocityCoeff.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.lblVelocityCoeff.AutoSize = true;
			this.lblVelocityCoeff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVelocityCoeff.Location = new System.Drawing.Point(324, 397);
			this.lblVelocityCoeff.Name = "lblVelocityCoeff";
			this.lblVelocityCoeff.Size = new System.Drawing.Size(117, 13);
			this.lblVelocityCoeff.TabIndex = 4;
			this.lblVelocityCoeff.Text = "Velocity Coefficient";
			this.lblVelocityCoeff.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblVelocityCoeff_MouseClick);
			// 
			// lblDistance
			// 
			this.lblDistance.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.lblDistance.AutoSize = true;
			this.lblDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDistance.Location = new System.Drawing.Point(610, 397);
			this.lblDistance.Name = "lblDistance";
			this.lblDistance.Size = new System.Drawing.Size(57, 13);
			this.lblDistance.TabIndex = 5;
			this.lblDistance.Text = "Distance";
			this.lblDistance.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblDistance_MouseClick);
			// 
			// cboVelocityCoeff
			// 
			this.cboVelocityCoeff.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.cboVelocityCoeff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVelocityCoeff.FormattingEnabled = true;
			this.cboVelocityCoeff.Location = new System.Drawing.Point(322, 427);
			this.cboVelocityCoeff.Name = "cboVelocityCoeff";
			this.cboVelocityCoeff.Size = new System.Drawing.Size(121, 21);
			this.cboVelocityCoeff.TabIndex = 2;
			this.cboVelocityCoeff.SelectedIndexChanged += new System.EventHandler(this.cboVelocityCoeff_SelectedIndexChanged);
			// 
			// flowUnits
			// 
			this.flowUnits.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.flowUnits.AutoSize = true;
			this.flowUnits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowUnits.Controls.Add(this.rdoEnglish);
			this.flowUnits.Controls.Add(this.rdoMetric);
			this.flowUnits.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowUnits.Location = new System.Drawing.Point(95, 413);
			this.flowUnits.Name = "flowUnits";
			this.flowUnits.Size = new System.Drawing.Size(65, 46);
			this.flowUnits.TabIndex = 1;
			// 
			// rdoEnglish
			// 
			this.rdoEnglish.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.rdoEnglish.AutoSize = true;
			this.rdoEnglish.Checked = true;
			this.rdoEnglish.Location = new System.Drawing.Point(3, 3);
			this.rdoEnglish.Name = "rdoEnglish";
			this.rdoEnglish.Size = new System.Drawing.Size(59, 17);
			this.rdoEnglish.TabIndex = 9;
			this.rdoEnglish.TabStop = true;
			this.rdoEnglish.Text = "English";
			this.rdoEnglish.UseVisualStyleBackColor = true;
			this.rdoEnglish.CheckedChanged += new System.EventHandler(this.rdoEnglish_CheckedChanged);
			// 
			// rdoMetric
			// 
			this.rdoMetric.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.rdoMetric.AutoSize = true;
			this.rdoMetric.Location = new System.Drawing.Point(3, 26);
			this.rdoMetric.Name = "rdoMetric";
			this.rdoMetric.Size = new System.Drawing.Size(54, 17);
			this.rdoMetric.TabIndex = 10;
			this.rdoMetric.Text = "Metric";
			this.rdoMetric.UseVisualStyleBackColor = true;
			// 
			// flowDistance
			// 
			this.flowDistance.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.flowDistance.AutoSize = true;
			this.flowDistance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowDistance.Controls.Add(this.rdoDistanceShort);
			this.flowDistance.Controls.Add(this.rdoDistanceLong);
			this.flowDistance.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowDistance.Location = new System.Drawing.Point(610, 413);
			this.flowDistance.Name = "flowDistance";
			this.flowDistance.Size = new System.Drawing.Size(56, 46);
			this.flowDistance.TabIndex = 3;
			// 
			// rdoDistanceShort
			// 
			this.rdoDistanceShort.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.rdoDistanceShort.AutoSize = true;
			this.rdoDistanceShort.Checked = true;
			this.rdoDistanceShort.Location = new System.Drawing.Point(3, 3);
			this.rdoDistanceShort.Name = "rdoDistanceShort";
			this.rdoDistanceShort.Size = new System.Drawing.Size(50, 17);
			this.rdoDistanceShort.TabIndex = 0;
			this.rdoDistanceShort.TabStop = true;
			this.rdoDistanceShort.Text = "Short";
			this.rdoDistanceShort.UseVisualStyleBackColor = true;
			this.rdoDistanceShort.CheckedChanged += new System.EventHandler(this.rdoDistanceShort_CheckedChanged);
			// 
			// rdoDistanceLong
			// 
			this.rdoDistanceLong.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.rdoDistanceLong.AutoSize = true;
			this.rdoDistanceLong.Location = new System.Drawing.Point(3, 26);
			this.rdoDistanceLong.Name = "rdoDistanceLong";
			this.rdoDistanceLong.Size = new System.Drawing.Size(49, 17);
			this.rdoDistanceLong.TabIndex = 1;
			this.rdoDistanceLong.Text = "Long";
			this.rdoDistanceLong.UseVisualStyleBackColor = true;
			// 
			// trkGain
			// 
			this.trkGain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.trkGain.Location = new System.Drawing.Point(258, 468);
			this.trkGain.Maximum = 20;
			this.trkGain.Minimum = 1;
			this.trkGain.Name = "trkGain";
			this.trkGain.Size = new System.Drawing.Size(250, 29);
			this.trkGain.TabIndex = 4;
			this.trkGain.Value = 1;
			this.trkGain.ValueChanged += new System.EventHandler(this.trkGain_ValueChanged);
			// 
			// lblGain
			// 
			this.lblGain.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblGain.AutoSize = true;
			this.lblGain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGain.Location = new System.Drawing.Point(192, 476);
			this.lblGain.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
			this.lblGain.Name = "lblGain";
			this.lblGain.Size = new System.Drawing.Size(33, 13);
			this.lblGain.TabIndex = 6;
			this.lblGain.Text = "Gain";
			this.lblGain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblGain_MouseClick);
			// 
			// grdPairs
			// 
			this.grdPairs.AllowUserToAddRows = false;
			this.grdPairs.AllowUserToDeleteRows = false;
			this.grdPairs.AllowUserToResizeColumns = false;
			this.grdPairs.AllowUserToResizeRows = false;
			this.grdPairs.BackgroundColor = System.Drawing.SystemColors.Control;
			this.grdPairs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.grdPairs.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.grdPairs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grdPairs.ColumnHeadersVisible = false;
			this.grdPairs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colShow,
            this.colPrimary,
            this.colSecondary});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.grdPairs.DefaultCellStyle = dataGridViewCellStyle1;
			this.grdPairs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdPairs.Location = new System.Drawing.Point(869, 3);
			this.grdPairs.MinimumSize = new System.Drawing.Size(65, 0);
			this.grdPairs.MultiSelect = false;
			this.grdPairs.Name = "grdPairs";
			this.grdPairs.RowHeadersVisible = false;
			this.grdPairs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.tblFDRMain.SetRowSpan(this.grdPairs, 5);
			this.grdPairs.RowTemplate.Height = 17;
			this.grdPairs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grdPairs.Size = new System.Drawing.Size(69, 494);
			this.grdPairs.TabIndex = 7;
			// 
			// colShow
			// 
			this.colShow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle4.NullValue = false;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
			this.colShow.DefaultCellStyle = dataGridViewCellStyle4;
			this.colShow.HeaderText = "Show";
			this.colShow.MinimumWidth = 25;
			this.colShow.Name = "colShow";
			this.colShow.Width = 25;
			// 
			// colPrimary
			// 
			this.colPrimary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.CornflowerBlue;
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.colPrimary.DefaultCellStyle = dataGridViewCellStyle3;
			this.colPrimary.HeaderText = "Primary";
			this.colPrimary.MinimumWidth = 20;
			this.colPrimary.Name = "colPrimary";
			this.colPrimary.ReadOnly = true;
			this.colPrimary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colPrimary.Width = 20;
			// 
			// colSecondary
			// 
			this.colSecondary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.CornflowerBlue;
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.colSecondary.DefaultCellStyle = dataGridViewCellStyle2;
			this.colSecondary.HeaderText = "Secondary";
			this.colSecondary.MinimumWidth = 20;
			this.colSecondary.Name = "colSecondary";
			this.colSecondary.ReadOnly = true;
			this.colSecondary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colSecondary.Width = 20;
			// 
			// flowShowHideAllBtns
			// 
			this.flowShowHideAllBtns.Controls.Add(this.btnShowAll);
			this.flowShowHideAllBtns.Controls.Add(this.btnHideAll);
			this.flowShowHideAllBtns.Location = new System.Drawing.Point(769, 395);
			this.flowShowHideAllBtns.Name = "flowShowHideAllBtns";
			this.tblFDRMain.SetRowSpan(this.flowShowHideAllBtns, 3);
			this.flowShowHideAllBtns.Size = new System.Drawing.Size(94, 100);
			this.flowShowHideAllBtns.TabIndex = 14;
			// 
			// btnShowAll
			// 
			this.btnShowAll.Location = new System.Drawing.Point(3, 3);
			this.btnShowAll.Name = "btnShowAll";
			this.btnShowAll.Size = new System.Drawing.Size(91, 23);
			this.btnShowAll.TabIndex = 5;
			this.btnShowAll.Text = "Show All Pairs";
			this.btnShowAll.UseVisualStyleBackColor = true;
			this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
			// 
			// btnHideAll
			// 
			this.btnHideAll.Location = new System.Drawing.Point(3, 32);
			this.btnHideAll.Name = "btnHideAll";
			this.btnHideAll.Size = new System.Drawing.Size(91, 23);
			this.btnHideAll.TabIndex = 6;
			this.btnHideAll.Text = "Hide All Pairs";
			this.btnHideAll.UseVisualStyleBackColor = true;
			this.btnHideAll.Click += new System.EventHandler(this.btnHideAll_Click);
			// 
			// FDRView2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.tblFDRMain);
			this.DoubleBuffered = true;
			this.MinimumSize = new System.Drawing.Size(600, 488);
			this.Name = "FDRView2";
			this.Size = new System.Drawing.Size(941, 500);
			this.tblFDRMain.ResumeLayout(false);
			this.tblFDRMain.PerformLayout();
			this.flowUnits.ResumeLayout(false);
			this.flowUnits.PerformLayout();
			this.flowDistance.ResumeLayout(false);
			this.flowDistance.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdPairs)).EndInit();
			this.flowShowHideAllBtns.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Holds the tests shown in one graph and raises TestAdded and TestRemoved, marshalled onto
		/// Panel's UI thread when Panel is set. A test changing its Visible flag is reported
		/// through the same two events.
		/// </summary>
		public class FDRGraphInfo
		{
			/// <summary>
			/// COMPARE_TESTS draws the selected pair from every test; SINGLE_TEST draws every pair
			/// of the first test only.
			/// </summary>
			public enum FDRGraphType
			{
				FDR_COMPARE_TESTS,
				FDR_SINGLE_TEST
			}

			public delegate void TestAddedHandler(FDRGraphInfo sender, FDRTestInfo test);

			public delegate void TestRemovedHandler(FDRGraphInfo sender, FDRTestInfo test);

			/// <summary>
			/// Set by initGraph. It is used to pick the thread for events and to repaint on color
			/// changes; while it is null, events run on the caller's thread.
			/// </summary>
			public ZedGraphPanel Panel;
			private List<FDRTestInfo> tests;
			private string name;
			private FDRGraphType type;

			public event TestAddedHandler TestAdded;

			public event TestRemovedHandler TestRemoved;

			public string Name
			{
				get
				{
					return name;
				}
			}

			public FDRGraphType Type
			{
				get
				{
					return type;
				}
			}

			public FDRGraphInfo(string name, FDRGraphType type)
			{
				this.type = type;
				this.name = name;
				tests = new List<FDRTestInfo>();
				Panel = null;
			}

			/// <summary>
			/// Drops Panel and all subscribers, then clears each test, which also drops that test's
			/// own handlers.
			/// </summary>
			public void Clear()
			{
				Panel = null;
				TestAdded = null;
				TestRemoved = null;
				foreach(FDRTestInfo test in tests)
					test.Clear();
				tests.Clear();
			}

			/// <summary>
			/// A null test is ignored. The same test may be added twice, which subscribes its
			/// handlers twice. TestAdded is raised before the color and visibility handlers are
			/// attached.
			/// </summary>
			public void AddTest(FDRTestInfo test)
			{
				if(test == null) return;
				tests.Add(test);
				OnTestAdded(null, test);
				test.ColorChanged += new EventHandler(colorChangedHandler);
				test.VisibleChanged += new EventHandler(test_VisibleChanged);
			}

			/// <summary>
			/// An index at or past Count is ignored. TestRemoved is raised before the test's
			/// handlers are removed.
			/// </summary>
			public void RemoveTest(int index)
			{
				if(index < tests.Count)
				{
					FDRTestInfo toRemove = tests[index];
					tests.RemoveAt(index);
					OnTestRemoved(null, toRemove);
					toRemove.ColorChanged -= new EventHandler(colorChangedHandler);
					toRemove.VisibleChanged -= new EventHandler(test_VisibleChanged);
				}
			}

			/// <summary>
			/// Removes only the first occurrence of the test; nothing is raised if the test is not
			/// in the list.
			/// </summary>
			public void RemoveTest(FDRTestInfo test)
			{
				if(tests.Contains(test) && tests.Remove(test))
				{
					OnTestRemoved(null, test);
					test.VisibleChanged -= new EventHandler(test_VisibleChanged);
					test.ColorChanged -= new EventHandler(colorChangedHandler);
				}
			}

			/// <summary>
			/// Returns a new array on every access, so changing the array does not change the list;
			/// initGraph reads it many times inside its loops.
			/// </summary>
			public FDRTestInfo[] Tests
			{
				get
				{
					return tests.ToArray();
				}
			}

			/// <summary>
			/// If Panel's handle belongs to another thread, this re-invokes itself on that thread
			/// with Invoke, which blocks until done. Otherwise the event is copied to a local
			/// first, so a handler removed between the null check and the call cannot cause a null
			/// call.
			/// </summary>
			protected void OnTestAdded(FDRGraphInfo ignored, FDRTestInfo test)
			{
				if(Panel != null && Panel.InvokeRequired)
				{
					Panel.Invoke(new TestAddedHandler(OnTestAdded), new object[] {null, test});
				}
				else
				{
					TestAddedHandler handler = TestAdded;
					if(handler != null)
						handler(this, test);
				}
			}

			protected void OnTestRemoved(FDRGraphInfo ignored, FDRTestInfo test)
			{
				if(Panel != null && Panel.InvokeRequired)
				{
					Panel.Invoke(new TestRemovedHandler(OnTestRemoved), new object[] {null, test});
				}
				else
				{
					TestRemovedHandler handler = TestRemoved;
					if(handler != null)
						handler(this, test);
				}
			}

			/// <summary>
			/// The curves were already recolored by the FDRTestInfo.Color setter, so repainting the
			/// graph is enough.
			/// </summary>
			private void colorChangedHandler(object sender, EventArgs e)
			{
				if(Panel != null)
				{
					if(Panel.InvokeRequired)
					{
						Panel.Invoke(new EventHandler(colorChangedHandler), new object[] {sender, e});
					}
					else
					{
						Panel.Graph.Invalidate();
						Panel.Graph.Update();
					}
				}
			}

			/// <summary>
			/// Hiding a test is reported as a removal and showing it as an addition; either way the
			/// view rebuilds, and initGraph skips tests whose Visible is false.
			/// </summary>
			private void test_VisibleChanged(object sender, EventArgs e)
			{
				if(((FDRTestInfo) sender).Visible)
					OnTestAdded(this, (FDRTestInfo) sender);
				else
					OnTestRemoved(this, (FDRTestInfo) sender);
			}
		}

		/// <summary>
		/// Pairs a ManualFDRTest or SequenceFDRTest with a display color, a visibility flag and the
		/// curves initGraph built for it; the setters push their values onto those curves and then
		/// raise events.
		/// </summary>
		public class FDRTestInfo
		{
			private ITest test;
			private Color color;
			private bool visible;
			private EventHandler ColorChangedHandler;
			private EventHandler VisibleChangedHandler;
			private List<CurveItem> items;

			/// <summary>
			/// The Synchronized attribute locks on the instance during add and remove, so
			/// concurrent subscriptions do not lose each other.
			/// </summary>
			public event EventHandler ColorChanged
			{
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					ColorChangedHandler += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					ColorChangedHandler -= value;
				}
			}
			
			public event EventHandler VisibleChanged
			{
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					VisibleChangedHandler += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					VisibleChangedHandler -= value;
				}
			}

			public ITest Test
			{
				get
				{
					return test;
				}
			}

			public Color Color
			{
				get
				{
					return color;
				}
				// Raises ColorChanged even when the value is unchanged, and recolors only curves
				// that are LineItems.
				set
				{
					color = value;
					if(Items != null)
					{
						foreach(CurveItem item in Items)
						{
							LineItem line = item as LineItem;
							if(line != null)
								line.Color = color;
						}
					}
					OnColorChanged();
				}
			}

			public bool Visible
			{
				get
				{
					return visible;
				}
				// Raises VisibleChanged only on a real change, which avoids a needless rebuild
				// through FDRGraphInfo.
				set
				{
					if(visible != value)
					{
						visible = value;
						if(Items != null)
						{
							foreach(CurveItem item in Items)
								item.IsVisible = visible;
						}
						OnVisibleChanged();
					}
				}
			}

			public List<CurveItem> Items
			{
				get
				{
					return items;
				}
			}
			
			/// <summary>
			/// A null test fails both type checks and throws as well.
			/// </summary>
			public FDRTestInfo(ITest test, Color color)
			{
				if(!(test is ManualFDRTest) && !(test is SequenceFDRTest))
					throw new Exception("test must be an FDR test.");
				visible = true;
				items = new List<CurveItem>();
				this.test = test;
				this.color = color;
			}

			/// <summary>
			/// After this, Test returns null, and initGraph skips such entries.
			/// </summary>
			public void Clear()
			{
				test = null;
				items.Clear();
				VisibleChangedHandler = null;
				ColorChangedHandler = null;
			}

			protected void OnColorChanged()
			{
				EventHandler handler = ColorChangedHandler;
				if(handler != null)
					handler(this, new EventArgs());
			}

			protected void OnVisibleChanged()
			{
				EventHandler handler = VisibleChangedHandler;
				if(handler != null)
					handler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Grid that draws the pair number cells as rounded boxes, grays out pairs without data,
		/// and moves the keyboard selection only between available pairs.
		/// </summary>
		public class FDRPairTable : DataGridView
		{
			private Brush backBrush;
			/// <summary>
			/// One flag per pair, all true until initGraph marks every pair unavailable and then
			/// enables only the pairs that have data.
			/// </summary>
			private bool[] availablePairs;
			/// <summary>
			/// While false, setPairAvailability does not repaint. initGraph turns this off while it
			/// updates every pair, so the grid repaints once at the end.
			/// </summary>
			private bool drawingEnabled;

			public FDRPairTable()
			{
				SetStyle(
					ControlStyles.OptimizedDoubleBuffer |
					ControlStyles.AllPaintingInWmPaint |
					ControlStyles.UserPaint
					, true);

				drawingEnabled = true;
				availablePairs = new bool[ManualFDRTest.PAIR_COUNT];
				for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
					availablePairs[i] = true;
				backBrush = new SolidBrush(DefaultCellStyle.BackColor);
			}

			public bool DrawingEnabled
			{
				get
				{
					return drawingEnabled;
				}
				set
				{
					// Only a change to true repaints the grid and its children.
					drawingEnabled = value;
					if(value)
					{
						Invalidate(true);
						Update();
					}
				}
			}

			/// <summary>
			/// Throws for a pair outside 0 to PAIR_COUNT-1. Example: a checked pair made
			/// unavailable gets Tag = true, Value = false and ReadOnly = true; calling again with
			/// false keeps Tag, since ReadOnly is already set; making it available restores Value =
			/// true. Each Value change raises CellValueChanged, which shows or hides the matching
			/// curve.
			/// </summary>
			public void setPairAvailability(int pair, bool value)
			{
				if(pair < 0 || pair >= ManualFDRTest.PAIR_COUNT)
					throw new ArgumentException("Invalid FDR pair: " + pair);
				availablePairs[pair] = value;

				// Without a colShow column, only the flag is stored.
				if(!Columns.Contains("colShow")) return;

				// An unavailable pair shows unchecked; the check it had is kept in the Tag and
				// given back when the pair is available again
				if(this["colShow", pair].ReadOnly)
				{
					if(value)
						this["colShow", pair].Value = this["colShow", pair].Tag;
				}
				// The two blocks exclude each other because neither changes ReadOnly; ReadOnly is
				// updated only on the next line.
				if(!this["colShow", pair].ReadOnly && !value)
				{
					this["colShow", pair].Tag = this["colShow", pair].Value;
					this["colShow", pair].Value = false;
				}
				this["colShow", pair].ReadOnly = !value;

				if(drawingEnabled)
				{
					Invalidate();
					Update();
				}
			}

			/// <summary>
			/// Down, Enter and Tab select the next available row below, and Up and Shift+Tab the
			/// next available row above. If there is none, the selection stays. These keys are
			/// always consumed, so the base grid never moves onto an unavailable row.
			/// </summary>
			protected override bool ProcessDataGridViewKey(KeyEventArgs e)
			{
				// Masking with KeyCode strips the modifiers, so Shift+Tab still matches Tab and
				// e.Shift tells the two apart.
				Keys key = e.KeyData & Keys.KeyCode;
				if(key == Keys.Down || key == Keys.Enter
					|| (key == Keys.Tab && !e.Shift))
				{
					if(SelectionMode == DataGridViewSelectionMode.FullRowSelect)
					{
						if(SelectedRows.Count > 0)
						{
							for(int i = SelectedRows[0].Index+1;
								i < RowCount;
								i++)
							{
								// Rows past the length of availablePairs are never selected.
								if(i < availablePairs.Length && availablePairs[i])
								{
									Rows[i].Selected = true;
									OnSelectionChanged(new EventArgs());
									break;
								}
							}
						}
					}
					return true;
				}
				if(key == Keys.Up || (key == Keys.Tab && e.Shift))
				{
					if(SelectionMode == DataGridViewSelectionMode.FullRowSelect)
					{
						if(SelectedRows.Count > 0)
						{
							for(int i = SelectedRows[0].Index-1;
								i >= 0;
								i--)
							{
								if(i < availablePairs.Length && availablePairs[i])
								{
									Rows[i].Selected = true;
									OnSelectionChanged(new EventArgs());
									break;
								}
							}
						}
					}
					return true;
				}
				return base.ProcessDataGridViewKey(e);
			}

			/// <summary>
			/// A pair outside the array range throws IndexOutOfRangeException.
			/// </summary>
			public bool IsPairAvailable(int pair)
			{
				return availablePairs[pair];
			}

			protected override void OnDefaultCellStyleChanged(EventArgs e)
			{
				// The base handler runs first, then the new brush is created from the updated back
				// color, and only then is the old brush disposed; the null check covers a call
				// made before any brush exists.
				Brush oldBrush = backBrush;
				base.OnDefaultCellStyleChanged(e);
				backBrush = new SolidBrush(DefaultCellStyle.BackColor);
				if(oldBrush != null)
					oldBrush.Dispose();
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
				if(disposing && backBrush != null)
				{
					backBrush.Dispose();
					backBrush = null;
				}
			}

			/// <summary>
			/// Commits a checkbox click at once, so CellValueChanged fires on the click instead of
			/// when the cell loses focus.
			/// </summary>
			protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
			{
				base.OnCurrentCellDirtyStateChanged (e);
				CommitEdit(DataGridViewDataErrorContexts.Commit);
			}

			/// <summary>
			/// Paints every column except colShow. The cell is cleared with the grid back color,
			/// then a rounded box is drawn inset by 2 pixels on each side and 1 pixel at the top
			/// and 2 at the bottom; a 20x17 cell gets a 16x14 box at (2,1). Available pairs use the
			/// normal or selection color, unavailable ones a light gray box with gray text. Any
			/// exception is shown in a message box instead of being propagated.
			/// </summary>
			protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
			{
				try
				{
					base.OnCellPainting (e);
					if(Columns.Contains("colShow") && e.ColumnIndex != Columns["colShow"].Index)
					{
						e.Graphics.FillRectangle(backBrush, e.CellBounds);
						Color cellColor;
						if(this[e.ColumnIndex, e.RowIndex].Selected)
							cellColor = e.CellStyle.SelectionBackColor;
						else
							cellColor = e.CellStyle.BackColor;
						
						Rectangle rect = e.CellBounds;
						rect.X += 2;
						rect.Y += 1;
						rect.Width -= 4;
						rect.Height -= 3;
						System.Drawing.Drawing2D.GraphicsPath path = PairList.CreateRoundedRectanglePath(rect, 3);
						if(availablePairs[e.RowIndex])
						{
							using(Brush cellBrush = new SolidBrush(cellColor))
							{
								e.Graphics.FillPath(cellBrush, path);
								using(Pen outlinePen = new Pen(cellBrush))
									e.Graphics.DrawPath(outlinePen, path);
							}
							e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground);
						}
						else
						{
							e.Graphics.FillPath(Brushes.LightGray, path);
							e.Graphics.DrawPath(Pens.LightGray, path);

							TextRenderer.DrawText(e.Graphics,
								e.Value.ToString(), Font, e.CellBounds,
								SystemColors.GrayText,
								TextFormatFlags.HorizontalCenter |
								TextFormatFlags.VerticalCenter);
						}
						path.Dispose();
						// Marks the cell as painted, so the grid does not draw its default content
						// over the box.
						e.Handled = true;
					}
				}
				catch(Exception exc)
				{
					MessageBox.Show(exc.ToString());
				}
			}
		}

		/// <summary>
		/// In compare mode the show column is hidden, since only the selected pair is drawn there.
		/// Each call adds the handlers again, so a second call makes each handler run twice.
		/// </summary>
		public void OpenGraph(FDRGraphInfo graphInfo)
		{
			this.graphInfo = graphInfo;
			lblTitle.Text = graphInfo.Name;
			if(graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
				colShow.Visible = false;

			graph.Graph.PointValueEvent += new ZedGraphControl.PointValueHandler(Graph_PointValueEvent);
			graph.Graph.GraphPane.AxisChangeEvent += new GraphPane.AxisChangeEventHandler(GraphPane_AxisChangeEvent);
			graph.Graph.Resize += new EventHandler(graph_Resize);
			graph.Graph.GraphPane.XAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(XAxis_ScaleFormatEvent);
			graphInfo.TestAdded += new FDRGraphInfo.TestAddedHandler(graphInfo_TestAddRemove);
			graphInfo.TestRemoved += new FDRGraphInfo.TestRemovedHandler(graphInfo_TestAddRemove);

			initGraph();
		}

		/// <summary>
		/// Requires graphInfo, which is set by OpenGraph. The steps are: x spacing from the
		/// settings, clear all curves, mark every pair unavailable, build curves and enable the
		/// pairs that have data, style the axes, then select a row if none is selected.
		/// </summary>
		private void initGraph() // Called whenever any settings change
		{
			ZedGraphControl graphControl = graph.Graph;
			GraphPane pane = graph.Graph.GraphPane;

			// For coloring purposes
			graphInfo.Panel = graph;

			// X spacing per sample, from the selected coefficient. Example with ".67": 0.67 *
			// 983571 = 658992.57; long range gives 658992.57 / 40960 ≈ 16.09 ft, short range
			// 658992.57 / 163840 ≈ 4.02 ft, and metric long range 16.09 / 3.28 ≈ 4.91 m.
			double distance = double.Parse(cboVelocityCoeff.SelectedItem.ToString(), System.Globalization.CultureInfo.InvariantCulture) * 983571000 / 1000;
			if(rdoDistanceLong.Checked)
				distance /= 64*64*10; // 40960
			else
				distance /= 64*64*40; // 163840

			if(rdoMetric.Checked)
				distance /= 3.28;

			// Each sample is followed by an interpolated midpoint, so there are two points per
			// sample at half the spacing; cnt samples then span cnt * distance, which matches the
			// x axis maximum set below.
			double pointDistance = distance / 2;

			if(!graphInfo.Panel.Font.Bold)
				graphInfo.Panel.Font = new Font(graphInfo.Panel.Font, FontStyle.Bold);

			graphControl.ZoomStepFraction = 0;
			graphControl.GraphPane.IsFontsScaled = false;

			// Items are cleared together with CurveList, so the FDRTestInfo Color and Visible
			// setters reach only the curves built now.
			for(int i = 0; i < graphInfo.Tests.Length; i++)
				graphInfo.Tests[i].Items.Clear();

			graph.Graph.GraphPane.CurveList.Clear();
			// Every pair starts out unavailable; only pairs found with data are enabled again
			// below.
			grdPairs.DrawingEnabled = false;
			for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
				grdPairs.setPairAvailability(i, false);

			int primary, secondary;
			if(graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
			{
				for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
				{
					Utility.ConvertDataItemToPair(i, out primary, out secondary);
					grdPairs["colPrimary", i].ToolTipText = "Display FDR Data for Pair " + primary + "-" + secondary;
					grdPairs["colSecondary", i].ToolTipText = "Display FDR Data for Pair " + primary + "-" + secondary;
				}
				flowShowHideAllBtns.Visible = false;
			}

			// Compare mode goes through every test; single mode looks at index 0 only. With no
			// tests, no curves are built, but the axes are still set.
			for(int i = 0; (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS && i < graphInfo.Tests.Length)
				|| (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST && i == 0 && i < graphInfo.Tests.Length); i++)
			{
				if(graphInfo.Tests[i] != null && graphInfo.Tests[i].Test != null
					&& graphInfo.Tests[i].Visible)
				{
					if(graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
					{
						// Compare mode needs one pair to draw, so the sentinel becomes pair 0.
						if(selectedPair == byte.MaxValue)
							selectedPair = 0;
						graphInfo.Panel.Text = "";

						pane.YAxis.Scale.Max = 1.1;
						pane.YAxis.Scale.Min = -1.1;
						pane.YAxis.IsVisible = false;

						ManualFDRTest manual = graphInfo.Tests[i].Test as ManualFDRTest;
						if(manual == null)
						{
							if(graphInfo.Tests[i].Test is ManualTest)
								throw new ArgumentException("The ManualTest \"" + ((ManualTest) graphInfo.Tests[i].Test).Name + "\" is not of type \"ManualFDRTest\" as the GraphInfo specified.");
							else
								throw new ArgumentException("FDR Compare View only accepts data from ManualFDRTest objects.");
						}

						double[] downSizedData = null;
						// One byte per pair, with 1 meaning data is present. Because the
						// availability flags are only ever set true here, a pair ends up available
						// if any visible test has it.
						byte[] flags = manual.GetFlags();
						PointPairList pointList = new PointPairList();
						for(int j = 0; j < flags.Length; j++)
						{
							if(flags[j] == 1)
								grdPairs.setPairAvailability(j, true);
						}

						// A test that lacks the selected pair adds no curve.
						if(flags[selectedPair] == 1)
						{
							// Only if the currently selected pair is available
							// are the graph and associated data updated.
							if(rdoDistanceLong.Checked)
								downSizedData = manual.GetLongRangeData(selectedPair);
							else
								downSizedData = manual.GetShortRangeData(selectedPair);

							if(downSizedData != null)
							{
								double currX = 0;
								int cnt;
								// The number of samples drawn is the smaller of the data length
								// and FDR_CURRENTLY_USED_SIZE.
								if(downSizedData.Length < Globals.FDR_CURRENTLY_USED_SIZE)
									cnt = downSizedData.Length;
								else
									cnt = Globals.FDR_CURRENTLY_USED_SIZE;
								for(int j = 0; j < cnt; j++)
								{
									// Gain scales the returned array in place and clips it to [-1,
									// 1] to stay inside the fixed ±1.1 y axis; with gain 5, 0.3
									// becomes 1 (1.5 clipped) and -0.1 becomes -0.5.
									downSizedData[j] *= trkGain.Value;
									if(downSizedData[j] > 1)
										downSizedData[j] = 1;
									else if(downSizedData[j] < -1)
										downSizedData[j] = -1;
								}

								for(int j = 0; j < cnt; j++)
								{
									pointList.Add(currX, downSizedData[j]);
									currX += pointDistance;

									// Midpoint between sample j and j+1, weighted -1/8, 5/8, 5/8,
									// -1/8 over samples j-1 to j+2. Example: 0, 0.5, 1, 0.5 at j =
									// 1 gives (-0 + 5*1.5 - 0.5)/8 = 0.875. The first and the
									// second-to-last sample use a plain average, and the last
									// sample gets 0.
									double midpoint;
									if(j == 0)
										midpoint = (downSizedData[0] + downSizedData[1]) / 2;
									else if(j < downSizedData.Length-2)
										midpoint = (-downSizedData[j-1] + 5*(downSizedData[j]
											+ downSizedData[j+1]) - downSizedData[j+2]) / 8;
									else if(j < downSizedData.Length-1)
										midpoint = (downSizedData[j] + downSizedData[j+1])/2;
									else
										midpoint = 0;

									if(midpoint > 1)
										midpoint = 1;
									else if(midpoint < -1)
										midpoint = -1;
									pointList.Add(currX, midpoint);
									currX+=pointDistance;
								}
								// One curve per test, labelled with the test name and drawn in the
								// test's color.
								LineItem line = pane.AddCurve(manual.Name, pointList, graphInfo.Tests[i].Color, SymbolType.None);
								graphInfo.Tests[i].Items.Add(line);
							}
						}
					}
					else if(graphInfo.Tests[0].Test is ManualFDRTest && graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
					{
						// Single mode draws all pairs of a manual test; the selected pair is red
						// with a doubled line width and is moved to the front.
						ManualFDRTest manual = graphInfo.Tests[i].Test as ManualFDRTest;
						if(manual == null) throw new ArgumentException("The test to be displayed is not of the correct type.");
						double[] downSizedData = null;
						graphInfo.Panel.Text = "";

						pane.YAxis.Scale.Max = 1.1;
						pane.YAxis.Scale.Min = -1.1;
						pane.YAxis.IsVisible = false;

						for(int j = 0; j < ManualFDRTest.PAIR_COUNT; j++)
						{
							PointPairList pointList = new PointPairList();
							Utility.ConvertDataItemToPair(j, out primary, out secondary);
							Color color = new Color();
							if(selectedPair == j)
								color = Color.Red;
							else
								color = graphInfo.Tests[i].Color;

							if(rdoDistanceLong.Checked)
								downSizedData = manual.GetLongRangeData(j);
							else
								downSizedData = manual.GetShortRangeData(j);

							if(downSizedData != null)
							{
								grdPairs.setPairAvailability(j, true);
								double currX = 0;
								int cnt;
								if(downSizedData.Length < Globals.FDR_CURRENTLY_USED_SIZE)
									cnt = downSizedData.Length;
								else
									cnt = Globals.FDR_CURRENTLY_USED_SIZE;
								for(int k = 0; k < cnt; k++)
								{
									downSizedData[k] *= trkGain.Value;
									if(downSizedData[k] > 1)
										downSizedData[k] = 1;
									else if(downSizedData[k] < -1)
										downSizedData[k] = -1;
								}

								for(int k = 0; k < cnt; k++)
								{
									pointList.Add(currX, downSizedData[k]);
									currX += pointDistance;

									double midpoint;
									if(k == 0)
										midpoint = (downSizedData[0] + downSizedData[1]) / 2;
									else if(k < downSizedData.Length-2)
										midpoint = (-downSizedData[k-1] + 5*(downSizedData[k] + downSizedData[k+1]) - downSizedData[k+2]) / 8;
									else if(k < downSizedData.Length-1)
										midpoint = (downSizedData[k] + downSizedData[k+1])/2;
									else
										midpoint = 0;

									if(midpoint > 1)
										midpoint = 1;
									else if(midpoint < -1)
										midpoint = -1;
									pointList.Add(currX, midpoint);
									currX+=pointDistance;
								}
								LineItem line = pane.AddCurve(primary + "-" + secondary, pointList, color, SymbolType.None);
								// The curve follows the pair's check state; the cast needs a bool
								// value, which the constructor and setPairAvailability always
								// store.
								line.IsVisible = (bool) grdPairs["colShow", j].Value;
								graphInfo.Tests[i].Items.Add(line);
								if(selectedPair == j)
								{
									line.Line.Width *= 2;
									pane.CurveList.Move(pane.CurveList.IndexOf(line), -1000); // Only works because it
																							  // gets draw after
																							  // all other curves
								}
							}
						}
					}
					else if(graphInfo.Tests[0].Test is SequenceFDRTest && graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
					{
						// Same drawing as the manual branch, but over SequenceFDRTest.PAIR_COUNT
						// pairs.
						SequenceFDRTest sequence = graphInfo.Tests[i].Test as SequenceFDRTest;
						if(sequence == null) throw new ArgumentException("The test to be displayed is not of the correct type.");
						double[] downSizedData = null;
						graphInfo.Panel.Text = "";

						pane.YAxis.Scale.Max = 1.1;
						pane.YAxis.Scale.Min = -1.1;
						pane.YAxis.IsVisible = false;

						for(int j = 0; j < SequenceFDRTest.PAIR_COUNT; j++)
						{
							PointPairList pointList = new PointPairList();
							Utility.ConvertDataItemToPair(j, out primary, out secondary);
							Color color = new Color();
							if(selectedPair == j)
								color = Color.Red;
							else
								color = graphInfo.Tests[i].Color;

							if(rdoDistanceLong.Checked)
								downSizedData = sequence.GetLongRangeData(j);
							else
								downSizedData = sequence.GetShortRangeData(j);

							if(downSizedData != null)
							{
								grdPairs.setPairAvailability(j, true);
								double currX = 0;
								int cnt;
								if(downSizedData.Length < Globals.FDR_CURRENTLY_USED_SIZE)
									cnt = downSizedData.Length;
								else
									cnt = Globals.FDR_CURRENTLY_USED_SIZE;
								for(int k = 0; k < cnt; k++)
								{
									downSizedData[k] *= trkGain.Value;
									if(downSizedData[k] > 1)
										downSizedData[k] = 1;
									else if(downSizedData[k] < -1)
										downSizedData[k] = -1;
								}

								for(int k = 0; k < cnt; k++)
								{
									pointList.Add(currX, downSizedData[k]);
									currX += pointDistance;

									double midpoint;
									if(k == 0)
										midpoint = (downSizedData[0] + downSizedData[1]) / 2;
									else if(k < downSizedData.Length-2)
										midpoint = (-downSizedData[k-1] + 5*(downSizedData[k] + downSizedData[k+1]) - downSizedData[k+2]) / 8;
									else if(k < downSizedData.Length-1)
										midpoint = (downSizedData[k] + downSizedData[k+1])/2;
									else
										midpoint = 0;

									if(midpoint > 1)
										midpoint = 1;
									else if(midpoint < -1)
										midpoint = -1;
									pointList.Add(currX, midpoint);
									currX+=pointDistance;
								}
								LineItem line = pane.AddCurve(primary + "-" + secondary, pointList, color, SymbolType.None);
								line.IsVisible = (bool) grdPairs["colShow", j].Value;
								graphInfo.Tests[i].Items.Add(line);
								if(selectedPair == j)
								{
									line.Line.Width *= 2;
									pane.CurveList.Move(pane.CurveList.IndexOf(line), -1000); // Only works because it
																							  // gets draw after
																							  // all other curves
								}
							}
						}
					}
				}
			}
			pane.AxisChange();

			// With the y scale at ±1.1, the step is 2.2 * 0.9999 / 2 ≈ 1.09989, just under half
			// the range, so the ticks at about -1.1, 0 and 1.1 all stay inside the axis.
			pane.YAxis.Scale.MajorStep = (pane.YAxis.Scale.Max - pane.YAxis.Scale.Min)*0.9999/2;
			pane.YAxis.Scale.MinorStep = pane.YAxis.Scale.MajorStep/2;
			pane.YAxis.MajorTic.Size = 5;

			pane.YAxis.MinorTic.Size = 5;
			pane.YAxis.MinorTic.IsInside = true;
			pane.YAxis.MinorTic.IsOutside = false;
			pane.YAxis.MinorTic.IsCrossInside = false;

			pane.YAxis.Scale.Align = AlignP.Inside;

			pane.Legend.IsVisible = false;

			// The plot area is white, and the surrounding pane takes the parent's back color so it
			// blends in.
			pane.Chart.Fill = new Fill(Brushes.White);
			if(graph.Parent != null)
				pane.Fill = new Fill(graph.Parent.BackColor);
			else
				pane.Fill = new Fill(SystemBrushes.Control);
			pane.Border.IsVisible = false;

			// Vertical pan and zoom are off because the y range is fixed.
			graphControl.IsEnableHEdit = false;
			graphControl.IsEnableVEdit = false;
			graphControl.IsEnableVPan = false;
			graphControl.IsEnableVZoom = false;

			pane.XAxis.Scale.FontSpec.Size = 12;
			pane.XAxis.MajorGrid.IsVisible = true;
			pane.XAxis.MajorGrid.PenWidth = 1;
			// Also stored on the panel as DataXMin and DataXMax, which the unit and coefficient
			// handlers use to restore the zoom.
			pane.XAxis.Scale.Max = graph.DataXMax = Globals.FDR_CURRENTLY_USED_SIZE * distance;
			pane.XAxis.Scale.Min = graph.DataXMin = 0;

			pane.XAxis.Scale.MajorStep = distance * 64;
			pane.XAxis.Scale.MinorStep = pane.XAxis.Scale.MajorStep / 4;

			pane.Title.Text = " ";
			pane.Title.IsVisible = false;

			pane.XAxis.Title.IsVisible = false;
			pane.YAxis.Title.IsVisible = false;

			graphControl.IsShowPointValues = true;

			pane.AxisChange();

			// When no pair is chosen, selects the first available row, or row 0 if none; the
			// selection change then sets selectedPair through grdPairs_SelectionChanged.
			if(selectedPair == byte.MaxValue)
			{
				if(grdPairs.SelectedRows.Count > 0)
					grdPairs.SelectedRows[0].Selected = false;
				for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
				{
					if(grdPairs.IsPairAvailable(i))
					{
						grdPairs.Rows[i].Selected = true;
						// Drawing is turned back on before the early return, as at the end of the
						// method.
						grdPairs.DrawingEnabled = true;
						return;
					}
				}
				grdPairs.Rows[0].Selected = true;
			}
			grdPairs.DrawingEnabled = true;
		}

		/// <summary>
		/// initGraph resets the x axis to the full range, so the visible range is saved before the
		/// rebuild and put back afterwards.
		/// </summary>
		private void graphInfo_TestAddRemove(FDRGraphInfo sender, FDRTestInfo test)
		{
			double min = sender.Panel.Graph.GraphPane.XAxis.Scale.Min;
			double max = sender.Panel.Graph.GraphPane.XAxis.Scale.Max;
			initGraph();
			sender.Panel.Graph.GraphPane.XAxis.Scale.Min = min;
			sender.Panel.Graph.GraphPane.XAxis.Scale.Max = max;
			graph_ZoomChangedEvent(this, new EventArgs());
			graph.Invalidate();
			graph.Update();
		}

		private string XAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
		{
			// Whole numbers plus the unit of the current radio button; 16.09 becomes "16 ft".
			return val.ToString("0") + (rdoEnglish.Checked ? " ft" : " m");
		}

		// The tooltip of the point under the mouse: its pair and distance.
		private string Graph_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
		{
			return curve.Label.Text + ": " + XAxis_ScaleFormatEvent(pane, pane.XAxis, curve.Points[iPt].X, iPt);
		}

		private void graph_Resize(object sender, EventArgs e)
		{
			// Resizes the x axis label locations
			Scale scale = graph.Graph.GraphPane.XAxis.Scale;
			// Major step is a quarter of the visible range, minor a quarter of that; a view of 0
			// to 800 gives 200 and 50.
			scale.MajorStep = (scale.Max - scale.Min) / 4;
			scale.MinorStep = scale.MajorStep / 4;
		}

		private void graph_ZoomChangedEvent(object sender, EventArgs e)
		{
			// Resizes the x axis label locations
			Scale scale = graph.Graph.GraphPane.XAxis.Scale;
			scale.MajorStep = (scale.Max - scale.Min) / 4;
			scale.MinorStep = scale.MajorStep / 4;
			graph.Graph.Invalidate();
			graph.Graph.Update();
		}

		private void GraphPane_AxisChangeEvent(GraphPane pane)
		{
			// Resizes the x axis label locations
			Scale scale = pane.XAxis.Scale;
			scale.MajorStep = (scale.Max - scale.Min) / 4;
			scale.MinorStep = scale.MajorStep / 4;
		}

		// Event handler for showing/hiding wire pairs on the graph
		private void grdPairs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if(e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			if(grdPairs.Columns.Contains("colShow") && e.ColumnIndex == grdPairs.Columns["colShow"].Index)
			{
				object val = grdPairs[e.ColumnIndex, e.RowIndex].Value;
				int primary, secondary;
				Utility.ConvertDataItemToPair(e.RowIndex, out primary, out secondary);
				if(val is bool)
				{
					bool visible = (bool) val;
					activePairs[e.RowIndex] = visible;
                    // Curves are found by their "primary-secondary" label, which matches the
                    // single-mode curves. Compare-mode curves carry test names, so the lookup
                    // returns -1 there and only a repaint happens.
                    int i = graph.Graph.GraphPane.CurveList.IndexOf(primary+"-"+secondary);
					if(i != -1)
					{
						graph.Graph.GraphPane.CurveList[i].IsVisible = visible;
					}
					graph.Graph.Invalidate();
					graph.Graph.Update();
				}
			}
		}

		/// <summary>
		/// An empty selection counts as row 0. If the chosen row is unavailable, it is deselected
		/// under the guard. Then the previous selectedPair is reselected, which runs this handler
		/// again normally, or row 0 is selected under the guard, which leaves selectedPair
		/// unchanged.
		/// </summary>
		private void grdPairs_SelectionChanged(object sender, EventArgs e)
		{
			if(fixingGrdPairsSelection)
				return;
			int newPair = 0;
			if(grdPairs.SelectedRows.Count > 0)
				newPair = grdPairs.SelectedRows[0].Index;

			if(!grdPairs.IsPairAvailable(newPair))
			{
				fixingGrdPairsSelection = true;
				grdPairs.Rows[newPair].Selected = false;
				fixingGrdPairsSelection = false;
				if(selectedPair != byte.MaxValue && grdPairs.IsPairAvailable(selectedPair))
					grdPairs.Rows[selectedPair].Selected = true;
				else
				{
					fixingGrdPairsSelection = true;
					grdPairs.Rows[0].Selected = true;
					fixingGrdPairsSelection = false;
				}
			}
			else
			{
				if(selectedPair != newPair && graphInfo != null)
				{
					// Single mode only recolors: the old curve goes back to the test color at half
					// width, and the new one turns red at double width and moves to the front.
					if(graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
					{
						int primary, secondary;
						Utility.ConvertDataItemToPair(selectedPair, out primary, out secondary);
						int index = graph.Graph.GraphPane.CurveList.IndexOf(primary+"-"+secondary);
						if(index != -1)
						{
							graph.Graph.GraphPane.CurveList[index].Color =
								graphInfo.Tests[0].Color;
							((LineItem) graph.Graph.GraphPane.CurveList[index]).Line.Width /= 2;
						}

						selectedPair = (byte) newPair;

						Utility.ConvertDataItemToPair(selectedPair, out primary, out secondary);
						index = graph.Graph.GraphPane.CurveList.IndexOf(primary+"-"+secondary);
						if(index != -1)
						{
							graph.Graph.GraphPane.CurveList[index].Color = Color.Red;
							((LineItem) graph.Graph.GraphPane.CurveList[index]).Line.Width *= 2;
							graph.Graph.GraphPane.CurveList.Move(index, -999); // Bring to front
						}

						graph.Graph.Invalidate();
						graph.Graph.Update();
					}
					else if(graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
					{
						// Compare mode draws only the selected pair, so the graph is rebuilt. The
						// current zoom and pan states are captured from the top of ZoomStack and
						// reapplied afterwards, so the view keeps its x range.
						selectedPair = (byte) newPair;
						graph.Graph.GraphPane.ZoomStack.Push(graph.Graph.GraphPane, ZoomState.StateType.Zoom); // Temporarily store something on the zoom stack
						ZoomState zoomState = graph.Graph.GraphPane.ZoomStack.Top;
						graph.Graph.GraphPane.ZoomStack.Push(graph.Graph.GraphPane, ZoomState.StateType.Pan); // Temporarily store something on the zoom stack
						ZoomState panState = graph.Graph.GraphPane.ZoomStack.Top;
						graph.Graph.GraphPane.ZoomStack.Clear();
						initGraph();
						panState.ApplyState(graph.Graph.GraphPane);
						zoomState.ApplyState(graph.Graph.GraphPane);
						graph.Invalidate(true);
						graph.Update();
					}
				}
			}
			
		}

		/// <summary>
		/// Only available pairs are checked. Each assignment raises CellValueChanged, which shows
		/// the curve.
		/// </summary>
		private void btnShowAll_Click(object sender, EventArgs e)
		{
			for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
			{
				if(grdPairs.IsPairAvailable(i))
					grdPairs["colShow", i].Value = true;
			}
		}

		/// <summary>
		/// Unavailable rows are set too. ReadOnly blocks only user edits, and their earlier check
		/// stays in the Tag for setPairAvailability to restore.
		/// </summary>
		private void btnHideAll_Click(object sender, EventArgs e)
		{
			for(int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
				grdPairs["colShow", i].Value = false;
		}

		/// <summary>
		/// Gain is applied while curves are built, so a change needs a full rebuild; the view is
		/// kept the same way as in a compare-mode selection change. With no curves, for example
		/// before OpenGraph, nothing happens.
		/// </summary>
		private void trkGain_ValueChanged(object sender, EventArgs e)
		{
			if(graph.Graph.GraphPane.CurveList.Count > 0)
			{
				graph.Graph.GraphPane.ZoomStack.Push(graph.Graph.GraphPane, ZoomState.StateType.Zoom); // Temporarily store something on the zoom stack
				ZoomState zoomState = graph.Graph.GraphPane.ZoomStack.Top;
				graph.Graph.GraphPane.ZoomStack.Push(graph.Graph.GraphPane, ZoomState.StateType.Pan); // Temporarily store something on the zoom stack
				ZoomState panState = graph.Graph.GraphPane.ZoomStack.Top;
				graph.Graph.GraphPane.ZoomStack.Clear();
				initGraph();
				panState.ApplyState(graph.Graph.GraphPane);
				zoomState.ApplyState(graph.Graph.GraphPane);
				graph.Graph.Invalidate();
				graph.Graph.Update();
			}
		}

		/// <summary>
		/// Keeps both the zoom factor and the relative position across the unit change. Example:
		/// full range 0 to 1000 ft with view 250 to 500 gives ratio 4 and pos 0.25; in metric
		/// DataXMax ≈ 304.9, so the view becomes about 76.2 to 152.4 m.
		/// </summary>
		private void rdoEnglish_CheckedChanged(object sender, EventArgs e)
		{
			if(graph.Graph.GraphPane.CurveList.Count > 0)
			{
				double ratio = (graph.DataXMax-graph.DataXMin) / (graph.Graph.GraphPane.XAxis.Scale.Max-graph.Graph.GraphPane.XAxis.Scale.Min);
				double pos = graph.Graph.GraphPane.XAxis.Scale.Min / graph.DataXMax;
				graph.Graph.GraphPane.ZoomStack.Clear();
				initGraph();
				graph.Graph.GraphPane.XAxis.Scale.Min = pos*graph.DataXMax;
				graph.Graph.GraphPane.XAxis.Scale.Max = graph.Graph.GraphPane.XAxis.Scale.Min + (graph.DataXMax-graph.DataXMin)/ratio;
				graph_ZoomChangedEvent(sender, e);
				graph.Graph.Invalidate();
				graph.Graph.Update();
			}
		}

		/// <summary>
		/// The x axis returns to its full range, because the zoom is not saved before the rebuild.
		/// </summary>
		private void rdoDistanceShort_CheckedChanged(object sender, EventArgs e)
		{
			if(graph.Graph.GraphPane.CurveList.Count > 0)
			{
				initGraph();
				graph.Graph.Invalidate();
				graph.Graph.Update();
			}
		}

		/// <summary>
		/// Uses the same ratio and position approach as the unit change, since the coefficient also
		/// rescales every x value.
		/// </summary>
		private void cboVelocityCoeff_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(graph.Graph.GraphPane.CurveList.Count > 0)
			{
				double ratio = (graph.DataXMax-graph.DataXMin) / (graph.Graph.GraphPane.XAxis.Scale.Max-graph.Graph.GraphPane.XAxis.Scale.Min);
				double pos = graph.Graph.GraphPane.XAxis.Scale.Min / graph.DataXMax;
				graph.Graph.GraphPane.ZoomStack.Clear();
				initGraph();
				graph.Graph.GraphPane.XAxis.Scale.Min = pos*graph.DataXMax;
				graph.Graph.GraphPane.XAxis.Scale.Max = graph.Graph.GraphPane.XAxis.Scale.Min + (graph.DataXMax-graph.DataXMin)/ratio;
				graph_ZoomChangedEvent(sender, e);
				graph.Graph.Invalidate();
				graph.Graph.Update();
			}
		}

		// Items in tblFDRMain were being highlighted when clicked, but
		// everything else in the FDRView2 object is highlighed again
		// when it receives focus.
		private void tblFDRMain_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}

		/// <summary>
		/// Each label click does the same as a click on the table.
		/// </summary>
		private void lblVelocityCoeff_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}

		private void lblUnits_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}

		private void lblDistance_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}

		private void lblGain_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}

		private void lblTitle_MouseClick(object sender, MouseEventArgs e)
		{
			lblTitle.Focus();
		}
	}
}
