/*
 * Declares an empty NUnit fixture that holds no tests yet.
 */
using Moq;
using AlneDex.Entities.Marketplace;
using AlneDex.Services.Community.Contracts;
using NUnit.Framework;

namespace AlneDex.Tests.BusinessLayer.Test
{
    [TestFixture]
    public class ReplyEditBTMTests
    { }
}
