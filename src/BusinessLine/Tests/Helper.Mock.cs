using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Moq;

namespace AlneDex.BusinessLine.Tests
{
    public static partial class Helper
    {
        /// <summary>
        /// Gives the controller a mocked request context: a FakeSessionStateBag as session, the
        /// query string and method on the request, and the controller and action in the route data.
        /// </summary>
        public static RequestContext MockForTesting(Controller baseController, string controllerName, string actionName, string queryString, string httpMethod)
        {
            var request = new Mock<HttpRequestBase>();
            request.SetupGet(r => r.HttpMethod).Returns(httpMethod);
            request.SetupGet(r => r.QueryString).Returns(ParseQueryString(queryString));
            var httpContext = new Mock<HttpContextBase>();
            httpContext.SetupGet(c => c.Request).Returns(request.Object);
            httpContext.SetupGet(c => c.Session).Returns(new FakeSessionStateBag());

            var routeData = new RouteData();
            routeData.Values["controller"] = controllerName;
            routeData.Values["action"] = actionName;
            var requestContext = new RequestContext(httpContext.Object, routeData);
            baseController.ControllerContext = new ControllerContext(requestContext, baseController);
            return requestContext;
        }

        /// <summary>
        /// Parses name=value pairs; HttpUtility.ParseQueryString would, under Mono, start the web
        /// configuration and hide the test assembly's own configuration file from later tests.
        /// </summary>
        private static NameValueCollection ParseQueryString(string queryString)
        {
            var values = new NameValueCollection();
            foreach (string pair in (queryString ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                values.Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty);
            }
            return values;
        }
    }
}
