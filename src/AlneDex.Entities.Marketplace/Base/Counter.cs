using System.Transactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Data;

namespace AlneDex.Entities.Marketplace.Base
{
    /// <summary>
    /// The counters that identifiers are drawn from; a counter's code is its name without
    /// "Counter".
    /// </summary>
    public enum CounterName
    {
        CounterBDOS,
        CounterPPI,
        CounterRFT,
        CounterPID,
        CounterOPR,
        CounterLOC,
        CounterEAR,
        CounterPIM
    }

    /// <summary>
    /// Gives new identifiers, formatted installation.counter.number (C01.BDOS.1).
    /// </summary>
    public static class Counter
    {
        /// <summary>
        /// Draws the counter's next number outside any ambient transaction, so that a number
        /// is never given twice, even when the work that asked for it is rolled back.
        /// </summary>
        public static string NextValue(CounterName counterName)
        {
            string code = counterName.ToString().Substring("Counter".Length);
            long value;
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                value = EntityStore.NextCounterValue(code);
                scope.Complete();
            }
            return CommonSettings.InstallationCode + "." + code + "." + value;
        }
    }
}
