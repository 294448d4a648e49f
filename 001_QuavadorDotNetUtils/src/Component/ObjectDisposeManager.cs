/*
 * Disposes IDisposable objects after a delay given in seconds. Each added object is wrapped in a
 * DisposeableObject that holds its target Seconds and a TotalSeconds counter. A timer ticks once a
 * second, advances every counter, and disposes and drops each entry whose counter has reached its
 * target. The timer is created by the constructor and again by any Add that finds none running,
 * and a tick that finds the list empty disposes it. All list access is guarded by the public
 * SyncObject; Default is one shared instance created on first use, and Create returns an
 * independent one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace QUAVADOR.DotNetUtils.Component
{
    public sealed class ObjectDisposeManager : IDisposable
    {
        private List<DisposeableObject> listObjects = new List<DisposeableObject>(100);
        /// <summary>
        /// Because this is public, any outside code holding this lock also blocks Add, Count,
        /// Objects, the ticks and Dispose until it lets go.
        /// </summary>
        public object SyncObject = new object();   //用于线程对lock(ObjectDisposeManager.SyncObject)的竞争

        /// <summary>
        /// 释放线程
        /// </summary>
        private Timer timer = null;

        private ObjectDisposeManager()
        {
            Start();
        }

        public static ObjectDisposeManager Create()
        {
            return new ObjectDisposeManager();
        }

        private static ObjectDisposeManager _Default;
        /// <summary>
        /// 默认的对象管理
        /// </summary>
        public static ObjectDisposeManager Default
        {
            get
            {
                return _Default ?? (_Default = new ObjectDisposeManager());
            }
        }

        public int Count
        {
            get
            {
                lock (SyncObject)
                {
                    return listObjects.Count;
                }
            }
        }

        public DisposeableObject[] Objects
        {
            get
            {
                lock (SyncObject)
                {
                    return this.listObjects.ToArray();
                }
            }
        }

        /// <summary>
        /// Worked case: Seconds 3 is reached on the third tick. When this call starts the timer,
        /// the first tick runs at once, so disposal comes about two seconds later. A delay of 0 or
        /// less is not clamped here and is due on the next tick.
        /// </summary>
        public void Add(System.IDisposable value, int intSeconds)
        {
            if (value == null)
            {
                return;
            }
            // Above 100 pending entries one extra pass runs inline; it disposes only what is due
            // and advances no countdown, so the delays stay as asked.
            if (this.Count > 100)
            {
                this.StartScavenge(null);
            }
            lock (SyncObject)
            {
                this.listObjects.Add(new DisposeableObject(value, intSeconds));
                if (this.timer == null)
                {
                    this.Start();
                }
            }
        }
        public void AddRang(IAllowDisposable[] values, int intSeconds)
        {
            if (intSeconds < 0)
            {
                // Negative delays become 1 second here; 0 is kept and is due on the next pass.
                intSeconds = 1;
            }
            if (values == null || values.Length == 0)
            {
                return;
            }
            if (this.Count > 100)
            {
                this.StartScavenge(null);
            }
            lock (SyncObject)
            {
                foreach (var value in values)
                {
                    this.listObjects.Add(new DisposeableObject(value, intSeconds));
                }
                if (this.timer == null)
                {
                    this.Start();
                }
            }
        }

        private void Start()
        {
            // Any existing timer is disposed first, so only one timer drives the ticks.
            this.Stop();
            // A due time of 0 runs the first tick at once; period 1000 ms means one count per
            // second. The timer passes the manager as state, which tells its ticks from the
            // inline passes of Add.
            this.timer = new System.Threading.Timer(StartScavenge, this, 0, 1000);
        }

        private void StartScavenge(object state)
        {
            lock (SyncObject)
            {
                // Looping over a copy lets due entries be removed from listObjects inside the
                // loop.
                DisposeableObject[] temp_listObjects = this.listObjects.ToArray();
                if (temp_listObjects == null || temp_listObjects.Length == 0)
                {
                    // Stopping leaves timer null, which is what makes the next Add start a new
                    // one.
                    this.Stop();
                    return;
                }
                foreach (var m_Item in temp_listObjects)
                {
                    if (m_Item != null)
                    {
                        if (state != null)
                        {
                            m_Item.TotalSeconds = m_Item.TotalSeconds + 1;
                        }
                        if (m_Item.TotalSeconds >= m_Item.Seconds)
                        {
                            try
                            {
                                // Removal comes before Dispose, so an entry whose Dispose throws
                                // is still dropped and never retried; the exception is swallowed.
                                // A null element passed to AddRang is dropped the same way when it
                                // falls due.
                                this.listObjects.Remove(m_Item);
                                m_Item.Object.Dispose();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            // Every pending object is disposed now, however much of its delay remains. The timer
            // is left running and disposes itself on its next tick, which finds the list empty.
            lock (SyncObject)
            {
                foreach (var m_Item in this.listObjects)
                {
                    try
                    {
                        m_Item.Object.Dispose();
                    }
                    catch
                    {
                        continue;
                    }
                }
                this.listObjects.Clear();
            }
            GC.SuppressFinalize(this);
        }

        private void Stop()
        {
            try
            {
                if (this.timer != null)
                {
                    this.timer.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                // timer is set to null even if disposing it throws, so Add sees no timer and
                // starts a new one.
                this.timer = null;
            }
        }

        /// <summary>
        /// 延迟释放对象
        /// </summary>
        public class DisposeableObject
        {
            public DisposeableObject(IDisposable obj, int seconds)
            {
                this.Object = obj;
                this.Seconds = seconds;
                // An entry is due once TotalSeconds is at least Seconds; within this class only
                // timer ticks raise the count, by one per tick.
                this.TotalSeconds = 0;
            }
            public IDisposable Object { get; private set; }
            public int Seconds { get; private set; }
            public int TotalSeconds { get; set; }
        }
    }
}
