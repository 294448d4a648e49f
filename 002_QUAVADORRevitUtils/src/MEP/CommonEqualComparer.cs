/*
 * Adapts a two-argument delegate into an IEqualityComparer; with a null delegate, Equals returns
 * false for every pair.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.MEP
{
    public class CommonEqualComparer<T> : IEqualityComparer<T>
    {
        Func<T, T, bool> m_func;

        public CommonEqualComparer(Func<T, T, bool> func)
        {
            this.m_func = func;
        }

        public bool Equals(T x, T y)
        {
            var result = false;
            if (this.m_func != null)
            {
                result = this.m_func(x, y);
            }
            return result;
        }

        /// <summary>
        /// A constant hash puts every item in one bucket, so hashed collections always fall through
        /// to the delegate in Equals.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
