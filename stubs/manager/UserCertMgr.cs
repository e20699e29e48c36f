// Stand-in for the Windows host: the Windows manager of the user's certificate store. The
// manager offers it only on Windows, so elsewhere it is never shown; here it is an empty window.
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.windows
{
    public class UserCertMgr : Form
    {
    }
}
