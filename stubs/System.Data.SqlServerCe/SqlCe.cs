// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which no registry serves: only the members
// that the program calls, handing the work on to SQLite through Mono.Data.Sqlite.
// The database file is an SQLite file; the password of the connection string is accepted and not used.
// What it keeps of SQL Server Compact: named @ parameters, with an error for one the SQL names and no line
// binds; reader values of the column's declared type (BIT -> bool, INT -> int, FLOAT -> double, ...);
// column names looked up without regard to case; INFORMATION_SCHEMA.COLUMNS counts answered from SQLite's
// table information; CreateDatabase and Compact on files.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public sealed class SqlCeConnection : IDisposable
	{
		private readonly string dataSource;
		private SqliteConnection sqlite;

		public SqlCeConnection(string connectionString)
		{
			dataSource = SqlCeConnectionString.DataSource(connectionString);
		}

		// The path as the connection string gives it.
		public string DataSource { get { return dataSource; } }

		public ConnectionState State
		{
			get { return sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		// As in SQL Server Compact, a missing file or one that is not a database cannot be opened.
		public void Open()
		{
			if (sqlite != null)
			{
				throw new InvalidOperationException("The connection is already open.");
			}
			sqlite = SqlCeConnectionString.OpenSqlite(dataSource, true);
		}

		public void Close()
		{
			if (sqlite != null)
			{
				sqlite.Close();
				sqlite.Dispose();
				sqlite = null;
			}
		}

		public void Dispose()
		{
			Close();
		}

		internal SqliteConnection Sqlite
		{
			get
			{
				if (sqlite == null)
				{
					throw new InvalidOperationException("The connection is not open.");
				}
				return sqlite;
			}
		}
	}

	public sealed class SqlCeParameter
	{
		internal string Name;
		internal object Value;
	}

	public sealed class SqlCeParameterCollection
	{
		private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

		// The name may be written with or without its @, as SQL Server Compact allows.
		public SqlCeParameter AddWithValue(string parameterName, object value)
		{
			SqlCeParameter p = new SqlCeParameter { Name = parameterName, Value = value };
			items.Add(p);
			return p;
		}

		internal SqlCeParameter Find(string name)
		{
			foreach (SqlCeParameter p in items)
			{
				if (string.Equals(p.Name.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase))
				{
					return p;
				}
			}
			return null;
		}
	}

	public sealed class SqlCeCommand : IDisposable
	{
		// The INFORMATION_SCHEMA.COLUMNS question that the schema upgrade asks.
		private static readonly Regex ColumnCount = new Regex(
			@"^\s*select\s+count\s*\(\s*\*\s*\)\s+from\s+information_schema\s*\.\s*columns\s+where\s+table_name\s*=\s*('(?:[^']|'')*')\s+and\s+column_name\s*=\s*('(?:[^']|'')*')\s*;?\s*$",
			RegexOptions.IgnoreCase);

		private readonly string commandText;
		private readonly SqlCeConnection connection;
		private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		public SqlCeParameterCollection Parameters { get { return parameters; } }

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = Prepare())
			{
				return cmd.ExecuteNonQuery();
			}
		}

		// The rows are read at once and the SQLite statement is finished, so no statement stays open on
		// the connection (the program closes, moves and compacts the file while readers are undisposed).
		public SqlCeDataReader ExecuteReader()
		{
			using (SqliteCommand cmd = Prepare())
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				return new SqlCeDataReader(r);
			}
		}

		// Each execution makes and disposes its own SQLite command, so there is nothing left to release.
		public void Dispose()
		{
		}

		// Builds the SQLite command: the text with each @name written in one spelling, and one SQLite
		// parameter for each name, bound from the parameter added under that name.
		private SqliteCommand Prepare()
		{
			if (connection == null)
			{
				throw new InvalidOperationException("ExecuteNonQuery: Connection property has not been initialized.");
			}
			string sql = commandText ?? string.Empty;
			Match m = ColumnCount.Match(sql);
			if (m.Success)
			{
				sql = "select count(*) from pragma_table_info(" + m.Groups[1].Value + ") where name = " + m.Groups[2].Value + " collate nocase";
			}
			List<string> names = new List<string>();
			sql = RenameParameters(sql, names);
			SqliteCommand cmd = connection.Sqlite.CreateCommand();
			cmd.CommandText = sql;
			foreach (string name in names)
			{
				SqlCeParameter p = parameters.Find(name);
				if (p == null)
				{
					cmd.Dispose();
					throw new InvalidOperationException("The parameterized query expects the parameter '@" + name + "', which was not supplied.");
				}
				SqliteParameter sp = cmd.CreateParameter();
				sp.ParameterName = "@" + name.ToLowerInvariant();
				StoreValue(sp, p.Value);
				cmd.Parameters.Add(sp);
			}
			return cmd;
		}

		// Finds the @names outside quoted text, bracketed or quoted names and comments, lists them once
		// each (as first written) and writes them in lower case, since SQLite tells @Name from @name.
		private static string RenameParameters(string sql, List<string> names)
		{
			StringBuilder sb = new StringBuilder(sql.Length);
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				int end = i + 1;
				if (c == '\'' || c == '"' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					end = sql.IndexOf(close, i + 1);
					// A doubled quote inside quoted text is one quote, not the end.
					while (end >= 0 && close != ']' && end + 1 < sql.Length && sql[end + 1] == close)
					{
						end = sql.IndexOf(close, end + 2);
					}
					end = end < 0 ? sql.Length : end + 1;
				}
				else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
				{
					end = sql.IndexOf('\n', i);
					end = end < 0 ? sql.Length : end + 1;
				}
				else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
				{
					end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
					end = end < 0 ? sql.Length : end + 2;
				}
				else if (c == '@')
				{
					while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_' || sql[end] == '#' || sql[end] == '$' || sql[end] == '@'))
					{
						end++;
					}
					string name = sql.Substring(i + 1, end - i - 1);
					if (name.Length > 0)
					{
						if (!names.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
						{
							names.Add(name);
						}
						sb.Append('@').Append(name.ToLowerInvariant());
						i = end;
						continue;
					}
				}
				sb.Append(sql, i, end - i);
				i = end;
			}
			return sb.ToString();
		}

		// Values are stored so that the reader gives them back as the same values: bool as 1/0, an enum as
		// its number, a Guid as its text (the form the program compares with), a DateTime as ISO text.
		private static void StoreValue(SqliteParameter sp, object value)
		{
			if (value == null || value == DBNull.Value)
			{
				sp.Value = DBNull.Value;
			}
			else if (value is bool)
			{
				sp.DbType = DbType.Int64;
				sp.Value = (bool)value ? 1L : 0L;
			}
			else if (value is Enum)
			{
				sp.DbType = DbType.Int64;
				sp.Value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			}
			else if (value is Guid)
			{
				sp.DbType = DbType.String;
				sp.Value = ((Guid)value).ToString();
			}
			else if (value is DateTime)
			{
				sp.DbType = DbType.String;
				sp.Value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
			}
			else if (value is char)
			{
				sp.DbType = DbType.String;
				sp.Value = value.ToString();
			}
			else if (value is decimal)
			{
				sp.DbType = DbType.Double;
				sp.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			else
			{
				sp.Value = value;
			}
		}
	}

	public sealed class SqlCeDataReader : IDisposable
	{
		private readonly Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		private readonly List<object[]> rows = new List<object[]>();
		private int current = -1;
		private bool closed;

		internal SqlCeDataReader(SqliteDataReader r)
		{
			int count = r.FieldCount;
			string[] declared = new string[count];
			for (int i = 0; i < count; i++)
			{
				string name = r.GetName(i);
				if (!ordinals.ContainsKey(name))
				{
					ordinals.Add(name, i);
				}
			}
			while (r.Read())
			{
				object[] row = new object[count];
				for (int i = 0; i < count; i++)
				{
					if (declared[i] == null)
					{
						declared[i] = r.GetDataTypeName(i) ?? string.Empty;
					}
					row[i] = ToDeclaredType(r.GetValue(i), declared[i]);
				}
				rows.Add(row);
			}
		}

		// By column name, in any case; an unknown name throws IndexOutOfRangeException.
		public object this[string name]
		{
			get
			{
				int ordinal;
				if (!ordinals.TryGetValue(name, out ordinal))
				{
					throw new IndexOutOfRangeException(name);
				}
				return CurrentRow()[ordinal];
			}
		}

		public bool Read()
		{
			if (closed)
			{
				throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
			}
			if (current < rows.Count)
			{
				current++;
			}
			return current < rows.Count;
		}

		// The value must be an INT (a NULL or another type throws, as in SQL Server Compact).
		public int GetInt32(int ordinal)
		{
			return (int)CurrentRow()[ordinal];
		}

		public void Close()
		{
			closed = true;
		}

		public void Dispose()
		{
			Close();
		}

		private object[] CurrentRow()
		{
			if (closed || current < 0 || current >= rows.Count)
			{
				throw new InvalidOperationException("No data exists for the row/column.");
			}
			return rows[current];
		}

		// The .NET type that SQL Server Compact gives for the declared type; a value without a declared
		// type (count(*), an expression) keeps its SQLite type, a whole number as int where it fits.
		// IMAGE and other types keep what Mono.Data.Sqlite gives for them (byte[] for IMAGE).
		private static object ToDeclaredType(object value, string declared)
		{
			if (value == null || value == DBNull.Value)
			{
				return DBNull.Value;
			}
			string type = declared.ToUpperInvariant();
			int paren = type.IndexOf('(');
			if (paren >= 0)
			{
				type = type.Substring(0, paren);
			}
			type = type.Trim();
			IFormatProvider inv = CultureInfo.InvariantCulture;
			switch (type)
			{
				case "BIT":
					return Convert.ToBoolean(value, inv);
				case "TINYINT":
					return Convert.ToByte(value, inv);
				case "SMALLINT":
					return Convert.ToInt16(value, inv);
				case "INT":
				case "INTEGER":
					return Convert.ToInt32(value, inv);
				case "BIGINT":
					return Convert.ToInt64(value, inv);
				case "FLOAT":
				case "REAL":
				case "DOUBLE":
					return Convert.ToDouble(value, inv);
				case "NUMERIC":
				case "DECIMAL":
				case "MONEY":
					return Convert.ToDecimal(value, inv);
				case "DATETIME":
					return Convert.ToDateTime(value, inv);
				case "UNIQUEIDENTIFIER":
					return value is Guid ? value : new Guid(value.ToString());
				case "NCHAR":
				case "NVARCHAR":
				case "NTEXT":
				case "CHAR":
				case "VARCHAR":
				case "TEXT":
					return Convert.ToString(value, inv);
				case "":
					if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
					{
						return (int)(long)value;
					}
					return value;
				default:
					return value;
			}
		}
	}

	public sealed class SqlCeEngine : IDisposable
	{
		private readonly string dataSource;

		public SqlCeEngine(string connectionString)
		{
			dataSource = SqlCeConnectionString.DataSource(connectionString);
		}

		// Makes an empty database file; an existing file is an error, as in SQL Server Compact.
		public void CreateDatabase()
		{
			if (File.Exists(dataSource))
			{
				throw new IOException("The database file already exists. [ File name = " + dataSource + " ]");
			}
			using (SqliteConnection con = SqlCeConnectionString.OpenSqlite(dataSource, false))
			using (SqliteCommand cmd = con.CreateCommand())
			{
				// Writes the database header, so the new file is a database and not an empty file.
				cmd.CommandText = "PRAGMA user_version = 0; VACUUM;";
				cmd.ExecuteNonQuery();
			}
		}

		// Writes a compacted copy of this engine's database to the destination's file. A destination
		// naming the same file compacts it in place; another file must not exist yet.
		public void Compact(string destinationConnectionString)
		{
			string destination = string.IsNullOrEmpty(destinationConnectionString) ? dataSource
				: SqlCeConnectionString.DataSource(destinationConnectionString);
			bool inPlace = string.Equals(Path.GetFullPath(destination), Path.GetFullPath(dataSource), StringComparison.Ordinal);
			if (!inPlace && File.Exists(destination))
			{
				throw new IOException("The database file already exists. [ File name = " + destination + " ]");
			}
			using (SqliteConnection con = SqlCeConnectionString.OpenSqlite(dataSource, true))
			using (SqliteCommand cmd = con.CreateCommand())
			{
				if (inPlace)
				{
					cmd.CommandText = "VACUUM";
				}
				else
				{
					cmd.CommandText = "VACUUM INTO @destination";
					SqliteParameter p = cmd.CreateParameter();
					p.ParameterName = "@destination";
					p.Value = destination;
					cmd.Parameters.Add(p);
				}
				cmd.ExecuteNonQuery();
			}
		}

		// Each operation opens and closes its own SQLite connection, so there is nothing left to release.
		public void Dispose()
		{
		}
	}

	// Reads the SQL Server Compact connection strings the program writes ("Data Source=x;Password=y;
	// Persist Security Info=False;Temp File Directory=", keys in any case, values trimmed) and opens the
	// SQLite file they name. Only the data source is used.
	internal static class SqlCeConnectionString
	{
		internal static string DataSource(string connectionString)
		{
			string source = null;
			foreach (string part in (connectionString ?? string.Empty).Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq < 0)
				{
					continue;
				}
				string key = Regex.Replace(part.Substring(0, eq).Trim(), @"\s+", " ").ToLowerInvariant();
				string value = part.Substring(eq + 1).Trim();
				if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
				{
					value = value.Substring(1, value.Length - 2);
				}
				if (key == "data source" || key == "datasource")
				{
					source = value;
				}
			}
			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentException("The connection string names no Data Source.");
			}
			return source;
		}

		internal static SqliteConnection OpenSqlite(string path, bool mustExist)
		{
			if (mustExist && !File.Exists(path))
			{
				throw new FileNotFoundException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]", path);
			}
			SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
			b.DataSource = path;
			b.FailIfMissing = mustExist;
			b.Pooling = false;
			SqliteConnection con = new SqliteConnection(b.ConnectionString);
			try
			{
				con.Open();
				// Reading the schema fails on a file that is not a database.
				using (SqliteCommand cmd = con.CreateCommand())
				{
					cmd.CommandText = "PRAGMA schema_version";
					cmd.ExecuteScalar();
				}
			}
			catch
			{
				con.Dispose();
				throw;
			}
			return con;
		}
	}
}
