/*
 * Carries a procedure profile step over the wire as three strings and converts it back into the
 * StepMetaData entity.
 */
using System.Runtime.Serialization;
using AlneDex.Entities.Marketplace.ProcedureProfile;

namespace AlneDex.Services.Marketplace.Contracts.ProcedureProfile
{
    /// <summary>
    /// A step of a procedure profile instance, as services send it.
    /// </summary>
    [DataContract]
    public class StepMetaDataDataContract
    {
        [DataMember]
        public string PPI { get; set; }

        [DataMember]
        public string DocUniqueName { get; set; }

        [DataMember]
        public string ExecutedOptionName { get; set; }

        /// <summary>
        /// Copies the three fields into a new StepMetaData; null fields stay null.
        /// </summary>
        public StepMetaData ToStepMetaData()
        {
            return new StepMetaData { PPI = PPI, DocUniqueName = DocUniqueName, ExecutedOptionName = ExecutedOptionName };
        }
    }
}
