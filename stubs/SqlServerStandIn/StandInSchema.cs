// SQL Server stand-in: creates the tables that only the Dapper SQL touches, which the EF model
// does not make, from StandInSchema.sql. Every statement there leaves an existing table or row alone.
using System.IO;

namespace SqlServerStandIn
{
    public static class StandInSchema
    {
        /// <summary>
        /// Runs the Branch or the Payroll part of StandInSchema.sql on the database.
        /// </summary>
        public static void Create(string connectionString, bool payroll)
        {
            string sql;
            using (var reader = new StreamReader(typeof(StandInSchema).Assembly.GetManifestResourceStream("SqlServerStandIn.StandInSchema.sql")))
                sql = reader.ReadToEnd();
            var parts = sql.Split("-- Payroll");
            using (var connection = new StandInConnection(connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = payroll ? parts[1] : parts[0];
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
