using Dapper;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

namespace DALTATO.Dapper
{
    /// <summary>
    /// Runs Dapper commands, each on a connection of its own.
    /// </summary>
    public static class DapperDataLayer
    {
        /// <summary>
        /// Makes the connection for a connection string: SQL Server unless the start sets another.
        /// </summary>
        public static Func<string, DbConnection> CreateConnection = connectionString => new SqlConnection(connectionString);

        public static IEnumerable<T> Query<T>(string connectionString, string sql, Dictionary<string, object> parameters)
        {
            using (var connection = CreateConnection(connectionString))
            {
                return connection.Query<T>(sql, parameters);
            }
        }

        public static int Execute(string connectionString, string sql, Dictionary<string, object> parameters = null)
        {
            using (var connection = CreateConnection(connectionString))
            {
                return connection.Execute(sql, parameters);
            }
        }
    }
}
