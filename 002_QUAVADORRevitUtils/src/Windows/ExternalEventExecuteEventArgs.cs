using System;

namespace QUAVADOR.RevitUtils.Windows
{
    /// <summary>
    /// The arguments a RaisedCallback receives when an external event has been executed.
    /// </summary>
    public class ExternalEventExecuteEventArgs : EventArgs
    {
    }
}
