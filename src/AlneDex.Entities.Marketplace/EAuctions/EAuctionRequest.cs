using AlneDex.Entities.Marketplace.Base;

namespace AlneDex.Entities.Marketplace.EAuctions
{
    /// <summary>
    /// A request for an electronic auction, made from a buyer dossier.
    /// </summary>
    public class EAuctionRequest : IdentifiedEntity
    {
        public EAuctionRequest()
            : base(CounterName.CounterEAR)
        {
        }

        public string BuyerDossierUniqueIdentifier { get; set; }

        public string PPI { get; set; }

        public string ProfileDocUniqueName { get; set; }
    }
}
