using Moq;
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    /// <summary>
    /// Class TransformerTests test class for transformer..
    /// </summary>
    [TestFixture]
    public class TransformerTests
    {
       
    }

    /// <summary>
    /// Class TestObject supporting object for testing purpose..
    /// </summary>
    public class TestObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestObject"/> class.
        /// </summary>
        public TestObject()
        {
         
        }
    }
}
