using System;
using System.Transactions;
using Fenlalio.CommonLibrary.Entities;

namespace Fenlalio.CommonLibrary.BusinessTransactions
{
    /// <summary>
    /// The client application that started the work.
    /// </summary>
    public class ApplicationInfo
    {
        public string ClientApplicationName { get; set; }

        public DateTime ClientApplicationDateTime { get; set; }
    }

    /// <summary>
    /// The user and company that the work is done for.
    /// </summary>
    public class SessionInfo
    {
        public string ResponsibleUser { get; set; }

        public string LoggedCompanyCode { get; set; }
    }

    /// <summary>
    /// The process that a business transaction runs in.
    /// </summary>
    public class ProcessInfo
    {
    }

    /// <summary>
    /// A business context: from its creation until it is disposed, it is CurrentContext on its
    /// thread, and the code that runs there works for its session.
    /// </summary>
    public class BusinessTransaction : IDisposable
    {
        [ThreadStatic]
        private static BusinessTransaction currentContext;

        private readonly BusinessTransaction previousContext;

        public BusinessTransaction(string fromModule, ApplicationInfo applicationInfo, SessionInfo sessionInfo)
        {
            FromModule = fromModule ?? GetType().Name;
            ApplicationInfo = applicationInfo;
            SessionInfo = sessionInfo;
            previousContext = currentContext;
            currentContext = this;
        }

        /// <summary>
        /// The innermost context on this thread that is not disposed; null when there is none.
        /// </summary>
        public static BusinessTransaction CurrentContext
        {
            get { return currentContext; }
        }

        public string FromModule { get; private set; }

        public ApplicationInfo ApplicationInfo { get; private set; }

        public SessionInfo SessionInfo { get; private set; }

        public void Dispose()
        {
            if (currentContext == this)
            {
                currentContext = previousContext;
            }
        }
    }

    /// <summary>
    /// A unit of business work with its Input and Output; Execute runs it in one transaction
    /// scope, under this context.
    /// </summary>
    public abstract class BusinessTransaction<TInput, TOutput> : BusinessTransaction
    {
        protected BusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(null, applicationInfo, sessionInfo)
        {
            ProcessInfo = processInfo;
        }

        public ProcessInfo ProcessInfo { get; private set; }

        public TInput Input { get; set; }

        public TOutput Output { get; protected set; }

        public void Execute()
        {
            using (var scope = new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
            {
                Output = ExecuteTransaction(Input);
                scope.Complete();
            }
        }

        protected abstract TOutput ExecuteTransaction(TInput input);
    }
}
