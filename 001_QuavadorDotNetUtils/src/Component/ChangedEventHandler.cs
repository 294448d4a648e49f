/*
 * Signature for handlers of WorkerAsync's ProgressChanged event, receiving ChangedEventArgs.
 */
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.Component
{
    public delegate void ChangedEventHandler(object sender, ChangedEventArgs e);
}
