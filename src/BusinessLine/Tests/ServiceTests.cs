/*
 * Tests the services through their generated clients against the host. The first test checks that
 * saving a location gives it an identifier on the first save and keeps it on the next. The second
 * test checks three failure paths, each reported in a different way. Each client is disposed by
 * its using block before the next one opens.
 */
using System.ServiceModel;
using AlneDex.BLTemplate.Services.Contracts.Eauctions;
using AlneDex.Services.Community.Contracts.Common;
using AlneDex.Services.Community.Contracts.Tendering;
using Fenlalio.CommonLibrary.SOA;
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    /// <summary>
    /// The services, called through their clients on the running host.
    /// </summary>
    [TestFixture]
    public class ServiceTests
    {
        [Test]
        public void SaveLocationGivesAnIdentifierOnce()
        {
            using (var client = new CommonServiceClient())
            {
                var location = new LocationDataContract { StreetAddress = "Rua Augusta 1", ZipCode = "1100-048" };
                // The first save sends no identifier. The returned copy replaces the local one, so
                // the second save carries the identifier the service assigned.
                location = client.SaveLocation(new SaveLocationRequestMessage(null) { LocationToUpdate = location }).UpdateLocation;
                StringAssert.StartsWith("C01.LOC.", location.UniqueIdentifier);

                location.ZipCode = "1100-049";
                LocationDataContract saved = client.SaveLocation(new SaveLocationRequestMessage(null) { LocationToUpdate = location }).UpdateLocation;
                // The second save must update the location rather than create another: same
                // identifier, new zip code.
                Assert.AreEqual(location.UniqueIdentifier, saved.UniqueIdentifier);
                Assert.AreEqual("1100-049", saved.ZipCode);
            }
        }

        [Test]
        public void ServiceErrorPaths()
        {
            // All three calls share one default request info.
            RequestMessageInfo info = RequestMessageInfoFactory.GetDefaultRequestMessageInfo();
            using (var community = new TenderingServiceClient())
            {
                // A publish request with only the info set must report failure, not throw.
                Assert.IsFalse(community.PublishContract(new PublishContractRequestMessage(info)).Success);
            }
            // This client has the same name as the community client above, so it is fully
            // qualified to tell the two apart.
            using (var tendering = new AlneDex.BLTemplate.Services.Contracts.Tendering.TenderingServiceClient())
            {
                var request = new AlneDex.BLTemplate.Services.Contracts.Tendering.InitContractNoticeViewModelRequestMessage(info) { Notice = "C01.PID.0" };
                // An unknown notice gives a null current notice rather than a fault.
                Assert.IsNull(tendering.InitContractNoticeViewModel(request).CurrentNotice);
            }
            using (var eauctions = new EauctionsServiceClient())
            {
                var request = new CreateEAuctionRequestRequestMessage(info) { BuyerDossierUniqueIdentifier = "C01.BDOS.0", PPI = "C01.PPI.1", DocUniqueName = "EAuction" };
                // This path faults instead, and the fault message must name the dossier identifier
                // that was sent.
                var error = Assert.Catch<FaultException>(() => eauctions.CreateEAuctionRequest(request));
                StringAssert.Contains("C01.BDOS.0", error.Message);
            }
        }
    }
}
