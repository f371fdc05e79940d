// PLACEHOLDER declaration so the viewer compiles; replaced by the real class.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALRADOR.Dalterex;
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class MultiGraphPane : UserControl
    {
        public enum GRAPH_TYPE { VDC_GRAPH, VAC_GRAPH, R_GRAPH, CAP_GRAPH, IDC_GRAPH, IAC_GRAPH, AUDIO_GRAPH, RF_LEVEL, NLJD_SECOND, NLJD_THIRD }
        public string Title { get; set; }
        public bool ShowControls { get; set; }
        public void AddGraph(GraphInfo info) { }
        public class GraphInfo
        {
            public GraphInfo(GRAPH_TYPE type, bool[] activePairs, bool[] activeWires, string name, int height) { }
            public void AddTest(TestInfo test) { }
            public List<TestInfo> Tests { get { return null; } }
            public bool[] ActivePairs { get; set; }
            public bool[] ActiveWires { get; set; }
        }
        public class TestInfo
        {
            public TestInfo(ManualTest test, Color color) { }
            public bool Visible { get; set; }
            public Color Color { get; set; }
        }
    }
}
