/*
 * Stores places sent by clients. SaveLocation takes the location from the request and gives it a
 * new identifier from the CounterLOC counter when it has none. It stores the location through
 * DataContractStore, keyed by that identifier, and returns the same object so the caller learns
 * the identifier. Coordinates travel as separate degree, minute and second strings, and nothing
 * here parses them or checks their range.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using AlneDex.Entities.Marketplace.Base;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.Services.Community.Contracts.Common
{
    /// <summary>
    /// A place: its address, country (SelectedLocationCode) and coordinates.
    /// </summary>
    [DataContract]
    public class LocationDataContract
    {
        [DataMember]
        public string UniqueIdentifier { get; set; }

        [DataMember]
        public string CompanyCode { get; set; }

        [DataMember]
        public string StreetAddress { get; set; }

        [DataMember]
        public string SelectedLocationCode { get; set; }

        [DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// Kept as text exactly as sent; nothing here converts these values or checks them as
        /// numbers.
        /// </summary>
        [DataMember]
        public string LatitudeDegrees { get; set; }

        [DataMember]
        public string LatitudeMinutes { get; set; }

        [DataMember]
        public string LatitudeSeconds { get; set; }

        [DataMember]
        public string LongitudeDegrees { get; set; }

        [DataMember]
        public string LongitudeMinutes { get; set; }

        [DataMember]
        public string LongitudeSeconds { get; set; }
    }

    /// <summary>
    /// The location to store.
    /// </summary>
    [DataContract]
    public class SaveLocationRequestMessage : RequestMessage
    {
        /// <summary>
        /// Unlike the other request messages, this one is built from a BusinessTransaction context
        /// rather than from a RequestMessageInfo.
        /// </summary>
        public SaveLocationRequestMessage(BusinessTransaction context)
            : base(context)
        {
        }

        [DataMember]
        public LocationDataContract LocationToUpdate { get; set; }
    }

    /// <summary>
    /// The stored location.
    /// </summary>
    [DataContract]
    public class SaveLocationResponseMessage
    {
        [DataMember]
        public LocationDataContract UpdateLocation { get; set; }
    }

    /// <summary>
    /// Services shared by the community.
    /// </summary>
    [ServiceContract]
    public interface ICommonService
    {
        [OperationContract]
        SaveLocationResponseMessage SaveLocation(SaveLocationRequestMessage request);
    }

    /// <summary>
    /// Client of the common service; the endpoint comes from the configuration file.
    /// </summary>
    public class CommonServiceClient : ClientBase<ICommonService>, ICommonService
    {
        public SaveLocationResponseMessage SaveLocation(SaveLocationRequestMessage request)
        {
            return Channel.SaveLocation(request);
        }
    }

    /// <summary>
    /// Stores locations; a location without an identifier is given one.
    /// </summary>
    public class CommonService : ICommonService
    {
        public SaveLocationResponseMessage SaveLocation(SaveLocationRequestMessage request)
        {
            using (request.OpenBusinessContext("CommonService"))
            {
                // A null LocationToUpdate throws a NullReferenceException on the next line.
                LocationDataContract location = request.LocationToUpdate;
                // A null or empty identifier marks a new location; a set identifier is kept, so
                // saving again uses the same key.
                if (string.IsNullOrEmpty(location.UniqueIdentifier))
                {
                    location.UniqueIdentifier = Counter.NextValue(CounterName.CounterLOC);
                }
                // Stored as XML under the type name LocationDataContract and the location's
                // identifier.
                DataContractStore.Save(location.UniqueIdentifier, location);
                // The response holds the same instance, now with its identifier set.
                return new SaveLocationResponseMessage { UpdateLocation = location };
            }
        }
    }
}
