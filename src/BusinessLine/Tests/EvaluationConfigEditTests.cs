/*
 * Integration test that builds a procedure request owned by an existing company, attaches a new
 * evaluation configuration and persists it. The test passes as long as nothing throws. Setup and
 * teardown match the contract notice tests: a business transaction context plus an ambient
 * TransactionScope. That scope is disposed without Complete, so work enlisted in it is rolled
 * back.
 */
using System;
using NUnit.Framework;
using System.Transactions;
using AlneDex.Entities.Marketplace.Base;
using AlneDex.Entities.Marketplace.References;
using AlneDex.Entities.Marketplace.Tendering;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Common;

namespace AlneDex.BusinessLine.Tests
{
    [TestFixture]
    public class EvaluationConfigEditTests
    {
        internal TransactionScope Scope { get; set; }

        [SetUp]
        public void BeforeTestMethod()
        {
            string fromModule = "EvaluationConfigEditTests";

            ApplicationInfo applicationInfo = new ApplicationInfo
            {
                ClientApplicationName = CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            // Called for its side effect of setting BusinessTransaction.CurrentContext, which
            // teardown disposes.
            new BusinessTransaction(fromModule, applicationInfo,
                            new SessionInfo
                            {
                                ResponsibleUser = CommonSettings.SystemUserCode,
                                LoggedCompanyCode = CommonSettings.SystemCompanyCode
                            }
                        );

            // Required joins any existing ambient transaction or creates one, using the library's
            // default options; Persist below runs inside it.
            Scope = new TransactionScope(TransactionScopeOption.Required, Fenlalio.CommonLibrary.Entities.BaseEntity.DefaultTransactionOptions);
        }

        [TearDown]
        public void AfterTestMethod()
        {
            Scope.Dispose();
            BusinessTransaction.CurrentContext.Dispose();
        }


        [Test]
        public void ApplyEvaluationConfig()
        {
            string companyCode = "sampleCompanyLda";
            // The owner company is read by code with no check on the result, which goes straight
            // into Party.CreatePartyForCompany.
            CompanyRef owner = CompanyRef.Repository.GetCompanyRefByCode(companyCode);
            
            ProcedureRequest procedureRequest = new ProcedureRequest();
            procedureRequest.PPI = "DUMMY";
            procedureRequest.ProfileDocUniqueName = "DUMMY";
            // The originator party is built from the owner company and the request's PPI, so PPI
            // has to be set before this line.
            procedureRequest.OriginatorParty = Party.CreatePartyForCompany(owner, procedureRequest.PPI);
            procedureRequest.Market = "DUMMY";
            procedureRequest.ProcedureCountryCode = "PT";
            procedureRequest.ProcedureCountryNorm = "ISO 3166";
            procedureRequest.ProcedureCountryVersion = "2";

            // A default evaluation configuration is attached, with no fields set.
            procedureRequest.Evaluation = new EvaluationConfig();

            // The test has no assertions, so it passes unless Persist or an earlier step throws.
            procedureRequest.Persist();
        }
        
        
    }
}
