using System;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// This is a flags set, so disciplines can be combined; for example Architectural | Structural
    /// is 3.
    /// </summary>
    [Flags]
    public enum ViewDisciplineT
    {
        /// <summary>
        /// Zero means no discipline is set.
        /// </summary>
        Unkonw=0,

        /// <summary>
        /// Defines how a view will display architectural elements. 
        /// </summary>
        [CnText("建筑")]
        Architectural = 1,
        /// <summary>
        /// Defines how a view will display structural elements. 
        /// </summary>
        [CnText("结构")]
        Structural = 2,
        /// <summary>
        /// Defines how a view will display mechanical (HVAC) elements. 
        /// </summary>
        [CnText("暖通")]
        Mechanical = 4,
        /// <summary>
        /// Defines how a view will display electrical elements. 
        /// </summary>
        [CnText("电气")]
        Electrical = 8,
        /// <summary>
        /// Defines how a view will display plumbing elements. 
        /// </summary>
        [CnText("水")]
        Plumbing = 16,
        /// <summary>
        /// Defines how a view will display HVAC, plumbing and electrical elements. 
        /// </summary>
        [CnText("协调")]
        Coordination = 4095
    }
}
