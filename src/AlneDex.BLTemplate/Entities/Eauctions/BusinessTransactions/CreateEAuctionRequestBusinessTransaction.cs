using AlneDex.Entities.Marketplace.EAuctions;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.Tendering;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace AlneDex.BLTemplate.Entities.Eauctions.BusinessTransactions
{
    /// <summary>
    /// Creates and stores an e-auction request for a buyer dossier of an instance, and moves the
    /// instance along the option executed in the step, if any.
    /// </summary>
    public class CreateEAuctionRequestBusinessTransaction : BusinessTransaction<CreateEAuctionRequestBusinessTransactionInput, CreateEAuctionRequestBusinessTransactionOutput>
    {
        public CreateEAuctionRequestBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override CreateEAuctionRequestBusinessTransactionOutput ExecuteTransaction(CreateEAuctionRequestBusinessTransactionInput input)
        {
            ProcedureProfileInstance.Repository.GetExisting(input.PPI);
            BuyerDossier dossier = BuyerDossier.Repository.GetExisting(input.BuyerDossierUniqueIdentifier);
            var request = new EAuctionRequest
            {
                BuyerDossierUniqueIdentifier = dossier.UniqueIdentifier,
                PPI = input.PPI,
                ProfileDocUniqueName = input.DocUniqueName
            };
            request.Persist();
            return new CreateEAuctionRequestBusinessTransactionOutput
            {
                CreatedEAuctionRequestUniqueIdentifier = request.UniqueIdentifier,
                NextStep = ProcedureProfileInstance.ExecuteStepOption(input.CurrentStep)
            };
        }
    }

    /// <summary>
    /// The instance (PPI), the buyer dossier, the document the e-auction request is, and the step.
    /// </summary>
    public class CreateEAuctionRequestBusinessTransactionInput
    {
        public string PPI { get; set; }

        public string BuyerDossierUniqueIdentifier { get; set; }

        public string DocUniqueName { get; set; }

        public StepMetaData CurrentStep { get; set; }
    }

    /// <summary>
    /// The new e-auction request's identifier and the step the instance stands at.
    /// </summary>
    public class CreateEAuctionRequestBusinessTransactionOutput
    {
        public string CreatedEAuctionRequestUniqueIdentifier { get; set; }

        public StepMetaData NextStep { get; set; }
    }
}
