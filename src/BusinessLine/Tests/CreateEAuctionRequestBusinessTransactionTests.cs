/*
 * Integration test that calls the eauctions service to create an e-auction request for a fixed
 * buyer dossier and procedure identifier. It asserts that the response carries a non-empty
 * identifier for the new request. This fixture opens no transaction scope or business transaction,
 * so the test does nothing to roll back what the service creates.
 */
using System;
using AlneDex.BLTemplate.Entities.Eauctions;
using AlneDex.BLTemplate.Entities.Tendering;
using AlneDex.BLTemplate.Services.Contracts.Eauctions;
using AlneDex.Entities.Marketplace.Base;
using AlneDex.Entities.Marketplace.EAuctions;
using AlneDex.Services.Marketplace.Contracts.ProcedureProfile;
using NUnit.Framework;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.BusinessLine.Tests
{
    [TestFixture]
    class CreateEAuctionRequestBusinessTransactionTests
    {
        [Test]
        public void CreateEAuctionTransaction()
        {
            Console.WriteLine("----------------");
            Console.WriteLine("----------------");

            using (EauctionsServiceClient client = new EauctionsServiceClient())
            {

                RequestMessageInfo requestMessageInfo = RequestMessageInfoFactory.GetDefaultRequestMessageInfo();
                // An empty step metadata object is sent as the current step, with none of its
                // fields set.
                StepMetaDataDataContract currentStep = new StepMetaDataDataContract() ;
                CreateEAuctionRequestRequestMessage requestMessage = new CreateEAuctionRequestRequestMessage(requestMessageInfo)
                {
                    BuyerDossierUniqueIdentifier = "C01.BDOS.1",
                    CurrentStep = currentStep,
                    DocUniqueName = "EAuction",
                    PPI = "C01.PPI.1"

                };
                

                CreateEAuctionRequestResponseMessage responseMessage = client.CreateEAuctionRequest(requestMessage);

                // Only the returned identifier is checked; the message text is reported when it is
                // empty.
                Assert.IsNotEmpty(responseMessage.CreatedEAuctionRequestUniqueIdentifier, "CreatedEAuctionRequestUniqueIdentifier is empty");
            }
        }
    }
}
