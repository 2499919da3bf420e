/*
 * Tests the "AjusteDireto" procedure profile with NUnit by running business transactions directly.
 * Two tests check that the profile's catalog loads and that starting an instance returns a first
 * step. The third test is ignored and walks the whole flow: it starts an instance, initialises and
 * saves a buyer dossier, then creates and saves a procedure request. Each transaction's returned
 * step becomes the next transaction's input, so the calls must run in that order. CreateOperation
 * builds and persists the operation the dossier points to, saving its location through a service
 * client first.
 */
using AlneDex.Entities.Marketplace.Operations;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Serialization.Attributes;
using System.Transactions;
using System.Linq;
using AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions;
using Fenlalio.CommonLibrary.BusinessTransactions;
using AlneDex.Entities.Marketplace.Tendering;
using AlneDex.Entities.Marketplace.Common;
using Fenlalio.CommonLibrary.Entities;
using AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions;
using AlneDex.Entities.Marketplace.ProcedureProfile;

namespace AlneDex.BusinessLine.Tests
{
    /// <summary>
    /// Only CreateAjusteDireto writes data. The other two tests only load the catalog or start a
    /// profile instance under a fixed test session.
    /// </summary>
    [TestFixture]
    public class AjusteDiretoTests
    {
        [Test]
        public void LoadProfileConfiguration()
        {
            // The same unique name "AjusteDireto" is used to start instances and to initialise the
            // dossier below, so a non-null catalog here is the precondition for the other tests.
            var profile = AlneDex.Entities.Marketplace.ProcedureProfile.ProcedureProfileCatalog.GetCatalog("AjusteDireto");

            Assert.IsNotNull(profile);
        }

