using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;
using System.Collections;

using Sherpa.BSTierInterface;
using Sherpa.ViewInterface;
using Welbeto.WelbetoExceptions;

using Welbeto.TPDataTier;

using RalnoLix.Data;

namespace RalnoLix.Data
{
	public class TableExportOracle : ITableExport
	{
		#region FIELDS
		IExportData mIExportData;
		ExportLabSpeedProps mProp;
		ITableExportOptionUI mITableExportOptionUI;
		String mTableName;
		#endregion

		#region CONSTRUCTORS
		public TableExportOracle(IExportData iExportData)
		{
			mIExportData = iExportData;
			mITableExportOptionUI = new TableExportOracleOptionUI();
		}
		#endregion

		#region PROPERTIES

		public String ExportName
		{
			get { return("Export Table To Oracle Database"); }
			set { }
		}

		//real time export type
		public ExportType GetExportType
		{
			get {return(ExportType.REALTIME);}
		}

		public ITableExportOptionUI ITableExportOptionUIRef
		{
			get { return (mITableExportOptionUI); }
			set { mITableExportOptionUI = value; }
		}

		public IExternalProperties IExternalPropertiesRef
		{
			get { return (null); }
			set {}
		}

		public bool GetExportFilenameSupported
		{
			get { return(false); }
		}
		#endregion

		#region METHODS
		public string GetExportFilename(string exportDir, string exportFile)
		{
			return (null);
		}
		public string GetExportFilename(bool isMonitorMode, string exportDir, string exportFile)
		{
			return (null);
		}

		public void ExportLabSpeedProps(ExportLabSpeedProps props)
		{
			mProp = props;
		}

		public bool IsPreviewSupported()
		{
			return(false);
		}

		public bool Export(DataTable dt, ArrayList inactiveCol
			, Hashtable mapHash, String fullpath)
		{
			return(false);
		}

		public bool AutoExport(DataTable dt, ArrayList inactiveCol
			, Hashtable mapHash, String fullpath)
		{
			return(false);
		}

		/// <summary>
		/// Builds a column list for the one target table from the map, where each entry is
		/// "table:column"; entries without exactly one colon are skipped.
		/// </summary>
		public bool Export(DataTable dt, ArrayList inactiveCol
			, Hashtable mapHash)
		{
			bool boolRetVal = false;
			mTableName = "";

			//loop through columns to collect Data in expected format
			//for all active mapped entries
			string exportColStr;
			string oracleColStr;
			string[] oracleExportStr;
			string tableName, columnName;
			DataSet ds = new DataSet();
			ArrayList fieldsInQuery = new ArrayList();
			ArrayList colNamesWSpace = new ArrayList();
			foreach (DataColumn dc in dt.Columns)
			{
				//get the current data table column name
				oracleColStr = dc.ColumnName;
				//only work with active columns
				if (inactiveCol == null || (inactiveCol != null && inactiveCol.Contains(oracleColStr) == false))
				{
					//test for the export File map
					if (mapHash != null && mapHash.ContainsKey(oracleColStr))
					{
						exportColStr = (string)mapHash[oracleColStr];

						//seperate the table and column names
						oracleExportStr = exportColStr.Split(':');
						//check side to be sure we have a valid Map
						if (oracleExportStr.Length == 2)
						{
							//are there white spaces leading or trailing the table and col names
							tableName = oracleExportStr[0].TrimStart().TrimEnd();
							columnName = oracleExportStr[1].TrimStart().TrimEnd();

							//collect the column names that contain spaces; Oracle reads such a name
							//only in double quotes, which also makes it aliased below
							if (columnName.IndexOf(' ') != -1)
							{
								colNamesWSpace.Add(columnName);
								columnName = string.Format("\"{0}\"", columnName);
							}


							//set the one true table name if it hasn't been set yet
							if (mTableName == "")
								mTableName = tableName;

							//check that ALL the tables listed are the same table
							if (mTableName != tableName)
							{
								throw new WelbetoException("Export to Oracle Database Failure \n The Table Name must be the same for all Map entries. \n Invalid Map item - " + exportColStr);
							}

							//alias the database column with the data table column name when they differ
							if (oracleColStr == columnName)
							{
								fieldsInQuery.Add(string.Format("{0}", columnName));
							}
							else
							{
								// Aliasing makes the selected schema use the data table's column
								// names, so adapter updates match the source columns to database
								// columns; the alias is double-quoted so Oracle keeps its case and
								// spaces.
								fieldsInQuery.Add(string.Format("{0} AS \"{1}\"", columnName, oracleColStr));
							}
						}
					}
				}
			}

			if (fieldsInQuery.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				try
				{
					// Joins the fields with ", " and no trailing separator; for example a, b AS c
					// gives "a, b AS c".
					int fitCount = 1;
					foreach (String fn in fieldsInQuery)
					{
						if (fitCount == fieldsInQuery.Count)
							sb.Append(fn);
						else
							sb.AppendFormat("{0}, ", fn);

						fitCount++;
					}

					// The table is renamed to the target table so SaveData can find it in the data
					// set by that name.
					dt.TableName = mTableName;

					ds.Tables.Add(dt);

					mIExportData.SaveData(ds, mTableName, sb.ToString(), colNamesWSpace);

					boolRetVal = true;
				}
				catch (DataTierException dte)
				{
					throw new WelbetoException("Export to Oracle Database Failure" + dte.Message, dte);
				}
				catch (Exception exc)
				{
					throw new WelbetoException("Export to Oracle Database Failure" + exc.Message, exc);
				}
				finally
				{
					// The table is removed again so it can be added to a new data set on the next
					// export; a DataTable can belong to only one data set.
					if (ds.Tables.Contains(dt.TableName) && ds.Tables.CanRemove(dt))
					{
						ds.Tables.Remove(dt);
					}
				}
			}

			// False means no mapped active column was found and nothing was written.
			return (boolRetVal);
		}

		public bool AutoExport(DataTable dt, ArrayList inactiveCol
			, Hashtable map)
		{
			bool boolRetVal = Export(dt, inactiveCol, map);
			return(boolRetVal);
		}

		public bool Preview(DataTable dt, ArrayList inactiveCol
			, Hashtable mapHash, StreamWriter sw)
		{
			return(false);
		}

		public String GetExportStatus()
		{
			DateTime dt = System.DateTime.Now;

			return(String.Format("Exported On: ( {0}  at {1} )   To Oracle Table - {2}"
				, dt.ToShortDateString(), dt.ToLongTimeString(), mTableName));
		}

		//optional extended to allow specific table export extended UI in Export Task Editing.
		//allows TableExport an optional extended dialog for task editing.
		//such as allowing a user to pick a new database to export to in the SQL export and such
		public bool HasExtProperties
		{
			get {return(false); }
			set {}
		}
		#endregion
	}
}
