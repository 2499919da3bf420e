/*
 * Tests questions read from XML files and suppliers' answers stored in the database. The first
 * test writes a buyer questionnaire and a supplier reply to temporary files and reads one question
 * from each, checking that only the reply sets the choices' Selected values. The second runs
 * inside a transaction scope, saves answers through the supplier repository and reads them back,
 * checking that the buyer's stored question stays unanswered.
 */
using System;
using System.IO;
using System.Linq;
using System.Transactions;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.Entities;
using NUnit.Framework;

namespace AlneDex.Tests.BusinessLayer.Test
{
    /// <summary>
    /// Questions read from the buyer's and supplier's XML, and suppliers' answers stored.
    /// </summary>
    [TestFixture]
    public class QuestionnaireTests
    {
        [Test]
        public void QuestionReadFromBuyerAndSupplierXml()
        {
            string buyerPath = Path.GetTempFileName();
            string replyPath = Path.GetTempFileName();
            // Two questions are written so that FromBuyerXml has to pick the one whose
            // UniqueIdentifier matches, C01.PIM.7, and not the first one.
            File.WriteAllText(buyerPath, "<Questionnaire><MultipleChoiceQuestion UniqueIdentifier='C01.PIM.6' Content='Other' />"
                + "<MultipleChoiceQuestion UniqueIdentifier='C01.PIM.7' Content='Which certifications?'><Choices><Items>"
                + "<Choice Code='A' Content='ISO 9001' /><Choice Code='B' Content='ISO 14001' /></Items></Choices></MultipleChoiceQuestion></Questionnaire>");
            // The reply answers each question with a different code. For C01.PIM.7 only B is
            // selected, so the expected Selected values are false for A and true for B.
            File.WriteAllText(replyPath, "<Reply UniqueIdentifier='C01.RPL.3'><Answer Question='C01.PIM.6'><Selected Code='A' /></Answer>"
                + "<Answer Question='C01.PIM.7'><Selected Code='B' /></Answer></Reply>");

            var question = new MultipleChoiceQuestion { UniqueIdentifier = "C01.PIM.7" };
            question.FromBuyerXml(buyerPath);
            Assert.AreEqual("Which certifications?", question.Content);
            // Before any reply is read, no choice is answered, so both values are null rather than
            // false.
            Assert.AreEqual(new bool?[] { null, null }, question.Choices.Select(c => c.Selected).ToArray());

            question.FromSupplierXml(replyPath);
            Assert.AreEqual("C01.RPL.3", question.ReplyUniqueIdentifier);
            Assert.AreEqual(new bool?[] { false, true }, question.Choices.Select(c => c.Selected).ToArray());
            // The reply has no Answer for C01.PIM.8, and reading it into a matrix question is
            // expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new MatrixChoiceQuestion { UniqueIdentifier = "C01.PIM.8" }.FromSupplierXml(replyPath));
        }

        [Test]
        public void SupplierAnswersSavedAndReadBack()
        {
            // The scope is never completed, so disposing it rolls back the persisted question and
            // the saved answers.
            using (new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
            {
                MultipleChoiceQuestion question = PIMTestsHelper.GetNewMultipleChoiceQuestion();
                question.Persist();
                MultipleChoiceQuestion answered = PIMTestsHelper.GetMultipleChoiceQuestionFromRepository(true, question.UniqueIdentifier, "C01.RPL.3");
                Assert.AreEqual("C01.RPL.3", answered.ReplyUniqueIdentifier);
                Assert.IsNull(answered.Choices[0].Selected);

                answered.Choices[0].Selected = true;
                answered.Choices[1].Selected = false;
                MultipleChoiceQuestion.SupplierRepository.Save(answered);

                answered = PIMTestsHelper.GetMultipleChoiceQuestionFromRepository(true, question.UniqueIdentifier, "C01.RPL.3");
                Assert.AreEqual(new bool?[] { true, false }, answered.Choices.Select(c => c.Selected).ToArray());
                // Read on the buyer's path, the same question still has unanswered choices, so the
                // supplier's answers are stored apart from it.
                Assert.IsNull(PIMTestsHelper.GetMultipleChoiceQuestionFromRepository(false, question.UniqueIdentifier, null).Choices[0].Selected);
            }
        }
    }
}
