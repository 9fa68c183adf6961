// Stand-in for System.Data.SqlClient (SQL Server can't be had here): only the members src uses.
// A server is a folder under $DTC_SQLSERVER, a database is <name>.db (SQLite) in it, logins are in master.db.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient {
    /// <summary>
    /// SqlClient's connections, commands, transactions and readers rebuilt over SQLite files;
    /// unlike SqlClient's SqlException, this one has a public constructor and no error number or
    /// state.
    /// </summary>
    public class SqlException : DbException {
        public SqlException(string message) : base(message) { }
    }

    public class SqlConnection {
        static SqlConnection() { TSql.Register(); }
        internal SqliteConnection Lite;
        internal string Dir, Database, LiteFile;
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Closed connections go back to a pool per database file, as SqlClient pools them.
        static readonly Dictionary<string, Stack<SqliteConnection>> pool = new Dictionary<string, Stack<SqliteConnection>>();
        public SqlConnection() { }
        public SqlConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; }

        static SqliteConnection OpenFile(string file) {
            lock (pool) {
                Stack<SqliteConnection> idle;
                if (pool.TryGetValue(file, out idle) && idle.Count > 0) return idle.Pop();
            }
            var c = new SqliteConnection("Data Source=" + file);
            c.Open();
            return c;
        }

        static void Release(string file, SqliteConnection c) {
            lock (pool) {
                if (!pool.ContainsKey(file)) pool[file] = new Stack<SqliteConnection>();
                pool[file].Push(c);
            }
        }

        /// <summary>
        /// Keys other than server, user, password and database, such as Integrated Security, are
        /// ignored, and the password is matched against the value stored in master.db rather than
        /// checked by a server.
        /// </summary>
        public void Open() {
            var d = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? "" };
            Func<string, string, string> get = (a, b) => d.ContainsKey(a) ? d[a].ToString() : d.ContainsKey(b) ? d[b].ToString() : null;
            Dir = Path.Combine(Environment.GetEnvironmentVariable("DTC_SQLSERVER") ?? ".", get("Server", "Data Source") ?? "");
            string master = Path.Combine(Dir, "master.db");
            if (!File.Exists(master))
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible.");
            string user = get("UID", "User ID");
            var m = OpenFile(master);
            try {
                using (var q = m.CreateCommand()) {
                    q.CommandText = "select count(*) from syslogins where name = @n collate nocase and password = @p";
                    q.Parameters.AddWithValue("@n", user);
                    q.Parameters.AddWithValue("@p", get("Password", "Pwd"));
                    if (Convert.ToInt32(q.ExecuteScalar()) == 0) throw new SqlException("Login failed for user '" + user + "'.");
                }
            } finally { Release(master, m); }
            Database = get("Initial Catalog", "Database");
            string file = DbFile(Database);
            if (file == null) throw new SqlException("Cannot open database \"" + Database + "\" requested by the login. The login failed.");
            Lite = OpenFile(LiteFile = file);
            State = ConnectionState.Open;
        }

        public void Close() {
            if (Lite != null) {
                foreach (string name in attached)
                    using (var c = Lite.CreateCommand()) {
                        c.CommandText = "DETACH DATABASE [" + name + "]";
                        c.ExecuteNonQuery();
                    }
                Release(LiteFile, Lite);
            }
            Lite = null;
            attached.Clear();
            State = ConnectionState.Closed;
        }

        /// <summary>
        /// On a closed connection Lite is null, so this throws NullReferenceException where
        /// SqlClient throws InvalidOperationException.
        /// </summary>
        public SqlTransaction BeginTransaction() { return new SqlTransaction(Lite.BeginTransaction(), this); }
        /// <summary>
        /// Does nothing, while SqlClient empties the pool of that connection's string; pooled
        /// SQLite connections here stay open.
        /// </summary>
        public static void ClearPool(SqlConnection connection) { }

        internal string DbFile(string name) {
            return Directory.GetFiles(Dir, "*.db").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        // Db.dbo.Table: the same database, or another one of the server attached under its name.
        internal string Attach(string name) {
            if (name.Equals(Database, StringComparison.OrdinalIgnoreCase)) return "";
            if (!attached.Contains(name)) {
                string file = DbFile(name);
                if (file == null) throw new SqlException("Database '" + name + "' does not exist.");
                using (var c = Lite.CreateCommand()) {
                    c.CommandText = "ATTACH DATABASE @f AS [" + name + "]";
                    c.Parameters.AddWithValue("@f", file);
                    c.ExecuteNonQuery();
                }
                attached.Add(name);
            }
            return "[" + name + "].";
        }

        internal string Databases() {
            return "(" + string.Join(" union all ", Directory.GetFiles(Dir, "*.db").Select((f, i) =>
                "select " + (i + 1) + " as database_id, '" + Path.GetFileNameWithoutExtension(f).Replace("'", "''") + "' as name")) + ")";
        }
    }

    public class SqlTransaction {
        readonly SqliteTransaction t;
        internal SqlTransaction(SqliteTransaction t, SqlConnection c) { this.t = t; Connection = c; }
        // As in SqlClient, a committed or rolled back transaction has no connection.
        public SqlConnection Connection { get; private set; }
        public void Commit() { t.Commit(); Connection = null; }
        public void Rollback() { t.Rollback(); Connection = null; }
    }

    public class SqlParameter {
        internal string Name;
        public object Value { get; set; }
    }

    public class SqlParameterCollection {
        internal readonly List<SqlParameter> List = new List<SqlParameter>();
        public SqlParameter AddWithValue(string parameterName, object value) {
            var p = new SqlParameter { Name = parameterName, Value = value };
            List.Add(p);
            return p;
        }
        /// <summary>
        /// The type is dropped and the value starts null, which goes to SQLite as DBNull, while
        /// SqlClient types the parameter.
        /// </summary>
        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) { return AddWithValue(parameterName, null); }
    }

    public class SqlCommand {
        readonly string sql;
        readonly SqlConnection conn;
        public SqlCommand() { }
        public SqlCommand(string cmdText, SqlConnection connection) { sql = cmdText; conn = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }
        // SQLite runs every command of a connection inside its open transaction.
        public SqlTransaction Transaction { get; set; }
        /// <summary>
        /// Stored but never given to SQLite, so no command times out, unlike SqlClient.
        /// </summary>
        public int CommandTimeout { get; set; } = 30;
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        SqliteCommand Make() {
            if (conn == null || conn.State != ConnectionState.Open)
                throw new InvalidOperationException("The command requires an open and available Connection.");
            var c = conn.Lite.CreateCommand();
            c.CommandText = TSql.Translate(sql, conn);
            foreach (var p in Parameters.List) c.Parameters.AddWithValue(p.Name, TSql.In(p.Value));
            return c;
        }
        public int ExecuteNonQuery() { using (var c = Make()) return c.ExecuteNonQuery(); }
        public SqlDataReader ExecuteReader() {
            using (var c = Make())
            using (var r = c.ExecuteReader()) return new SqlDataReader(r);
        }
        // The rows are read at once, so CloseConnection can close the connection right away.
        public SqlDataReader ExecuteReader(CommandBehavior behavior) {
            var r = ExecuteReader();
            if (behavior == CommandBehavior.CloseConnection) conn.Close();
            return r;
        }
    }

    public class SqlDataAdapter {
        readonly SqlCommand cmd;
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { cmd = new SqlCommand(selectCommandText, selectConnection); }
        public int Fill(DataTable dataTable) {
            int n = dataTable.Rows.Count;
            dataTable.Load(cmd.ExecuteReader());
            return dataTable.Rows.Count - n;
        }
    }

    public class SqlCommandBuilder {
        public string QuoteIdentifier(string unquotedIdentifier) { return "[" + unquotedIdentifier.Replace("]", "]]") + "]"; }
    }

    // Rows are read at once (values in SQL Server's .NET types) and served from a DataTable.
    public class SqlDataReader : DbDataReader {
        readonly string[] names;
        readonly DataTableReader r;
        internal SqlDataReader(SqliteDataReader s) {
            names = Enumerable.Range(0, s.FieldCount).Select(s.GetName).ToArray();
            var rows = new List<object[]>();
            while (s.Read()) rows.Add(Enumerable.Range(0, names.Length).Select(i => TSql.Out(s, i)).ToArray());
            var t = new DataTable();
            for (int i = 0; i < names.Length; i++) {
                var types = rows.Select(x => x[i]).Where(v => !(v is DBNull)).Select(v => v.GetType()).Distinct().ToList();
                string n = names[i];
                while (t.Columns.Contains(n)) n += "1";
                t.Columns.Add(n, types.Count == 1 ? types[0] : typeof(object));
            }
            foreach (var x in rows) t.Rows.Add(x);
            r = t.CreateDataReader();
        }
        public override string GetName(int i) { return names[i]; }
        public override int GetOrdinal(string name) {
            int i = Array.IndexOf(names, name);
            if (i < 0) i = Array.FindIndex(names, x => x.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }
        public override object this[string name] { get { return r[GetOrdinal(name)]; } }
        public override object this[int i] { get { return r[i]; } }
        public override int FieldCount { get { return names.Length; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int Depth { get { return 0; } }
        /// <summary>
        /// Always -1, even after an insert or update, while SqlClient reports the rows changed.
        /// </summary>
        public override int RecordsAffected { get { return -1; } }
        public override bool Read() { return r.Read(); }
        /// <summary>
        /// Always false: only the first result set of a batch is read, where SqlClient moves on to
        /// the next one.
        /// </summary>
        public override bool NextResult() { return false; }
        public override void Close() { r.Close(); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public override Collections.IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override bool GetBoolean(int i) { return r.GetBoolean(i); }
        public override byte GetByte(int i) { return r.GetByte(i); }
        public override long GetBytes(int i, long o, byte[] b, int bo, int n) { return r.GetBytes(i, o, b, bo, n); }
        public override char GetChar(int i) { return r.GetChar(i); }
        public override long GetChars(int i, long o, char[] b, int bo, int n) { return r.GetChars(i, o, b, bo, n); }
        public override string GetDataTypeName(int i) { return r.GetDataTypeName(i); }
        public override DateTime GetDateTime(int i) { return r.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return r.GetDecimal(i); }
        public override double GetDouble(int i) { return r.GetDouble(i); }
        public override Type GetFieldType(int i) { return r.GetFieldType(i); }
        public override float GetFloat(int i) { return r.GetFloat(i); }
        public override Guid GetGuid(int i) { return r.GetGuid(i); }
        public override short GetInt16(int i) { return r.GetInt16(i); }
        public override int GetInt32(int i) { return r.GetInt32(i); }
        public override long GetInt64(int i) { return r.GetInt64(i); }
        public override string GetString(int i) { return r.GetString(i); }
        public override object GetValue(int i) { return r.GetValue(i); }
        public override int GetValues(object[] values) { return r.GetValues(values); }
        public override bool IsDBNull(int i) { return r.IsDBNull(i); }
    }
}
