using System;
using Fenlalio.CommonLibrary.Data;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.Base
{
    /// <summary>
    /// An entity known by a UniqueIdentifier that its first Persist draws from its counter.
    /// </summary>
    public abstract class IdentifiedEntity : BaseEntity
    {
        private readonly CounterName identifierCounter;

        protected IdentifiedEntity(CounterName identifierCounter)
        {
            this.identifierCounter = identifierCounter;
        }

        public string UniqueIdentifier { get; set; }

        public override void Persist()
        {
            if (string.IsNullOrEmpty(UniqueIdentifier))
            {
                UniqueIdentifier = Counter.NextValue(identifierCounter);
            }
            base.Persist();
        }
    }

    /// <summary>
    /// Finds stored entities by their UniqueIdentifier.
    /// </summary>
    public class IdentifiedEntityRepository<T> : EntityRepository<T> where T : IdentifiedEntity, new()
    {
        public T GetByUniqueIdentifier(string uniqueIdentifier)
        {
            return Get(uniqueIdentifier);
        }

        /// <summary>
        /// As GetByUniqueIdentifier, but an identifier that is not stored is an error.
        /// </summary>
        public T GetExisting(string uniqueIdentifier)
        {
            return Get(uniqueIdentifier) ?? throw new InvalidOperationException("There is no " + typeof(T).Name + " " + uniqueIdentifier + ".");
        }
    }
}
