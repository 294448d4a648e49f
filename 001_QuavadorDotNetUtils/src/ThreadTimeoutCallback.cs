/*
 * Runs a handler once, with the stored values, after a delay on a thread-pool timer instead of the
 * base class's form timer. The base constructor calls the overridden StartTimer, and one lock
 * object guards the start, the firing callback and forced disposal.
 */
using System;

namespace QUAVADOR.DotNetUtils
{
	/// <summary>
	/// 此类实现的超时功能并非用于UI线程。它虽然封装的是定时器，但使用的定时器没有跟Windows窗体绑定。
	/// 结果是此类的超时功能与UI线程无关，从而保证超时功能不会影响UI的执行效率。
	/// </summary>
	public class ThreadTimeoutCallback: TimeoutCallback
	{
		private bool disposeable;
		/// <summary>
		/// Field initializers run before the base constructor, so this lock already exists when
		/// StartTimer is called from it.
		/// </summary>
		private object ThisSysnObject = new object();
		private System.Threading.Timer timer;

		public ThreadTimeoutCallback(TimeoutCallbackHandler handler, int timeout, object[] values)
			: base(handler, timeout, values)
		{
		}

		public override void DisposeCoerce()
		{
			lock (ThisSysnObject)
			{
				disposeable = true;
				this.StopTimer();
			}
		}

		protected override bool StartTimer()
		{
			lock (ThisSysnObject)
			{
				if (this.timer == null)
				{
					timer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallbackHandler), null, Math.Max(1, timeout), 1200000);
					return true;
				}
				return false;
			}
		}

		protected override bool StopTimer()
		{
			if (timer == null || !Disposable)
				return false;

			try
			{
                timer.Dispose();
			}
			catch { }
			timer = null;
			return true;
		}

		private void TimerCallbackHandler(object state)
		{
			lock(ThisSysnObject)
			{
				// A null timer here means DisposeCoerce already stopped it, so the handler is
				// skipped.
				if (timer != null)
				{
					try
					{
						if (handler!=null)
							handler(values);
					}
					catch { }
				}
				disposeable = true;
				StopTimer();
			}
		}

		public override bool Disposable
		{
			get
			{
				return disposeable;
			}
		}
	}
}
