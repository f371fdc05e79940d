/*
 * Drives a DalterexSequencePane built on the sample job's first sequence without showing it. Its
 * private panels, combo boxes and click handlers are reached by reflection through ViewTests.Field
 * and the local Click helper. Each test opens a fresh pane through Open, then reads the single
 * control in the right-hand panel to learn which view is shown. Choose repeats the pane's own
 * order of steps: switch to stage data, pick a stage, then optionally pick a view, and it returns
 * the view names that stage offers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALRADOR.Dalterex;
using VALRADOR.Dalterex.DalterexDataViewer;
using Xunit;
using static Dalterex.Tests.ViewTests;
using BarItem = ZedGraph.BarItem;

namespace Dalterex.Tests
{
    /// <summary>
    /// The pane of "Sequence 1" of the sample job, read through the model; the pane is never shown.
    /// </summary>
    public class SequencePaneTests
    {
        /// <summary>
        /// Both sides get the same sequence; whatever stages are passed here, the first test shows
        /// the pane opening on a summary of On Hook against Off Hook.
        /// </summary>
        private static DalterexSequencePane Open(Sequence seq)
        {
            DalterexSequencePane pane = new DalterexSequencePane();
            pane.OpenSequence(seq, Sequence.Stage.HISTORY, seq, Sequence.Stage.OBJECT);
            return pane;
        }

        private static Control Right(DalterexSequencePane pane)
        {
            Panel right = Field<Panel>(pane, "pnlRightSide");
            // Gives null when the panel holds no control or more than one, so Assert.IsType on the
            // result fails instead of picking one of several.
            return right.Controls.Count == 1 ? right.Controls[0] : null;
        }

        private static void Click(DalterexSequencePane pane, string handler)
        {
            // Finds the private instance handler by name and calls it as the button would, with
            // the pane as sender; a wrong name makes GetMethod return null and the call throw.
            pane.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane, new object[] { pane, EventArgs.Empty });
        }

        /// <summary>
        /// Chooses stage data, the stage and then the view; returns the names offered for the stage.
        /// </summary>
        private static string[] Choose(DalterexSequencePane pane, Sequence.Stage stage, string view = null)
        {
            Click(pane, "btnStageData_Click");
            // The combo holds display texts, so the stage is chosen by its text; setting
            // SelectedItem raises the combo's selection events as a user's pick would.
            Field<ComboBox>(pane, "cboStage").SelectedItem = Utility.GetStageText(stage);
            ComboBox views = Field<ComboBox>(pane, "cboView");
            if (view != null)
                views.SelectedItem = view;
            // Read after any view choice, so the list is the one offered for the chosen stage.
            return views.Items.Cast<string>().ToArray();
        }

        [Fact]
        public void OpensOnSummaryOfTwoStagesBothChoosable()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                Sequence seq = job.Desk().Sequences[0];
                using (DalterexSequencePane pane = Open(seq))
                {
                    SequenceSummaryView summary = Assert.IsType<SequenceSummaryView>(Right(pane));
                    Assert.Equal("Sequence: Sequence 1     Stages: On Hook vs. Off Hook", Field<Label>(summary, "lblTitle").Text);
                    ZedGraphPanel[] graphs = Field<TableLayoutPanel>(summary, "tblSequenceSummaryMain").Controls.Cast<ZedGraphPanel>().ToArray();
                    // The four graphs must come in this order; graphs[0] is the VDC graph read
                    // below.
                    Assert.Equal(new[] { "vdcGraph", "vacGraph", "rGraph", "audioGraph" }, graphs.Select(g => g.Name));
                    // The VDC bars of pair 1-2: first stage On Hook, second Off Hook.
                    BarItem[] bars = graphs[0].Graph.GraphPane.CurveList.OfType<BarItem>().ToArray();
                    // The first point of each bar series is data item 0, pair 1-2, compared to
                    // nine decimal places.
                    Assert.Equal(seq.OnHookStage.DMM.getVDCData()[0], bars[0].Points[0].Y, 9);
                    Assert.Equal(seq.OffHookStage.DMM.getVDCData()[0], bars[1].Points[0].Y, 9);
                    // Guards against both bars coming from one stage, which the two equalities
                    // alone would miss if that stage's readings matched.
                    Assert.NotEqual(bars[0].Points[0].Y, bars[1].Points[0].Y);

                    Field<ComboBox>(pane, "cboStage1").SelectedItem = "Disconnected";
                    Field<ComboBox>(pane, "cboStage2").SelectedItem = "End-Of-Line";
                    // Changing the stage combos refreshes the summary already shown rather than
                    // building a new one.
                    Assert.Same(summary, Right(pane));
                    Assert.Equal("Sequence: Sequence 1     Stages: Disconnected vs. End-Of-Line", Field<Label>(summary, "lblTitle").Text);
                    // The first graph in the table is vdcGraph, as asserted above.
                    bars = Field<TableLayoutPanel>(summary, "tblSequenceSummaryMain").Controls.Cast<ZedGraphPanel>().First().Graph.GraphPane.CurveList.OfType<BarItem>().ToArray();
                    Assert.Equal(seq.DisconnectedStage.DMM.getVDCData()[0], bars[0].Points[0].Y, 9);
                    Assert.Equal(seq.EOLStage.DMM.getVDCData()[0], bars[1].Points[0].Y, 9);
                }
            }
        }

        [Fact]
        public void ChosenStageAndViewShowThatStagesDataOnce()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (DalterexSequencePane pane = Open(job.Desk().Sequences[0]))
            {
                // Stage data opens on the first stage of the summary.
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum" }, Choose(pane, Sequence.Stage.OnHook));
                DMMTabularView onHookDmm = Assert.IsType<DMMTabularView>(Right(pane));
                DataGridViewCell vdc = Field<DataGridView>(onHookDmm, "grdPairData")["colVDC", 0];
                Choose(pane, Sequence.Stage.Disconnected, "DMM");
                DMMTabularView disDmm = Assert.IsType<DMMTabularView>(Right(pane));
                // Each stage gets its own view object.
                Assert.NotSame(onHookDmm, disDmm);
                // The cell kept from the On Hook grid must differ from the Disconnected one, so
                // the new view reads its own stage.
                Assert.NotEqual(vdc.Value, Field<DataGridView>(disDmm, "grdPairData")["colVDC", 0].Value);
                Assert.Contains("Disconnected", disDmm.Text);

                Choose(pane, Sequence.Stage.Disconnected, "FDR");
                FDRView fdr = Assert.IsType<FDRView>(Right(pane));
                // One curve for each of the 28 pairs of the sample's Disconnected stage.
                Assert.Equal(28, Field<ZedGraphPanel>(fdr, "graph").Graph.GraphPane.CurveList.Count);

                Choose(pane, Sequence.Stage.OpenCircuit, "NLJD");
                NLJDView nljd = Assert.IsType<NLJDView>(Right(pane));
                // Sequence 1, Open Circuit, pair 1-2: second harmonic 30 and third 65 of 255.
                Assert.Equal("Pair 1-2:  2nd: 12%  3rd: 25%", Field<DataGridView>(nljd, "grdPairData")["colLevels", 0].ToolTipText);

                // Each view is built once per stage; the summary comes back as it was.
                Choose(pane, Sequence.Stage.OnHook, "DMM");
                // Returning to On Hook gives back the very same view object, so views are kept per
                // stage and view.
                Assert.Same(onHookDmm, Right(pane));
                Click(pane, "btnSummary_Click");
                Assert.IsType<SequenceSummaryView>(Right(pane));
            }
        }

        [Fact]
        public void OffersOnlyTheViewsTheStageHolds()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                using (DalterexSequencePane pane = Open(job.Desk().Sequences[0]))
                {
                    Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR", "Classify" }, Choose(pane, Sequence.Stage.Disconnected));
                    Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR", "NLJD" }, Choose(pane, Sequence.Stage.OpenCircuit));
                    // End-Of-Line offers neither Classify nor NLJD.
                    Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.Eol));
                }
                // A Disconnected stage recorded without classify, an Open Circuit one without NLJD.
                job.Exec("DELETE FROM T_CLASSIFY_SEQUENCE WHERE SEQIID = ?", 1).Exec("DELETE FROM T_NLJD_SEQUENCE WHERE SEQIID = ?", 1);
                // Opened again through a fresh Desk, so the model is read from the edited
                // database.
                using (DalterexSequencePane pane = Open(job.Desk().Sequences[0]))
                {
                    Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.Disconnected));
                    Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.OpenCircuit));
                }
            }
        }
    }
}
