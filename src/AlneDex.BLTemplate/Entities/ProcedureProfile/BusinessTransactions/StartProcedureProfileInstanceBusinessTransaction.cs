using AlneDex.Entities.Marketplace.ProcedureProfile;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions
{
    /// <summary>
    /// Starts an instance of a procedure profile; its output is the instance's first step.
    /// </summary>
    public class StartProcedureProfileInstanceBusinessTransaction : BusinessTransaction<StartProcedureProfileInstanceBusinessTransactionInput, StartProcedureProfileInstanceBusinessTransactionOutput>
    {
        public StartProcedureProfileInstanceBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override StartProcedureProfileInstanceBusinessTransactionOutput ExecuteTransaction(StartProcedureProfileInstanceBusinessTransactionInput input)
        {
            return new StartProcedureProfileInstanceBusinessTransactionOutput
            {
                FirstStep = ProcedureProfileInstance.Start(input.UniqueName).GetCurrentStep()
            };
        }
    }

    /// <summary>
    /// The unique name of the profile to start.
    /// </summary>
    public class StartProcedureProfileInstanceBusinessTransactionInput
    {
        public string UniqueName { get; set; }
    }

    /// <summary>
    /// The first step of the new instance.
    /// </summary>
    public class StartProcedureProfileInstanceBusinessTransactionOutput
    {
        public StepMetaData FirstStep { get; set; }
    }
}
