/*
 * Empty NUnit fixture with no tests, so nothing here runs.
 */
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    [TestFixture]
    public class BASEIntegrationFunctionalTests
    {
    }
}
