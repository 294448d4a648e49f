using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// The project's base Form: FormDataProvide derives from it, and BaseForm overrides
    /// OnLoad/OnClosed through it.
    /// </summary>
    public class TForm : Form
    {
    }
}
