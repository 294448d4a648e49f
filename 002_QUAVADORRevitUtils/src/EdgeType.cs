/*
 * Distinguishes an original edge from sub-edges joined in series or in parallel, with Chinese
 * display text in Description attributes.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace QUAVADOR.RevitUtils
{
    public enum EdgeType
    {
        [Description("原始边")]
        Origin,
        [Description("子边串联")]
        Series,
        [Description("子边并联")]
        Parallel

    }
}
