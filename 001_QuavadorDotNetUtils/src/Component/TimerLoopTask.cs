/*
 * Runs a callback over and over on the thread pool at a fixed interval and never lets two runs
 * overlap. Each timer tick checks the AllowContinue flag of the shared TimerCallbackState. If the
 * flag is set, the tick clears it and queues BackThreadWorker, which runs the callback and sets
 * the flag again when done. Ticks that arrive during a run are dropped rather than queued. Stop
 * sets the cancel flag and disposes the timer, and Stop(true) also waits until the running
 * callback has returned. m_SyncObject guards the cancel flag, the timer field and AllowContinue.
 */
using System;
using System.Threading;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// 定时循环任务(适用于短周期的耗时短循环任务)
    /// </summary>
    public class TimerLoopTask : IDisposable
    {
        Timer m_LoopTimer = null;
        TimerCallbackState m_Context;
        private object m_SyncObject = new object();
        private bool m_IsCanceled = false;

        /// <summary>
        /// 上下文
        /// </summary>
        private class TimerCallbackState
        {
            public TimerCallbackState(LoopTaskCallback callback, object argument)
            {
                this.Callback = callback;
                this.Argument = argument;
                // Starts true so the very first tick can queue a run.
                AllowContinue = true;
            }

            public bool AllowContinue
            {
                get;
                set;
            }

            public object Argument
            {
                private set;
                get;
            }

            public LoopTaskCallback Callback
            {
                private set;
                get;
            }
        }

        private void LoopTimerCallBacker(object state)
        {
            lock (m_SyncObject)
            {
                // A tick already under way when Stop ran finds the cancel flag set and queues
                // nothing.
                if (m_IsCanceled)
                {
                    if (m_LoopTimer != null)
                    {
                        m_LoopTimer.Dispose();
                        m_LoopTimer = null;
                    }
                    return;
                }
                TimerCallbackState _state = state as TimerCallbackState;
                // Worked case: period 100 ms and a callback taking 250 ms. The tick at 0 queues a
                // run, the ticks at 100 and 200 see the flag cleared and are dropped, and the tick
                // at 300 starts the next run.
                if (_state.AllowContinue)
                {
                    _state.AllowContinue = false;
                    System.Threading.ThreadPool.QueueUserWorkItem(BackThreadWorker, _state);
                }
            }
        }

        private void BackThreadWorker(object state)
        {
            // A run queued before Stop still restores the flag, so a waiting Stop(true) can
            // return.
            if (m_IsCanceled)
            {
                lock (m_SyncObject)
                {
                    ((TimerCallbackState)state).AllowContinue = true;
                }
                return;
            }
            TimerCallbackState _state = state as TimerCallbackState;
            try
            {
                LoopTaskCallback callback = _state.Callback;
                object argument = _state.Argument;
                // The callback gets this task and the argument given to Start; its exceptions are
                // swallowed so the finally block always restores the flag.
                callback(this, argument);
            }
            catch
            {
            }
            finally
            {
                lock (m_SyncObject)
                {
                    _state.AllowContinue = true;
                }
            }
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="intSeconds"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public bool Start(Int32 intSeconds, LoopTaskCallback callback)
        {
            return Start(intSeconds, callback, null);
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="intSeconds"></param>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool Start(Int32 intSeconds, LoopTaskCallback callback, object state)
        {
            lock (m_SyncObject)
            {
                // Refuses while a timer exists; after Stop, a new Start builds a fresh context.
                if (IsRuning)
                {
                    return false;
                }
                m_IsCanceled = false;
                m_Context = new TimerCallbackState(callback, state);
                // Due time 0 runs the first tick at once. intSeconds is the Timer period and so
                // counts milliseconds, and a period of 0 makes the timer fire just once.
                m_LoopTimer = new Timer(LoopTimerCallBacker, m_Context, 0, intSeconds);
                return true;
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            return Stop(false);
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="wait"></param>
        /// <returns></returns>
        public bool Stop(Boolean wait)
        {
            lock (m_SyncObject)
            {
                m_IsCanceled = true;
                if (m_LoopTimer != null)
                {
                    m_LoopTimer.Dispose();
                    m_LoopTimer = null;
                }
            }
            // Polls every 10 ms until the last run has restored AllowContinue. Calling Stop(true)
            // from inside the callback never returns, since the flag is only restored after the
            // callback ends. Before any Start there is no context, so there is no wait.
            if (wait && m_Context != null)
            {
                while (true)
                {
                    lock (m_SyncObject)
                    {
                        if (m_Context.AllowContinue)
                        {
                            break;
                        }
                    }
                    Thread.Sleep(10);
                }
            }
            return true;
        }

        public bool CancelPadding
        {
            get
            {
                lock (m_SyncObject)
                {
                    return m_IsCanceled;
                }
            }
        }

        public bool IsRuning
        {
            get
            {
                // True while a timer exists; Stop clears it, and so does a tick that sees the
                // cancel flag.
                return m_LoopTimer != null;
            }
        }

        public void Dispose()
        {
            // Stops without waiting, so a callback may still be running when Dispose returns.
            Stop();
        }
    }
}
