using System;
using System.Runtime.Serialization;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;

namespace Fenlalio.CommonLibrary.SOA
{
    /// <summary>
    /// Who sends a service request: application, company and user.
    /// </summary>
    [DataContract]
    public class RequestMessageInfo
    {
        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string CompanyCode { get; set; }

        [DataMember]
        public string UserCode { get; set; }
    }

    /// <summary>
    /// Request information of the system itself.
    /// </summary>
    public static class RequestMessageInfoFactory
    {
        public static RequestMessageInfo GetDefaultRequestMessageInfo()
        {
            return new RequestMessageInfo
            {
                ApplicationName = CommonSettings.ApplicationName,
                CompanyCode = CommonSettings.SystemCompanyCode,
                UserCode = CommonSettings.SystemUserCode
            };
        }
    }

    /// <summary>
    /// Base of every service request; the service runs the request under a business context
    /// made from its MessageInfo.
    /// </summary>
    [DataContract]
    public abstract class RequestMessage
    {
        protected RequestMessage(RequestMessageInfo messageInfo)
        {
            MessageInfo = messageInfo;
        }

        /// <summary>
        /// Takes the sender from the business context; with none, the system's default.
        /// </summary>
        protected RequestMessage(BusinessTransaction context)
            : this(context == null ? RequestMessageInfoFactory.GetDefaultRequestMessageInfo() : new RequestMessageInfo
            {
                ApplicationName = context.ApplicationInfo.ClientApplicationName,
                CompanyCode = context.SessionInfo.LoggedCompanyCode,
                UserCode = context.SessionInfo.ResponsibleUser
            })
        {
        }

        [DataMember]
        public RequestMessageInfo MessageInfo { get; set; }

        /// <summary>
        /// A business context for the sender of this request; dispose it when the call ends.
        /// </summary>
        public BusinessTransaction OpenBusinessContext(string fromModule)
        {
            return new BusinessTransaction(fromModule, GetApplicationInfo(), GetSessionInfo());
        }

        public ApplicationInfo GetApplicationInfo()
        {
            return new ApplicationInfo { ClientApplicationName = MessageInfo.ApplicationName, ClientApplicationDateTime = DateTime.UtcNow };
        }

        public SessionInfo GetSessionInfo()
        {
            return new SessionInfo { ResponsibleUser = MessageInfo.UserCode, LoggedCompanyCode = MessageInfo.CompanyCode };
        }
    }
}
