/*
 * Publishes contract notices. PublishContract takes a notice from the request and, if there is
 * one, stores it whole through DataContractStore under its UniqueIdentifier and the type name
 * ContractNoticeDataContract. The BLTemplate tendering service reads notices back from that same
 * key with Load, so the two services share a notice only through the store. The classes here
 * define what is serialized, and publishing neither checks nor changes any field.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.Services.Community.Contracts.Tendering
{
    /// <summary>
    /// A contract notice: the request it announces, its profile, dates, managing authority and contact.
    /// </summary>
    [DataContract]
    public class ContractNoticeDataContract
    {
        /// <summary>
        /// The key under which PublishContract stores the notice, and the value a viewer later
        /// passes as the notice to load.
        /// </summary>
        [DataMember]
        public string UniqueIdentifier { get; set; }

        [DataMember]
        public string RequestUniqueIdentifier { get; set; }

        [DataMember]
        public string RequestName { get; set; }

        [DataMember]
        public string RequestReference { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// PPI and the buyer dossier identifier tie the notice to a procedure profile instance and
        /// a dossier; nothing here checks that either exists.
        /// </summary>
        [DataMember]
        public string PPI { get; set; }

        [DataMember]
        public string BuyerDossierUniqueIdentifier { get; set; }

        [DataMember]
        public string BusinessOperationName { get; set; }

        [DataMember]
        public string LegalFrameWorkName { get; set; }

        [DataMember]
        public string LegalFrameWorkCode { get; set; }

        [DataMember]
        public string ProcedureProfileName { get; set; }

        [DataMember]
        public string ProcedureProfileLabel { get; set; }

        [DataMember]
        public string MessageBoxBuyerDossierAddress { get; set; }

        [DataMember]
        public string MessageBoxRequestAddress { get; set; }

        [DataMember]
        public string TypeOfContractCode { get; set; }

        [DataMember]
        public string SubTypeOfContractCode { get; set; }

        [DataMember]
        public string Market { get; set; }

        /// <summary>
        /// The name stays as spelled: the default data member name is the property name, so
        /// correcting it would change the wire contract and no longer match notices already stored.
        /// </summary>
        [DataMember]
        public string AditionalInfo { get; set; }

        [DataMember]
        public string SupplierBusinessCardName { get; set; }

        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public string ProcedureCurrencyCode { get; set; }

        [DataMember]
        public string ProcedureCountryCode { get; set; }

        [DataMember]
        public string ProcedureCountryNorm { get; set; }

        [DataMember]
        public string ProcedureCountryVersion { get; set; }

        [DataMember]
        public string NationalOfficialNoticeNumber { get; set; }

        /// <summary>
        /// Stored as sent; nothing keeps this equal to ManagingAuthority.CompanyCode.
        /// </summary>
        [DataMember]
        public string ManagingAuthorityCompanyCode { get; set; }

        /// <summary>
        /// These value-type members default to false and zero when a sender leaves them out.
        /// </summary>
        [DataMember]
        public bool RequestForFrameworkAgreement { get; set; }

        [DataMember]
        public int ProcedureProfileVersion { get; set; }

        /// <summary>
        /// Nullable, so a date that is not yet known travels and is stored as nil; no time zone
        /// conversion happens here, whatever TimeZone holds.
        /// </summary>
        [DataMember]
        public DateTime? RequestStartDate { get; set; }

        [DataMember]
        public DateTime? RequestOnlinePublishingDate { get; set; }

        [DataMember]
        public DateTime? NationalOfficialPublishingDate { get; set; }

        [DataMember]
        public DateTime? InternationalOfficialPublishingDate { get; set; }

        [DataMember]
        public DateTime? DueDateForReceivingReplies { get; set; }

        [DataMember]
        public DateTime? DueDateForReceivingClarifications { get; set; }

        [DataMember]
        public DateTime? DueDateForReceivingObjections { get; set; }

        [DataMember]
        public DateTime? OpeningRepliesDate { get; set; }

        /// <summary>
        /// Nested contracts are serialized and stored inside the notice, not on their own.
        /// </summary>
        [DataMember]
        public PartyDataContract ManagingAuthority { get; set; }

        [DataMember]
        public ContactDataContract Contact { get; set; }
    }

    /// <summary>
    /// A party of a procedure, such as the managing authority.
    /// </summary>
    [DataContract]
    public class PartyDataContract
    {
        [DataMember]
        public string UniqueIdentifier { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CompanyCode { get; set; }
    }

    /// <summary>
    /// A contact address.
    /// </summary>
    [DataContract]
    public class ContactDataContract
    {
        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string MobilePhone { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public string CountryNorm { get; set; }

        [DataMember]
        public string CountryVersion { get; set; }

        [DataMember]
        public string Province { get; set; }

        [DataMember]
        public string StreetAddress { get; set; }

        [DataMember]
        public string ZipCode { get; set; }
    }

    /// <summary>
    /// The contract notice to publish.
    /// </summary>
    [DataContract]
    public class PublishContractRequestMessage : RequestMessage
    {
        /// <summary>
        /// On the service side DataContractSerializer does not run this constructor; the notice
        /// arrives through the data member.
        /// </summary>
        public PublishContractRequestMessage(RequestMessageInfo messageInfo)
            : base(messageInfo)
        {
        }

        [DataMember]
        public ContractNoticeDataContract ContractNotice { get; set; }
    }

    /// <summary>
    /// Whether the notice was published.
    /// </summary>
    [DataContract]
    public class PublishContractResponseMessage
    {
        [DataMember]
        public bool Success { get; set; }
    }

    /// <summary>
    /// Tendering services of the community.
    /// </summary>
    [ServiceContract]
    public interface ITenderingService
    {
        [OperationContract]
        PublishContractResponseMessage PublishContract(PublishContractRequestMessage request);
    }

    /// <summary>
    /// Client of the community tendering service; the endpoint comes from the configuration file.
    /// </summary>
    public class TenderingServiceClient : ClientBase<ITenderingService>, ITenderingService
    {
        public PublishContractResponseMessage PublishContract(PublishContractRequestMessage request)
        {
            // Forwards the call unchanged over the channel that ClientBase builds from the
            // configured endpoint.
            return Channel.PublishContract(request);
        }
    }

    /// <summary>
    /// Publishes contract notices: stores them as they came, under their identifier.
    /// </summary>
    public class TenderingService : ITenderingService
    {
        public PublishContractResponseMessage PublishContract(PublishContractRequestMessage request)
        {
            // The context opens before the null check, so even a refused call runs inside it.
            using (request.OpenBusinessContext("Community.TenderingService"))
            {
                // A missing notice is not an error: the call answers Success false and stores
                // nothing.
                if (request.ContractNotice == null)
                {
                    return new PublishContractResponseMessage { Success = false };
                }
                // T is inferred as ContractNoticeDataContract, the type name that the viewer's
                // Load looks under; the notice's own identifier is the key, unchanged.
                DataContractStore.Save(request.ContractNotice.UniqueIdentifier, request.ContractNotice);
                // Success only says that the save returned; a failing save throws instead of
                // answering false.
                return new PublishContractResponseMessage { Success = true };
            }
        }
    }
}
