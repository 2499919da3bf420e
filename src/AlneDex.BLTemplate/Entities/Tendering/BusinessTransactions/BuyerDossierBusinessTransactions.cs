using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.Tendering;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions
{
    /// <summary>
    /// Prepares the editing of a new buyer dossier in the current step of an instance.
    /// </summary>
    public class InitBuyerDossierEditModelBusinessTransaction : BusinessTransaction<InitBuyerDossierEditModelBusinessTransactionInput, InitBuyerDossierEditModelBusinessTransactionOutput>
    {
        public InitBuyerDossierEditModelBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override InitBuyerDossierEditModelBusinessTransactionOutput ExecuteTransaction(InitBuyerDossierEditModelBusinessTransactionInput input)
        {
            ProcedureProfileInstance instance = ProcedureProfileInstance.Repository.GetExisting(input.PPI);
            return new InitBuyerDossierEditModelBusinessTransactionOutput
            {
                CurrentStep = instance.GetCurrentStep(),
                CurrentDossier = new BuyerDossier { PPI = input.PPI, ProfileDocUniqueName = input.DocUniqueName }
            };
        }
    }

    /// <summary>
    /// The instance (PPI), the profile it runs, and the document the dossier is.
    /// </summary>
    public class InitBuyerDossierEditModelBusinessTransactionInput
    {
        public string PPI { get; set; }

        public string ProfileName { get; set; }

        public string DocUniqueName { get; set; }
    }

    /// <summary>
    /// The instance's current step and the new dossier, not stored yet.
    /// </summary>
    public class InitBuyerDossierEditModelBusinessTransactionOutput
    {
        public StepMetaData CurrentStep { get; set; }

        public BuyerDossier CurrentDossier { get; set; }
    }

    /// <summary>
    /// Stores a buyer dossier, and moves its instance along the option executed in the step.
    /// </summary>
    public class SaveBuyerDossierBusinessTransaction : BusinessTransaction<SaveBuyerDossierBusinessTransactionInput, SaveBuyerDossierBusinessTransactionOutput>
    {
        public SaveBuyerDossierBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override SaveBuyerDossierBusinessTransactionOutput ExecuteTransaction(SaveBuyerDossierBusinessTransactionInput input)
        {
            input.Dossier.Persist();
            return new SaveBuyerDossierBusinessTransactionOutput
            {
                SavedDossier = input.Dossier,
                NextStep = ProcedureProfileInstance.ExecuteStepOption(input.CurrentStep)
            };
        }
    }

    /// <summary>
    /// The dossier, and the step it was edited in with the option executed there.
    /// </summary>
    public class SaveBuyerDossierBusinessTransactionInput
    {
        public StepMetaData CurrentStep { get; set; }

        public BuyerDossier Dossier { get; set; }
    }

    /// <summary>
    /// The stored dossier and the step the instance reached.
    /// </summary>
    public class SaveBuyerDossierBusinessTransactionOutput
    {
        public StepMetaData NextStep { get; set; }

        public BuyerDossier SavedDossier { get; set; }
    }
}
