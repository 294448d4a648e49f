/*
 * Holds IAllowDisposable objects until each one reports Disposable as true, then disposes and
 * drops it. A timer polls the list every two seconds after a one-second first delay. Add and
 * AddRang run the same pass inline first when more than 100 objects are held. A pass that finds
 * the list empty disposes the timer, and the next Add starts a new one. Dispose forces every held
 * object through DisposeCoerce whatever its flag says. Instances come only from Default, since the
 * constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace QUAVADOR.DotNetUtils.Component
{
    public sealed class ObjectManager : IDisposable
    {
        private List<IAllowDisposable> listObjects = new List<IAllowDisposable>(100);

        /// <summary>
        /// Static, so it is a single lock for the type rather than one per instance.
        /// </summary>
        private static object SyncObject = new object();   //用于线程对lock(ObjectManager.SyncObject)的竞争

        /// <summary>
        /// 释放线程
        /// </summary>
        private Timer timer = null;

        private ObjectManager()
        {
            Start();
        }

        private static ObjectManager _Default;
        /// <summary>
        /// 默认的对象管理
        /// </summary>
        public static ObjectManager Default
        {
            get
            {
                return _Default ?? (_Default = new ObjectManager());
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

        public IAllowDisposable[] Objects
        {
            get
            {
                lock (SyncObject)
                {
                    return this.listObjects.ToArray();
                }
            }
        }

        public void Add(IAllowDisposable value)
        {
            if (value == null)
            {
                return;
            }
            if (this.Count > 100)
            {
                this.StartScavenge(null);
            }
            lock (SyncObject)
            {
                this.listObjects.Add(value);
                if (this.timer == null)
                {
                    this.Start();
                }
            }
        }
        public void AddRang(IAllowDisposable[] values)
        {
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
                foreach (var item in values)
                {
                    this.listObjects.Add(item);
                }
                if (this.timer == null)
                {
                    this.Start();
                }
            }
        }

        private void Start()
        {
            this.Stop();
            // The first tick comes after 1000 ms, then every 2000 ms; no state is passed, so ticks
            // and inline passes behave alike.
            this.timer = new System.Threading.Timer(StartScavenge, null, 1000, 2000);
        }

        private void StartScavenge(object state)
        {
            lock (SyncObject)
            {
                // Iterating a copy lets items be removed from listObjects inside the loop.
                IAllowDisposable[] temp_listObjects = this.listObjects.ToArray();
                if (temp_listObjects == null || temp_listObjects.Length == 0)
                {
                    this.Stop();
                    return;
                }
                foreach (var m_Item in temp_listObjects)
                {
                    try
                    {
                        // Disposable is asked on every pass, so an item stays held until it
                        // answers true. Removal comes before Dispose, so an item whose Dispose
                        // throws is still dropped.
                        if (m_Item.Disposable)
                        {
                            this.listObjects.Remove(m_Item);
                            m_Item.Dispose();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            lock (SyncObject)
            {
                foreach (IAllowDisposable m_Item in this.listObjects)
                {
                    // DisposeCoerce is not wrapped in try, so an exception stops the loop and the
                    // list is not cleared.
                    m_Item.DisposeCoerce();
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
                // A null timer is what tells Add to start a new one.
                this.timer = null;
            }
        }
    }
}
