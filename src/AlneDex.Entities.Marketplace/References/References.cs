using System.Collections.Generic;
using Fenlalio.CommonLibrary.Data;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.References
{
    /// <summary>
    /// A user of the marketplace, known by its code.
    /// </summary>
    public class UserRef : BaseEntity
    {
        public static UserRefRepository Repository { get; } = new UserRefRepository();

        public string Code { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Stored users.
    /// </summary>
    public class UserRefRepository : EntityRepository<UserRef>
    {
        public UserRef GetUserRefByCode(string code)
        {
            return Get(code);
        }
    }

    /// <summary>
    /// A company of the marketplace, known by its code.
    /// </summary>
    public class CompanyRef : BaseEntity
    {
        public static CompanyRefRepository Repository { get; } = new CompanyRefRepository();

        public string Code { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Stored companies.
    /// </summary>
    public class CompanyRefRepository : EntityRepository<CompanyRef>
    {
        public CompanyRef GetCompanyRefByCode(string code)
        {
            return Get(code);
        }

        /// <summary>
        /// The companies stored under the codes; unknown codes give nothing.
        /// </summary>
        public List<CompanyRef> GetCompanyRefsByCode(List<string> codes)
        {
            return GetMany(codes);
        }
    }
}
