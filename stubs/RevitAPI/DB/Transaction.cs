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
            var (added, changed) = document.ChangesSince(snapshot);
            UpdaterRegistry.Run(document, added, changed);
            var preprocessor = failureOptions.GetFailuresPreprocessor();
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor()) == FailureProcessingResult.ProceedWithRollBack)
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

        public TransactionGroup(Document document) { this.document = document; }

        public TransactionStatus Start(string name)
        {
            snapshot = document.Snapshot();
            return status = TransactionStatus.Started;
        }

        /// <summary>
        /// Only marks the group committed; unlike Revit, which throws when the group was not
        /// started, it checks nothing here, and after this Dispose has nothing to undo.
        /// </summary>
        public TransactionStatus Assimilate() => status = TransactionStatus.Committed;

        /// <summary>A group that was not assimilated undoes its transactions.</summary>
        public void Dispose()
        {
            if (status != TransactionStatus.Started) return;
            document.Restore(snapshot);
            status = TransactionStatus.RolledBack;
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
        internal IFailuresPreprocessor GetFailuresPreprocessor() => preprocessor;
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            this.preprocessor = preprocessor;
            return this;
        }
        /// <summary>
        /// The flag is ignored in this stub; in Revit it sets whether the failures are cleared from
        /// the document after a rollback.
        /// </summary>
        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback) => this;
    }

    /// <summary>The warnings of a transaction that is ending; the stand-in's model raises none.</summary>
    public partial class FailuresAccessor
    {
        private readonly System.Collections.Generic.List<FailureMessageAccessor> messages = new System.Collections.Generic.List<FailureMessageAccessor>();
        public System.Collections.Generic.IList<FailureMessageAccessor> GetFailureMessages() => messages;
        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);
    }

    public partial class FailureMessageAccessor
    {
        /// <summary>
        /// Fixed answers in this stub: every message is a warning with empty text and no failing
        /// elements, where Revit reports each failure's own severity, description and elements.
        /// </summary>
        public FailureSeverity GetSeverity() => FailureSeverity.Warning;
        public string GetDescriptionText() => "";
        public ICollection<ElementId> GetFailingElementIds() => new List<ElementId>();
    }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
}
