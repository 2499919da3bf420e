using System;
using AlneDex.Entities.Marketplace.Base;

namespace AlneDex.Entities.Marketplace.ProcedureProfile
{
    /// <summary>
    /// A running procedure profile (PPI): its profile and the document of its current step,
    /// none when the profile has ended.
    /// </summary>
    public class ProcedureProfileInstance : IdentifiedEntity
    {
        public ProcedureProfileInstance()
            : base(CounterName.CounterPPI)
        {
        }

        public static ProcedureProfileInstanceRepository Repository { get; } = new ProcedureProfileInstanceRepository();

        public string ProfileName { get; set; }

        public string CurrentDocUniqueName { get; set; }

        /// <summary>
        /// Starts and stores an instance of the profile at its first step.
        /// </summary>
        public static ProcedureProfileInstance Start(string profileName)
        {
            ProcedureProfileCatalog catalog = ProcedureProfileCatalog.GetCatalog(profileName);
            if (catalog == null)
            {
                throw new ArgumentException("There is no procedure profile " + profileName + ".");
            }
            var instance = new ProcedureProfileInstance { ProfileName = profileName, CurrentDocUniqueName = catalog.Steps[0].DocUniqueName };
            instance.Persist();
            return instance;
        }

        /// <summary>
        /// Moves the step's instance along the option executed in it and returns the step it
        /// reaches (null when the profile ends); a step where no option was executed stays.
        /// </summary>
        public static StepMetaData ExecuteStepOption(StepMetaData step)
        {
            if (step == null || string.IsNullOrEmpty(step.ExecutedOptionName))
            {
                return step;
            }
            ProcedureProfileInstance instance = Repository.GetExisting(step.PPI);
            ProcedureProfileStep current = ProcedureProfileCatalog.GetCatalog(instance.ProfileName).Steps
                .Find(s => s.DocUniqueName == instance.CurrentDocUniqueName);
            ProcedureProfileOption option = current == null ? null : current.Options.Find(o => o.Name == step.ExecutedOptionName);
            if (option == null)
            {
                throw new InvalidOperationException("The step " + instance.CurrentDocUniqueName + " of " + instance.UniqueIdentifier
                    + " has no option " + step.ExecutedOptionName + ".");
            }
            instance.CurrentDocUniqueName = option.NextDocUniqueName;
            instance.Persist();
            return instance.GetCurrentStep();
        }

        /// <summary>
        /// The step the instance stands at; null when the profile has ended.
        /// </summary>
        public StepMetaData GetCurrentStep()
        {
            return CurrentDocUniqueName == null ? null : new StepMetaData { PPI = UniqueIdentifier, DocUniqueName = CurrentDocUniqueName };
        }
    }

    /// <summary>
    /// Stored procedure profile instances.
    /// </summary>
    public class ProcedureProfileInstanceRepository : IdentifiedEntityRepository<ProcedureProfileInstance>
    {
        public ProcedureProfileInstance GetProcedureProfileInstanceByUniqueIdentifier(string uniqueIdentifier)
        {
            return GetByUniqueIdentifier(uniqueIdentifier);
        }
    }
}
