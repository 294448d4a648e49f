// Stand-in for the host's API (Revit), written from the callers in 002_QUAVADORRevitUtils.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>The host is idle.</summary>
    public class IdlingEventArgs : EventArgs
    {
        internal IdlingEventArgs() { }
    }
}
