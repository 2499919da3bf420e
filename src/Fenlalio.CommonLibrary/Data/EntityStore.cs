using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Npgsql;

namespace Fenlalio.CommonLibrary.Data
{
    /// <summary>
    /// The documents of entities and data contracts in PostgreSQL, one row each, keyed by type
    /// name and key (db/schema.sql). A connection opened inside a TransactionScope enlists in it.
    /// </summary>
    public static class EntityStore
    {
        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["AlneDex"].ConnectionString; }
        }

        /// <summary>
        /// Inserts or replaces the document; returns the row's id.
        /// </summary>
        public static long Save(string entityType, string key, string xml)
        {
            const string sql = "INSERT INTO entity_document (entity_type, entity_key, xml) VALUES (@type, @key, @xml) "
                + "ON CONFLICT (entity_type, entity_key) DO UPDATE SET xml = EXCLUDED.xml RETURNING id";
            return Run(sql, command => (long)command.ExecuteScalar(), ("type", entityType), ("key", key), ("xml", xml));
        }

        /// <summary>
        /// The id and document of each key that is stored.
        /// </summary>
        public static List<KeyValuePair<long, string>> Load(string entityType, IEnumerable<string> keys)
        {
            const string sql = "SELECT id, xml FROM entity_document WHERE entity_type = @type AND entity_key = ANY(@keys) ORDER BY id";
            return Run(sql, command =>
            {
                var rows = new List<KeyValuePair<long, string>>();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(new KeyValuePair<long, string>(reader.GetInt64(0), reader.GetString(1)));
                    }
                }
                return rows;
            }, ("type", entityType), ("keys", keys.ToArray()));
        }

        /// <summary>
        /// Adds one to the counter, made at zero when missing, and returns it.
        /// </summary>
        public static long NextCounterValue(string counterName)
        {
            const string sql = "INSERT INTO counter (name, value) VALUES (@name, 1) "
                + "ON CONFLICT (name) DO UPDATE SET value = counter.value + 1 RETURNING value";
            return Run(sql, command => (long)command.ExecuteScalar(), ("name", counterName));
        }

        private static T Run<T>(string sql, Func<NpgsqlCommand, T> run, params (string Name, object Value)[] parameters)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    foreach (var parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                    }
                    return run(command);
                }
            }
        }
    }
}
