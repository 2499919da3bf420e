using Moq;
using AlneDex.Entities.Marketplace;
using AlneDex.Services.Community.Contracts;
using AlneDex.Services.Marketplace.Common;
using AlneDex.Services.Marketplace.CTO.Activity;
using NUnit.Framework;
using Fenlalio.CommonLibrary.BLContracts;
using Fenlalio.CommonLibrary.Entities.CrmModule;
using Fenlalio.CommonLibrary.Entities.NotificationModule;

namespace AlneDex.Tests.BusinessLayer.Test
{
    /// <summary>
    /// This fixture contains no tests.
    /// </summary>
    [TestFixture]
    public class ReplyEditBTMTests
    { }
}
