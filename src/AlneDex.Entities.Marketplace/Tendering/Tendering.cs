using AlneDex.Entities.Marketplace.Base;
using AlneDex.Entities.Marketplace.Operations;
using AlneDex.Entities.Marketplace.References;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.Tendering
{
    /// <summary>
    /// A buyer's dossier: the first document of a procedure profile instance.
    /// </summary>
    public class BuyerDossier : IdentifiedEntity
    {
        public BuyerDossier()
            : base(CounterName.CounterBDOS)
        {
        }

        public static IdentifiedEntityRepository<BuyerDossier> Repository { get; } = new IdentifiedEntityRepository<BuyerDossier>();

        public string PPI { get; set; }

        public string ProfileDocUniqueName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string State { get; set; }

        public Operation Operation { get; set; }

        public string LegalFrameworkCode { get; set; }

        public string ProcedureCountryCode { get; set; }

        public string ProcedureCountryNorm { get; set; }

        public string ProcedureCountryVersion { get; set; }
    }

    /// <summary>
    /// A procedure request made from a buyer dossier, with its lots and its evaluation.
    /// </summary>
    public class ProcedureRequest : IdentifiedEntity
    {
        public ProcedureRequest()
            : base(CounterName.CounterRFT)
        {
        }

        public static IdentifiedEntityRepository<ProcedureRequest> Repository { get; } = new IdentifiedEntityRepository<ProcedureRequest>();

        public string PPI { get; set; }

        public string ProfileDocUniqueName { get; set; }

        public string BuyerDossierUniqueIdentifier { get; set; }

        public Party OriginatorParty { get; set; }

        public string Market { get; set; }

        public string State { get; set; }

        public string ProcedureCountryCode { get; set; }

        public string ProcedureCountryNorm { get; set; }

        public string ProcedureCountryVersion { get; set; }

        public EvaluationConfig Evaluation { get; set; }

        public EntityList<Lot> Lots { get; set; } = new EntityList<Lot>();
    }

    /// <summary>
    /// One lot of a procedure request.
    /// </summary>
    public class Lot : BaseEntity
    {
        public int Number { get; set; }
    }

    /// <summary>
    /// A company taking part in a procedure profile instance.
    /// </summary>
    public class Party : BaseEntity
    {
        public string CompanyCode { get; set; }

        public string Name { get; set; }

        public string PPI { get; set; }

        public static Party CreatePartyForCompany(CompanyRef company, string ppi)
        {
            return new Party { CompanyCode = company.Code, Name = company.Name, PPI = ppi };
        }
    }

    /// <summary>
    /// How the replies to a procedure request are evaluated.
    /// </summary>
    public class EvaluationConfig : BaseEntity
    {
    }
}
