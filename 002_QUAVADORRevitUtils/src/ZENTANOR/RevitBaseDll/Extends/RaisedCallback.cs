/*
 * Delegate type for a callback that receives ExternalEventExecuteEventArgs, brought in through the
 * imported Windows namespace.
 */
using QUAVADOR.RevitUtils.Windows;

namespace ZENTANOR.RevitBaseDll.Extends
{
    public delegate void RaisedCallback(ExternalEventExecuteEventArgs e);
}
