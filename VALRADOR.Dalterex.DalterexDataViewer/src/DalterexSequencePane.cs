/*
 * Builds a two-column layout inside a scrollable panel: a fixed 150-pixel menu on the left and, on
 * the right, a panel that shows one control at a time. OpenSequence must be called before anything
 * is shown; it stores the sequences, picks the stages in the combo boxes and switches to summary
 * mode. In summary mode, changing either compare stage reopens the single shared
 * SequenceSummaryView. In stage data mode, cboView lists only the tests of seq1's chosen stage
 * that have data, and each stage and view name pair gets its control built once, cached in
 * stageViews and reused. The showingSummary flag decides which combo box changes may redraw the
 * right side.
 */
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    using VALRADOR.Dalterex;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using VALRADOR.Dalterex.Properties;

    /// <summary>
    /// The pane of a recorded sequence: a menu on the left, and on the right either the summary of
    /// two stages compared or one view of the data of a single stage.
    /// </summary>
    public class DalterexSequencePane : UserControl
    {
        private IContainer components;
        private ManualTestPane.FixedScrollablePanel pnlScrollPanel;
        private TableLayoutPanel tblDataPaneMain;
        private FlowLayoutPanel flowSequenceMenu;
        private Panel pnlRightSide;
        private Button btnSummary;
        private RoundedPanel pnlSummary;
        private Label lblStage1;
        private ComboBox cboStage1;
        private Label lblStage2;
        private ComboBox cboStage2;
        private Button btnStageData;
        private RoundedPanel pnlStageData;
        private Label lblStage;
        private ComboBox cboStage;
        private Label lblView;
        private ComboBox cboView;
        private DalterexJobPane jobPane;
        private Sequence seq1;
        private Sequence seq2;
        /// <summary>
        /// Created on the first showSummary call and then reused for every later summary.
        /// </summary>
        private SequenceSummaryView summaryView = null;
        /// <summary>
        /// Starts true because the menu starts with Summary chosen; showStageView does nothing
        /// while it is true.
        /// </summary>
        private bool showingSummary = true;
        /// <summary>
        /// Cache of stage data views, keyed first by stage and then by view name; the views stay
        /// alive while hidden and are only disposed in Dispose.
        /// </summary>
        private Dictionary<Sequence.Stage, Dictionary<string, UserControl>> stageViews = new Dictionary<Sequence.Stage, Dictionary<string, UserControl>>();
        // The stages in the order of every stage combo box.
        private static readonly Sequence.Stage[] stages = new Sequence.Stage[] { Sequence.Stage.OnHook, Sequence.Stage.OffHook, Sequence.Stage.Disconnected, Sequence.Stage.OpenCircuit, Sequence.Stage.Eol };

        public DalterexJobPane JobPane
        {
            get { return this.jobPane; }
            set { this.jobPane = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the control currently on the right side is a child control, so the cached
                // views and the summary view are disposed here explicitly; the right side is
                // emptied first so none of them is still shown when disposed.
                this.pnlRightSide.Controls.Clear();
                foreach (Dictionary<string, UserControl> views in stageViews.Values)
                    foreach (Control con in views.Values)
                        con.Dispose();
                stageViews.Clear();
                if (summaryView != null)
                    summaryView.Dispose();
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Summary starts as the chosen menu entry: its button gets the on image and only the
        /// summary panel is visible, which matches showingSummary starting as true.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlScrollPanel = new ManualTestPane.FixedScrollablePanel();
            this.tblDataPaneMain = new TableLayoutPanel();
            this.flowSequenceMenu = new FlowLayoutPanel();
            this.pnlRightSide = new Panel();
            this.btnSummary = new Button();
            this.pnlSummary = new RoundedPanel(this.components);
            this.lblStage1 = new Label();
            this.cboStage1 = new ComboBox();
            this.lblStage2 = new Label();
            this.cboStage2 = new ComboBox();
            this.btnStageData = new Button();
            this.pnlStageData = new RoundedPanel(this.components);
            this.lblStage = new Label();
            this.cboStage = new ComboBox();
            this.lblView = new Label();
            this.cboView = new ComboBox();
            this.pnlScrollPanel.SuspendLayout();
            this.tblDataPaneMain.SuspendLayout();
            this.flowSequenceMenu.SuspendLayout();
            this.pnlSummary.SuspendLayout();
            this.pnlStageData.SuspendLayout();
            this.SuspendLayout();
            this.pnlScrollPanel.AutoScroll = true;
            this.pnlScrollPanel.Controls.Add(this.tblDataPaneMain);
            this.pnlScrollPanel.Dock = DockStyle.Fill;
            this.pnlScrollPanel.Margin = new Padding(0);
            this.pnlScrollPanel.Name = "pnlScrollPanel";
            this.pnlScrollPanel.Size = new Size(0x322, 0x23c);
            this.tblDataPaneMain.Dock = DockStyle.Top;
            this.tblDataPaneMain.AutoSize = true;
            this.tblDataPaneMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tblDataPaneMain.ColumnCount = 2;
            this.tblDataPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150f));
            this.tblDataPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tblDataPaneMain.Controls.Add(this.flowSequenceMenu, 0, 0);
            this.tblDataPaneMain.Controls.Add(this.pnlRightSide, 1, 0);
            this.tblDataPaneMain.Location = new Point(0, 0);
            this.tblDataPaneMain.Margin = new Padding(0);
            this.tblDataPaneMain.Name = "tblDataPaneMain";
            this.tblDataPaneMain.RowCount = 1;
            this.tblDataPaneMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tblDataPaneMain.Size = new Size(0x322, 0x158);
            this.flowSequenceMenu.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.flowSequenceMenu.AutoSize = true;
            this.flowSequenceMenu.BackColor = DataViewerColors.DarkBackground;
            this.flowSequenceMenu.Controls.Add(this.btnSummary);
            this.flowSequenceMenu.Controls.Add(this.pnlSummary);
            this.flowSequenceMenu.Controls.Add(this.btnStageData);
            this.flowSequenceMenu.Controls.Add(this.pnlStageData);
            this.flowSequenceMenu.Margin = new Padding(0);
            this.flowSequenceMenu.Name = "flowSequenceMenu";
            this.flowSequenceMenu.Padding = new Padding(3, 0, 0, 0);
            this.flowSequenceMenu.Size = new Size(150, 344);
            this.pnlRightSide.AutoSize = true;
            this.pnlRightSide.Dock = DockStyle.Fill;
            this.pnlRightSide.Margin = new Padding(0);
            this.pnlRightSide.MinimumSize = new Size(600, 300);
            this.pnlRightSide.Name = "pnlRightSide";
            this.pnlRightSide.Padding = new Padding(0, 0, 0, 30);
            this.pnlRightSide.Size = new Size(644, 344);
            this.initMenuButton(this.btnSummary, "btnSummary", "Summary", Resources.taskButtonOn);
            this.btnSummary.Click += new EventHandler(this.btnSummary_Click);
            this.initMenuPanel(this.pnlSummary, "pnlSummary", this.lblStage1, "Compare Stage:", this.cboStage1, this.lblStage2, "With Stage:", this.cboStage2);
            this.initMenuButton(this.btnStageData, "btnStageData", "Stage Data", Resources.taskButtonOff);
            this.btnStageData.Click += new EventHandler(this.btnStageData_Click);
            this.initMenuPanel(this.pnlStageData, "pnlStageData", this.lblStage, "Select a Stage:", this.cboStage, this.lblView, "Select a View:", this.cboView);
            this.pnlStageData.Visible = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.pnlScrollPanel);
            this.DoubleBuffered = true;
            this.Name = "DalterexSequencePane";
            this.Size = new Size(0x322, 0x23c);
            this.pnlScrollPanel.ResumeLayout(false);
            this.pnlScrollPanel.PerformLayout();
            this.tblDataPaneMain.ResumeLayout(false);
            this.tblDataPaneMain.PerformLayout();
            this.flowSequenceMenu.ResumeLayout(false);
            this.flowSequenceMenu.PerformLayout();
            this.pnlSummary.ResumeLayout(false);
            this.pnlStageData.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared styling for both menu buttons; the click handlers later swap the background image
        /// between taskButtonOn and taskButtonOff to mark the active entry.
        /// </summary>
        private void initMenuButton(Button button, string name, string text, Image image)
        {
            button.BackColor = DataViewerColors.DarkBackground;
            button.BackgroundImage = image;
            button.BackgroundImageLayout = ImageLayout.Stretch;
            button.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            button.ForeColor = Color.White;
            button.Name = name;
            button.Size = new Size(141, 40);
            button.Text = text;
            button.UseVisualStyleBackColor = false;
        }

        /// <summary>
        /// Stacks a label, a combo box, a second label and a second combo box down the panel;
        /// DropDownList lets the user pick only listed items, so SelectedItem is always one of the
        /// strings added to the list.
        /// </summary>
        private void initMenuPanel(RoundedPanel panel, string name, Label label1, string text1, ComboBox combo1, Label label2, string text2, ComboBox combo2)
        {
            panel.BackColor = SystemColors.Control;
            panel.Controls.Add(label1);
            panel.Controls.Add(combo1);
            panel.Controls.Add(label2);
            panel.Controls.Add(combo2);
            panel.Name = name;
            panel.Radius = 15;
            panel.RoundBottomLeft = true;
            panel.RoundTopLeft = true;
            panel.Size = new Size(0x9b, 0x80);
            label1.Location = new Point(8, 13);
            label1.Size = new Size(0x8a, 0x10);
            label1.Text = text1;
            label1.TextAlign = ContentAlignment.MiddleCenter;
            combo1.DropDownStyle = ComboBoxStyle.DropDownList;
            combo1.Location = new Point(8, 0x20);
            combo1.Size = new Size(0x83, 0x15);
            label2.Location = new Point(8, 0x45);
            label2.Size = new Size(0x8a, 0x10);
            label2.Text = text2;
            label2.TextAlign = ContentAlignment.MiddleCenter;
            combo2.DropDownStyle = ComboBoxStyle.DropDownList;
            combo2.Location = new Point(8, 0x58);
            combo2.Size = new Size(0x83, 0x15);
        }

        /// <summary>
        /// Each stage combo box gets the stage texts in the order of stages, so combo index i
        /// always stands for stages[i].
        /// </summary>
        public DalterexSequencePane()
        {
            this.InitializeComponent();
            foreach (Sequence.Stage stage in stages)
            {
                this.cboStage1.Items.Add(Utility.GetStageText(stage));
                this.cboStage2.Items.Add(Utility.GetStageText(stage));
                this.cboStage.Items.Add(Utility.GetStageText(stage));
            }
            this.cboStage1.SelectedIndexChanged += new EventHandler(this.cboSummaryStage_SelectedIndexChanged);
            this.cboStage2.SelectedIndexChanged += new EventHandler(this.cboSummaryStage_SelectedIndexChanged);
            this.cboStage.SelectedIndexChanged += new EventHandler(this.cboStage_SelectedIndexChanged);
            this.cboView.SelectedIndexChanged += new EventHandler(this.cboView_SelectedIndexChanged);
        }

        /// <summary>
        /// Opens on the summary of stage1 of seq1 compared with stage2 of seq2; the stage data of
        /// single stages is that of seq1.
        /// </summary>
        public void OpenSequence(Sequence seq1, Sequence.Stage stage1, Sequence seq2, Sequence.Stage stage2)
        {
            // Array.IndexOf turns a stage into its combo index, and a stage missing from stages
            // gives -1, which clears the selection. These are set before seq1 is stored, so on a
            // first open showSummary returns at its seq1 check, and the summary is drawn once by
            // the btnSummary_Click call below.
            this.cboStage1.SelectedIndex = Array.IndexOf(stages, stage1);
            this.cboStage2.SelectedIndex = Array.IndexOf(stages, stage2);
            this.seq1 = seq1;
            this.seq2 = seq2;
            // Set after seq1 is stored so that cboStage_SelectedIndexChanged can fill the view
            // list from seq1's stage.
            this.cboStage.SelectedIndex = Array.IndexOf(stages, stage1);
            // Always ends in summary mode, whichever mode the pane was in before.
            this.btnSummary_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Controls.Clear only removes the previous control without disposing it, so cached views
        /// can be shown again later; passing null leaves the right side empty.
        /// </summary>
        private void showRightSide(Control control)
        {
            this.pnlRightSide.Controls.Clear();
            if (control != null)
                this.pnlRightSide.Controls.Add(control);
        }

        private void showSummary()
        {
            // Both compare stages must be chosen; seq2 is not checked here and is passed on as it
            // is.
            if (this.seq1 == null || this.cboStage1.SelectedIndex < 0 || this.cboStage2.SelectedIndex < 0)
                return;
            if (this.summaryView == null)
            {
                this.summaryView = new SequenceSummaryView();
                this.summaryView.Dock = DockStyle.Fill;
            }
            // The first stage is drawn in red and the second in blue.
            this.summaryView.OpenSummary(this.seq1, stages[this.cboStage1.SelectedIndex], Color.Red,
                this.seq2, stages[this.cboStage2.SelectedIndex], Color.Blue);
            this.showRightSide(this.summaryView);
        }

        /// <summary>
        /// Only the disconnected, open circuit and EOL stages carry an FDR test; any other stage
        /// gives null.
        /// </summary>
        private static SequenceFDRTest getFDR(SequenceCoreStage stage)
        {
            if (stage is SequenceDisconnectedStage)
                return ((SequenceDisconnectedStage)stage).FDR;
            if (stage is SequenceOpenCircuitStage)
                return ((SequenceOpenCircuitStage)stage).FDR;
            if (stage is SequenceEOLStage)
                return ((SequenceEOLStage)stage).FDR;
            return null;
        }

        /// <summary>
        /// The names of the views of the tests that the stage holds with data.
        /// </summary>
        private static List<string> getViewNames(SequenceCoreStage stage)
        {
            // The order of the names here becomes the order of cboView's items; a stage with no
            // test data gives an empty list.
            List<string> names = new List<string>();
            if (stage.DMM.HasData)
                names.Add("DMM");
            if (stage.RFLevel.HasData)
                names.Add("RF Level");
            if (stage.RFAntenna.HasData)
                names.Add("RF Antenna");
            if (stage.RFSpectrum.HasData)
                names.Add("RF Spectrum");
            // The null check comes first because stages without an FDR test give null.
            if (getFDR(stage) != null && getFDR(stage).HasData)
                names.Add("FDR");
            if (stage is SequenceDisconnectedStage && ((SequenceDisconnectedStage)stage).Classify.HasData)
                names.Add("Classify");
            if (stage is SequenceOpenCircuitStage && ((SequenceOpenCircuitStage)stage).NLJD.HasData)
                names.Add("NLJD");
            return names;
        }

        /// <summary>
        /// Builds a new view of seq1's stage for one view name. The name comes from cboView, which
        /// is filled only from getViewNames, and every name that method can add has a branch here.
        /// </summary>
        private UserControl createView(Sequence.Stage stageType, string name)
        {
            SequenceCoreStage stage = Utility.GetStage(this.seq1, stageType);
            // For the DMM view the title reads "Sequence DMM Test: " followed by the sequence
            // name, " - " and the stage text.
            string title = "Sequence " + name + " Test: " + this.seq1.Name + " - " + Utility.GetStageText(stageType);
            UserControl control = null;
            if (name == "DMM")
            {
                DMMTabularView view = new DMMTabularView();
                view.OpenSequence(this.seq1, stageType);
                control = view;
            }
            else if (name == "RF Level")
            {
                RFLevelView view = new RFLevelView();
                view.OpenSequence(this.seq1, stageType);
                control = view;
            }
            else if (name == "RF Antenna")
            {
                RFAntennaView view = new RFAntennaView();
                view.OpenSequence(this.seq1, stageType);
                control = view;
            }
            else if (name == "RF Spectrum")
            {
                RFSpectrumView view = new RFSpectrumView();
                RFSpectrumView.RFSpectrumGraphInfo info = new RFSpectrumView.RFSpectrumGraphInfo(title, RFSpectrumView.RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST);
                info.AddTest(new RFSpectrumView.RFSpectrumTestInfo(stage.RFSpectrum, Color.Gray));
                view.OpenGraph(info);
                // The graph views return here without setting Text; their title is passed in the
                // graph info instead.
                return view;
            }
            else if (name == "FDR")
            {
                FDRView view = new FDRView();
                FDRView.FDRGraphInfo info = new FDRView.FDRGraphInfo(title, FDRView.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
                info.AddTest(new FDRView.FDRTestInfo(getFDR(stage), Color.Gray));
                view.OpenGraph(info);
                return view;
            }
            else if (name == "Classify")
            {
                ClassifyPairView view = new ClassifyPairView();
                view.OpenSequence(this.seq1, stageType);
                control = view;
            }
            else if (name == "NLJD")
            {
                NLJDView view = new NLJDView();
                view.OpenSequence(this.seq1, stageType);
                control = view;
            }
            control.Text = title;
            return control;
        }

        private void showStageView()
        {
            // In summary mode a change of stage or view only updates the lists; the view is shown
            // once Stage Data is clicked.
            if (this.showingSummary || this.seq1 == null || this.cboStage.SelectedIndex < 0)
                return;
            // No selected view, as happens when the stage has no test data, empties the right
            // side.
            if (this.cboView.SelectedItem == null)
            {
                this.showRightSide(null);
                return;
            }
            Sequence.Stage stage = stages[this.cboStage.SelectedIndex];
            string name = (string)this.cboView.SelectedItem;
            // A view is built and docked the first time its stage and name are chosen; later
            // choices reuse the cached control.
            if (!this.stageViews.ContainsKey(stage))
                this.stageViews.Add(stage, new Dictionary<string, UserControl>());
            if (!this.stageViews[stage].ContainsKey(name))
            {
                UserControl view = this.createView(stage, name);
                view.Dock = DockStyle.Fill;
                this.stageViews[stage].Add(name, view);
            }
            this.showRightSide(this.stageViews[stage][name]);
        }

        #region Event Handlers
        /// <summary>
        /// The flag, the button images and the visible panel are switched together so the menu
        /// always shows the active mode.
        /// </summary>
        private void btnSummary_Click(object sender, EventArgs e)
        {
            this.showingSummary = true;
            this.btnSummary.BackgroundImage = Resources.taskButtonOn;
            this.btnStageData.BackgroundImage = Resources.taskButtonOff;
            this.pnlStageData.Visible = false;
            this.pnlSummary.Visible = true;
            this.showSummary();
        }

        private void btnStageData_Click(object sender, EventArgs e)
        {
            // Cleared before showStageView is called, because that method returns early while
            // showingSummary is true.
            this.showingSummary = false;
            this.btnSummary.BackgroundImage = Resources.taskButtonOff;
            this.btnStageData.BackgroundImage = Resources.taskButtonOn;
            this.pnlSummary.Visible = false;
            this.pnlStageData.Visible = true;
            this.showStageView();
        }

        /// <summary>
        /// Shared by both compare combo boxes; outside summary mode their changes are only kept for
        /// the next Summary click.
        /// </summary>
        private void cboSummaryStage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.showingSummary)
                this.showSummary();
        }

        private void cboStage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.seq1 == null || this.cboStage.SelectedIndex < 0)
                return;
            // Keeps the previous view if the new stage also has it; for example, with DMM chosen,
            // switching to another stage that has DMM data keeps DMM selected.
            object oldView = this.cboView.SelectedItem;
            List<string> names = getViewNames(Utility.GetStage(this.seq1, stages[this.cboStage.SelectedIndex]));
            this.cboView.Items.Clear();
            this.cboView.Items.AddRange(names.ToArray());
            // Both selecting branches show the view through cboView's own SelectedIndexChanged
            // handler; the last branch calls showStageView directly so the right side is emptied
            // when the stage has no views.
            if (oldView != null && names.Contains((string)oldView))
                this.cboView.SelectedItem = oldView;
            else if (names.Count > 0)
                this.cboView.SelectedIndex = 0;
            else
                this.showStageView();
        }

        private void cboView_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.showStageView();
        }
        #endregion
    }
}
