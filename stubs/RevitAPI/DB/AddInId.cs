// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an add-in.</summary>
    public class AddInId
    {
        public AddInId(Guid val) { }
    }
}
