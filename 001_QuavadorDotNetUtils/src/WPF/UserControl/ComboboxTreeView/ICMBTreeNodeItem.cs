/*
 * Minimal combo-box tree node item that exposes a read-only Name.
 */
namespace QUAVADOR.DotNetUtils.WPF.UserControl.ComboboxTreeView
{
    public interface ICMBTreeNodeItem
    {
        string Name { get; }
    }
}
