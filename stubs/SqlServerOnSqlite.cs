// Stand-in for SQL Server, which LINQ to SQL expects and these machines can't have: a DbConnection
// over SQLite (Mono.Data.Sqlite) that rewrites the T-SQL forms LINQ to SQL generates and SQLite rejects.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace term.Models {
    public class SqlServerOnSqlite : DbConnection {
        internal readonly SqliteConnection Inner;
        public SqlServerOnSqlite(string connectionString) { Inner = new SqliteConnection(connectionString); }
        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        // LINQ to SQL picks its dialect from this: SQL Server 2008
        public override string ServerVersion { get { return "10.00.0000"; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string name) { Inner.ChangeDatabase(name); }
        public override void Close() { Inner.Close(); }
        public override void Open() { Inner.Open(); }
        /// <summary>
        /// The requested isolation level is ignored here and SQLite's default is used, whereas
        /// SqlConnection honours the level passed in.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel level) { return new Transaction(this, Inner.BeginTransaction()); }
        protected override DbCommand CreateDbCommand() { return new Command { Connection = this }; }

        class Transaction : DbTransaction {
            internal readonly SqliteTransaction Inner;
            readonly DbConnection connection;
            public Transaction(DbConnection connection, SqliteTransaction inner) { this.connection = connection; Inner = inner; }
            protected override DbConnection DbConnection { get { return connection; } }
            public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
            public override void Commit() { Inner.Commit(); }
            public override void Rollback() { Inner.Rollback(); }
        }

        class Command : DbCommand {
            static readonly Regex Top = new Regex(@"TOP \((\d+)\) ");
            readonly SqliteCommand inner = new SqliteCommand();
            DbConnection connection;
            DbTransaction transaction;
            public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = ToSqlite(value); } }
            public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
            public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
            /// <summary>
            /// Only a SqlServerOnSqlite connection can be set; null or any other connection throws
            /// here, unlike SqlCommand, which accepts null.
            /// </summary>
            protected override DbConnection DbConnection { get { return connection; } set { connection = value; inner.Connection = ((SqlServerOnSqlite)value).Inner; } }
            protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
            protected override DbTransaction DbTransaction { get { return transaction; } set { transaction = value; inner.Transaction = ((Transaction)value)?.Inner; } }
            public override void Cancel() { inner.Cancel(); }
            public override void Prepare() { inner.Prepare(); }
            protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }
            public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
            public override object ExecuteScalar() { return inner.ExecuteScalar(); }

            // SELECT TOP (n) ... becomes SELECT ... LIMIT n, at the end of its own (sub-)query
            static string ToSqlite(string sql) {
                sql = sql.Replace("[dbo].", "").Replace("SELECT CONVERT(Int,SCOPE_IDENTITY())", ";SELECT last_insert_rowid()");
                for (Match m = Top.Match(sql); m.Success; m = Top.Match(sql)) {
                    int end = m.Index + m.Length, depth = 0;
                    for (; end < sql.Length; end++) {
                        if (sql[end] == '(') depth++;
                        else if (sql[end] == ')' && depth-- == 0) break;
                    }
                    sql = sql.Insert(end, " LIMIT " + m.Groups[1].Value).Remove(m.Index, m.Length);
                }
                return sql;
            }
        }
    }
}
