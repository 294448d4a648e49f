using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// A picture of insert points; FormDataProvide saves and restores the chosen point's index.
    /// </summary>
    public class InsertPointPictureBox : PictureBox
    {
        public int InsertIndex { get; set; }
    }
}
