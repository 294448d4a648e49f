/*
 * Returns a MultiEditorItem's values in a dictionary keyed by ParameterName.
 */
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.WinForms
{
    public interface IMEItemDataReader
    {
        Dictionary<ParameterName, object> GetNamedParams(MultiEditorItem editorItem);
    }
}
