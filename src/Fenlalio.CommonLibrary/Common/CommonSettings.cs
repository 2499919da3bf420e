using System.Configuration;

namespace Fenlalio.CommonLibrary.Common
{
    /// <summary>
    /// Settings of the running program, from the appSettings of its configuration file.
    /// </summary>
    public static class CommonSettings
    {
        public static string ApplicationName
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"]; }
        }

        /// <summary>
        /// The user that the system itself works as.
        /// </summary>
        public static string SystemUserCode
        {
            get { return ConfigurationManager.AppSettings["SystemUserCode"]; }
        }

        /// <summary>
        /// The company that the system itself works for.
        /// </summary>
        public static string SystemCompanyCode
        {
            get { return ConfigurationManager.AppSettings["SystemCompanyCode"]; }
        }

        /// <summary>
        /// The code of this installation, the first part of every identifier it gives.
        /// </summary>
        public static string InstallationCode
        {
            get { return ConfigurationManager.AppSettings["InstallationCode"]; }
        }
    }
}
