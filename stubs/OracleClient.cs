// Stand-in for Oracle's client (System.Data.OracleClient) and for an Oracle server: the work is
// handed to SQLite through Mono.Data.Sqlite. "Data Source" names the SQLite database file, which
// must exist; "User Id" and "Password" are read but not checked. Only the members the add-in
// calls are here.
using System;
using System.Data;
using System.Data.Common;

using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
	/// <summary>
	/// What a failing open of the database becomes.
	/// </summary>
	[Serializable]
	public class OracleException : Exception
	{
		public OracleException(String message, Exception inner) : base(message, inner) {}
	}

	public class OracleConnection
	{
		internal readonly SqliteConnection mSqlite;

		/// <summary>
		/// Malformed connection text throws ArgumentException, as Oracle's client does.
		/// </summary>
		public OracleConnection(String connectionString)
		{
			DbConnectionStringBuilder oracle = new DbConnectionStringBuilder();
			oracle.ConnectionString = connectionString;
			object dataSource;
			oracle.TryGetValue("Data Source", out dataSource);

			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = (dataSource == null) ? "" : dataSource.ToString();
			sqlite.FailIfMissing = true;
			mSqlite = new SqliteConnection(sqlite.ConnectionString);
		}

		public void Open()
		{
			try
			{
				mSqlite.Open();
			}
			catch (SqliteException e)
			{
				throw new OracleException(e.Message, e);
			}
		}

		public void Close()
		{
			mSqlite.Close();
		}
	}

	public class OracleCommand
	{
		internal readonly SqliteCommand mSqlite;

		public OracleCommand() : this(new SqliteCommand()) {}

		public OracleCommand(String commandText, OracleConnection connection)
			: this(new SqliteCommand(commandText, connection.mSqlite)) {}

		internal OracleCommand(SqliteCommand command)
		{
			mSqlite = command;
		}

		public CommandType CommandType
		{
			get { return (mSqlite.CommandType); }
			set { mSqlite.CommandType = value; }
		}

		public String CommandText
		{
			get { return (mSqlite.CommandText); }
			set { mSqlite.CommandText = value; }
		}

		public object ExecuteScalar()
		{
			return (mSqlite.ExecuteScalar());
		}
	}

	public class OracleDataAdapter
	{
		internal readonly SqliteDataAdapter mSqlite = new SqliteDataAdapter();
		private OracleCommand mSelectCommand;
		private OracleCommand mInsertCommand;

		public OracleCommand SelectCommand
		{
			get { return (mSelectCommand); }
			set
			{
				mSelectCommand = value;
				mSqlite.SelectCommand = (value == null) ? null : value.mSqlite;
			}
		}

		public OracleCommand InsertCommand
		{
			get { return (mInsertCommand); }
			set
			{
				mInsertCommand = value;
				mSqlite.InsertCommand = (value == null) ? null : value.mSqlite;
			}
		}

		public int Fill(DataTable dataTable)
		{
			return (mSqlite.Fill(dataTable));
		}

		public int Fill(DataSet dataSet, String srcTable)
		{
			return (mSqlite.Fill(dataSet, srcTable));
		}

		public int Update(DataTable dataTable)
		{
			return (mSqlite.Update(dataTable));
		}
	}

	/// <summary>
	/// Builds the insert command from the adapter's select, with column names left unquoted.
	/// </summary>
	public class OracleCommandBuilder
	{
		private readonly SqliteCommandBuilder mSqlite;

		public OracleCommandBuilder(OracleDataAdapter adapter)
		{
			mSqlite = new SqliteCommandBuilder(adapter.mSqlite);
			mSqlite.QuotePrefix = "";
			mSqlite.QuoteSuffix = "";
		}

		public OracleCommand GetInsertCommand()
		{
			return (new OracleCommand(mSqlite.GetInsertCommand()));
		}
	}
}
