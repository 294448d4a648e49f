using System;
using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.MEP
{
    /// <summary>
    /// Order comparer driven by a delegate, the ordering twin of CommonEqualComparer; with no
    /// delegate every pair compares equal.
    /// </summary>
    public class CommonComparer<T> : IComparer<T>
    {
        Func<T, T, int> m_func;

        public CommonComparer(Func<T, T, int> func)
        {
            this.m_func = func;
        }

        public int Compare(T x, T y)
        {
            return this.m_func != null ? this.m_func(x, y) : 0;
        }
    }
}
