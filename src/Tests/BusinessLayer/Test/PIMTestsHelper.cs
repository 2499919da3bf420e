/*
 * Builds questions for the questionnaire tests and reads them back, either as stored for the buyer
 * or as prepared for a supplier's reply. New questions get the same content and two choices from
 * one generic helper, so multiple-choice and matrix questions start alike. The supplier path runs
 * a business transaction under a fixed test user and company.
 */
using System;
using AlneDex.BLTemplate.Entities.TenderingSupport.BusinessTransactions;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;

namespace AlneDex.Tests.BusinessLayer.Test
{
    /// <summary>
    /// Questions for the questionnaire tests.
    /// </summary>
    public static class PIMTestsHelper
    {
        public static MultipleChoiceQuestion GetNewMultipleChoiceQuestion()
        {
            return WithChoices(new MultipleChoiceQuestion());
        }

        public static MatrixChoiceQuestion GetNewMatrixChoiceQuestion()
        {
            return WithChoices(new MatrixChoiceQuestion());
        }

        /// <summary>
        /// For a supplier, the question as the InitMultipleChoiceQuestionSupplierEditModel
        /// transaction gives it for the reply; otherwise the buyer's stored question.
        /// </summary>
        public static MultipleChoiceQuestion GetMultipleChoiceQuestionFromRepository(bool forSupplier, string questionUniqueIdentifier, string replyUniqueIdentifier)
        {
            // The buyer's question comes straight from the repository by identifier;
            // replyUniqueIdentifier is ignored on this path, so callers may pass null.
            if (!forSupplier)
            {
                return MultipleChoiceQuestion.Repository.GetByUniqueIdentifier(questionUniqueIdentifier);
            }
            var applicationInfo = new ApplicationInfo { ClientApplicationName = CommonSettings.ApplicationName, ClientApplicationDateTime = DateTime.UtcNow };
            // Input must be set before Execute, and Output is read before the using block disposes
            // the transaction; Output supplies the question as prepared for that reply.
            using (var transaction = new InitMultipleChoiceQuestionSupplierEditModelBusinessTransaction(applicationInfo, new SessionInfo { ResponsibleUser = "testuser", LoggedCompanyCode = "testcompanyLda" }, new ProcessInfo()))
            {
                transaction.Input = new InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionInput
                {
                    QuestionUniqueIdentifier = questionUniqueIdentifier,
                    ReplyUniqueIdentifier = replyUniqueIdentifier
                };
                transaction.Execute();
                return transaction.Output.CurrentQuestion;
            }
        }

        /// <summary>
        /// The ChoiceQuestion constraint lets both question types share this helper. It returns the
        /// same instance it was given, with choices ISO9001 and ISO14001 added in that order.
        /// </summary>
        private static T WithChoices<T>(T question) where T : ChoiceQuestion
        {
            question.Content = "Which certifications (if any) does your company have?";
            question.Choices.Add(new Choice { Code = "ISO9001", Content = "ISO 9001" });
            question.Choices.Add(new Choice { Code = "ISO14001", Content = "ISO 14001" });
            return question;
        }
    }
}