        [Test]
        public void StartProcedureProfileInstance()
        {
            // Declared outside the using block so the assertion runs after the transaction has
            // been disposed, using the value captured while it was still open.
            AlneDex.Entities.Marketplace.ProcedureProfile.StepMetaData firstStep = null;

            // Each transaction gets its own ApplicationInfo, stamped with the current UTC time and
            // the configured application name.
            var applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
            {
                ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            // The session identifies the acting user and company. ProcessInfo is passed empty.
            using (var transaction = new AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions.StartProcedureProfileInstanceBusinessTransaction(applicationInfo,
                                                                              new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = "testuser", LoggedCompanyCode = "testcompanyLda" },
                                                                              new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
            {
                // Input must be assigned before Execute. Only UniqueName is set, which selects the
                // profile to instantiate.
                transaction.Input = new AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions.StartProcedureProfileInstanceBusinessTransactionInput();
                transaction.Input.UniqueName = "AjusteDireto";

                transaction.Execute();

                // Output is read inside the using block, before the transaction is disposed.
                firstStep = transaction.Output.FirstStep;
            }

            Assert.IsNotNull(firstStep);
        }

        /// <summary>
        /// NUnit reports this test as ignored and skips it in normal runs. The stated reason is
        /// local debugging only, since it depends on the fixed user and company codes below
        /// existing in the data store.
        /// </summary>
        [Ignore("Só para debug local")]
        [Test]
        public void CreateAjusteDireto()
        {
            // Complete is never called on the scope, so disposing it rolls back the ambient
            // transaction, along with any work enlisted in it by the steps below.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, Fenlalio.CommonLibrary.Entities.BaseEntity.DefaultTransactionOptions))
            {
                var buyerUserCode          = "1000124";
                // Every buyer-side transaction below runs under these buyer codes. The supplier
                // references are looked up but not used afterwards.
                var buyerCompanyCode       = "200000024"; //Supervisor 
                var supplierUserCode       = "1000181";
                var supplierCompanyCode    = "200000032";

                var buyerUser        = AlneDex.Entities.Marketplace.References.UserRef.Repository.GetUserRefByCode(buyerUserCode);
                // First throws InvalidOperationException if no company matches the code, which
                // ends the test before any transaction runs.
                var buyerCompany     = AlneDex.Entities.Marketplace.References.CompanyRef.Repository.GetCompanyRefsByCode(new List<string>() { buyerCompanyCode }).First();
                var supplierUser     = AlneDex.Entities.Marketplace.References.UserRef.Repository.GetUserRefByCode(supplierUserCode);
                var supplierCompany  = AlneDex.Entities.Marketplace.References.CompanyRef.Repository.GetCompanyRefsByCode(new List<string>() { supplierCompanyCode }).First();

                AlneDex.Entities.Marketplace.ProcedureProfile.StepMetaData currentStep = null;
                BuyerDossier           buyerDossier  = null;
                // The operation is created and persisted before the profile instance exists,
                // because the dossier built below must reference it.
                Operation              operation     = CreateOperation(buyerUser, buyerCompany);
                ProcedureProfileInstance ppi         = null;
                ProcedureRequest       request       = null;
                Party                  party         = null;
                Assert.IsNotNull(operation);

                var applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
                {
                    ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                    ClientApplicationDateTime = DateTime.UtcNow
                };

                // Starting the instance under the buyer's session yields the first step. Its PPI
                // and DocUniqueName drive the dossier initialisation.
                using (var transaction = new AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions.StartProcedureProfileInstanceBusinessTransaction(applicationInfo,
                                                                              new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUserCode, LoggedCompanyCode = buyerCompanyCode },
                                                                              new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
                {
                    transaction.Input = new AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions.StartProcedureProfileInstanceBusinessTransactionInput();
                    transaction.Input.UniqueName = "AjusteDireto";

                    transaction.Execute();

                    currentStep = transaction.Output.FirstStep;
                }
                Assert.IsNotNull(currentStep);


                // A fresh ApplicationInfo is built so that ClientApplicationDateTime reflects the
                // moment of this call, not the earlier one.
                applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
                {
                    ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                    ClientApplicationDateTime = DateTime.UtcNow
                };

                using (var transaction = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.InitBuyerDossierEditModelBusinessTransaction(applicationInfo,
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUserCode, LoggedCompanyCode = buyerCompanyCode },
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
                {
                    transaction.Input = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.InitBuyerDossierEditModelBusinessTransactionInput();
                    // The dossier edit model is keyed by the instance (PPI), the profile name and
                    // the step's document name, all taken from the step returned just before.
                    transaction.Input.PPI = currentStep.PPI;
                    transaction.Input.ProfileName = "AjusteDireto";
                    transaction.Input.DocUniqueName = currentStep.DocUniqueName;

                    transaction.Execute();

                    // The step returned here replaces the first step, and its PPI and
                    // DocUniqueName are copied onto the dossier so the dossier points at the step
                    // being edited.
                    currentStep = transaction.Output.CurrentStep;

                    transaction.Output.CurrentDossier.PPI = currentStep.PPI;
                    transaction.Output.CurrentDossier.ProfileDocUniqueName = currentStep.DocUniqueName;
                    transaction.Output.CurrentDossier.Name = "Dossier Unit Test";
                    transaction.Output.CurrentDossier.Description = "Unit Test";
                    transaction.Output.CurrentDossier.State = "InEdition";
                    // Links the dossier to the operation created earlier. The country fields name
                    // ISO 3166 as the norm behind the "PT" code.
                    transaction.Output.CurrentDossier.Operation = operation;
                    transaction.Output.CurrentDossier.LegalFrameworkCode = "XX";
                    transaction.Output.CurrentDossier.ProcedureCountryCode = "PT";
                    transaction.Output.CurrentDossier.ProcedureCountryNorm = "ISO 3166";
                    transaction.Output.CurrentDossier.ProcedureCountryVersion = "2";

                    // The dossier object is kept after the transaction is disposed and edited
                    // further before it is saved.
                    buyerDossier = transaction.Output.CurrentDossier;
                }

                // Marking the dossier approved and setting the step's executed option to "Finish"
                // is the state the save transaction receives, and it produces the next step from
                // it.
                buyerDossier.State = "Approved";
                currentStep.ExecutedOptionName = "Finish";

                applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
                {
                    ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                    ClientApplicationDateTime = DateTime.UtcNow
                };

                using (var transaction = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.SaveBuyerDossierBusinessTransaction(applicationInfo,
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUserCode, LoggedCompanyCode = buyerCompanyCode },
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
                {
                    transaction.Input = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.SaveBuyerDossierBusinessTransactionInput();
                    // The save needs both the step being completed and the dossier. Its output
                    // gives the following step and the stored dossier, which replace the local
                    // copies.
                    transaction.Input.CurrentStep = currentStep;
                    transaction.Input.Dossier = buyerDossier;

                    transaction.Execute();

                    currentStep = transaction.Output.NextStep;
                    buyerDossier = transaction.Output.SavedDossier;
                }

                // A non-null UniqueIdentifier shows the dossier was stored. Its PPI is then used
                // to read the profile instance back from the repository.
                Assert.IsNotNull(buyerDossier.UniqueIdentifier);
                ppi = AlneDex.Entities.Marketplace.ProcedureProfile.ProcedureProfileInstance.Repository
                                                  .GetProcedureProfileInstanceByUniqueIdentifier(buyerDossier.PPI);

                Assert.IsNotNull(ppi);

                applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
                {
                    ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                    ClientApplicationDateTime = DateTime.UtcNow
                };

                using (var transaction = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.CreateProcedureRequestBusinessTransaction(applicationInfo,
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUserCode, LoggedCompanyCode = buyerCompanyCode },
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
                {
                    transaction.Input = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.CreateProcedureRequestBusinessTransactionInput();
                    // The request is created under the same instance (taken from the step returned
                    // by the dossier save) and tied to the saved dossier by its identifier.
                    // "Consulta" is passed as the document name.
                    transaction.Input.PPI = currentStep.PPI;
                    transaction.Input.BuyerDossierUniqueIdentifier = buyerDossier.UniqueIdentifier;
                    transaction.Input.DocUniqueName = "Consulta";

                    transaction.Execute();

                    // The output carries only the created request's identifier, so the full
                    // request is reloaded from the repository. Its originator party is read from
                    // that reloaded object.
                    request = ProcedureRequest.Repository.GetByUniqueIdentifier(transaction.Output.CreatedRequestUniqueIdentifier);
                    party = request.OriginatorParty;

                    currentStep = transaction.Output.NextStep;
                }
                Assert.IsNotNull(request);
                Assert.IsNotNull(party);

                // As with the dossier, the request is approved and the step finished locally
                // before the save transaction moves the flow forward.
                request.State = "Approved";

                currentStep.ExecutedOptionName = "Finish";

                applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
                {
                    ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                    ClientApplicationDateTime = DateTime.UtcNow
                };

                using (var transaction = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.SaveProcedureRequestBusinessTransaction(applicationInfo,
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUserCode, LoggedCompanyCode = buyerCompanyCode },
                                                                                      new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
                {
                    transaction.Input = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.SaveProcedureRequestBusinessTransactionInput();
                    // The save returns the next step and the stored request. The stored request
                    // replaces the local one, so the lot count below is checked on what the save
                    // returned.
                    transaction.Input.Request = request;
                    transaction.Input.CurrentStep = currentStep;

                    transaction.Execute();

                    currentStep = transaction.Output.NextStep;
                    request = transaction.Output.SavedRequest;
                }

                // The flow is expected to leave the saved request with exactly one lot.
                Assert.AreEqual(request.Lots.Count, 1);
            }
        }


        /// <summary>
        /// Builds an operation owned by the buyer company, with contact details and a geographic
        /// location. The location is saved through the common service first, so its identifier can
        /// be stored on the operation before the operation is persisted.
        /// </summary>
        private static Operation CreateOperation(AlneDex.Entities.Marketplace.References.UserRef buyerUser, AlneDex.Entities.Marketplace.References.CompanyRef buyerCompany)
        {
            var location = new AlneDex.Services.Community.Contracts.Common.LocationDataContract();

            var operation = new Operation();

            // Contact must exist before its fields are set, and those fields must be filled before
            // the location copies street, country code and zip code from them.
            operation.Contact = new Contact();
            operation.Name = "Construction Site 1";
            operation.Reference = "OPR1";
            operation.OperationTypeCode = "OPT4";
            operation.Description = "UnitTest";

            operation.Contact.StreetAddress = "UnitTest";
            operation.Contact.CountryCode = "PT";
            operation.Contact.Province = "Lisboa";
            operation.Contact.State = "Lisboa";
            operation.Contact.ZipCode = "1200-000";
            operation.Contact.EmailAddress = "unittest@mail.example";
            operation.Contact.PhoneNumber = "555";
            operation.Contact.FaxNumber = "555";

            operation.IsSalesOperation = true;

            // The owner company and the location's company are both the buyer company, so the
            // operation and its location belong to the same company.
            operation.OwnerCompanyCode = buyerCompany.Code;

            location.StreetAddress = operation.Contact.StreetAddress;
            // The contact's country code is passed as the location's selected location code.
            location.SelectedLocationCode = operation.Contact.CountryCode;
            location.ZipCode = operation.Contact.ZipCode;
            location.LatitudeDegrees = "38N";
            location.LatitudeMinutes = "46";
            location.LatitudeSeconds = "50.12";
            location.LongitudeDegrees = "9W";
            location.LongitudeMinutes = "10";
            location.LongitudeSeconds = "7.9";
            location.CompanyCode = buyerCompany.Code;

            using (AlneDex.Services.Community.Contracts.Common.CommonServiceClient service = new AlneDex.Services.Community.Contracts.Common.CommonServiceClient())
            {
                // The request message is built from BusinessTransaction.CurrentContext, the
                // ambient context at the time of the call. The location is the only payload.
                var saveLocationResponse = service.SaveLocation(new AlneDex.Services.Community.Contracts.Common.SaveLocationRequestMessage(Fenlalio.CommonLibrary.BusinessTransactions.BusinessTransaction.CurrentContext) { LocationToUpdate = location });

                // When the response or its UpdateLocation is null, location is set to null, and
                // LocationUniqueIdentifier then falls back to an empty string below.
                if (saveLocationResponse != null && saveLocationResponse.UpdateLocation != null)
                    location = saveLocationResponse.UpdateLocation;
                else
                    location = null;
            }

            // On success, the identifier comes from the location the service returned, not from
            // the object sent.
            operation.LocationUniqueIdentifier = location != null ? location.UniqueIdentifier : "";

            var applicationInfo = new Fenlalio.CommonLibrary.BusinessTransactions.ApplicationInfo
            {
                ClientApplicationName = Fenlalio.CommonLibrary.Common.CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            // Persist is called while a SaveBuyerDossierBusinessTransaction is open under the
            // buyer's user and company. That transaction's Input is never set and Execute is never
            // called, so only its construction and disposal surround the save.
            using (var transaction = new AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions.SaveBuyerDossierBusinessTransaction(applicationInfo,
                                                                                 new Fenlalio.CommonLibrary.BusinessTransactions.SessionInfo { ResponsibleUser = buyerUser.Code, LoggedCompanyCode = buyerCompany.Code },
                                                                                 new Fenlalio.CommonLibrary.BusinessTransactions.ProcessInfo()))
            {
                operation.Persist();
            }

            // The returned operation has been persisted. CreateAjusteDireto asserts it is not null
            // and attaches it to the dossier.
            return operation;
        }
    }
}
