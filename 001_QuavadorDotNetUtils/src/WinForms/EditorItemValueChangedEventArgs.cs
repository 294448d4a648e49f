using System;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// Carries the MultiEditor item whose value has just changed.
    /// </summary>
    public class EditorItemValueChangedEventArgs : EventArgs
    {
        public EditorItemValueChangedEventArgs(MultiEditorItem editorItem)
        {
            EditorItem = editorItem;
        }

        public MultiEditorItem EditorItem { get; private set; }
    }
}
