/*
 * Shows manual test results in a pane with a left menu and a right display area, and switches
 * between a single-test view and a comparison of many tests. Callers load tests with AddTests,
 * which fills both the comparison grid and the test combo box and requires every test to have one
 * runtime type. ShowTest and ShowCompare then run the same handlers as the two menu buttons.
 * Single-test views are built the first time a test is selected and cached per test, while the
 * comparison view is built once from the grid rows and kept in comparePane. Grid check marks and
 * colors map by row index onto the graph info objects, and the pair and wire arrays flow from the
 * Select Pairs dialog into every MultiGraphPane graph.
 */
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    using VALRADOR.Dalterex;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using VALRADOR.Dalterex.Properties;

    public class ManualTestPane : UserControl
    {
        private IContainer components;
        private Panel pnlRightSide;
        private Button btnChartData;
        private RoundedPanel pnlChartData;
        private Button btnSaveImage;
        private ComboBox cboChartTest;
        private Button btnCompare;
        private FixedScrollablePanel pnlScrollPanel;
        private TableLayoutPanel tblDataPaneMain;
        private FlowLayoutPanel flowManualMenu;
        private RoundedPanel pnlCompare;
        private Button btnCompareSelectPairs;
        private FlowLayoutPanel flowCompareMenu;
        private DoubleBufferedTable grdManualTests;
        private DataGridViewCheckBoxColumn colChk;
        private DataGridViewTextBoxColumn colColor;
        private DataGridViewTextBoxColumn colName;
        private Label lblChartTest;
        /// <summary>
        /// Cache of single-test views keyed by test. A view is created the first time its test is
        /// selected and reused afterwards, and Dispose releases every entry, whether it is shown or
        /// not.
        /// </summary>
        private Dictionary<ManualTest, UserControl> rightPanes = new Dictionary<ManualTest, UserControl>();
        /// <summary>
        /// Comparison view built on the first Compare click, either a MultiGraphPane or a dedicated
        /// FDR or RF spectrum view. It stays null until that click and is reused on later clicks.
        /// </summary>
        private UserControl comparePane = null;
        private ToolTip toolTip;
        /// <summary>
        /// Starting row colors, picked by row index modulo the array length. With 11 entries, row
        /// index 11 starts Red again like row 0.
        /// </summary>
        private Color[] defaultColors = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Purple, Color.Yellow, Color.Orange, Color.DarkRed, Color.DarkBlue, Color.DarkGreen, Color.DarkMagenta, Color.DarkOrange };
        /// <summary>
        /// Pair and wire flags, all true at construction. These same array objects go to each
        /// GraphInfo and to the pair dialog, and they are replaced whole after the dialog closes.
        /// </summary>
        private bool[] chartActivePairs;
        private bool[] chartActiveWires;
        /// <summary>
        /// GraphInfo objects of a MultiGraphPane comparison, which the grid handlers and the pair
        /// dialog update. The list stays empty when the comparison uses the FDR or RF spectrum
        /// view.
        /// </summary>
        private List<MultiGraphPane.GraphInfo> graphInfo = new List<MultiGraphPane.GraphInfo>();
        /// <summary>
        /// Set only when the comparison is an FDR view, as rfSpectrumGraphInfo is only for an RF
        /// spectrum view. btnCompare_Click sets at most one of the two, because it builds the
        /// comparison once.
        /// </summary>
        private FDRView2.FDRGraphInfo fdrGraphInfo = null;
        private RFSpectrumView.RFSpectrumGraphInfo rfSpectrumGraphInfo = null;

        /// <summary>
        /// gdi32 enhanced-metafile functions declared for use through P/Invoke.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hEMFSrc, StringBuilder hFileName);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hEMF);

        /// <summary>
        /// Clearing pnlRightSide first detaches whichever view is shown, so base.Dispose does not
        /// dispose it as a child. Every cached view, shown or not, is then disposed by the loop
        /// here, and the comparison view by the comparePane check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.pnlRightSide.Controls.Clear();
            foreach (Control con in rightPanes.Values)
                con.Dispose();
            rightPanes.Clear();
            if (comparePane != null)
                comparePane.Dispose();
            if (disposing && (this.components != null))
                this.components.Dispose();
            // The tool tip is created in the constructor rather than added to components, so it is
            // disposed here on its own, whatever the value of disposing.
            this.toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table inside the scroll panel: a 150-pixel menu column and a
        /// right-side column that fills the rest. The menu starts in single-test mode, with
        /// btnChartData showing the on image and pnlCompare hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.pnlRightSide = new Panel();
            this.pnlScrollPanel = new ManualTestPane.FixedScrollablePanel();
            this.tblDataPaneMain = new TableLayoutPanel();
            this.flowManualMenu = new FlowLayoutPanel();
            this.btnChartData = new Button();
            this.pnlChartData = new RoundedPanel(this.components);
            this.lblChartTest = new Label();
            this.cboChartTest = new ComboBox();
            this.btnCompare = new Button();
            this.pnlCompare = new RoundedPanel(this.components);
            this.flowCompareMenu = new FlowLayoutPanel();
            this.grdManualTests = new ManualTestPane.DoubleBufferedTable();
            this.colChk = new DataGridViewCheckBoxColumn();
            this.colColor = new DataGridViewTextBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.btnSaveImage = new Button();
            this.btnCompareSelectPairs = new Button();
            this.pnlScrollPanel.SuspendLayout();
            this.tblDataPaneMain.SuspendLayout();
            this.flowManualMenu.SuspendLayout();
            this.pnlChartData.SuspendLayout();
            this.pnlCompare.SuspendLayout();
            this.flowCompareMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdManualTests)).BeginInit();
            this.SuspendLayout();
            this.pnlRightSide.AutoSize = true;
            this.pnlRightSide.Dock = DockStyle.Fill;
            this.pnlRightSide.Location = new Point(150, 0);
            this.pnlRightSide.Margin = new Padding(0);
            this.pnlRightSide.MinimumSize = new Size(600, 300);
            this.pnlRightSide.Name = "pnlRightSide";
            this.pnlRightSide.Padding = new Padding(0, 0, 0, 30);
            this.pnlRightSide.Size = new Size(644, 344);
            this.pnlRightSide.TabIndex = 4;
            this.pnlRightSide.MouseClick += new MouseEventHandler(this.pnlRightSide_MouseClick);
            this.pnlScrollPanel.AutoScroll = true;
            this.pnlScrollPanel.Controls.Add(this.tblDataPaneMain);
            this.pnlScrollPanel.Dock = DockStyle.Fill;
            this.pnlScrollPanel.Location = new Point(0, 0);
            this.pnlScrollPanel.Margin = new Padding(0);
            this.pnlScrollPanel.Name = "pnlScrollPanel";
            this.pnlScrollPanel.Size = new Size(0x322, 0x23c);
            this.pnlScrollPanel.TabIndex = 2;
            this.pnlScrollPanel.Scroll += new ScrollEventHandler(this.pnlScrollPanel_Scroll);
            this.tblDataPaneMain.Dock = DockStyle.Top;
            this.tblDataPaneMain.AutoSize = true;
            this.tblDataPaneMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tblDataPaneMain.ColumnCount = 2;
            this.tblDataPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150f));
            this.tblDataPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tblDataPaneMain.Controls.Add(this.flowManualMenu, 0, 0);
            this.tblDataPaneMain.Controls.Add(this.pnlRightSide, 1, 0);
            this.tblDataPaneMain.Location = new Point(0, 0);
            this.tblDataPaneMain.Margin = new Padding(0);
            this.tblDataPaneMain.Name = "tblDataPaneMain";
            this.tblDataPaneMain.RowCount = 1;
            this.tblDataPaneMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tblDataPaneMain.Size = new Size(0x322, 0x158);
            this.tblDataPaneMain.TabIndex = 0;
            this.tblDataPaneMain.MouseClick += new MouseEventHandler(this.tblDataPaneMain_MouseClick);
            this.flowManualMenu.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.flowManualMenu.AutoSize = true;
            this.flowManualMenu.BackColor = DataViewerColors.DarkBackground;
            this.flowManualMenu.Controls.Add(this.btnChartData);
            this.flowManualMenu.Controls.Add(this.pnlChartData);
            this.flowManualMenu.Controls.Add(this.btnCompare);
            this.flowManualMenu.Controls.Add(this.pnlCompare);
            this.flowManualMenu.Location = new Point(0, 0);
            this.flowManualMenu.Margin = new Padding(0);
            this.flowManualMenu.Name = "flowManualMenu";
            this.flowManualMenu.Padding = new Padding(3, 0, 0, 0);
            this.flowManualMenu.Size = new Size(150, 344);
            this.flowManualMenu.TabIndex = 1;
            this.flowManualMenu.MouseClick += new MouseEventHandler(this.flowManualMenu_MouseClick);
            this.btnChartData.BackColor = DataViewerColors.DarkBackground;
            this.btnChartData.BackgroundImage = (Image)Resources.taskButtonOn;
            this.btnChartData.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnChartData.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnChartData.ForeColor = Color.White;
            this.btnChartData.Location = new Point(6, 3);
            this.btnChartData.Name = "btnChartData";
            this.btnChartData.Size = new Size(141, 40);
            this.btnChartData.TabIndex = 0;
            this.btnChartData.Text = "Single Test";
            this.btnChartData.UseVisualStyleBackColor = false;
            this.btnChartData.Click += new EventHandler(this.btnChartData_Click);
            this.pnlChartData.BackColor = SystemColors.Control;
            this.pnlChartData.Controls.Add(this.lblChartTest);
            this.pnlChartData.Controls.Add(this.cboChartTest);
            this.pnlChartData.Location = new Point(6, 0x31);
            this.pnlChartData.Name = "pnlChartData";
            this.pnlChartData.Radius = 15;
            this.pnlChartData.RoundBottomLeft = true;
            this.pnlChartData.RoundBottomRight = false;
            this.pnlChartData.RoundTopLeft = true;
            this.pnlChartData.RoundTopRight = false;
            this.pnlChartData.Size = new Size(0x9b, 0x47);
            this.pnlChartData.TabIndex = 1;
            this.pnlChartData.MouseClick += new MouseEventHandler(this.pnlChartData_MouseClick);
            this.lblChartTest.Location = new Point(8, 13);
            this.lblChartTest.Name = "lblChartTest";
            this.lblChartTest.Size = new Size(0x8a, 0x10);
            this.lblChartTest.TabIndex = 5;
            this.lblChartTest.Text = "Select a Test:";
            this.lblChartTest.TextAlign = ContentAlignment.MiddleCenter;
            this.lblChartTest.MouseClick += new MouseEventHandler(this.lblChartTest_MouseClick);
            this.cboChartTest.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboChartTest.FormattingEnabled = true;
            this.cboChartTest.Location = new Point(8, 0x20);
            this.cboChartTest.Name = "cboChartTest";
            this.cboChartTest.Size = new Size(0x83, 0x15);
            this.cboChartTest.TabIndex = 4;
            this.btnCompare.BackgroundImage = (Image)Resources.taskButtonOff;
            this.btnCompare.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnCompare.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCompare.ForeColor = Color.White;
            this.btnCompare.Location = new Point(6, 0x7e);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new Size(141, 40);
            this.btnCompare.TabIndex = 2;
            this.btnCompare.Text = "Compare";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new EventHandler(this.btnCompare_Click);
            this.pnlCompare.AutoSize = true;
            this.pnlCompare.BackColor = SystemColors.Control;
            this.pnlCompare.Controls.Add(this.flowCompareMenu);
            this.pnlCompare.Location = new Point(6, 172);
            this.pnlCompare.MinimumSize = new Size(0x90, 0x7a);
            this.pnlCompare.Name = "pnlCompare";
            this.pnlCompare.Radius = 15;
            this.pnlCompare.RoundBottomLeft = true;
            this.pnlCompare.RoundBottomRight = false;
            this.pnlCompare.RoundTopLeft = true;
            this.pnlCompare.RoundTopRight = false;
            this.pnlCompare.Size = new Size(0x93, 0xa9);
            this.pnlCompare.TabIndex = 8;
            this.pnlCompare.Visible = false;
            this.pnlCompare.MouseClick += new MouseEventHandler(this.pnlCompare_MouseClick);
            this.flowCompareMenu.AutoSize = true;
            this.flowCompareMenu.Controls.Add(this.grdManualTests);
            this.flowCompareMenu.Controls.Add(this.btnSaveImage);
            this.flowCompareMenu.Controls.Add(this.btnCompareSelectPairs);
            this.flowCompareMenu.FlowDirection = FlowDirection.TopDown;
            this.flowCompareMenu.Location = new Point(5, 5);
            this.flowCompareMenu.Name = "flowCompareMenu";
            this.flowCompareMenu.Size = new Size(0x8b, 0xa1);
            this.flowCompareMenu.TabIndex = 3;
            this.flowCompareMenu.MouseClick += new MouseEventHandler(this.flowCompareMenu_MouseClick);
            this.grdManualTests.AllowUserToAddRows = false;
            this.grdManualTests.AllowUserToDeleteRows = false;
            this.grdManualTests.AllowUserToResizeColumns = false;
            this.grdManualTests.AllowUserToResizeRows = false;
            this.grdManualTests.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grdManualTests.BackgroundColor = SystemColors.Control;
            this.grdManualTests.BorderStyle = BorderStyle.None;
            this.grdManualTests.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.grdManualTests.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdManualTests.ColumnHeadersVisible = false;
            this.grdManualTests.Columns.AddRange(new DataGridViewColumn[] { this.colChk, this.colColor, this.colName });
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.grdManualTests.DefaultCellStyle = dataGridViewCellStyle1;
            this.grdManualTests.Location = new Point(3, 3);
            this.grdManualTests.MinimumSize = new Size(0x85, 0x5e);
            this.grdManualTests.Name = "grdManualTests";
            this.grdManualTests.ReadOnly = true;
            this.grdManualTests.RowHeadersVisible = false;
            this.grdManualTests.Size = new Size(0x85, 0x5e);
            this.grdManualTests.TabIndex = 0;
            this.colChk.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colChk.HeaderText = "colChk";
            this.colChk.MinimumWidth = 20;
            this.colChk.Name = "colChk";
            this.colChk.ReadOnly = true;
            this.colChk.Resizable = DataGridViewTriState.False;
            this.colChk.Width = 20;
            this.colColor.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.BackColor = Color.Red;
            this.colColor.DefaultCellStyle = dataGridViewCellStyle2;
            this.colColor.HeaderText = "colPic";
            this.colColor.MaxInputLength = 0;
            this.colColor.Name = "colColor";
            this.colColor.ReadOnly = true;
            this.colColor.Resizable = DataGridViewTriState.False;
            this.colColor.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colColor.Width = 0x17;
            this.colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colName.HeaderText = "colName";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Resizable = DataGridViewTriState.False;
            this.colName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.btnSaveImage.Anchor = AnchorStyles.Bottom;
            this.btnSaveImage.Location = new Point(0x16, 0x67);
            this.btnSaveImage.Name = "btnSaveImage";
            this.btnSaveImage.Size = new Size(0x5f, 0x17);
            this.btnSaveImage.TabIndex = 1;
            this.btnSaveImage.Text = "Save Image...";
            this.btnSaveImage.UseVisualStyleBackColor = true;
            this.btnSaveImage.Click += new EventHandler(this.btnSaveImage_Click);
            this.btnCompareSelectPairs.Anchor = AnchorStyles.Bottom;
            this.btnCompareSelectPairs.Location = new Point(0x16, 0x84);
            this.btnCompareSelectPairs.Name = "btnCompareSelectPairs";
            this.btnCompareSelectPairs.Size = new Size(0x5f, 0x17);
            this.btnCompareSelectPairs.TabIndex = 2;
            this.btnCompareSelectPairs.Text = "Select Pairs >>>";
            this.btnCompareSelectPairs.UseVisualStyleBackColor = true;
            this.btnCompareSelectPairs.Click += new EventHandler(this.btnCompareSelectPairs_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlScrollPanel);
            this.DoubleBuffered = true;
            this.Name = "ManualTestPane";
            this.Size = new Size(0x322, 0x23c);
            this.Load += new EventHandler(this.ManualTestPane_Load);
            this.pnlScrollPanel.ResumeLayout(false);
            this.pnlScrollPanel.PerformLayout();
            this.tblDataPaneMain.ResumeLayout(false);
            this.tblDataPaneMain.PerformLayout();
            this.flowManualMenu.ResumeLayout(false);
            this.flowManualMenu.PerformLayout();
            this.pnlChartData.ResumeLayout(false);
            this.pnlCompare.ResumeLayout(false);
            this.pnlCompare.PerformLayout();
            this.flowCompareMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdManualTests)).EndInit();
            this.ResumeLayout(false);
        }

        public ManualTestPane()
        {
            // There are 28 pair flags and 8 wire flags, all set to true, so every pair and wire is
            // shown until the Select Pairs dialog changes them.
            this.chartActivePairs = new bool[28];
            for (int i = 0; i < this.chartActivePairs.Length; i++)
                this.chartActivePairs[i] = true;
            this.chartActiveWires = new bool[8];
            for (int i = 0; i < this.chartActiveWires.Length; i++)
                this.chartActiveWires[i] = true;
            this.InitializeComponent();
            // The checkbox values are set as explicit boxed objects. grdManualTests_CellClick
            // compares a cell's value to FalseValue by reference, so these objects decide which
            // branch runs.
            this.colChk.FalseValue = false;
            this.colChk.TrueValue = true;
            this.colChk.IndeterminateValue = null;
            // These handlers are attached only after InitializeComponent, because the grid and
            // combo box do not exist before it runs.
            this.grdManualTests.CellClick += new DataGridViewCellEventHandler(this.grdManualTests_CellClick);
            this.cboChartTest.SelectedValueChanged += new EventHandler(this.cboChartTest_SelectedValueChanged);
            this.toolTip = new ToolTip();
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.ShowAlways = true;
            this.toolTip.SetToolTip(this.cboChartTest, "Test to View");
            this.toolTip.SetToolTip(this.btnCompareSelectPairs, "Select Wire Pairs to View");
            this.toolTip.SetToolTip(this.btnSaveImage, "Save an image of the data currently being viewed");
            this.toolTip.SetToolTip(this.btnCompare, "Compare Multiple Manual Tests");
            this.toolTip.SetToolTip(this.btnChartData, "View a Single Manual Test");
        }

        private void cboChartTest_SelectedValueChanged(object sender, EventArgs e)
        {
            // A cleared selection, or an item that is not a ManualTest, leaves the panel as it is.
            if ((this.cboChartTest.SelectedItem == null) || !(this.cboChartTest.SelectedItem is ManualTest))
                return;
            ManualTest item = (ManualTest)this.cboChartTest.SelectedItem;
            // A cached view is swapped into the panel without being rebuilt.
            if (rightPanes.ContainsKey(item))
            {
                this.pnlRightSide.Controls.Clear();
                this.pnlRightSide.Controls.Add(rightPanes[item]);
                return;
            }
            // The kind of view follows the runtime type of the test. A test that matches none of
            // the branches leaves control null, and the right panel stays unchanged.
            UserControl control = null;
            if (item as ManualDMMTest != null)
            {
                DMMTabularView view = new DMMTabularView();
                view.OpenManualTest((ManualDMMTest)item);
                view.Text = "Manual DMM Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString();
                control = view;
            }
            else if (item as ManualAudioTest != null)
            {
                AudioView view = new AudioView();
                view.OpenManualTest((ManualAudioTest)item);
                view.Text = "Manual Audio Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString();
                control = view;
            }
            else if (item as ManualRFLevelTest != null)
            {
                RFLevelView view = new RFLevelView();
                view.OpenManualTest((ManualRFLevelTest)item);
                view.Text = "Manual RF Level Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString();
                control = view;
            }
            else if (item as ManualRFSpectrumTest != null)
            {
                RFSpectrumView view = new RFSpectrumView();
                // RF spectrum and FDR views take a graph-info object that holds tests and colors,
                // instead of OpenManualTest. A single test is drawn in gray.
                RFSpectrumView.RFSpectrumGraphInfo info = new RFSpectrumView.RFSpectrumGraphInfo("RF Spectrum Manual Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString(), RFSpectrumView.RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST);
                info.AddTest(new RFSpectrumView.RFSpectrumTestInfo(item, Color.Gray));
                view.OpenGraph(info);
                control = view;
            }
            else if (item as ManualNLJDTest != null)
            {
                NLJDView view = new NLJDView();
                view.OpenManualTest((ManualNLJDTest)item);
                view.Text = "Manual NLJD Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString();
                control = view;
            }
            else if (item as ManualFDRTest != null)
            {
                FDRView2 view = new FDRView2();
                FDRView2.FDRGraphInfo info = new FDRView2.FDRGraphInfo("FDR Manual Test: " + item.Name + " - " + item.Date.ToShortDateString() + " " + item.Date.ToLongTimeString(), FDRView2.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
                info.AddTest(new FDRView2.FDRTestInfo(item, Color.Gray));
                view.OpenGraph(info);
                control = view;
            }
            // The new view is cached before it is shown, so selecting the same test again reuses
            // it.
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                rightPanes.Add(item, control);
                this.pnlRightSide.Controls.Clear();
                this.pnlRightSide.Controls.Add(control);
            }
        }

        /// <summary>
        /// A click on the check column toggles whether a test is visible in the open comparison,
        /// and a click on the color column changes its color there. Both write through the grid row
        /// index.
        /// </summary>
        private void grdManualTests_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.grdManualTests.Columns.Contains("colChk") && (e.ColumnIndex == this.grdManualTests.Columns["colChk"].Index))
            {
                // The check compares object references, not values. A cell holds the FalseValue
                // object only after the else branch has stored it, so a new row holding a
                // separately boxed true always takes the hide path on its first click. Later
                // clicks then alternate.
                if (this.grdManualTests["colChk", e.RowIndex].Value == this.colChk.FalseValue)
                {
                    this.grdManualTests["colChk", e.RowIndex].Value = this.colChk.TrueValue;
                    this.grdManualTests["colChk", e.RowIndex].ToolTipText = "Hide Data from \"" + ((ManualTest)this.grdManualTests["colName", e.RowIndex].Value).Name + "\"";
                    // Each Tests collection is indexed by the grid row number. This relies on the
                    // comparison graphs having received one test per row, in row order, as
                    // btnCompare_Click adds them.
                    if (this.graphInfo != null)
                        foreach (MultiGraphPane.GraphInfo gin in graphInfo)
                            gin.Tests[e.RowIndex].Visible = true;
                    // Only one of the FDR and RF spectrum infos can be set, so the else-if reaches
                    // whichever dedicated view is open.
                    if (fdrGraphInfo != null)
                        fdrGraphInfo.Tests[e.RowIndex].Visible = true;
                    else if (rfSpectrumGraphInfo != null)
                        rfSpectrumGraphInfo.Tests[e.RowIndex].Visible = true;
                }
                else
                {
                    this.grdManualTests["colChk", e.RowIndex].Value = this.colChk.FalseValue;
                    this.grdManualTests["colChk", e.RowIndex].ToolTipText = "Show Data from \"" + ((ManualTest)this.grdManualTests["colName", e.RowIndex].Value).Name + "\"";
                    if (this.graphInfo != null)
                        foreach (MultiGraphPane.GraphInfo gin in graphInfo)
                            gin.Tests[e.RowIndex].Visible = false;
                    if (fdrGraphInfo != null)
                        fdrGraphInfo.Tests[e.RowIndex].Visible = false;
                    else if (rfSpectrumGraphInfo != null)
                        rfSpectrumGraphInfo.Tests[e.RowIndex].Visible = false;
                }
            }
            else if (grdManualTests.Columns.Contains("colColor") && e.ColumnIndex == this.grdManualTests.Columns["colColor"].Index)
            {
                // A cancelled dialog changes nothing. The chosen color becomes the BackColor of
                // the swatch cell, which DoubleBufferedTable paints, and is applied to the
                // matching test in each open comparison graph.
                using (ColorDialog dialog = new ColorDialog())
                {
                    if (dialog.ShowDialog(this.TopLevelControl) == DialogResult.OK)
                    {
                        this.grdManualTests["colColor", e.RowIndex].Style.BackColor = dialog.Color;
                        if (this.graphInfo != null)
                            foreach (MultiGraphPane.GraphInfo gin in this.graphInfo)
                                gin.Tests[e.RowIndex].Color = dialog.Color;
                        if (this.fdrGraphInfo != null)
                            this.fdrGraphInfo.Tests[e.RowIndex].Color = dialog.Color;
                        else if (this.rfSpectrumGraphInfo != null)
                            this.rfSpectrumGraphInfo.Tests[e.RowIndex].Color = dialog.Color;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each test as a grid row that starts checked with a default color, and also adds it
        /// to the single-test combo box.
        /// </summary>
        public void AddTests(ICollection<ManualTest> tests)
        {
            foreach (ManualTest test in tests)
            {
                // Every test must have exactly the same runtime type as the test in row 0,
                // compared with GetType, so a subclass counts as a different type. On a mismatch
                // this throws partway through, and the earlier tests from the same call stay in
                // the grid and combo box.
                if (this.grdManualTests.Rows.Count > 0 && this.grdManualTests["colName", 0].Value.GetType() != test.GetType())
                    throw new InvalidOperationException("Cannot add tests of type " + test.GetType().Name +
                        " to a ManualTestPane that already contains tests of type " + this.grdManualTests["colName", 0].Value.GetType().Name + ".");
                int index = this.grdManualTests.Rows.Add();
                this.grdManualTests["colChk", index].Value = true;
                // Colors cycle through defaultColors, so the twelfth row (index 11) gets Red
                // again.
                this.grdManualTests["colColor", index].Style.BackColor = defaultColors[index % defaultColors.Length];
                this.grdManualTests["colName", index].Value = test;
                this.grdManualTests["colChk", index].ToolTipText = "Hide Data from \"" + test.Name + "\"";
                this.grdManualTests["colColor", index].ToolTipText = "Select Color for Data from \"" + test.Name + "\"";
                this.cboChartTest.Items.Add(test);
            }
            // Beyond four rows the grid gets 22 pixels per row plus 10, so 6 rows give 142. With
            // four rows or fewer it stays at 94, which is its minimum height.
            if (this.grdManualTests.Rows.Count > 4)
                this.grdManualTests.Height = 22 * this.grdManualTests.Rows.Count + 10;
            else
                this.grdManualTests.Height = 94;
        }

        /// <summary>
        /// Runs the Compare button handler, so the compare menu and view appear exactly as they do
        /// after a click.
        /// </summary>
        public void ShowCompare()
        {
            this.btnCompare_Click(this, new EventArgs());
        }

        /// <summary>
        /// Does nothing for a test that was not loaded through AddTests. Setting SelectedItem
        /// raises the change event, which builds or fetches the view. If the test was already
        /// selected, no event fires, and the direct call inside btnChartData_Click puts its view
        /// back.
        /// </summary>
        public void ShowTest(ManualTest test)
        {
            if (this.cboChartTest.Items.Contains(test))
            {
                this.cboChartTest.SelectedItem = test;
                this.btnChartData_Click(this, new EventArgs());
            }
        }

        #region Event Handlers
        private void btnChartData_Click(object sender, EventArgs e)
        {
            // With no test selected, choosing item 0 raises the change event that builds its view.
            // Otherwise the handler is called directly, because the right panel may still hold the
            // comparison view.
            if (this.cboChartTest.SelectedItem == null || !(this.cboChartTest.SelectedItem is ManualTest))
            {
                if (this.cboChartTest.Items.Count > 0 && this.cboChartTest.Items[0] is ManualTest)
                    this.cboChartTest.SelectedItem = this.cboChartTest.Items[0];
            }
            else
                this.cboChartTest_SelectedValueChanged(sender, e);
            this.btnCompare.BackgroundImage = Resources.taskButtonOff;
            this.btnChartData.BackgroundImage = Resources.taskButtonOn;
            this.pnlCompare.Visible = false;
            this.pnlChartData.Visible = true;
        }

        /// <summary>
        /// Switches the menu to compare mode, then shows the comparison view, building it on the
        /// first call.
        /// </summary>
        private void btnCompare_Click(object sender, EventArgs e)
        {
            this.btnCompare.BackgroundImage = Resources.taskButtonOn;
            this.btnChartData.BackgroundImage = Resources.taskButtonOff;
            this.pnlCompare.Visible = true;
            this.pnlChartData.Visible = false;
            // The comparison is built only once. Tests added after that are not in it, and later
            // clicks just put the same view back.
            if (this.comparePane == null)
            {
                MultiGraphPane pane = new MultiGraphPane();
                // This placeholder title stays when the grid is empty or when the type of row 0
                // matches none of the branches below.
                pane.Title = "There is no manual test data available for the selected test type.";
                if (!this.grdManualTests.Columns.Contains("colName") || !this.grdManualTests.Columns.Contains("colChk") || !this.grdManualTests.Columns.Contains("colColor") || this.grdManualTests.Rows.Count <= 0)
                {
                    pane.Dock = DockStyle.Fill;
                    this.comparePane = pane;
                    this.pnlRightSide.Controls.Clear();
                    this.pnlRightSide.Controls.Add(this.comparePane);
                }
                else
                {
                    // Row 0 decides the test type. AddTests makes every row have that type, so
                    // each loop adds one test per row, in row order, with the row's current swatch
                    // color.
                    if (this.grdManualTests["colName", 0].Value as ManualDMMTest != null)
                    {
                        pane.Title = "Manual DMM - Graphical Comparison";
                        // A DMM comparison gets six graphs, one per GRAPH_TYPE from VDC_GRAPH to
                        // IAC_GRAPH. They are built the same way from all rows and share the same
                        // pair and wire arrays.
                        MultiGraphPane.GraphInfo info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.VDC_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [VDC]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.VAC_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [VAC]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.R_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [RES]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.CAP_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [CAP]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.IDC_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [IDC]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.IAC_GRAPH, this.chartActivePairs, this.chartActiveWires, "DMM [IAC]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualDMMTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualDMMTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                    }
                    else if (this.grdManualTests["colName", 0].Value as ManualAudioTest != null)
                    {
                        pane.Title = "Manual Audio - Graphical Comparison";
                        MultiGraphPane.GraphInfo info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.AUDIO_GRAPH, this.chartActivePairs, this.chartActiveWires, "Audio", 400);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualAudioTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualAudioTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                    }
                    else if (this.grdManualTests["colName", 0].Value as ManualRFLevelTest != null)
                    {
                        pane.Title = "Manual RF Level - Graphical Comparison";
                        MultiGraphPane.GraphInfo info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.RF_LEVEL, this.chartActivePairs, this.chartActiveWires, "RF Level", 400);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualRFLevelTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualRFLevelTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                    }
                    else if (this.grdManualTests["colName", 0].Value as ManualRFSpectrumTest != null)
                    {
                        // RF spectrum and FDR comparisons use their own view instead of
                        // MultiGraphPane. The unused pane is dropped, the Select Pairs button is
                        // hidden, and the method returns early without adding anything to
                        // graphInfo.
                        RFSpectrumView view = new RFSpectrumView();
                        RFSpectrumView.RFSpectrumGraphInfo info = new RFSpectrumView.RFSpectrumGraphInfo("Manual RF Spectrum: Graphical Comparison", RFSpectrumView.RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualRFSpectrumTest != null)
                                info.AddTest(new RFSpectrumView.RFSpectrumTestInfo((ManualRFSpectrumTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.rfSpectrumGraphInfo = info;
                        view.OpenGraph(info);
                        view.Dock = DockStyle.Fill;
                        this.comparePane = view;
                        this.btnCompareSelectPairs.Visible = false;
                        this.pnlRightSide.Controls.Clear();
                        this.pnlRightSide.Controls.Add(this.comparePane);
                        return;
                    }
                    else if (this.grdManualTests["colName", 0].Value as ManualNLJDTest != null)
                    {
                        pane.Title = "Manual NLJD - Graphical Comparison";
                        // An NLJD comparison gets two graphs, NLJD_SECOND and NLJD_THIRD, built in
                        // the same way as the DMM graphs.
                        MultiGraphPane.GraphInfo info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.NLJD_SECOND, this.chartActivePairs, this.chartActiveWires, "NLJD [2nd]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualNLJDTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualNLJDTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                        info = new MultiGraphPane.GraphInfo(MultiGraphPane.GRAPH_TYPE.NLJD_THIRD, this.chartActivePairs, this.chartActiveWires, "NLJD [3rd]", 200);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualNLJDTest != null)
                                info.AddTest(new MultiGraphPane.TestInfo((ManualNLJDTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.graphInfo.Add(info);
                        pane.AddGraph(info);
                    }
                    else if (this.grdManualTests["colName", 0].Value as ManualFDRTest != null)
                    {
                        FDRView2 view = new FDRView2();
                        FDRView2.FDRGraphInfo info = new FDRView2.FDRGraphInfo("Manual FDR: Graphical Comparison", FDRView2.FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS);
                        for (int i = 0; i < this.grdManualTests.Rows.Count; i++)
                            if (this.grdManualTests["colName", i].Value as ManualFDRTest != null)
                                info.AddTest(new FDRView2.FDRTestInfo((ManualFDRTest)this.grdManualTests["colName", i].Value, this.grdManualTests["colColor", i].Style.BackColor));
                        this.fdrGraphInfo = info;
                        view.OpenGraph(info);
                        view.Dock = DockStyle.Fill;
                        this.comparePane = view;
                        this.btnCompareSelectPairs.Visible = false;
                        this.pnlRightSide.Controls.Clear();
                        this.pnlRightSide.Controls.Add(this.comparePane);
                        return;
                    }
                    // Reached for DMM, audio, RF level and NLJD tests. It is also reached for a
                    // type in row 0 that no branch matches, which shows an empty pane with the
                    // placeholder title.
                    pane.Dock = DockStyle.Fill;
                    this.comparePane = pane;
                    this.pnlRightSide.Controls.Clear();
                    this.pnlRightSide.Controls.Add(this.comparePane);
                }
            }
            else
            {
                // The already built comparison view is shown again as it is.
                this.pnlRightSide.Controls.Clear();
                this.pnlRightSide.Controls.Add(this.comparePane);
            }
        }

        /// <summary>
        /// Opens the pair dialog next to the right panel, then pushes the chosen pairs and wires
        /// into every MultiGraphPane graph.
        /// </summary>
        private void btnCompareSelectPairs_Click(object sender, EventArgs e)
        {
            using (PairQuery query = new PairQuery())
            {
                // Find the coordinates of the upper left corner of pnlRightSide
                Point location = this.pnlRightSide.RectangleToScreen(new Rectangle(0, 0, 1, 1)).Location;
                // offset its height if necessary
                if (query.Height > this.pnlRightSide.Height)
                    location.Y -= (query.Height - this.pnlRightSide.Height) / 2;
                // reposition it if it ends up appearing off the bottom of the screen
                Rectangle screen = Screen.FromPoint(location).WorkingArea;
                // Keeps the dialog inside the working area. For example, with a working area
                // starting at 0 and 1040 high, a 600-high dialog placed at Y 700 would reach 1300,
                // so Y becomes 440.
                if (query.Height + location.Y > screen.Bottom)
                    location.Y = screen.Y + (screen.Height - query.Height);
                // Move this PairQuery window to its new location
                query.Location = location;
                // The dialog receives the shared arrays, and whatever it returns replaces them.
                // The result is read however the dialog was closed. graphInfo is empty for FDR and
                // RF spectrum comparisons, where this button is hidden.
                query.SelectedPairs = this.chartActivePairs;
                query.SelectedWires = this.chartActiveWires;
                query.ShowDialog(this.TopLevelControl);
                this.chartActivePairs = query.SelectedPairs;
                foreach (MultiGraphPane.GraphInfo gin in this.graphInfo)
                    gin.ActivePairs = this.chartActivePairs;
                this.chartActiveWires = query.SelectedWires;
                foreach (MultiGraphPane.GraphInfo gin in this.graphInfo)
                    gin.ActiveWires = this.chartActiveWires;
            }
        }

        /// <summary>
        /// Back colors are set when the control loads.
        /// </summary>
        private void ManualTestPane_Load(object sender, EventArgs e)
        {
            this.pnlRightSide.BackColor = SystemColors.Control;
            this.tblDataPaneMain.BackColor = SystemColors.Control;
        }

        private void btnSaveImage_Click(object sender, EventArgs e)
        {
            // Create a dialog box for naming and saving the image file
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Save Manual Test Comparison Image";
            dialog.Filter = "Bitmap (*.bmp)|*.bmp|JPEG Image (*.jpg)|*.jpg";
            // FilterIndex counts from 1, so 2 preselects JPEG. The format is chosen from the
            // filter index the user leaves selected, not from the extension typed in the file
            // name.
            dialog.FilterIndex = 2;
            if (dialog.ShowDialog(this.TopLevelControl) == DialogResult.OK)
            {
                // If a MultiGraphPane is showing, hide its controls
                if (this.pnlRightSide.Controls.Count > 0 && this.pnlRightSide.Controls[0] as MultiGraphPane != null)
                    ((MultiGraphPane)this.pnlRightSide.Controls[0]).ShowControls = false;
                // Set the appropriate image format
                ImageFormat format;
                {
                    // Draw the right panel to a bitmap
                    Bitmap bitmap = this.drawToBitmap(this.pnlRightSide);
                    if (dialog.FilterIndex == 1)
                        format = ImageFormat.Bmp;
                    else
                        format = ImageFormat.Jpeg;
                    // Save the bitmap to disk
                    try
                    {
                        bitmap.Save(dialog.FileName, format);
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(this.TopLevelControl, "The following error occurred while trying to save the image file:" + Environment.NewLine + x.Message,
                            "Image Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    bitmap.Dispose();
                }
                // If a MultiGraphPane is showing, unhide its controls
                if (this.pnlRightSide.Controls.Count > 0 && this.pnlRightSide.Controls[0] as MultiGraphPane != null)
                    ((MultiGraphPane)this.pnlRightSide.Controls[0]).ShowControls = true;
            }
            dialog.Dispose();
        }

        // Draws the control and then each visible child at its place: under Mono, DrawToBitmap
        // paints the control alone.
        private Bitmap drawToBitmap(Control ctrl)
        {
            // The bitmap matches the control's size, and each child's image is drawn at that
            // child's Location within it.
            Bitmap bitmap = new Bitmap(ctrl.Width, ctrl.Height);
            ctrl.DrawToBitmap(bitmap, new Rectangle(Point.Empty, ctrl.Size));
            // Children are walked from the last index to the first because WinForms keeps the
            // front-most control at index 0, so it is painted last and ends up on top. Hidden and
            // zero-sized children are skipped, because a bitmap cannot have a zero dimension.
            using (Graphics g = Graphics.FromImage(bitmap))
                for (int i = ctrl.Controls.Count - 1; i >= 0; i--)
                    if (ctrl.Controls[i].Visible && ctrl.Controls[i].Width > 0 && ctrl.Controls[i].Height > 0)
                        using (Bitmap child = this.drawToBitmap(ctrl.Controls[i]))
                            g.DrawImageUnscaled(child, ctrl.Controls[i].Location);
            return bitmap;
        }

        /// <summary>
        /// Records a control and, recursively, its children into an enhanced metafile that the
        /// caller owns and must dispose.
        /// </summary>
        private Metafile drawToMetafile(Control ctrl)
        {
            using (Graphics mg = this.CreateGraphics())
            {
                // The screen device context of this control serves only as the reference device
                // for creating the metafile.
                IntPtr mFhdc = mg.GetHdc();
                // Initialize a metafile
                Metafile meta = new Metafile(mFhdc, EmfType.EmfOnly);
                // Create a graphics object from the metafile
                using (Graphics g = Graphics.FromImage(meta))
                {
                    IntPtr hdc = g.GetHdc();
                    // Send WM_PRINT (client and non-client areas) to draw to the metafile
                    Message m = Message.Create(ctrl.Handle, 0x317, hdc, new IntPtr(6));
                    this.DefWndProc(ref m);
                    // Draw the child controls to the metafile
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        // Each child is recorded into its own metafile, drawn at its location in
                        // the parent, and then disposed.
                        Metafile temp = this.drawToMetafile(ctrl.Controls[i]);
                        g.DrawImage(temp, ctrl.Controls[i].Location);
                        temp.Dispose();
                    }
                    // The device context is released before the metafile's Graphics is disposed,
                    // and before the metafile is returned.
                    g.ReleaseHdc();
                }
                return meta;
            }
        }

        private void pnlScrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Invalidating the panel together with its children, then updating at once, repaints
            // all of the scrolled content during the scroll.
            this.pnlScrollPanel.Invalidate(true);
            this.pnlScrollPanel.Update();
        }

        private void tblDataPaneMain_MouseClick(object sender, MouseEventArgs e)
        {
            // The background click handlers below ask for focus on lblChartTest or btnCompare, so
            // a click on empty space moves focus toward those controls rather than leaving it
            // where it was.
            this.lblChartTest.Focus();
        }

        private void flowManualMenu_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblChartTest.Focus();
        }

        private void flowCompareMenu_MouseClick(object sender, MouseEventArgs e)
        {
            this.btnCompare.Focus();
        }

        private void pnlCompare_MouseClick(object sender, MouseEventArgs e)
        {
            this.btnCompare.Focus();
        }

        private void pnlChartData_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblChartTest.Focus();
        }

        private void lblChartTest_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblChartTest.Focus();
        }

        private void pnlRightSide_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblChartTest.Focus();
        }
        #endregion

        /// <summary>
        /// Grid that uses double buffering and never shows a selection, so each color cell always
        /// shows its own color.
        /// </summary>
        private class DoubleBufferedTable : DataGridView
        {
            public DoubleBufferedTable()
            {
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
            {
                base.OnCellMouseDown(e);
                // Selection is cleared on mouse press, on release and on every selection change,
                // so no cell is ever drawn highlighted over its swatch color.
                this[e.ColumnIndex, e.RowIndex].Selected = false;
            }

            protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
            {
                base.OnCellMouseUp(e);
                this[e.ColumnIndex, e.RowIndex].Selected = false;
            }

            protected override void OnSelectionChanged(EventArgs e)
            {
                base.OnSelectionChanged(e);
                foreach (DataGridViewCell cell in this.SelectedCells)
                    cell.Selected = false;
            }

            /// <summary>
            /// Color cells are drawn as swatches. The background in the cell's BackColor is painted
            /// first. Then a 5-pixel pen in the grid background color, drawn 2 pixels inside the
            /// cell, covers its outer edge, and a 1-pixel black outline is drawn 4 pixels in. A
            /// 23-pixel-wide cell therefore gets an outline 15 pixels wide.
            /// </summary>
            protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
            {
                base.OnCellPainting(e);
                if (this.Columns.Contains("colColor") && e.ColumnIndex == this.Columns["colColor"].Index)
                {
                    e.PaintBackground(e.CellBounds, false);
                    using (Pen erasePen = new Pen(this.BackgroundColor, 5))
                        e.Graphics.DrawRectangle(erasePen, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4));
                    using (Pen blackPen = new Pen(Color.Black, 1))
                        e.Graphics.DrawRectangle(blackPen, new Rectangle(e.CellBounds.X + 4, e.CellBounds.Y + 4, e.CellBounds.Width - 8, e.CellBounds.Height - 8));
                    // Setting Handled stops the default painting, which would otherwise fill the
                    // whole cell again.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Double-buffered panel used as the outer scroll container of the pane.
        /// </summary>
        public class FixedScrollablePanel : Panel
        {
            public FixedScrollablePanel()
            {
                this.DoubleBuffered = true;
            }

            protected override Point ScrollToControl(Control activeControl)
            {
                // Returning the current scroll position means that focusing a child never scrolls
                // the panel to bring it into view, so clicking a control does not make the content
                // jump.
                return this.AutoScrollPosition;
            }
        }
    }
}
