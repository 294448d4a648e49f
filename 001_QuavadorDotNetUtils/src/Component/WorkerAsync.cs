/*
 * Runs a Working handler on a pool thread started by the delegate's BeginInvoke, and marshals
 * progress and completion back through an AsyncOperation that captures the synchronization context
 * of the thread calling RunWorking. WorkerAsync tracks one task with a single pair of running and
 * canceled flags; WorkerAsyncMulticast keeps a record per task id in a locked dictionary so
 * several ids can run at once. RunWorking creates the operation and starts WorkerThreadStart,
 * which raises Working, catches any exception and posts OperationCompleted; that clears the flags
 * and raises Completed. ReportProgress posts to ProgressReporter, which raises ProgressChanged.
 * Cancellation is cooperative: the handler polls IsCanceled and sets e.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>后台异步任务类</summary>
    public class WorkerAsync : IDisposable
    {
        /// <summary>
        /// Keys into the EventHandlerList; each distinct object identifies one event, so handlers
        /// added to one event never fire for another.
        /// </summary>
        private static readonly object CompletedKey = new object();
        /// <summary>
        /// Task id used by every overload that takes none; in WorkerAsyncMulticast those overloads
        /// reach only a task started under this same id.
        /// </summary>
        private static readonly string DefaultTaskId = "__DefaultTaskId";
        private static readonly object ProgressChangedKey = new object();
        private static readonly object WorkingKey = new object();
        
        /// <summary>
        /// Operation of the latest run; it is null before the first RunWorking, and in that case
        /// ReportProgress calls the reporter directly on the calling thread.
        /// </summary>
        private AsyncOperation asyncOperation;
        private EventHandlerList events;
        /// <summary>
        /// Set by CancelWorking and cleared when a run starts and when it completes; it is only
        /// read through IsCanceled and does not itself mark the result cancelled.
        /// </summary>
        private bool isCanceled;
        private bool isRunning;
        private readonly SendOrPostCallback operationCompleted;
        private readonly SendOrPostCallback progressReporter;
        private readonly WorkerThreadStartDelegate threadStart;
        /// <summary>
        /// Neither support flag causes any call to be refused here; CancelWorking and
        /// ReportProgress switch them on when they are off.
        /// </summary>
        private bool supportCancel = true;
        private bool supportReportProgress = true;
        public event CompletedEventHandler Completed
        {
            add
            {
                this.Events.AddHandler(CompletedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(CompletedKey, value);
            }
        }

        public event ChangedEventHandler ProgressChanged
        {
            add
            {
                this.Events.AddHandler(ProgressChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(ProgressChangedKey, value);
            }
        }

        public event WorkingEventHandler Working
        {
            add
            {
                this.Events.AddHandler(WorkingKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(WorkingKey, value);
            }
        }

        public WorkerAsync()
        {
            // Delegates are created once and reused for every run; binding to virtual methods
            // means a derived override is the one invoked.
            this.threadStart = new WorkerThreadStartDelegate(this.WorkerThreadStart);
            this.operationCompleted = new SendOrPostCallback(this.OperationCompleted);
            this.progressReporter = new SendOrPostCallback(this.ProgressReporter);
        }
        
        /// <summary>
        /// Only raises the flag; Completed reports cancellation only if the Working handler polls
        /// IsCanceled and sets e.Cancel.
        /// </summary>
        public virtual void CancelWorking()
        {
            if (!this.SupportCancel)
            {
                this.SupportCancel = true;
            }
            this.isCanceled = true;
        }

        /// <summary>
        /// Releases the handler list; a later access to Events builds an empty one, so
        /// subscriptions made before Dispose are gone.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.events != null)
            {
                this.events.Dispose();
                this.events = null;
            }
        }

        public bool IsCanceled()
        {
            return this.IsCanceled(DefaultTaskId);
        }

        /// <summary>
        /// The base keeps one flag and ignores taskId; WorkerAsyncMulticast overrides this with a
        /// lookup per id.
        /// </summary>
        public virtual bool IsCanceled(string taskId)
        {
            return this.isCanceled;
        }

        public bool IsRunning()
        {
            return this.IsRunning(DefaultTaskId);
        }

        public virtual bool IsRunning(string taskId)
        {
            return this.isRunning;
        }

        /// <summary>
        /// The combined delegate is fetched at raise time, so handlers added or removed during a
        /// run take effect on the next report.
        /// </summary>
        protected virtual void OnChanged(ChangedEventArgs e)
        {
            ChangedEventHandler handler = this.Events[ProgressChangedKey] as ChangedEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCompleted(CompletedEventArgs e)
        {
            CompletedEventHandler handler = this.Events[CompletedKey] as CompletedEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnWorking(WorkingEventArgs e)
        {
            WorkingEventHandler handler = this.Events[WorkingKey] as WorkingEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Runs on the captured context through PostOperationCompleted; the flags are cleared
        /// before Completed fires, so a Completed handler sees IsRunning false and may start a new
        /// run.
        /// </summary>
        protected virtual void OperationCompleted(object arg)
        {
            this.isRunning = false;
            this.isCanceled = false;
            this.OnCompleted((CompletedEventArgs)arg);
        }

        protected virtual void ProgressReporter(object arg)
        {
            this.OnChanged((ChangedEventArgs)arg);
        }

        public void ReportProgress(int percentProgress)
        {
            this.ReportProgress(DefaultTaskId, percentProgress, null);
        }

        public void ReportProgress(int percentProgress, object userState)
        {
            this.ReportProgress(DefaultTaskId, percentProgress, userState);
        }

        /// <summary>
        /// Meant to be called from the worker thread; Post queues ProgressReporter on the context
        /// captured at RunWorking, such as a Windows Forms UI thread, so ProgressChanged handlers
        /// run there. percentProgress is passed through without a range check.
        /// </summary>
        public virtual void ReportProgress(string taskId, int percentProgress, object userState)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }
            if (!this.SupportReportProgress)
            {
                this.SupportReportProgress = true;
            }
            ChangedEventArgs arg = new ChangedEventArgs(taskId, percentProgress, userState);
            if (this.asyncOperation != null)
            {
                this.asyncOperation.Post(this.progressReporter, arg);
            }
            else
            {
                this.progressReporter(arg);
            }
        }

        public void RunWorking()
        {
            this.RunWorking(DefaultTaskId, null);
        }

        public void RunWorking(object argument)
        {
            this.RunWorking(DefaultTaskId, argument);
        }

        /// <summary>
        /// Throws InvalidOperationException while a run is in progress; the flags are set before
        /// the thread starts, so an immediate second call is refused.
        /// </summary>
        public virtual void RunWorking(string taskId, object argument)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }
            if (this.IsRunning())
            {
                throw new InvalidOperationException();
            }
            this.isRunning = true;
            this.isCanceled = false;
            // CreateOperation captures SynchronizationContext.Current of the calling thread; when
            // there is none, posted callbacks run on pool threads.
            this.asyncOperation = AsyncOperationManager.CreateOperation(taskId);
            // The IAsyncResult is discarded, so the outcome reaches callers only through
            // Completed.
            this.threadStart.BeginInvoke(taskId, argument, null, null);
        }

        /// <summary>
        /// Handler exceptions are caught into the error slot rather than escaping the pool thread,
        /// and Result is kept only when the handler did not cancel. Example: a handler that sets
        /// e.Cancel = true and e.Result = 5 produces Completed with result null and cancelled true.
        /// </summary>
        protected virtual void WorkerThreadStart(string taskId, object argument)
        {
            object result = null;
            Exception error = null;
            bool cancelled = false;
            try
            {
                WorkingEventArgs e = new WorkingEventArgs(taskId, argument);
                this.OnWorking(e);
                if (e.Cancel)
                {
                    cancelled = true;
                }
                else
                {
                    result = e.Result;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            CompletedEventArgs arg = new CompletedEventArgs(taskId, result, error, cancelled);
            // PostOperationCompleted also ends the operation, so it takes no further posts.
            this.asyncOperation.PostOperationCompleted(this.operationCompleted, arg);
        }

        /// <summary>
        /// Created lazily on the first subscription or raise.
        /// </summary>
        protected System.ComponentModel.EventHandlerList Events
        {
            get
            {
                if (this.events == null)
                {
                    this.events = new System.ComponentModel.EventHandlerList();
                }
                return this.events;
            }
        }

        public bool SupportCancel
        {
            get
            {
                return this.supportCancel;
            }
            set
            {
                this.supportCancel = value;
            }
        }

        public bool SupportReportProgress
        {
            get
            {
                return this.supportReportProgress;
            }
            set
            {
                this.supportReportProgress = value;
            }
        }
    }

    /// <summary>
    /// Allows concurrent runs under distinct task ids; each id's record holds its own operation,
    /// delegates and flags, and dictionary access goes through SyncObject.
    /// </summary>
    public class WorkerAsyncMulticast : WorkerAsync
    {
        /// <summary>
        /// Record for one task id; only IsRunning and IsCanceled change after construction, and a
        /// rerun replaces the whole record.
        /// </summary>
        private class AsyncOperationObject
        {
            private AsyncOperation asyncOperation;
            private bool isCanceled;
            private bool isRunning;
            private readonly SendOrPostCallback operationCompleted;
            private readonly SendOrPostCallback progressReporter;
            private readonly WorkerThreadStartDelegate threadStart;

            public AsyncOperationObject(AsyncOperation asyncOperation, 
                                        WorkerThreadStartDelegate threadStart, 
                                        SendOrPostCallback operationCompleted, 
                                        SendOrPostCallback progressReporter,
                                        bool isRunning, 
                                        bool isCanceled)
            {
                this.asyncOperation = asyncOperation;
                this.threadStart = threadStart;
                this.operationCompleted = operationCompleted;
                this.progressReporter = progressReporter;
                this.isRunning = isRunning;
                this.isCanceled = isCanceled;
            }

            public AsyncOperation AsyncOperation
            {
                get
                {
                    return this.asyncOperation;
                }
            }

            public bool IsCanceled
            {
                get
                {
                    return this.isCanceled;
                }
                set
                {
                    this.isCanceled = value;
                }
            }

            public bool IsRunning
            {
                get
                {
                    return this.isRunning;
                }
                set
                {
                    this.isRunning = value;
                }
            }

            public SendOrPostCallback OperationCompleted
            {
                get
                {
                    return this.operationCompleted;
                }
            }

            public SendOrPostCallback ProgressReporter
            {
                get
                {
                    return this.progressReporter;
                }
            }

            public WorkerThreadStartDelegate ThreadStart
            {
                get
                {
                    return this.threadStart;
                }
            }
        }
        /// <summary>
        /// Records keyed by task id; entries are added or replaced but never removed here, so a
        /// finished id keeps an idle record.
        /// </summary>
        private Dictionary<string, AsyncOperationObject> _dictionay = new Dictionary<string, AsyncOperationObject>();
        /// <summary>
        /// Guards lookups in and updates to _dictionay.
        /// </summary>
        private readonly object SyncObject = new object();
        /// <summary>
        /// Raises the cancel flag of every running task id, which IsCanceled(taskId) reads.
        /// </summary>
        public override void CancelWorking()
        {
            // Also sets the base flag, which the overridden IsCanceled never reads.
            base.CancelWorking();
            lock (SyncObject)
            {
                foreach (var asyncOperationObject in _dictionay.Values)
                {
                    if (asyncOperationObject.IsRunning)
                    {
                        asyncOperationObject.IsCanceled = true;
                    }
                }
            }
        }
        /// <summary>
        /// An unknown id gives false rather than throwing.
        /// </summary>
        public override bool IsCanceled(string taskId)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }
            AsyncOperationObject asyncOperationObject = null;
            lock (SyncObject)
            {
                if (_dictionay.TryGetValue(taskId, out asyncOperationObject))
                {
                    return asyncOperationObject.IsCanceled;
                }
            }

            return false;
        }

        /// <summary>
        /// An unknown id reports not running.
        /// </summary>
        public override bool IsRunning(string taskId)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }
            AsyncOperationObject asyncOperationObject = null;
            lock (SyncObject)
            {
                if (_dictionay.TryGetValue(taskId, out asyncOperationObject))
                {
                    return asyncOperationObject.IsRunning;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the record by the TaskId carried in the args and clears its flags before raising
        /// Completed, so a Completed handler that calls RunWorking for the same id finds it idle.
        /// </summary>
        protected override void OperationCompleted(object arg)
        {
            CompletedEventArgs completedEventArgs = (CompletedEventArgs)arg;

            AsyncOperationObject asyncOperationObject = null;
            lock (SyncObject)
            {
                if (_dictionay.TryGetValue(completedEventArgs.TaskId, out asyncOperationObject))
                {
                    asyncOperationObject.IsRunning = false;
                    asyncOperationObject.IsCanceled = false;
                }
            }

            this.OnCompleted(completedEventArgs);
        }

        protected override void ProgressReporter(object arg)
        {
            this.OnChanged((ChangedEventArgs)arg);
        }

        /// <summary>
        /// An id with no record leaves both locals null, so the report is dropped without error.
        /// Example: ReportProgress(50) uses the default id, so if only task "a" was started,
        /// nothing is raised.
        /// </summary>
        public override void ReportProgress(string taskId, int percentProgress, object userState)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }
            if (!this.SupportReportProgress)
            {
                this.SupportReportProgress = true;
            }

            AsyncOperationObject asyncOperationObject = null;
            SendOrPostCallback progressReporter = null;
            ChangedEventArgs arg = new ChangedEventArgs(taskId, percentProgress, userState);
            AsyncOperation asyncOperation = null;
            lock (SyncObject)
            {
                if (_dictionay.TryGetValue(taskId, out asyncOperationObject))
                {
                    asyncOperation = asyncOperationObject.AsyncOperation;
                    progressReporter = asyncOperationObject.ProgressReporter;
                }
            }

            // Each id posts through its own operation, so its progress reaches the context that
            // started that id.
            if (asyncOperation != null)
            {
                asyncOperation.Post(progressReporter, arg);
            }
            else if (progressReporter != null)
            {
                progressReporter(arg);
            }
        }

        /// <summary>
        /// Three cases under the lock: a running id throws, an idle known id gets a fresh record,
        /// and a new id gets new delegates and a record. The record is stored before BeginInvoke,
        /// and the worker waits on SyncObject until this method leaves the lock, so the worker's
        /// lookup finds the new record.
        /// </summary>
        public override void RunWorking(string taskId, object argument)
        {
            if (taskId == null)
            {
                throw new ArgumentNullException("taskId");
            }

            lock (SyncObject)
            {
                if (_dictionay.ContainsKey(taskId))
                {
                    if (_dictionay[taskId].IsRunning)
                        throw new InvalidOperationException(taskId + " 的任务已经存在，并且正在运行");
                    else
                    {
                        // An idle known id reuses its stored delegates with a new operation, since
                        // a completed operation takes no more posts.
                        AsyncOperationObject asyncOper = _dictionay[taskId];
                        _dictionay[taskId] = new AsyncOperationObject(AsyncOperationManager.CreateOperation(taskId), asyncOper.ThreadStart, asyncOper.OperationCompleted, asyncOper.ProgressReporter, true, false);
                        asyncOper.ThreadStart.BeginInvoke(taskId, argument, null, null);
                    }
                }
                else
                {
                    AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(taskId);
                    // Fresh delegates for a new id, bound to this instance's overrides and kept in
                    // the record for reruns.
                    WorkerThreadStartDelegate threadStart = new WorkerThreadStartDelegate(WorkerThreadStart);
                    SendOrPostCallback operationCompleted = new SendOrPostCallback(this.OperationCompleted);
                    SendOrPostCallback progressReporter = new SendOrPostCallback(this.ProgressReporter);
                    _dictionay.Add(taskId, new AsyncOperationObject(asyncOperation, threadStart, 
                                                                    operationCompleted, 
                                                                    progressReporter, true, false));
                    threadStart.BeginInvoke(taskId, argument, null, null);
                }
            }
        }
        /// <summary>
        /// Looks up the record under the lock, then runs the handler without holding it, so other
        /// ids can start, report and complete meanwhile.
        /// </summary>
        protected override void WorkerThreadStart(string taskId, object argument)
        {
            AsyncOperationObject asyncOperationObject = null;
            SendOrPostCallback operationCompleted = null;
            AsyncOperation asyncOperation = null;
            lock (SyncObject)
            {
                if (_dictionay.TryGetValue(taskId, out asyncOperationObject))
                {
                    asyncOperation = asyncOperationObject.AsyncOperation;
                    operationCompleted = asyncOperationObject.OperationCompleted;
                }
            }

            object result = null;
            Exception error = null;
            try
            {
                WorkingEventArgs e = new WorkingEventArgs(taskId, argument);
                this.OnWorking(e);
                if (e.Cancel)
                {
                    asyncOperationObject.IsCanceled = true;
                }
                else
                {
                    result = e.Result;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            // Cancelled comes from the record flag, which CancelWorking or a canceling handler
            // set.
            CompletedEventArgs arg = new CompletedEventArgs(taskId, result, error, asyncOperationObject.IsCanceled);
            if (asyncOperation != null)
            {
                asyncOperation.PostOperationCompleted(operationCompleted, arg);
            }
            else
            {
                operationCompleted(arg);
            }
        }
    }


    /// <summary>
    /// Internal signature of the worker entry point, invoked asynchronously through BeginInvoke.
    /// </summary>
    internal delegate void WorkerThreadStartDelegate(string taskId, object argument);

    /// <summary>
    /// 异步具体执行体中具体参数参数
    /// </summary>
    public class WorkingEventArgs : DoWorkEventArgs
    {
        /// <summary>
        /// The single-argument form leaves TaskId null.
        /// </summary>
        public WorkingEventArgs(object argument) : this(null, argument) { }

        /// <summary>
        /// Cancel and Result come from DoWorkEventArgs; the Working handler sets them and
        /// WorkerThreadStart reads them.
        /// </summary>
        public WorkingEventArgs(string taskId, object argument)
            : base(argument)
        {
            this._taskId = taskId;
        }
        string _taskId;
        public string TaskId
        {
            get { return _taskId; }
        }
    }

    /// <summary>
    /// Signature for Completed handlers; the sender passed is the worker.
    /// </summary>
    public delegate void CompletedEventHandler(object sender,
                                               CompletedEventArgs e);

    /// <summary>
    /// Signature for Working handlers, which run on the worker thread rather than the caller's.
    /// </summary>
    public delegate void WorkingEventHandler(object sender,
                                             WorkingEventArgs e);
}
