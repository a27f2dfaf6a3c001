/*
 * Interface with two members: SaveData, which takes a DataSet, a table name, a field string and a
 * list of column names, and a settable RestrictConnectionErrorMsg flag.
 */
using System.Data;
using System.Data.OracleClient;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Collections;


namespace RalnoLix.Data
{
	/// <summary>
	/// Summary description for IExportData.
	/// </summary>
	public interface IExportData
	{
        void SaveData(DataSet ds, string tableName, string fields, ArrayList dbColNamesWSpace);
		bool RestrictConnectionErrorMsg { get; set;}

	}
}
