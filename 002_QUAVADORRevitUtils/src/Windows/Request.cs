using ZENTANOR.MEP.RevitUtils.Windows;

namespace QUAVADOR.RevitUtils.Windows
{
    public class Request
    {
        /// <summary>
        /// Holds the pending RequestId as an int so Interlocked can swap it across threads.
        /// </summary>
        private int m_Request;

        public void Make(RequestId request)
        {
            System.Threading.Interlocked.Exchange(ref m_Request,
                (int)request);
        }
        /// <summary>
        /// Reads and clears in one step, so each request is taken only once; an empty slot reads as
        /// 0.
        /// </summary>
        public RequestId Take()
        {
            return (RequestId)System.Threading.Interlocked.Exchange(
                ref m_Request, 0);
        }
    }
}
