using System;
using System.Collections;
using System.Collections.Concurrent;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// Marks keys as handled; a key that was never set reads as not handled.
    /// </summary>
    public class HandledMap
    {
        /// <summary>
        /// Sets the handled.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="isHandled">if set to <c>true</c> [is handled].</param>
        public void SetHandled(Object key, bool isHandled)
        {
            m_Hash[key] = isHandled;
        }

        /// <summary>
        /// Gets the handled.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the key is marked as handled, <c>false</c> otherwise.</returns>
        public bool GetHandled(Object key)
        {
            if (m_Hash.ContainsKey(key))
            {

                // A key set to false and an absent key both read as false.
                return Convert.ToBoolean(m_Hash[key]);
            }
            return false;
        }

        /// <summary>
        /// The m_ hash
        /// </summary>
        Hashtable m_Hash = new Hashtable();
    }

}
