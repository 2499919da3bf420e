/*
 * Backs HttpSessionStateBase with a private dictionary, so tests can read and write session values
 * without a running web server.
 */
using System.Collections.Generic;
using System.Web;

namespace AlneDex.BusinessLine.Tests
{
    public class FakeSessionStateBag : HttpSessionStateBase
    {
        // Session state
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public override object this[string name]
        {
            // A missing key yields null instead of throwing.
            get
            {
                object obj = null;
                _values.TryGetValue(name, out obj);
                return obj;
            }
            // Assigning replaces any existing value.
            set { _values[name] = value; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present.
        /// </summary>
        public override void Add(string name, object value)
        {
            _values.Add(name, value);
        }
    }
}
