// Stand-in for the host's API (Revit), written from the callers in 002_QUAVADORRevitUtils.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an add-in.</summary>
    public class AddInId
    {
        public AddInId(Guid val) { }
    }
}
