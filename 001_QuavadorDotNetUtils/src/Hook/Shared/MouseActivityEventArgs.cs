using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Hook.Shared
{
	/// <summary>
	/// Contains extended mouse event information associated with an event.
	/// </summary>
	public class MouseActivityEventArgs : MouseEventArgs
	{
		/// <summary>
		/// The activity type adds which native message produced the event to the standard mouse
		/// data.
		/// </summary>
		MouseActivityType activityType;

		/// <summary>
		/// Contains extended mouse event information associated with an event.
		/// </summary>
		public MouseActivityEventArgs(MouseActivityType activityType, MouseButtons button, int clicks, int x, int y, int delta)
			: base(button, clicks, x, y, delta)
        {
            this.activityType = activityType;
        }

		public MouseActivityType ActivityType
        {
            get { return activityType; }
        }
	}
}
