/*
 * Holds a postal address and email, phone and fax details as plain strings on a BaseEntity, with
 * no checks or behaviour of its own; each Operation keeps one as its Contact.
 */
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.Common
{
    /// <summary>
    /// An address and the ways to reach someone there.
    /// </summary>
    public class Contact : BaseEntity
    {
        public string StreetAddress { get; set; }

        public string CountryCode { get; set; }

        public string Province { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string EmailAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string FaxNumber { get; set; }
    }
}
