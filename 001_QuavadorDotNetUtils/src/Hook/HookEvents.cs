/*
 * Generic handler signature for window-procedure message events with a caller-chosen argument
 * type.
 */
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Hook.Shared;

namespace QUAVADOR.DotNetUtils.Hook
{
    public delegate void WndProcMessageEventHandler<T>(object sender, T e) ;
}
