/*
 * Declares an empty class with no NUnit attributes and no members, so it defines no tests and no
 * behavior of its own.
 */
using System.Transactions;
using AlneDex.BLTemplate.Services.Contracts.Tendering;
using AlneDex.Entities.Marketplace.Base;
using AlneDex.Services.Community.Contracts.Common;
using NUnit.Framework;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Common;
using Fenlalio.CommonLibrary.SOA;


namespace AlneDex.BusinessLine.Tests
{
    public class CacheManagerTests
    {

    }
}
