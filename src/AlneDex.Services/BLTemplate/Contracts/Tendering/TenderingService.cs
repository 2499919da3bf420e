using System.Runtime.Serialization;
using System.ServiceModel;
using AlneDex.Services.Community.Contracts.Tendering;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.BLTemplate.Services.Contracts.Tendering
{
    /// <summary>
    /// The identifier of the contract notice to view.
    /// </summary>
    [DataContract]
    public class InitContractNoticeViewModelRequestMessage : RequestMessage
    {
        public InitContractNoticeViewModelRequestMessage(RequestMessageInfo messageInfo)
            : base(messageInfo)
        {
        }

        [DataMember]
        public string Notice { get; set; }
    }

    /// <summary>
    /// The contract notice as it was published; null when there is none.
    /// </summary>
    [DataContract]
    public class InitContractNoticeViewModelResponseMessage
    {
        [DataMember]
        public ContractNoticeDataContract CurrentNotice { get; set; }
    }

    /// <summary>
    /// Tendering services of the application.
    /// </summary>
    [ServiceContract]
    public interface ITenderingService
    {
        [OperationContract]
        InitContractNoticeViewModelResponseMessage InitContractNoticeViewModel(InitContractNoticeViewModelRequestMessage request);
    }

    /// <summary>
    /// Client of the application's tendering service; the endpoint comes from the configuration file.
    /// </summary>
    public class TenderingServiceClient : ClientBase<ITenderingService>, ITenderingService
    {
        public InitContractNoticeViewModelResponseMessage InitContractNoticeViewModel(InitContractNoticeViewModelRequestMessage request)
        {
            return Channel.InitContractNoticeViewModel(request);
        }
    }

    /// <summary>
    /// Shows published contract notices.
    /// </summary>
    public class TenderingService : ITenderingService
    {
        public InitContractNoticeViewModelResponseMessage InitContractNoticeViewModel(InitContractNoticeViewModelRequestMessage request)
        {
            using (request.OpenBusinessContext("BLTemplate.TenderingService"))
            {
                return new InitContractNoticeViewModelResponseMessage
                {
                    CurrentNotice = AlneDex.Services.DataContractStore.Load<ContractNoticeDataContract>(request.Notice)
                };
            }
        }
    }
}
