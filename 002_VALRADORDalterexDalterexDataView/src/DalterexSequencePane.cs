// PLACEHOLDER declaration so the viewer compiles; replaced by the real class.
using System.Windows.Forms;
using VALRADOR.Dalterex;
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class DalterexSequencePane : UserControl
    {
        public DalterexJobPane JobPane { get; set; }
        public void OpenSequence(Sequence seq1, Sequence.Stage stage1, Sequence seq2, Sequence.Stage stage2) { }
    }
}
