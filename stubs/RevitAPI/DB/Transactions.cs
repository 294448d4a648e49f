// Stand-in for the host's API (Revit), written from the callers in 002_QUAVADORRevitUtils.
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

        public Transaction(Document document) : this(document, null) { }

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

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        public FailureHandlingOptions GetFailureHandlingOptions() { return _options; }

        public void SetFailureHandlingOptions(FailureHandlingOptions options) { _options = options ?? new FailureHandlingOptions(); }

        public TransactionStatus Commit() { return Commit(_options); }

        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            if (_doc.OpenSubTransactions > 0) throw new InvalidOperationException("A sub-transaction is still open.");
            var failures = _doc.PendingFailures;
            if (failures.Count > 0 && options != null && options.Preprocessor != null)
            {
                var accessor = new FailuresAccessor(_doc, failures);
                var result = options.Preprocessor.PreprocessFailures(accessor);
                if (result == FailureProcessingResult.ProceedWithRollBack) return RollBack();
            }
            _doc.KeepWarnings(failures);
            var log = _doc.UndoLog;
            var added = _doc.Added.ToList();
            var modified = _doc.ModifiedIds.Where(id => _doc.GetElement(id) != null).ToList();
            var deleted = _doc.Deleted.ToList();
            Close();
            if (TransactionGroup.Open.ContainsKey(_doc)) TransactionGroup.Open[_doc].Log.AddRange(log);
            _status = TransactionStatus.Committed;
            _doc.RaiseDocumentChanged(added, modified, deleted);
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
            _doc.OpenSubTransactions = 0;
            _doc.ClearChanges();
        }

        /// <summary>An open transaction is rolled back when disposed.</summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>A part of an open transaction that can be rolled back on its own.</summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document _doc;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private int _mark;

        public SubTransaction(Document document) { _doc = document; }

        public TransactionStatus GetStatus() { return _status; }

        public TransactionStatus Start()
        {
            if (_doc.OpenTransaction == null) throw new InvalidOperationException("No transaction is open.");
            _mark = _doc.UndoLog.Count;
            _doc.OpenSubTransactions++;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Commit()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has not been started.");
            _doc.OpenSubTransactions--;
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has not been started.");
            var log = _doc.UndoLog;
            var undo = log.Skip(_mark).ToList();
            _doc.UndoLog = null;
            for (int i = undo.Count - 1; i >= 0; i--) undo[i]();
            log.RemoveRange(_mark, log.Count - _mark);
            _doc.UndoLog = log;
            _doc.OpenSubTransactions--;
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>Groups transactions so that they can be rolled back together.</summary>
    public class TransactionGroup : IDisposable
    {
        internal static readonly Dictionary<Document, TransactionGroup> Open = new Dictionary<Document, TransactionGroup>();
        internal readonly List<Action> Log = new List<Action>();
        private readonly Document _doc;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document, string name)
        {
            _doc = document;
            Name = name;
        }

        public TransactionGroup(Document document) : this(document, null) { }

        public string Name { get; private set; }

        public TransactionStatus GetStatus() { return _status; }

        public TransactionStatus Start()
        {
            if (Open.ContainsKey(_doc) || _doc.OpenTransaction != null) throw new InvalidOperationException("A transaction or group is already open.");
            Open[_doc] = this;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Commit()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The group has not been started.");
            Open.Remove(_doc);
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The group has not been started.");
            if (_doc.OpenTransaction != null) throw new InvalidOperationException("A transaction is still open.");
            for (int i = Log.Count - 1; i >= 0; i--) Log[i]();
            Log.Clear();
            Open.Remove(_doc);
            _status = TransactionStatus.RolledBack;
            return _status;
        }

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
        private readonly Document _doc;
        private readonly List<FailureMessageAccessor> _failures;

        internal FailuresAccessor(Document doc, List<FailureMessageAccessor> failures)
        {
            _doc = doc;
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
