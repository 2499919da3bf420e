using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.References;
using AlneDex.Entities.Marketplace.Tendering;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions
{
    /// <summary>
    /// Creates and stores the procedure request of a buyer dossier, with one lot, originated by
    /// the session's company.
    /// </summary>
    public class CreateProcedureRequestBusinessTransaction : BusinessTransaction<CreateProcedureRequestBusinessTransactionInput, CreateProcedureRequestBusinessTransactionOutput>
    {
        public CreateProcedureRequestBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override CreateProcedureRequestBusinessTransactionOutput ExecuteTransaction(CreateProcedureRequestBusinessTransactionInput input)
        {
            ProcedureProfileInstance instance = ProcedureProfileInstance.Repository.GetExisting(input.PPI);
            BuyerDossier dossier = BuyerDossier.Repository.GetExisting(input.BuyerDossierUniqueIdentifier);
            CompanyRef company = CompanyRef.Repository.GetCompanyRefByCode(SessionInfo.LoggedCompanyCode);
            var request = new ProcedureRequest
            {
                PPI = input.PPI,
                ProfileDocUniqueName = input.DocUniqueName,
                BuyerDossierUniqueIdentifier = dossier.UniqueIdentifier,
                OriginatorParty = Party.CreatePartyForCompany(company, input.PPI),
                State = "InEdition",
                ProcedureCountryCode = dossier.ProcedureCountryCode,
                ProcedureCountryNorm = dossier.ProcedureCountryNorm,
                ProcedureCountryVersion = dossier.ProcedureCountryVersion
            };
            request.Lots.Add(new Lot { Number = 1 });
            request.Persist();
            return new CreateProcedureRequestBusinessTransactionOutput
            {
                CreatedRequestUniqueIdentifier = request.UniqueIdentifier,
                NextStep = instance.GetCurrentStep()
            };
        }
    }

    /// <summary>
    /// The instance (PPI), the buyer dossier, and the document the request is.
    /// </summary>
    public class CreateProcedureRequestBusinessTransactionInput
    {
        public string PPI { get; set; }

        public string BuyerDossierUniqueIdentifier { get; set; }

        public string DocUniqueName { get; set; }
    }

    /// <summary>
    /// The new request's identifier and the instance's current step.
    /// </summary>
    public class CreateProcedureRequestBusinessTransactionOutput
    {
        public string CreatedRequestUniqueIdentifier { get; set; }

        public StepMetaData NextStep { get; set; }
    }

    /// <summary>
    /// Stores a procedure request, and moves its instance along the option executed in the step.
    /// </summary>
    public class SaveProcedureRequestBusinessTransaction : BusinessTransaction<SaveProcedureRequestBusinessTransactionInput, SaveProcedureRequestBusinessTransactionOutput>
    {
        public SaveProcedureRequestBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override SaveProcedureRequestBusinessTransactionOutput ExecuteTransaction(SaveProcedureRequestBusinessTransactionInput input)
        {
            input.Request.Persist();
            return new SaveProcedureRequestBusinessTransactionOutput
            {
                SavedRequest = input.Request,
                NextStep = ProcedureProfileInstance.ExecuteStepOption(input.CurrentStep)
            };
        }
    }

    /// <summary>
    /// The request, and the step it was edited in with the option executed there.
    /// </summary>
    public class SaveProcedureRequestBusinessTransactionInput
    {
        public ProcedureRequest Request { get; set; }

        public StepMetaData CurrentStep { get; set; }
    }

    /// <summary>
    /// The stored request and the step the instance reached (null when the profile ended).
    /// </summary>
    public class SaveProcedureRequestBusinessTransactionOutput
    {
        public ProcedureRequest SavedRequest { get; set; }

        public StepMetaData NextStep { get; set; }
    }
}
