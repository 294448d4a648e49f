using System;

namespace QUAVADOR.RevitUtils.ErrorSupports
{
    /// <summary>
    /// An exception whose message is meant for the user: MessageShow.Show shows it as plain
    /// information instead of an error.
    /// </summary>
    public class ShowInfoStringException : Exception
    {
        public ShowInfoStringException(string message)
            : base(message)
        {
        }
    }
}
