// Stand-in for Autodesk Revit's API (RevitAPI.dll): transactions keep their status; a rollback restores
// which elements exist and what their parameters and locations hold. Only what Simplicity calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    public partial class Transaction : IDisposable
    {
        private readonly Document document;
        private object snapshot;
        private FailureHandlingOptions failureOptions = new FailureHandlingOptions();

        public Transaction(Document document) : this(document, "Transaction") { }
        public Transaction(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; set; }
        public TransactionStatus GetStatus() => status;
        private TransactionStatus status = TransactionStatus.Uninitialized;
        public bool HasStarted() => status == TransactionStatus.Started;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has already been started.");
            if (document.openTransactions.Count > 0)
                throw new InvalidOperationException("Another transaction is already open in the document.");
            snapshot = document.Snapshot();
            document.openTransactions.Add(this);
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        public TransactionStatus Commit()
        {
            EnsureStarted();
            var (added, changed, deleted) = document.ChangesSince(snapshot);
            UpdaterRegistry.Run(document, added, changed, deleted);
            var preprocessor = failureOptions.GetFailuresPreprocessor();
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor(document)) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            document.openTransactions.Remove(this);
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            document.Restore(snapshot);
            document.openTransactions.Remove(this);
            return status = TransactionStatus.RolledBack;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => failureOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => failureOptions = options;

        private void EnsureStarted()
        {
            if (status != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not been started.");
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public partial class TransactionGroup : IDisposable
    {
        private readonly Document document;
        private object snapshot;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, "Group") { }
        public TransactionGroup(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; set; }
        public TransactionStatus GetStatus() => status;

        public TransactionStatus Start()
        {
            snapshot = document.Snapshot();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        public TransactionStatus Commit() => status = TransactionStatus.Committed;
        public TransactionStatus Assimilate() => status = TransactionStatus.Committed;

        public TransactionStatus RollBack()
        {
            document.Restore(snapshot);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public partial class SubTransaction : IDisposable
    {
        private readonly Document document;
        private object snapshot;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { this.document = document; }
        public TransactionStatus GetStatus() => status;

        public TransactionStatus Start()
        {
            document.CheckModifiable();
            snapshot = document.Snapshot();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => status = TransactionStatus.Committed;

        public TransactionStatus RollBack()
        {
            document.Restore(snapshot);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack, ProceedWithCommit, WaitForUserInput }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public partial class FailureHandlingOptions
    {
        private IFailuresPreprocessor preprocessor;
        public bool ClearAfterRollback { get; private set; }
        public IFailuresPreprocessor GetFailuresPreprocessor() => preprocessor;
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            this.preprocessor = preprocessor;
            return this;
        }
        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            ClearAfterRollback = clearAfterRollback;
            return this;
        }
    }

    /// <summary>The warnings of a transaction that is ending; the stand-in's model raises none.</summary>
    public partial class FailuresAccessor
    {
        private readonly System.Collections.Generic.List<FailureMessageAccessor> messages = new System.Collections.Generic.List<FailureMessageAccessor>();
        internal FailuresAccessor(Document document) { Document = document; }
        public Document Document { get; }
        public System.Collections.Generic.IList<FailureMessageAccessor> GetFailureMessages() => messages;
        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);
        public void DeleteAllWarnings() => messages.Clear();
    }

    public partial class FailureMessageAccessor
    {
        public FailureSeverity GetSeverity() => FailureSeverity.Warning;
        public string GetDescriptionText() => "";
        public ICollection<ElementId> GetFailingElementIds() => new List<ElementId>();
    }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
}
