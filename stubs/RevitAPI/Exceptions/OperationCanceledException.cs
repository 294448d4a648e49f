// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.Exceptions
{
    /// <summary>The user cancelled a pick (thrown by the Pick* methods when nothing is picked).</summary>
    public class OperationCanceledException : Exception
    {
        public OperationCanceledException() : base("The user aborted the pick operation.") { }
    }
}
