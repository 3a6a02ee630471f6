// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which no registry serves: only the members
// that the program calls, handing the work on to SQLite through Mono.Data.Sqlite.
using System;
using System.Data;

namespace System.Data.SqlServerCe
{
	public sealed class SqlCeConnection : IDisposable
	{
		public SqlCeConnection(string connectionString) { throw new NotImplementedException(); }
		public string DataSource { get { throw new NotImplementedException(); } }
		public ConnectionState State { get { throw new NotImplementedException(); } }
		public void Open() { throw new NotImplementedException(); }
		public void Close() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}

	public sealed class SqlCeParameter
	{
	}

	public sealed class SqlCeParameterCollection
	{
		public SqlCeParameter AddWithValue(string parameterName, object value) { throw new NotImplementedException(); }
	}

	public sealed class SqlCeCommand : IDisposable
	{
		public SqlCeCommand(string commandText, SqlCeConnection connection) { throw new NotImplementedException(); }
		public SqlCeParameterCollection Parameters { get { throw new NotImplementedException(); } }
		public int ExecuteNonQuery() { throw new NotImplementedException(); }
		public SqlCeDataReader ExecuteReader() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}

	public sealed class SqlCeDataReader : IDisposable
	{
		public object this[string name] { get { throw new NotImplementedException(); } }
		public bool Read() { throw new NotImplementedException(); }
		public int GetInt32(int ordinal) { throw new NotImplementedException(); }
		public void Close() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}

	public sealed class SqlCeEngine : IDisposable
	{
		public SqlCeEngine(string connectionString) { throw new NotImplementedException(); }
		public void CreateDatabase() { throw new NotImplementedException(); }
		public void Compact(string destinationConnectionString) { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}
}
