/*
 * Disposable contract adding a forced dispose, a Disposable flag and a free Tag.
 */
using System;

namespace QUAVADOR.DotNetUtils.Component
{
    public interface IAllowDisposable : IDisposable
    {
        void DisposeCoerce();

        bool Disposable { get; }

        object Tag { get; set; }
    }
}
