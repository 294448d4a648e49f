using System;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// Carries the MultiEditor items changed since the last report.
    /// </summary>
    public class EditorValueChangedEventArgs : EventArgs
    {
        public EditorValueChangedEventArgs(MultiEditorItem[] editorItems)
        {
            EditorItems = editorItems;
        }

        public MultiEditorItem[] EditorItems { get; private set; }
    }
}
