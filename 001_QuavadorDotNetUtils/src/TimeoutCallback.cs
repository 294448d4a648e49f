/*
 * Calls a handler once with the stored values after a delay, using a Windows Forms timer started
 * from the constructor. The first tick runs the handler, marks the object disposable and stops the
 * timer; Dispose stops it only after that has happened, while DisposeCoerce marks it disposable
 * first.
 */
using System;
using QUAVADOR.DotNetUtils.Component;

namespace QUAVADOR.DotNetUtils
{
	/// <summary>
	/// 超时回调
	/// </summary>
	public class TimeoutCallback: IDisposable, IAllowDisposable
	{
		// Fields
		private bool disposeable;
		protected TimeoutCallbackHandler handler;
		protected int timeout;
		private System.Windows.Forms.Timer timer;
		protected object[] values;

		public object Tag
		{
			get;
			set;
		}

		public TimeoutCallback(TimeoutCallbackHandler handler, int timeout, object[] values)
		{
			this.handler = handler;
			this.timeout = timeout;
			this.values = values;
			this.disposeable = false;
			this.StartTimer();
		}

		public virtual void Dispose()
		{
			this.StopTimer();
		}

		public virtual void DisposeCoerce()
		{
			this.disposeable = true;
			this.StopTimer();
		}

		protected virtual bool StartTimer()
		{
			if (this.timer == null)
			{
				this.timer = new System.Windows.Forms.Timer();
				// A timeout of 0 or below becomes 1 ms, because the timer interval must be
				// positive.
				this.timer.Interval = Math.Max(1, this.timeout);
				this.timer.Tick += new EventHandler(this.timer_Tick);
				this.timer.Start();
				return true;
			}
			return false;
		}

		protected virtual bool StopTimer()
		{
			if ((this.timer == null) || !this.Disposable)
			{
				return false;
			}
			try
			{
				this.timer.Stop();
				this.timer.Dispose();
			}
			catch
			{
			}
			this.timer = null;
			return true;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (this.timer != null)
			{
				try
				{
					if (this.handler != null)
					{
						this.handler(this.values);
					}
				}
				catch
				{
				}
			}
			// Set even when the handler throws or is skipped, so the stop below always takes
			// effect.
			this.disposeable = true;
			this.StopTimer();
		}

		public virtual bool Disposable
		{
			get
			{
				return this.disposeable;
			}
		}
	}
}
