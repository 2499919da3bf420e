/*
 * Ignored NUnit tests around questionnaire questions built by PIMTestsHelper. They cover comparing
 * question content, validating XML streams with XmlHelper, converting text to an NCName, and
 * importing buyer and supplier XML into multiple-choice and matrix-choice questions from retrieval
 * keys.
 */
using System;
using System.Collections.Generic;
using Fenlalio.CommonLibrary.Helpers;
using NUnit.Framework;
using System.IO;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Documents;
using System.Linq;


namespace AlneDex.Tests.BusinessLayer.Test
{
    [TestFixture]
    public class PIMExportImportTests
    {
        [Test]
        [Ignore]
        public void ExportImportMultipleChoiceQuestion()
        {
            MultipleChoiceQuestion origMq = PIMTestsHelper.GetNewMultipleChoiceQuestion();
            MultipleChoiceQuestion newMq = new MultipleChoiceQuestion();
            // Compares the Content of a helper-built question with that of a freshly constructed
            // one.
            Assert.AreEqual(origMq.Content, newMq.Content);
        }

        [Test]
        [Ignore]
        public void ValidateXmlWithXsd()
        {
            MultipleChoiceQuestion mq = PIMTestsHelper.GetNewMultipleChoiceQuestion();
            MemoryStream ms = new MemoryStream();

            MemoryStream msXml = new MemoryStream();
            List<Fenlalio.CommonLibrary.Helpers.CustomXmlValidationError> errorCol =
                new List<CustomXmlValidationError>();
            List<string> errorDescriptions = new List<string>();
            // ValidateXmlWithXsd takes two streams, msXml first, and returns the validation errors
            // it found; the test expects the list to be empty.
            errorCol = XmlHelper.ValidateXmlWithXsd(msXml, ms);
            Assert.AreEqual(0, errorCol.Count);
        }

        [Test]
        [Ignore]
        public void XmlConvertString2NCName()
        {
            string str = "Which certifications (if any) does your company have?";
            string strret;
            string shouldBe = "A";
            List<string> errorDescriptions = new List<string>();
            // The sentence contains spaces, parentheses and a question mark, none of which an
            // NCName allows; the converted return value is compared with shouldBe.
            strret = Fenlalio.CommonLibrary.Helpers.XmlHelper.ConvertStr2NCName(str);
            Assert.AreEqual(strret, shouldBe);
        }

        [Test]
        [Ignore]
        public void ImportRequest()
        {
            string quesDocKey = "http://localhost/AlneDexArchiveServices/RetrieveFile.aspx?key=5CBEB7B29460088AD502A81AF66EC22BB72F786A9008705D10FD2C7B2968A792&filename=R2VuZXJhdGVkUmVxdWVzdENvbnRleHR1YWxYTUxfTUFSS0VUUExBQ0UxLlJFUS4xLnhtbA==&storage=File";
            var mq2 = PIMTestsHelper.GetNewMatrixChoiceQuestion();
            // A matrix-choice question is filled from buyer XML identified by the key string.
            mq2.FromBuyerXml(quesDocKey);

            Assert.AreEqual(1, 2);
        }

        [Test]
        [Ignore]
        public void ImportReply()
        {
            string replyKey = "http://localhost/AlneDexArchiveServices/RetrieveFile.aspx?key=580415E289EF11CCFBFD63207385D6CDB76E2BA94B5DF325D2D3ED1FDEDB6C6D&filename=R2VuZXJhdGVkUmVwbHlDb250ZXh0dWFsWE1MXy54bWw=&storage=File";
            string replyGenerickey = "http://localhost/AlneDexArchiveServices/RetrieveFile.aspx?key=2B58CBEB5F888CCFD4F1BFAFB357F8F75CFB3B5AA851FA3D4295E6AD09BB277B&filename=R2VuZXJhdGVkUmVwbHlHZW5lcmljWE1MXy54bWw=&storage=File";
            MultipleChoiceQuestion mq = PIMTestsHelper.GetNewMultipleChoiceQuestion();
            // The reply key and the generic reply key are each applied to a multiple-choice and to
            // a matrix-choice question, with a fresh helper question before every import so that
            // no import starts from an already filled one.
            mq.FromSupplierXml(replyKey);
            mq = PIMTestsHelper.GetNewMultipleChoiceQuestion();
            mq.FromSupplierXml(replyGenerickey);
            MatrixChoiceQuestion mq2 = PIMTestsHelper.GetNewMatrixChoiceQuestion();
            mq2.FromSupplierXml(replyKey);

            mq2 = PIMTestsHelper.GetNewMatrixChoiceQuestion();
            mq2.FromSupplierXml(replyGenerickey);
            Assert.AreEqual(1, 2);
        }
    }
}
