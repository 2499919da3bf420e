using AlneDex.Entities.Marketplace.Base;
using AlneDex.Entities.Marketplace.Common;

namespace AlneDex.Entities.Marketplace.Operations
{
    /// <summary>
    /// A business operation of a company (a construction site, say) that procedures are run for.
    /// </summary>
    public class Operation : IdentifiedEntity
    {
        public Operation()
            : base(CounterName.CounterOPR)
        {
        }

        public string Name { get; set; }

        public string Reference { get; set; }

        public string OperationTypeCode { get; set; }

        public string Description { get; set; }

        public Contact Contact { get; set; }

        public bool IsSalesOperation { get; set; }

        public string OwnerCompanyCode { get; set; }

        public string LocationUniqueIdentifier { get; set; }
    }
}
