using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace AlneDex.BLTemplate.Entities.TenderingSupport.BusinessTransactions
{
    /// <summary>
    /// Loads a question for a supplier to answer in a reply: the answers saved for that reply,
    /// else the buyer's question, not answered yet.
    /// </summary>
    public class InitMultipleChoiceQuestionSupplierEditModelBusinessTransaction : BusinessTransaction<InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionInput, InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionOutput>
    {
        public InitMultipleChoiceQuestionSupplierEditModelBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base(applicationInfo, sessionInfo, processInfo)
        {
        }

        protected override InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionOutput ExecuteTransaction(InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionInput input)
        {
            MultipleChoiceQuestion question = MultipleChoiceQuestion.SupplierRepository.GetByReply(input.QuestionUniqueIdentifier, input.ReplyUniqueIdentifier);
            if (question == null)
            {
                question = MultipleChoiceQuestion.Repository.GetExisting(input.QuestionUniqueIdentifier);
                question.ReplyUniqueIdentifier = input.ReplyUniqueIdentifier;
            }
            return new InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionOutput { CurrentQuestion = question };
        }
    }

    /// <summary>
    /// The question and the supplier's reply.
    /// </summary>
    public class InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionInput
    {
        public string QuestionUniqueIdentifier { get; set; }

        public string ReplyUniqueIdentifier { get; set; }
    }

    /// <summary>
    /// The question to edit.
    /// </summary>
    public class InitMultipleChoiceQuestionSupplierEditModelBusinessTransactionOutput
    {
        public MultipleChoiceQuestion CurrentQuestion { get; set; }
    }
}
