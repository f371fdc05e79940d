// PLACEHOLDER declaration so the viewer compiles; replaced by the real class.
using System.Windows.Forms;
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class PairQuery : Form
    {
        public bool[] SelectedPairs { get; set; }
        public bool[] SelectedWires { get; set; }
    }
}
