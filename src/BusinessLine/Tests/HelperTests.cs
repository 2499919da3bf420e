/*
 * Checks that Helper.MockForTesting leaves a controller with a working request, route data and
 * session.
 */
using System.Web.Mvc;
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    /// <summary>
    /// The mocked request context that controller tests run in.
    /// </summary>
    [TestFixture]
    public class HelperTests
    {
        private class SampleController : Controller
        {
        }

        [Test]
        public void MockForTestingGivesTheControllerItsRequest()
        {
            var controller = new SampleController();
            // The helper parses "page=2" into the single pair page and 2, which the assertions
            // read back.
            Helper.MockForTesting(controller, "Sample", "Index", "page=2");

            Assert.AreEqual("GET", controller.Request.HttpMethod);
            Assert.AreEqual("2", controller.Request.QueryString["page"]);
            Assert.AreEqual("Index", controller.RouteData.Values["action"]);
            // Written then read, so the fake session must keep values between calls.
            controller.Session["user"] = "testuser";
            Assert.AreEqual("testuser", controller.Session["user"]);
        }
    }
}
