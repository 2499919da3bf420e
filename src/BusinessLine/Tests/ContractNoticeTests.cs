/*
 * Integration test that publishes a contract notice through the community tendering service client
 * and then reads it back through a second tendering service client, checking that the identifiers
 * match. Before each test, setup creates a business transaction context and opens an ambient
 * TransactionScope. Teardown disposes the scope first and then the context. The scope is disposed
 * without Complete, so any work enlisted in that ambient transaction is rolled back. The test
 * reads an existing company by code, so that company must already exist in the data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using AlneDex.BLTemplate.Services.Contracts.Tendering;
using AlneDex.Entities.Marketplace.Base;
using AlneDex.Services.Community.Contracts.Common;
using NUnit.Framework;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Common;
using Fenlalio.CommonLibrary.SOA;
using AlneDex.Entities.Marketplace.Tendering;
using AlneDex.Entities.Marketplace.References;
using AlneDex.Services.Community.Contracts.Tendering;

namespace AlneDex.BusinessLine.Tests
{
    [TestFixture]
    public class ContractNoticeTests
    {
        /// <summary>
        /// Ambient transaction opened in setup and disposed in teardown; it is never completed, so
        /// disposing it aborts the transaction.
        /// </summary>
        internal TransactionScope Scope { get; set; }

        /// <summary>
        /// Runs before each test and creates the business transaction before the scope; teardown
        /// later disposes the two in reverse order.
        /// </summary>
        [SetUp]
        public void BeforeTestMethod()
        {
            // Module name passed to the business transaction to identify this fixture as the
            // caller.
            string fromModule = "ContractNoticeTests";

            ApplicationInfo applicationInfo = new ApplicationInfo
            {
                ClientApplicationName = CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            // The constructor is called for its side effect of setting
            // BusinessTransaction.CurrentContext, which teardown disposes.
            new BusinessTransaction(fromModule, applicationInfo,
                            new SessionInfo
                            {
                                ResponsibleUser = CommonSettings.SystemUserCode,
                                LoggedCompanyCode = CommonSettings.SystemCompanyCode
                            }
                        );

            // Required joins an existing ambient transaction or creates a new one, using the
            // library's default transaction options.
            Scope = new TransactionScope(TransactionScopeOption.Required, Fenlalio.CommonLibrary.Entities.BaseEntity.DefaultTransactionOptions);
        }

        [TearDown]
        public void AfterTestMethod()
        {
            // No Complete call comes before this, so disposal rolls back whatever enlisted in the
            // scope.
            Scope.Dispose();
            // Disposes the context that the BusinessTransaction constructor in setup made current.
            BusinessTransaction.CurrentContext.Dispose();
        }

        [Test]
        public void PublishContractNoticeCommunity()
        {

            // The timestamps printed between phases give rough timings for the lookup, publish and
            // read-back in the test output.
            Console.WriteLine(DateTime.UtcNow);
            string companyCode = "sampleCompanyLda";

            // First() throws InvalidOperationException if no company has this code, which fails
            // the test before any service call.
            CompanyRef managingAuthorityCompanyRef = CompanyRef.Repository.GetCompanyRefsByCode(new List<string> { companyCode }).First();

            // Only the two identifiers drawn from the named counters are checked after the
            // read-back; most other fields hold fixed placeholder text.
            AlneDex.Services.Community.Contracts.Tendering.ContractNoticeDataContract contractNoticeDataContractToCreate = new AlneDex.Services.Community.Contracts.Tendering.ContractNoticeDataContract()
            {
                UniqueIdentifier = Counter.NextValue(CounterName.CounterPID),
                RequestUniqueIdentifier = Counter.NextValue(CounterName.CounterRFT),
                RequestName = "UnitTest",
                RequestReference = "UnitTest",
                Description = "UnitTest",
                PPI = "UnitTest",
                BuyerDossierUniqueIdentifier = "UnitTest",
                RequestForFrameworkAgreement = false,
                BusinessOperationName = "UnitTest",
                LegalFrameWorkName = "CCPTA",
                LegalFrameWorkCode = "CCPTA",
                ProcedureProfileName = "AjusteDireto",
                ProcedureProfileVersion = 1,
                ProcedureProfileLabel = "UnitTest",
                MessageBoxBuyerDossierAddress = "UnitTest",
                MessageBoxRequestAddress = "UnitTest",
                TypeOfContractCode = "UnitTest",
                SubTypeOfContractCode = "UnitTest",
                Market = "UnitTest",
                AditionalInfo = "UnitTest",
                SupplierBusinessCardName = "UnitTest",
                TimeZone = "Greenwich Standard Time",
                ProcedureCurrencyCode = "EUR",
                ProcedureCountryCode = "PT",
                ProcedureCountryNorm = "ISO 3166",
                ProcedureCountryVersion = "2",
                RequestStartDate = DateTime.UtcNow,
                RequestOnlinePublishingDate = DateTime.UtcNow,
                NationalOfficialPublishingDate = DateTime.UtcNow,
                NationalOfficialNoticeNumber = "UnitTest",
                InternationalOfficialPublishingDate = DateTime.UtcNow,
                DueDateForReceivingReplies = DateTime.UtcNow,
                DueDateForReceivingClarifications = DateTime.UtcNow,
                DueDateForReceivingObjections = DateTime.UtcNow,
                OpeningRepliesDate = DateTime.UtcNow
            };

            // The managing authority party takes its name and code from the looked-up company,
            // with the code used as both unique identifier and company code.
            PartyDataContract managingAuthority = new PartyDataContract
            {
                Name = managingAuthorityCompanyRef.Name,
                UniqueIdentifier = managingAuthorityCompanyRef.Code,
                CompanyCode = managingAuthorityCompanyRef.Code
            };

            // The company code goes on the notice itself as well as inside the managing authority
            // party.
            contractNoticeDataContractToCreate.ManagingAuthorityCompanyCode = managingAuthorityCompanyRef.Code;
            contractNoticeDataContractToCreate.ManagingAuthority = managingAuthority;

            contractNoticeDataContractToCreate.Contact = new ContactDataContract
            {
                EmailAddress = "UnitTest",
                FaxNumber = "UnitTest",
                PhoneNumber = "UnitTest",
                MobilePhone = "UnitTest",
                CountryCode = "PT",
                CountryNorm = "ISO 3166",
                CountryVersion = "2",
                Province = "UnitTest",
                StreetAddress = "UnitTest",
                ZipCode = "UnitTest"
            };

            Console.WriteLine(DateTime.UtcNow);

            // Captured inside the using block so that the assertion runs after the client has been
            // disposed.
            bool success = false;
            using (AlneDex.Services.Community.Contracts.Tendering.TenderingServiceClient tenderingService = new AlneDex.Services.Community.Contracts.Tendering.TenderingServiceClient())
            {
                // The request metadata uses the system application, company and user settings,
                // matching the session given to the business transaction in setup.
                PublishContractRequestMessage requestMessage = new PublishContractRequestMessage(new RequestMessageInfo { ApplicationName = CommonSettings.ApplicationName, CompanyCode = CommonSettings.SystemCompanyCode, UserCode = CommonSettings.SystemUserCode })
                {
                    ContractNotice = contractNoticeDataContractToCreate
                };

                // Synchronous call; an exception from the service propagates and fails the test
                // before the assertion.
                PublishContractResponseMessage response = tenderingService.PublishContract(requestMessage);

                success = response.Success;
            }

            // Stops the test if publishing reported failure, so the read-back below only runs
            // after a successful publish.
            Assert.AreEqual(success, true);

            Console.WriteLine(DateTime.UtcNow);

            // Filled from the second service's response; it stays null if CurrentNotice is null,
            // and the first assertion below catches that.
            AlneDex.Services.Community.Contracts.Tendering.ContractNoticeDataContract contractNoticeDataContractReturned = null;

            using (AlneDex.BLTemplate.Services.Contracts.Tendering.TenderingServiceClient clientProxyForTender = new AlneDex.BLTemplate.Services.Contracts.Tendering.TenderingServiceClient())
            {
                AlneDex.BLTemplate.Services.Contracts.Tendering.InitContractNoticeViewModelRequestMessage initContractNoticeViewModelRequestMessage =
                    new AlneDex.BLTemplate.Services.Contracts.Tendering.InitContractNoticeViewModelRequestMessage(new RequestMessageInfo { ApplicationName = CommonSettings.ApplicationName, CompanyCode = CommonSettings.SystemCompanyCode, UserCode = CommonSettings.SystemUserCode })
                    {
                        // The notice is looked up by the unique identifier drawn from the counter
                        // when the payload was built.
                        Notice = contractNoticeDataContractToCreate.UniqueIdentifier
                    };
                AlneDex.BLTemplate.Services.Contracts.Tendering.InitContractNoticeViewModelResponseMessage initContractNoticeViewModelResponseMessage = clientProxyForTender.InitContractNoticeViewModel(initContractNoticeViewModelRequestMessage);
                contractNoticeDataContractReturned = initContractNoticeViewModelResponseMessage.CurrentNotice;
            }

            // Only the two counter-generated identifiers are compared; none of the other published
            // fields are checked.
            Assert.IsNotNull(contractNoticeDataContractReturned);
            Assert.AreEqual(contractNoticeDataContractReturned.UniqueIdentifier, contractNoticeDataContractToCreate.UniqueIdentifier);
            Assert.AreEqual(contractNoticeDataContractReturned.RequestUniqueIdentifier, contractNoticeDataContractToCreate.RequestUniqueIdentifier);

            Console.WriteLine(DateTime.UtcNow);

        }
    }
}
