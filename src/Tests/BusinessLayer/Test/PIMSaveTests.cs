/*
 * Tests saving multiple-choice question answers and tracking removals in a paged list. The ignored
 * test clears every choice, saves, reloads and balances a counter. It adds one per choice before
 * the save and subtracts one per unselected choice after the reload. The list tests compare
 * `PIMTestingList`, which records each removed element through an `OnRemovedItem` override, with a
 * plain `List<string>`.
 */
using AsposeHelper;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Data;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;

using Moq;

using NUnit.Framework;

using AlneDex.BLTemplate.Entities;
using AlneDex.BLTemplate.Services.Contracts;
using AlneDex.Entities.Marketplace.TenderingSupport;
using AlneDex.BLTemplate.Entities.TenderingSupport.BusinessTransactions;

using AlneDex.Services.Marketplace.Contracts;
using AlneDex.Services.Community.Contracts;


namespace AlneDex.Tests.BusinessLayer.Test
{
    [TestFixture]
    public class PIMSaveTests
    {
        [Test]
        [Ignore]
        public void SaveMultipleChoiceQuestionAnswers()
        {
            int selectedCount = 0;
            var PIMGenerated = PIMTestsHelper.GetMultipleChoiceQuestionFromRepository(true, "PT1.PIM.120", "PT1.RPL.3");
            foreach (var itemChoice in PIMGenerated.Choices)
            {
                itemChoice.Selected = false;
                // Counts every choice, so the total matches the choice count before the save.
                selectedCount++;
            }
            ApplicationInfo applicationInfo = new ApplicationInfo()
            {
                ClientApplicationName = CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            // The save runs while this transaction object is alive, and the object is disposed on
            // leaving the block.
            using (var transaction = new InitMultipleChoiceQuestionSupplierEditModelBusinessTransaction(applicationInfo, new SessionInfo() { ResponsibleUser = "testuser", LoggedCompanyCode = "testuser Lda." }, new ProcessInfo()))
            {
                MultipleChoiceQuestion.SupplierRepository.Save(PIMGenerated);
            }
            PIMGenerated = PIMTestsHelper.GetMultipleChoiceQuestionFromRepository( true, "PT1.PIM.120", "PT1.RPL.3");
            foreach (var itemChoice in PIMGenerated.Choices)
            {
                // `Selected` is nullable, so `.Value` throws if a reloaded choice comes back with
                // no value.
                if (!itemChoice.Selected.Value)
                {
                    selectedCount--;
                }
            }
            // Zero means every reloaded choice is unselected, for example three choices add 3 and
            // three unselected reloads subtract 3.
            Assert.AreEqual(0, selectedCount);
        }

        [Test]
        public void RemoveItemsFromCustomList()
        {
            int count;
            var list = new PIMTestingList<string>();
            list.Add("C1"); list.Add("C1"); list.Add("A5"); list.Add("C1"); list.Add("A2"); list.Add("A3"); list.Add("C1");

            count = list.Count;
            list.RemoveAll(o => o == "C1");

            // Seven items with four "C1" leave a count of 3, so this expects four entries, one
            // `OnRemovedItem` call per removed element.
            Assert.AreEqual(list.RemovedItems.Count, count - list.Count);
        }

        [Test]
        public void RemoveItemsFromList()
        {
            int count;
            var list = new List<string>();
            list.Add("C1"); list.Add("C1"); list.Add("A5"); list.Add("C1"); list.Add("A2"); list.Add("A3"); list.Add("C1");

            count = list.Count;
            list.RemoveAll(o => o == "C1");

            // Only checks that the count changed, from 7 to 3, since a plain list keeps no removal
            // record.
            Assert.AreNotEqual(list.Count , count);
        }
    }

    public class PIMTestingList<T> : PagedList<T>
    {
        private List<string> _removedItems = new List<string>();
        public List<string> RemovedItems
        {
            get { return _removedItems; }
        }

        protected override void OnRemovedItem(T item, int idx)
        {
            base.OnRemovedItem(item, idx);
            // Stores the string form, so the record stays a `List<string>` for any `T`.
            _removedItems.Add(item.ToString());
        }
       
    }
}
