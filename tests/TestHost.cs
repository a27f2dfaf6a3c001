using System;
using System.IO;

using Mono.Data.Sqlite;
using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;
using Welbeto.DatabaseTypes;

namespace RalnoLix.Data.Tests
{
	/// <summary>
	/// Does the host's part: the tier from AddInManager, a fixed connection from the tier, and a
	/// SQLite file (the Oracle stand-in's database) with one SAMPLES table.
	/// </summary>
	public class TestHost : IDisposable
	{
		public readonly string DbPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
		public readonly BSTier Tier;
		public readonly DBConOracle Connection;

		public TestHost()
		{
			BSTierInfo info = new BSTierInfo();
			info.DataTypeName = (string)new AddInManager().GetDataTypeList()[0];
			Tier = new AddInManager().GetBSTier(info);
			Connection = (DBConOracle)((IBstAddInProviderSupplied)Tier).GetNewConnection();
			Connection.ConnectionHandler = SourceHandler.UDLSaved;
			Connection.Server = DbPath;
			Connection.Username = "lab";
			Connection.PW = "secret";
			Execute("CREATE TABLE SAMPLES (ID INTEGER, NAME TEXT, RESULT REAL, NOTE TEXT)");
		}

		/// <summary>
		/// Encrypts the settings with the tier's provider and establishes the provider over them.
		/// </summary>
		public void Establish()
		{
			Tier.EstablishProvider(Connection);
			Tier.GetProvider().EncryptConParams(Connection);
			Tier.EstablishProvider(Connection);
		}

		public object Execute(string sql)
		{
			using (SqliteConnection con = new SqliteConnection("Data Source=" + DbPath))
			{
				con.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, con))
					return cmd.ExecuteScalar();
			}
		}

		public void Dispose()
		{
			SqliteConnection.ClearAllPools();
			File.Delete(DbPath);
		}
	}
}
