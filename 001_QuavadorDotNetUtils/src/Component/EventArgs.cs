/*
 * Extends the framework's progress and completion event arguments with an optional task id string,
 * so one handler can tell which task raised the event.
 */
using System.ComponentModel;
using System;

namespace QUAVADOR.DotNetUtils.Component
{
    public class ChangedEventArgs : ProgressChangedEventArgs
    {
        private string _taskId;
        /// <summary>
        /// Constructors without a task id chain to the full ones with null, so TaskId is null for
        /// them.
        /// </summary>
        public ChangedEventArgs(int progressPercentage, object userState)
            : this(null, progressPercentage, userState) { }
        public ChangedEventArgs(string taskId, int progressPercentage, object userState)
            : base(progressPercentage, userState)
        { this._taskId = taskId; }
        public string TaskId { get { return this._taskId; } }
    }
    public class CompletedEventArgs : RunWorkerCompletedEventArgs
    {
        private string _taskId;
        public CompletedEventArgs(object result, Exception error, bool cancelled)
            : this(null, result, error, cancelled) { }
        public CompletedEventArgs(string taskId, object result, Exception error, bool cancelled)
            : base(result, error, cancelled)
        { this._taskId = taskId; }
        public string TaskId { get { return this._taskId; } }
    }
}
