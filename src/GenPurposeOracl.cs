/*
 * Wraps an OracleConnection passed to the base OracleServer; TestConnection just calls the
 * inherited DBTestConnection.
 */
using System.Data.OracleClient;
using Welbeto.TPDataTier;


namespace RalnoLix.Data
{
	/// <summary>
	/// Summary description for GenPurposeOracl.
	/// </summary>
	public class GenPurposeOracl : OracleServer, IGenPurpose
	{
		public GenPurposeOracl(OracleConnection connection):base(connection)
		{
		}

		public void TestConnection()
		{
			DBTestConnection();
		}
	}
}
