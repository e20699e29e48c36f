using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Informacni stranka, kterou panel karet ukazuje misto stranek karty.
    /// </summary>
    public class InfoView : UserControl
    {
    }
}
