using Autodesk.Revit.DB.Events;

namespace QUAVADOR.RevitUtils.ExtendInterface
{
    /// <summary>
    /// 文档变化事件
    /// </summary>
    public interface IDocumentChanged
    {
        /// <summary>
        /// 处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Handle(object sender, DocumentChangedEventArgs e);
    }
}
