using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AlneDex.Entities.Marketplace.Base;
using Fenlalio.CommonLibrary.Data;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.TenderingSupport
{
    /// <summary>
    /// A question of a questionnaire (PIM) whose answer is a choice among its Choices.
    /// The buyer's XML holds the question in its entity form; the supplier's XML is a Reply
    /// with an Answer for each question, listing the codes of the Selected choices:
    /// &lt;Reply UniqueIdentifier="..."&gt;&lt;Answer Question="..."&gt;&lt;Selected Code="..."/&gt;&lt;/Answer&gt;&lt;/Reply&gt;.
    /// </summary>
    public abstract class ChoiceQuestion : IdentifiedEntity
    {
        protected ChoiceQuestion()
            : base(CounterName.CounterPIM)
        {
        }

        public string Content { get; set; }

        /// <summary>
        /// The supplier's reply that the Selected values answer.
        /// </summary>
        public string ReplyUniqueIdentifier { get; set; }

        public EntityList<Choice> Choices { get; set; } = new EntityList<Choice>();

        /// <summary>
        /// Reads the question from the buyer's XML at the URL or path key: the first element of
        /// this question's type with its UniqueIdentifier (any, when it has none yet).
        /// </summary>
        public void FromBuyerXml(string key)
        {
            using (XmlReader reader = XmlReader.Create(key))
            {
                while (reader.ReadToFollowing(GetType().Name))
                {
                    if (string.IsNullOrEmpty(UniqueIdentifier) || reader.GetAttribute("UniqueIdentifier") == UniqueIdentifier)
                    {
                        DeserializeFromXml(reader, null);
                        return;
                    }
                }
            }
            throw new InvalidOperationException("There is no " + GetType().Name + " " + UniqueIdentifier + " in " + key + ".");
        }

        /// <summary>
        /// Reads the supplier's answer to this question from the reply XML at the URL or path
        /// key: a choice is selected when the answer lists its code.
        /// </summary>
        public void FromSupplierXml(string key)
        {
            XElement reply = XElement.Load(key);
            XElement answer = reply.Elements("Answer").FirstOrDefault(element => (string)element.Attribute("Question") == UniqueIdentifier);
            if (answer == null)
            {
                throw new InvalidOperationException("The reply in " + key + " does not answer " + UniqueIdentifier + ".");
            }
            ReplyUniqueIdentifier = (string)reply.Attribute("UniqueIdentifier");
            foreach (Choice choice in Choices)
            {
                choice.Selected = answer.Elements("Selected").Any(element => (string)element.Attribute("Code") == choice.Code);
            }
        }
    }

    /// <summary>
    /// One choice of a question; Selected is the supplier's answer, none until answered.
    /// </summary>
    public class Choice : BaseEntity
    {
        public string Code { get; set; }

        public string Content { get; set; }

        public bool? Selected { get; set; }
    }

    /// <summary>
    /// A question where any number of choices may be selected.
    /// </summary>
    public class MultipleChoiceQuestion : ChoiceQuestion
    {
        /// <summary>
        /// The buyers' questions.
        /// </summary>
        public static IdentifiedEntityRepository<MultipleChoiceQuestion> Repository { get; } = new IdentifiedEntityRepository<MultipleChoiceQuestion>();

        /// <summary>
        /// The suppliers' answers, one for each question and reply.
        /// </summary>
        public static SupplierAnswerRepository<MultipleChoiceQuestion> SupplierRepository { get; } = new SupplierAnswerRepository<MultipleChoiceQuestion>();
    }

    /// <summary>
    /// A question whose choices form the cells of a matrix.
    /// </summary>
    public class MatrixChoiceQuestion : ChoiceQuestion
    {
    }

    /// <summary>
    /// Suppliers' answers to questions, stored for each question and reply.
    /// </summary>
    public class SupplierAnswerRepository<T> : EntityRepository<T> where T : ChoiceQuestion, new()
    {
        public SupplierAnswerRepository()
            : base(typeof(T).Name + "Answer")
        {
        }

        public void Save(T question)
        {
            Save(question, question.UniqueIdentifier + "|" + question.ReplyUniqueIdentifier);
        }

        /// <summary>
        /// The question as the reply answered it, or null when it was not answered.
        /// </summary>
        public T GetByReply(string questionUniqueIdentifier, string replyUniqueIdentifier)
        {
            return Get(questionUniqueIdentifier + "|" + replyUniqueIdentifier);
        }
    }
}
