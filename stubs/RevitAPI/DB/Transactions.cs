// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A change of a document. Changes made while it is open are undone by RollBack; Commit hands
    /// the posted warnings to the failures preprocessor and raises DocumentChanged.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document _doc;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions _options = new FailureHandlingOptions();

        public Transaction(Document document, string name)
        {
            _doc = document;
            Name = name;
        }

        public string Name { get; private set; }

        public TransactionStatus GetStatus() { return _status; }

        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started) throw new InvalidOperationException("The transaction has already started.");
            if (_doc.OpenTransaction != null) throw new InvalidOperationException("Another transaction is open in the document.");
            if (string.IsNullOrEmpty(Name)) throw new InvalidOperationException("The transaction has no name.");
            _doc.OpenTransaction = this;
            _doc.UndoLog = new List<Action>();
            _doc.PendingFailures = new List<FailureMessageAccessor>();
            _doc.ClearChanges();
            _status = TransactionStatus.Started;
            return _status;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() { return _options; }

        public void SetFailureHandlingOptions(FailureHandlingOptions options) { _options = options ?? new FailureHandlingOptions(); }

        public TransactionStatus Commit() { return Commit(_options); }

        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            var failures = _doc.PendingFailures;
            if (failures.Count > 0 && options != null && options.Preprocessor != null)
            {
                var accessor = new FailuresAccessor(failures);
                var result = options.Preprocessor.PreprocessFailures(accessor);
                if (result == FailureProcessingResult.ProceedWithRollBack) return RollBack();
            }
            _doc.KeepWarnings(failures);
            var added = _doc.Added.ToList();
            Close();
            _status = TransactionStatus.Committed;
            _doc.RaiseDocumentChanged(added, null, null);
            return _status;
        }

        public TransactionStatus RollBack()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            var log = _doc.UndoLog;
            _doc.UndoLog = null;
            for (int i = log.Count - 1; i >= 0; i--) log[i]();
            Close();
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        private void Close()
        {
            _doc.UndoLog = null;
            _doc.PendingFailures = null;
            _doc.OpenTransaction = null;
            _doc.ClearChanges();
        }

        /// <summary>An open transaction is rolled back when disposed.</summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>How a transaction's commit handles failures.</summary>
    public class FailureHandlingOptions
    {
        internal FailureHandlingOptions() { }
        internal IFailuresPreprocessor Preprocessor { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            Preprocessor = preprocessor;
            return this;
        }
    }

    /// <summary>Looks at the failures of a transaction before it is committed.</summary>
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    /// <summary>The failures posted in a transaction, as the preprocessor sees them.</summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _failures;

        internal FailuresAccessor(List<FailureMessageAccessor> failures)
        {
            _failures = failures;
        }

        public IList<FailureMessageAccessor> GetFailureMessages() { return _failures.ToList(); }

        public void DeleteAllWarnings() { _failures.Clear(); }

        public void DeleteWarning(FailureMessageAccessor failure) { _failures.Remove(failure); }
    }

    /// <summary>One posted failure (the stand-in posts warnings only).</summary>
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _id;
        private readonly string _description;

        internal FailureMessageAccessor(FailureDefinitionId id, string description)
        {
            _id = id;
            _description = description;
        }

        public FailureDefinitionId GetFailureDefinitionId() { return _id; }
        public string GetDescriptionText() { return _description; }
    }

    /// <summary>The id of a kind of failure: a Guid with value equality.</summary>
    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }

        public Guid Guid { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as FailureDefinitionId;
            return !ReferenceEquals(other, null) && other.Guid == Guid;
        }

        public override int GetHashCode() { return Guid.GetHashCode(); }

        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) { return !(a == b); }
    }
}
