/*
 * Delegate form of the reader: it takes a MultiEditorItem and returns values keyed by
 * ParameterName.
 */
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.WinForms
{
    public delegate Dictionary<ParameterName, object> MEItemDataReaderHandler(MultiEditorItem editorItem);
}
