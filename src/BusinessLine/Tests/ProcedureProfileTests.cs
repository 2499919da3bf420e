/*
 * Drives the AjusteDireto profile step by step through its business transactions. The tests check
 * the step each transaction hands to the next and what lands in the repositories. Each transaction
 * goes through Run, which sets its input, executes it and reads its output. Tests that write open
 * a TransactionScope they never complete, and the last test shows why that leaves nothing behind.
 */
using System;
using System.Transactions;
using AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions;
using AlneDex.BLTemplate.Entities.Tendering.BusinessTransactions;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.Tendering;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Entities;
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    /// <summary>
    /// The direct-award profile run through its business transactions, and the store under
    /// them; every test's writes roll back.
    /// </summary>
    [TestFixture]
    public class ProcedureProfileTests
    {
        /// <summary>
        /// Output is read inside the using block, before the transaction is disposed; a failing
        /// Execute passes its exception to the caller, which OptionTheStepLacksIsRefused relies on.
        /// </summary>
        private static TOutput Run<TInput, TOutput>(BusinessTransaction<TInput, TOutput> transaction, TInput input)
        {
            using (transaction)
            {
                transaction.Input = input;
                transaction.Execute();
                return transaction.Output;
            }
        }

        private static ApplicationInfo Application()
        {
            return new ApplicationInfo { ClientApplicationName = "ProcedureProfileTests", ClientApplicationDateTime = DateTime.UtcNow };
        }

        private static SessionInfo Buyer()
        {
            // This company code is what DirectAwardChain expects to find on the request's
            // originator party.
            return new SessionInfo { ResponsibleUser = "1000124", LoggedCompanyCode = "200000024" };
        }

        private static StepMetaData StartAjusteDireto()
        {
            // Starting the instance yields its first step, whose PPI and document name the later
            // calls carry.
            return Run(new StartProcedureProfileInstanceBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                new StartProcedureProfileInstanceBusinessTransactionInput { UniqueName = "AjusteDireto" }).FirstStep;
        }

        [Test]
        public void DirectAwardChain()
        {
            // Complete is never called, so disposing the scope rolls back every write the chain
            // makes.
            using (new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
            {
                StepMetaData step = StartAjusteDireto();
                var init = Run(new InitBuyerDossierEditModelBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                    new InitBuyerDossierEditModelBusinessTransactionInput { PPI = step.PPI, ProfileName = "AjusteDireto", DocUniqueName = step.DocUniqueName });
                Assert.AreEqual("BuyerDossier", init.CurrentStep.DocUniqueName);
                init.CurrentDossier.ProcedureCountryCode = "PT";
                // Finish is the option chosen on the dossier step; saving with it is expected to
                // move the instance to the Consulta step.
                init.CurrentStep.ExecutedOptionName = "Finish";

                var savedDossier = Run(new SaveBuyerDossierBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                    new SaveBuyerDossierBusinessTransactionInput { CurrentStep = init.CurrentStep, Dossier = init.CurrentDossier });
                Assert.AreEqual("Consulta", savedDossier.NextStep.DocUniqueName);
                // The stored dossier must carry the PPI of the started instance, which links it to
                // the profile.
                Assert.AreEqual(step.PPI, BuyerDossier.Repository.GetByUniqueIdentifier(savedDossier.SavedDossier.UniqueIdentifier).PPI);

                var created = Run(new CreateProcedureRequestBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                    new CreateProcedureRequestBusinessTransactionInput { PPI = step.PPI, BuyerDossierUniqueIdentifier = savedDossier.SavedDossier.UniqueIdentifier, DocUniqueName = "Consulta" });
                ProcedureRequest request = ProcedureRequest.Repository.GetByUniqueIdentifier(created.CreatedRequestUniqueIdentifier);
                // The test expects the request to take its originator from the session's company
                // code 200000024 and its country PT from the dossier saved just before.
                Assert.AreEqual("200000024", request.OriginatorParty.CompanyCode);
                Assert.AreEqual("PT", request.ProcedureCountryCode);

                request.State = "Approved";
                created.NextStep.ExecutedOptionName = "Finish";
                var savedRequest = Run(new SaveProcedureRequestBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                    new SaveProcedureRequestBusinessTransactionInput { Request = request, CurrentStep = created.NextStep });
                // The test expects Finish on Consulta to end the chain, shown by a null next step.
                Assert.IsNull(savedRequest.NextStep);
                // Reloaded so that the asserts read what was stored, not the instance that was
                // passed in.
                request = ProcedureRequest.Repository.GetByUniqueIdentifier(created.CreatedRequestUniqueIdentifier);
                Assert.AreEqual(1, request.Lots.Count);
                Assert.AreEqual("Approved", request.State);
            }
        }

        [Test]
        public void OptionTheStepLacksIsRefused()
        {
            using (new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
            {
                StepMetaData step = StartAjusteDireto();
                // The first step is expected to lack a Cancel option, so the save must throw.
                step.ExecutedOptionName = "Cancel";
                var error = Assert.Throws<InvalidOperationException>(() => Run(new SaveBuyerDossierBusinessTransaction(Application(), Buyer(), new ProcessInfo()),
                    new SaveBuyerDossierBusinessTransactionInput { CurrentStep = step, Dossier = new BuyerDossier { PPI = step.PPI } }));
                StringAssert.Contains("no option Cancel", error.Message);
            }
        }

        [Test]
        public void InstanceFoundByItsIdentifier()
        {
            // Runs outside any scope and writes nothing; it expects an instance with this
            // identifier to be in the store already.
            ProcedureProfileInstance instance = ProcedureProfileInstance.Repository.GetProcedureProfileInstanceByUniqueIdentifier("C01.PPI.1");
            Assert.AreEqual("AjusteDireto", instance.ProfileName);
            Assert.AreEqual("Consulta", instance.CurrentDocUniqueName);
            // Unknown identifiers and catalog names give null rather than an exception.
            Assert.IsNull(ProcedureProfileInstance.Repository.GetProcedureProfileInstanceByUniqueIdentifier("C01.PPI.0"));
            Assert.IsNull(ProcedureProfileCatalog.GetCatalog("Unknown"));
        }

        [Test]
        public void WritesOfAScopeNotCompletedAreGone()
        {
            var dossier = new BuyerDossier { Name = "Rolled back" };
            using (new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
            {
                // Persisted inside the scope, the dossier is readable there, then gone once the
                // uncompleted scope is disposed.
                dossier.Persist();
                Assert.AreEqual("Rolled back", BuyerDossier.Repository.GetByUniqueIdentifier(dossier.UniqueIdentifier).Name);
            }
            Assert.IsNull(BuyerDossier.Repository.GetByUniqueIdentifier(dossier.UniqueIdentifier));
        }
    }
}
