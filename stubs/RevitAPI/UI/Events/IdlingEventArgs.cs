// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>The host is idle.</summary>
    public class IdlingEventArgs : EventArgs
    {
        internal IdlingEventArgs() { }
    }
}
