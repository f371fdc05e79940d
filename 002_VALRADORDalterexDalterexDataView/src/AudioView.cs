// PLACEHOLDER declaration so the viewer compiles; replaced by the real class.
using System.Windows.Forms;
using VALRADOR.Dalterex;
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class AudioView : UserControl
    {
        public void OpenManualTest(ManualAudioTest test) { }
    }
}
