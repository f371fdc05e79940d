using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALRADOR.Dalterex;
using VALRADOR.Dalterex.DalterexDataViewer;
using Xunit;
using BarItem = ZedGraph.BarItem;

namespace Dalterex.Tests {
    // The pane of "Sequence 1" of the sample job, read through the model; the pane is never shown.
    public class SequencePaneTests : IDisposable {
        readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tal");
        public SequencePaneTests() { SampleJob.SampleJobWriter.Write(path); }
        public void Dispose() { File.Delete(path); }

        static T F<T>(object o, string name) {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
        static IEnumerable<Target> Targets(IEnumerable<Location> locs) {
            return locs.SelectMany(l => l.ChildTargets.Concat(Targets(l.ChildLocations)));
        }
        // Runs sql (with @seq the rowid of "Sequence 1") on the job, then reads that sequence.
        Sequence Read(string sql = null) {
            using (var c = new SQLiteConnection("Data Source=" + path)) {
                c.Open();
                if (sql != null)
                    using (var cmd = new SQLiteCommand(sql.Replace("@seq", "(SELECT rowid FROM T_SEQUENCE WHERE NAME = @name)"), c)) {
                        cmd.Parameters.AddWithValue("@name", "Sequence 1");
                        cmd.ExecuteNonQuery();
                    }
                return Targets(Location.GetList(c)).SelectMany(t => t.Sequences).First(s => s.Name == "Sequence 1");
            }
        }
        static DalterexSequencePane Open(Sequence seq) {
            var pane = new DalterexSequencePane();
            pane.OpenSequence(seq, Sequence.Stage.HISTORY, seq, Sequence.Stage.OBJECT);
            return pane;
        }
        static Control Right(DalterexSequencePane pane) {
            var right = F<Panel>(pane, "pnlRightSide");
            return right.Controls.Count == 1 ? right.Controls[0] : null;
        }
        static void Click(DalterexSequencePane pane, string handler) {
            pane.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane, new object[] { pane, EventArgs.Empty });
        }
        // Chooses stage data, the stage and then the view; returns the names offered for the stage.
        static string[] Choose(DalterexSequencePane pane, Sequence.Stage stage, string view = null) {
            Click(pane, "btnStageData_Click");
            F<ComboBox>(pane, "cboStage").SelectedItem = Utility.GetStageText(stage);
            var views = F<ComboBox>(pane, "cboView");
            if (view != null) views.SelectedItem = view;
            return views.Items.Cast<string>().ToArray();
        }

        [Fact] public void OpensOnSummaryOfTwoStagesBothChoosable() {
            var seq = Read();
            using (var pane = Open(seq)) {
                var summary = Assert.IsType<SequenceSummaryView>(Right(pane));
                Assert.Equal("Sequence: Sequence 1     Stages: On Hook vs. Off Hook", F<Label>(summary, "lblTitle").Text);
                var graphs = F<TableLayoutPanel>(summary, "tblSequenceSummaryMain").Controls.Cast<ZedGraphPanel>().ToList();
                Assert.Equal(new[] { "vdcGraph", "vacGraph", "rGraph", "audioGraph" }, graphs.Select(g => g.Name));
                // The VDC bars of pair 1-2: first stage On Hook, second Off Hook.
                var bars = graphs[0].Graph.GraphPane.CurveList.OfType<BarItem>().ToList();
                Assert.Equal(seq.OnHookStage.DMM.getVDCData()[0], bars[0].Points[0].Y, 9);
                Assert.Equal(seq.OffHookStage.DMM.getVDCData()[0], bars[1].Points[0].Y, 9);
                Assert.NotEqual(bars[0].Points[0].Y, bars[1].Points[0].Y);

                F<ComboBox>(pane, "cboStage1").SelectedItem = "Disconnected";
                F<ComboBox>(pane, "cboStage2").SelectedItem = "End-Of-Line";
                Assert.Same(summary, Right(pane));
                Assert.Equal("Sequence: Sequence 1     Stages: Disconnected vs. End-Of-Line", F<Label>(summary, "lblTitle").Text);
                bars = F<TableLayoutPanel>(summary, "tblSequenceSummaryMain").Controls.Cast<ZedGraphPanel>().First().Graph.GraphPane.CurveList.OfType<BarItem>().ToList();
                Assert.Equal(seq.DisconnectedStage.DMM.getVDCData()[0], bars[0].Points[0].Y, 9);
                Assert.Equal(seq.EOLStage.DMM.getVDCData()[0], bars[1].Points[0].Y, 9);
            }
        }

        [Fact] public void ChosenStageAndViewShowThatStagesDataOnce() {
            using (var pane = Open(Read())) {
                // Stage data opens on the first stage of the summary.
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum" }, Choose(pane, Sequence.Stage.OnHook));
                var onHookDmm = Assert.IsType<DMMTabularView>(Right(pane));
                var vdc = F<DataGridView>(onHookDmm, "grdPairData")["colVDC", 0];
                Choose(pane, Sequence.Stage.Disconnected, "DMM");
                var disDmm = Assert.IsType<DMMTabularView>(Right(pane));
                Assert.NotSame(onHookDmm, disDmm);
                Assert.NotEqual(vdc.Value, F<DataGridView>(disDmm, "grdPairData")["colVDC", 0].Value);
                Assert.Contains("Disconnected", disDmm.Text);

                Choose(pane, Sequence.Stage.Disconnected, "FDR");
                var fdr = Assert.IsType<FDRView>(Right(pane));
                Assert.Equal(28, F<ZedGraphPanel>(fdr, "graph").Graph.GraphPane.CurveList.Count);

                Choose(pane, Sequence.Stage.OpenCircuit, "NLJD");
                var nljd = Assert.IsType<NLJDView>(Right(pane));
                // Sequence 1, Open Circuit, pair 1-2: second harmonic 30 and third 65 of 255.
                Assert.Equal("Pair 1-2:  2nd: 12%  3rd: 25%", F<DataGridView>(nljd, "grdPairData")["colLevels", 0].ToolTipText);

                // Each view is built once per stage; the summary comes back as it was.
                Choose(pane, Sequence.Stage.OnHook, "DMM");
                Assert.Same(onHookDmm, Right(pane));
                Click(pane, "btnSummary_Click");
                Assert.IsType<SequenceSummaryView>(Right(pane));
            }
        }

        [Fact] public void OffersOnlyTheViewsTheStageHolds() {
            using (var pane = Open(Read())) {
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR", "Classify" }, Choose(pane, Sequence.Stage.Disconnected));
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR", "NLJD" }, Choose(pane, Sequence.Stage.OpenCircuit));
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.Eol));
            }
            // A Disconnected stage recorded without classify, an Open Circuit one without NLJD.
            Read("DELETE FROM T_CLASSIFY_SEQUENCE WHERE SEQIID = @seq; DELETE FROM T_NLJD_SEQUENCE WHERE SEQIID = @seq;");
            using (var pane = Open(Read())) {
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.Disconnected));
                Assert.Equal(new[] { "DMM", "RF Level", "RF Antenna", "RF Spectrum", "FDR" }, Choose(pane, Sequence.Stage.OpenCircuit));
            }
        }
    }
}
