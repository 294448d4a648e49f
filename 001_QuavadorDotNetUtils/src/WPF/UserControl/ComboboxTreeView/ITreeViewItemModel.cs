/*
 * Tree item model for a combo-box tree view that raises change notifications, holds expanded and
 * selected state, and returns its children and hierarchy.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.WPF.UserControl.ComboboxTreeView
{
    public interface ITreeViewItemModel : INotifyPropertyChanged
    {
        string SelectedValuePath { get; }
        string DisplayValuePath { get; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        IEnumerable<ITreeViewItemModel> GetHierarchy();
        IEnumerable<ITreeViewItemModel> GetChildren();
    }
}
