using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// A table of images; FormDataProvide saves and restores the key of the selected one.
    /// </summary>
    public class TableLayoutImages : UserControl
    {
        public string SelectedKey { get; set; }
    }
}
