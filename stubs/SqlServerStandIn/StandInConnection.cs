// SQL Server stand-in: SQL Server cannot be had on these machines, so the workflow and payroll
// databases are SQLite files. Commands made on this connection turn the T-SQL that the project
// writes into SQLite's, with SQL Server's meaning. SQLite takes no part in TransactionScope: a
// scope does not roll back here.
using Microsoft.Data.Sqlite;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class StandInConnection : SqliteConnection
    {
        public StandInConnection(string connectionString) : base(connectionString)
        {
        }

        public override SqliteCommand CreateCommand()
        {
            return new StandInCommand { Connection = this, CommandTimeout = DefaultTimeout, Transaction = Transaction };
        }
    }

    public class StandInCommand : SqliteCommand
    {
        public override string CommandText
        {
            get => base.CommandText;
            set => base.CommandText = Translate(value);
        }

        // Applied in this order: a rule may rely on the rules before it.
        private static readonly (string Pattern, string Replacement)[] Rules =
        {
            (@"\[dbo\]\.|\bdbo\.", ""),
            (@"(?<![\w'])N'", "'"),
            (@"\bINSERT\s+(?!INTO\b|OR\b)", "INSERT INTO "),
            (@"(?<!\bON\s+)\bDELETE\s+(?!FROM\b)", "DELETE FROM "),
            // T-SQL runs statements on separate lines as a batch; SQLite needs a ';' between them.
            (@"(?<=[^;\s(,])(\s*\n\s*)(?=(INSERT|DELETE)\b)", ";$1"),
            (@"\bCONVERT\s*\(\s*DATE\s*,\s*([^()]+?)\s*\)", "date($1)"),
            (@"\bCONVERT\s*\(\s*DATETIME\s*,\s*([^()]+?)\s*\)", "$1"),
            (@"\bCAST\s*\(\s*([^()]+?)\s+AS\s+DATE\s*\)", "date($1)"),
            (@"\bFORMAT\s*\(\s*([^(),]+?)\s*,\s*'yyyy-MM-dd HH:mm'\s*\)", "strftime('%Y-%m-%d %H:%M', $1)"),
            (@"\bLEFT\s*\(\s*([^(),]+?)\s*,\s*(\d+)\s*\)", "substr($1, 1, $2)"),
            (@"\bGETDATE\s*\(\s*\)", "datetime('now', 'localtime')"),
            (@"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()"),
            (@"\bOFFSET\s+(\d+)\s+ROWS\s+FETCH\s+NEXT\s+(\d+)\s+ROWS\s+ONLY\b", "LIMIT $2 OFFSET $1"),
            (@"\bNVARCHAR\s*\(\s*MAX\s*\)", "nvarchar"),
            // A date compared with a parameter compares days, as SQL Server does with a date.
            (@"(date\([^()]*\))\s*(<=|>=|<>|!=|=|<|>)\s*(@\w+)", "$1 $2 date($3)")
        };

        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            foreach (var (pattern, replacement) in Rules)
                sql = Regex.Replace(sql, pattern, replacement, RegexOptions.IgnoreCase);
            return sql;
        }
    }
}
