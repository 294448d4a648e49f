using System;

namespace QUAVADOR.DotNetUtils.Hook.Shared
{
	/// <summary>
	/// A raw window message seen by a hook.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
	}
}
