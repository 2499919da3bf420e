/*
 * Carries an e-auction request call from client to service. The client's channel sends a request
 * message with the PPI, buyer dossier, document name and current step. The service copies these
 * into a CreateEAuctionRequest business transaction, runs it and answers with the identifier that
 * the transaction outputs.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using AlneDex.BLTemplate.Entities.Eauctions.BusinessTransactions;
using AlneDex.Services.Marketplace.Contracts.ProcedureProfile;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.BLTemplate.Services.Contracts.Eauctions
{
    /// <summary>
    /// The buyer dossier and instance (PPI) to make an e-auction request for, and the step.
    /// </summary>
    [DataContract]
    public class CreateEAuctionRequestRequestMessage : RequestMessage
    {
        public CreateEAuctionRequestRequestMessage(RequestMessageInfo messageInfo)
            : base(messageInfo)
        {
        }

        /// <summary>
        /// Default data member names are the property names, so renaming any of these properties
        /// changes the wire contract that clients and this service share.
        /// </summary>
        [DataMember]
        public string BuyerDossierUniqueIdentifier { get; set; }

        /// <summary>
        /// Optional: a null step reaches the transaction as a null CurrentStep instead of failing
        /// in ToStepMetaData.
        /// </summary>
        [DataMember]
        public StepMetaDataDataContract CurrentStep { get; set; }

        [DataMember]
        public string DocUniqueName { get; set; }

        [DataMember]
        public string PPI { get; set; }
    }

    /// <summary>
    /// The identifier of the new e-auction request.
    /// </summary>
    [DataContract]
    public class CreateEAuctionRequestResponseMessage
    {
        [DataMember]
        public string CreatedEAuctionRequestUniqueIdentifier { get; set; }
    }

    /// <summary>
    /// E-auction services.
    /// </summary>
    [ServiceContract]
    public interface IEauctionsService
    {
        [OperationContract]
        CreateEAuctionRequestResponseMessage CreateEAuctionRequest(CreateEAuctionRequestRequestMessage request);
    }

    /// <summary>
    /// Client of the e-auction service; the endpoint comes from the configuration file.
    /// </summary>
    public class EauctionsServiceClient : ClientBase<IEauctionsService>, IEauctionsService
    {
        public CreateEAuctionRequestResponseMessage CreateEAuctionRequest(CreateEAuctionRequestRequestMessage request)
        {
            // Forwards the call unchanged over the channel that ClientBase builds from the
            // configured endpoint.
            return Channel.CreateEAuctionRequest(request);
        }
    }

    /// <summary>
    /// Runs the CreateEAuctionRequest business transaction for the sender of the request.
    /// </summary>
    public class EauctionsService : IEauctionsService
    {
        public CreateEAuctionRequestResponseMessage CreateEAuctionRequest(CreateEAuctionRequestRequestMessage request)
        {
            // Application and session info come from the request, so the transaction runs for the
            // request's sender; each call gets a fresh ProcessInfo.
            using (var transaction = new CreateEAuctionRequestBusinessTransaction(request.GetApplicationInfo(), request.GetSessionInfo(), new ProcessInfo()))
            {
                transaction.Input = new CreateEAuctionRequestBusinessTransactionInput
                {
                    PPI = request.PPI,
                    BuyerDossierUniqueIdentifier = request.BuyerDossierUniqueIdentifier,
                    DocUniqueName = request.DocUniqueName,
                    CurrentStep = request.CurrentStep == null ? null : request.CurrentStep.ToStepMetaData()
                };
                // Execute must run before Output is read; if it throws, no response is built and
                // the exception leaves the service.
                transaction.Execute();
                // Output is read inside the using block, before the transaction is disposed.
                return new CreateEAuctionRequestResponseMessage
                {
                    CreatedEAuctionRequestUniqueIdentifier = transaction.Output.CreatedEAuctionRequestUniqueIdentifier
                };
            }
        }
    }
}
