using System;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Hook.Shared
{
	/// <summary>
	/// A raw window message seen by a hook.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		public MessageEventArgs(Message message)
		{
			Message = message;
		}

		public Message Message { get; }
	}
}
