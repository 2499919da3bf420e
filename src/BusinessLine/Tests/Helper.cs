/*
 * Overloads that build a RequestContext for a controller under test by filling in defaults and
 * passing on to a longer overload of the partial Helper class.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace AlneDex.BusinessLine.Tests
{
    public static partial class Helper
    {
        /// <summary>
        /// Uses no query string.
        /// </summary>
        public static RequestContext MockForTesting(Controller baseController, string controllerName, string actionName)
        {
            return MockForTesting(baseController, controllerName, actionName, null);
        }

        /// <summary>
        /// Uses GET as the HTTP method and passes the query string through unchanged.
        /// </summary>
        public static RequestContext MockForTesting(Controller baseController, string controllerName, string actionName, string queryString)
        {
            return MockForTesting(baseController, controllerName, actionName, queryString, "GET");
        }
    }
}
