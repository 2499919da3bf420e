using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using AlneDex.BLTemplate.Services.Contracts.Eauctions;
using AlneDex.Services.Community.Contracts.Common;

namespace AlneDex.Services.Host
{
    /// <summary>
    /// The services host: opens a ServiceHost for each service, with the endpoints of its
    /// configuration file, and runs until it is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Type[] serviceTypes =
            {
                typeof(CommonService),
                typeof(AlneDex.Services.Community.Contracts.Tendering.TenderingService),
                typeof(AlneDex.BLTemplate.Services.Contracts.Tendering.TenderingService),
                typeof(EauctionsService)
            };
            foreach (Type serviceType in serviceTypes)
            {
                var host = new ServiceHost(serviceType);
                host.Open();
                foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                {
                    Console.WriteLine(serviceType.FullName + " listens on " + endpoint.Address);
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
