/*
 * Turns a DBConOracle into an OracleConnection and runs data access on it. ProviderOracle resolves
 * each setting from run-time entry, decrypted bytes or plain text, formats the connection string
 * and keeps the connection; EncryptConParams prepares settings for saving. ProviderWelbetoOracle
 * hands that connection to the export and general-purpose objects and passes IsCriticalEncryption
 * on as RestrictConnectionErrorMsg. The OracleServer helpers each open the shared connection, run
 * one adapter operation, turn failures into DataTierException and close the connection in finally.
 * OracleExport uses these helpers to insert a DataSet's added rows into one table.
 */
namespace RalnoLix.Data
{
	#region DEFINES

	using System;
	using System.Data;
	using System.Data.OracleClient;

	using Sherpa.Security;
	using Welbeto.WelbetoExceptions;
	using Welbeto.DatabaseTypes;
	using Welbeto.TPDataTier;
	using Welbeto.TPDBConnection;

	#endregion


	public class ProviderOracle : Provider
	{
		#region FIELDS
		/// <summary>
		/// Null until a NewConnection overload runs; ProviderWelbetoOracle returns null objects
		/// until then.
		/// </summary>
		private OracleConnection mConnection;
		#endregion

		#region CONSTRUCTORS

		public ProviderOracle()
		{
			ThisProviderType = ProviderType.Oracle;
		}
		#endregion


		#region PROPERTIES

		protected OracleConnection Connection
		{
			get { return (mConnection); }
		}
		#endregion


		#region METHODS - PUBLIC
		public override void NewConnection(String connection)
		{
			mConnection = new OracleConnection(connection);
		}

		/// <summary>
		/// The cast is unchecked, so any other DBConnection type throws InvalidCastException. For
		/// the server, database and username, a non-empty run-time value wins when its override
		/// flag is set. Otherwise the encrypted bytes are decrypted when flagged, or else the plain
		/// text is used.
		/// </summary>
		public override void NewConnection(DBConnection dbConnection)
		{
			String server,
				optParam = "",
				username,
				PW = "";

			DBConOracle dbc = (DBConOracle)dbConnection;

			//get the server
			if (dbc.IsServerUserOverride && (dbc.ServerUser != ""))
			{
				server = dbc.ServerUser;
			}
			else
			{
				if (dbc.IsServerEncrypt)
					server = Decrypt(dbc.ServerEncrypt);
				else
					server = dbc.Server;
			}

			//get the database
			if (dbc.IsDBNameUserOverride && (dbc.DBNameUser != ""))
			{
				optParam = dbc.DBNameUser;
			}
			else
			{
				if (dbc.IsOptParamEncrypt)
					optParam = Decrypt(dbc.OptParamEncrypt);
				else
					optParam = dbc.OptParam;
			}

			//get the username
			if (dbc.IsUsernameUserOverride && (dbc.UsernameUser != ""))
			{
				username = dbc.UsernameUser;
			}
			else
			{
				if (dbc.IsUsernameEncrypt)
					username = Decrypt(dbc.UsernameEncrypt);
				else
					username = dbc.Username;
			}

			//get the password
			if (dbc.IsPWUserOverride || dbc.IsPWMustEnter)
			{
				if (dbc.PWUser != "")
				{
					PW = dbc.PWUser;
				}
				else
				{
					if (dbc.IsPWEncrypt)
						PW = Decrypt(dbc.PWEncrypt);
					else
						PW = (dbc.PW == null ? "" : dbc.PW);
				}
			}
			else
			{
				if (dbc.IsPWEncrypt)
					PW = Decrypt(dbc.PWEncrypt);
				else
					PW = (dbc.PW == null ? "" : dbc.PW);
			}

			String cnnString;
			// Optional parameters are appended raw after a semicolon. For example, user "u1",
			// password "p", server "db1" and optParam "Pooling=false" give "User
			// Id=u1;Password=p;Data Source=db1;Unicode=True;Pooling=false".
			if (String.IsNullOrEmpty(optParam))
			{
				cnnString = String.Format("User Id={0};Password={1};Data Source={2};Unicode=True", username, PW, server);
			}
			else
			{
				cnnString = String.Format("User Id={0};Password={1};Data Source={2};Unicode=True;{3}", username, PW, server, optParam);
			}
			try
			{
				mConnection = new OracleConnection(cnnString);
			}
			catch (ArgumentException exc)
			{
				// The OracleConnection constructor parses the string and throws ArgumentException
				// on a bad keyword. The hint points the user to the optional parameters, the only
				// part entered as free keyword text.
				throw new BSTierException("Failed to create the Oracle Connection",
					"Please check the Optional Parameters entered for possible formatting errors",
					exc);
			}
			catch (SystemException se)
			{
				throw new BSTierException("Failed to create the Oracle Connection", se);
			}

			// Kept so that ProviderWelbetoOracle can tell the data-tier objects to hide connection
			// error text.
			IsCriticalEncryption = dbc.IsCriticalEncryption;
		}

		/// <summary>
		/// Call before saving a DBConOracle. For each flagged value it moves non-empty plain text
		/// into encrypted bytes and blanks the plain text. An empty value keeps the bytes already
		/// held, so running it twice does not wipe them, and an unflagged value loses its bytes.
		/// The password is tested against null rather than "", matching the null that
		/// deserialization leaves.
		/// </summary>
		public override void EncryptConParams(DBConnection dbConnection)
		{
			DBConOracle dbc = (DBConOracle)dbConnection;
			if (dbc.IsServerEncrypt == true)
			{
				if (dbc.Server != "")
				{
					dbc.ServerEncrypt = Encrypt(dbc.Server);
					dbc.Server = "";
				}
			}
			else
				dbc.ServerEncrypt = null;

			if (dbc.IsOptParamEncrypt == true)
			{
				if (dbc.OptParam != "")
				{
					dbc.OptParamEncrypt = Encrypt(dbc.OptParam);
					dbc.OptParam = "";
				}
			}
			else
				dbc.OptParamEncrypt = null;

			if (dbc.IsUsernameEncrypt == true)
			{
				if (dbc.Username != "")
				{
					dbc.UsernameEncrypt = Encrypt(dbc.Username);
					dbc.Username = "";
				}
			}
			else
				dbc.UsernameEncrypt = null;

			if (dbc.IsPWEncrypt == true)
			{
				if (dbc.PW != null)
				{
					dbc.PWEncrypt = Encrypt(dbc.PW);
					dbc.PW = null;
				}
			}
			else
				dbc.PWEncrypt = null;
		}
		#endregion

	}

	public class ProviderWelbetoOracle : ProviderOracle
	{
		public ProviderWelbetoOracle()
		{
		}

		/// <summary>
		/// Both getters return null before NewConnection has run; the returned objects share this
		/// provider's connection object.
		/// </summary>
		public IExportData GetOracleExport()
		{
			IExportData iExportData = null;
			if (Connection != null)
			{
				iExportData = new OracleExport(Connection);
				iExportData.RestrictConnectionErrorMsg = IsCriticalEncryption;
				return (iExportData);
			}
			return (null);
		}

		public IGenPurpose GetGenPurpose()
		{
			if (Connection != null)
			{
				IGenPurpose iGenPurpose = new GenPurposeOracl(Connection);
				iGenPurpose.RestrictConnectionErrorMsg = IsCriticalEncryption;
				return (iGenPurpose);
			}
			return (null);
		}
	}

	public class OracleServer : DataTier
	{
		#region FIELDS
		private OracleConnection mConnection;
		/// <summary>
		/// When true, OpenConnection replaces the driver's error text with a fixed message.
		/// </summary>
		bool mRestrictConnErrorMsg = false;
		#endregion

		#region CONSTRUCTORS
		public OracleServer(OracleConnection connection)
		{
			mConnection = connection;
		}
		#endregion

		#region PROPERTIES

		protected OracleConnection Connection
		{
			get { return (mConnection); }
			set{mConnection = value;}
		}


		public bool RestrictConnectionErrorMsg
		{
			get { return (mRestrictConnErrorMsg); }
			set { mRestrictConnErrorMsg = value; }
		}
		#endregion

		#region METHODS - PROTECTED
		/// <summary>
		/// Loads the table's empty schema so the new row has the right columns, lets iRowFill set
		/// its values, and runs cmdInsert through the adapter's Update. The new key is then read as
		/// the largest PrimaryKey value in the table. TableName and PrimaryKey must be set first;
		/// -1 is returned when no row was added.
		/// </summary>
		protected int AddRow(IRowFill iRowFill, OracleCommand cmdInsert)
		{
			int newPrimaryKey = -1;

			OracleDataAdapter dataAdapter = new OracleDataAdapter();
			DataTable dataTable = new DataTable(TableName);

			cmdInsert.CommandType = CommandType.Text;
			dataAdapter.InsertCommand = cmdInsert;

			try
			{
				OpenConnection();

				if (GetEmptyDataTable(dataAdapter, dataTable) == 0)
				{
					DataRow dataRow = dataTable.NewRow();

					iRowFill.FillRow(dataRow);

					dataTable.Rows.Add(dataRow);

					dataAdapter.Update(dataTable);

					OracleCommand cmdMaxKey = new OracleCommand("SELECT MAX(" + PrimaryKey + ") FROM " + TableName, Connection);
					newPrimaryKey = Convert.ToInt32(cmdMaxKey.ExecuteScalar());
				}
			}
			catch (OracleException e)
			{
				throw new DataTierException(e.Message);
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw new DataTierException(e.Message);
			}
			finally
			{

				// Runs on success and failure alike; every helper opens and closes per call, so no
				// connection stays open between calls.
				Connection.Close();
			}

			return (newPrimaryKey);
		}

		/// <summary>
		/// Returns the PrimaryKey value of the first row cmdSelect yields, or -1 when it yields
		/// none.
		/// </summary>
		protected int FindRow(OracleCommand cmdSelect)
		{
			int keyField = -1;

			DataTable dataTable = new DataTable(TableName);

			OracleDataAdapter dataAdapter = new OracleDataAdapter();

			try
			{
				//create the select command
				cmdSelect.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = cmdSelect;


				OpenConnection();

				//fill the DataTable
				int rows = dataAdapter.Fill(dataTable);

				//get the primary key
				if (rows > 0)
				{
					DataRow dr = dataTable.Rows[0];
					// Only the first matching row is read; Oracle gives its numbers as decimals, so
					// the key is converted, and a key that is no number throws, which is rethrown as
					// DataTierException.
					keyField = Convert.ToInt32(dr[PrimaryKey]);
				}
			}
			catch (OracleException e)
			{
				throw new DataTierException(e.Message);
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw new DataTierException(e.Message);
			}
			finally
			{
				Connection.Close();
			}

			return (keyField);
		}

		/// <summary>
		/// WHERE 1=0 matches no rows but still fills dataTable's columns. The connection is not
		/// opened here: the adapter opens it and closes it again if it is closed, and uses it as is
		/// when a caller has already opened it.
		/// </summary>
		protected long GetEmptyDataTable(OracleDataAdapter dataAdapter, DataTable dataTable)
		{
			String sqlStr = "";
			long rows = -1;

			//construct the SQL string
			sqlStr = "SELECT * FROM " + TableName + " WHERE 1=0";
			//create the select command
			OracleCommand cmdSelect = new OracleCommand(sqlStr, Connection);
			cmdSelect.CommandType = CommandType.Text;
			dataAdapter.SelectCommand = cmdSelect;

			//fill the DataTable
			rows = dataAdapter.Fill(dataTable);

			return (rows);
		}


		protected int LoadDataSet(DataSet dataSet, OracleCommand cmdSelect)
		{
			OracleDataAdapter dataAdapter = new OracleDataAdapter();
			return LoadDataSet(dataSet, cmdSelect, dataAdapter);
		}

		/// <summary>
		/// SelectCommand stays set on the caller's adapter, so a command builder attached to that
		/// adapter can derive its insert command from it, as OracleExport does.
		/// </summary>
		protected int LoadDataSet(DataSet dataSet, OracleCommand cmdSelect, OracleDataAdapter dataAdapter)
		{
			int rows = -1;

			try
			{
				//create the select command
				cmdSelect.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = cmdSelect;

				OpenConnection();

				//fill the data set
				rows = dataAdapter.Fill(dataSet, TableName);
			}
			catch (OracleException e)
			{
				throw new DataTierException(e.Message);
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw new DataTierException(e.Message);
			}
			finally
			{
				Connection.Close();
			}

			return (rows);
		}


		protected int LoadDataTable(DataTable datatbl, OracleCommand cmdSelect)
		{
			OracleDataAdapter dataAdapter = new OracleDataAdapter();
			return LoadDataTable(datatbl, cmdSelect, dataAdapter);
		}

		protected int LoadDataTable(DataTable datatbl, OracleCommand cmdSelect, OracleDataAdapter dataAdapter)
		{
			int rows = -1;

			try
			{
				//create the select command
				cmdSelect.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = cmdSelect;

				OpenConnection();

				//fill the data set
				rows = dataAdapter.Fill(datatbl);
			}
			catch (OracleException e)
			{
				throw new DataTierException(e.Message);
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw new DataTierException(e.Message);
			}
			finally
			{
				Connection.Close();
			}

			return (rows);
		}

		/// <summary>
		/// DBConcurrencyException, which the adapter raises when an update or delete affects no
		/// row, becomes DataTierConcurrencyException so callers can handle it apart from other
		/// errors.
		/// </summary>
		protected void UpdateTableRows(OracleDataAdapter dataAdapter, DataTable dataTable)
		{
			try
			{
				OpenConnection();

				dataAdapter.Update(dataTable);
			}
			catch (OracleException e)
			{
				throw (new DataTierException(e.Message));
			}
			catch (DBConcurrencyException cce)
			{
				throw (new DataTierConcurrencyException(cce.Message));
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw (new DataTierException(e.Message));
			}
			finally
			{
				Connection.Close();
			}
		}

		/// <summary>
		/// Only opens the connection; the calling helper closes it in its finally block.
		/// </summary>
		protected void OpenConnection()
		{
			try
			{
				Connection.Open();
			}
			catch (OracleException e)
			{
				if (!mRestrictConnErrorMsg)
					throw new DataTierException(e.Message);
				else
					throw new DataTierException("Oracle Databse connection failure. Unable to display connection failure information because to do so would expose encrypted connection parameters");
			}
			catch (Exception e)
			{
				if (!mRestrictConnErrorMsg)
					throw new DataTierException(e.Message);
				else
					throw new DataTierException("Oracle Databse connection failure. Unable to display connection failure information because to do so would expose encrypted connection parameters");
			}
		}

		/// <summary>
		/// Opens and closes the connection to check the settings, throwing DataTierException on
		/// failure.
		/// </summary>
		protected void DBTestConnection()
		{
			try
			{
				OpenConnection();
			}
			catch (OracleException e)
			{
				throw new DataTierException(e.Message);
			}
			catch (DataTierException dte)
			{
				throw (dte);
			}
			catch (Exception e)
			{
				throw new DataTierException(e.Message);
			}
			finally
			{
				Connection.Close();
			}
		}
		#endregion
	}

	public class OracleExport : OracleServer, IExportData
	{
		protected OracleCommand mCmdSelect;
		protected OracleDataAdapter mDataAdapter;
		protected OracleCommandBuilder mCmdBldr;
		protected OracleCommand mInsertCmd;
		/// <summary>
		/// Field list of the last setup; SaveData compares it with the incoming fields to decide
		/// whether to rebuild the insert command.
		/// </summary>
		String mPrevFieldList = "";
		
		public OracleExport(OracleConnection connection)
			:base(connection)
		{
			TableName = "";
			PrimaryKey = "";
			mDataAdapter = new OracleDataAdapter();
			// The builder derives INSERT from mDataAdapter's SelectCommand, which LoadDataSet sets
			// during SaveData.
			mCmdBldr = new OracleCommandBuilder(mDataAdapter);
		}


		/// <summary>
		/// The insert command is rebuilt only when the table or field list differs from the last
		/// call. Two calls with the same table and fields reuse mInsertCmd without querying the
		/// schema again. The rows in Added state are then inserted.
		/// </summary>
		public void SaveData(DataSet ds, String tableName, String fields, System.Collections.ArrayList dbColNamesWSpace)
		{
			bool setParams = false;

			if (TableName != tableName)
			{
				setParams = true;
				TableName = tableName;
			}

			if (fields != mPrevFieldList)
			{
				setParams = true;
				mPrevFieldList = fields;
			}

			if (setParams)
			{
				DataSet retDS = new DataSet();
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// The fields are used as given, aliases included, so the builder's parameters
				// match the source table's column names.
				sb.AppendFormat("SELECT {0} FROM {1} WHERE 1=0 ", fields, TableName);
				mCmdSelect = new OracleCommand(sb.ToString(), Connection);

				try
				{
					LoadDataSet(retDS, mCmdSelect, mDataAdapter);

					mInsertCmd = mCmdBldr.GetInsertCommand();

					// wrap the column names that contain spaces in double quotes in the insert command
					if (dbColNamesWSpace != null && dbColNamesWSpace.Count > 0)
					{
						foreach (String colName in dbColNamesWSpace)
						{
							mInsertCmd.CommandText = mInsertCmd.CommandText.Replace(colName, String.Format("\"{0}\"", colName));
						}
					}
				}
				catch (DataTierException dte)
				{
					// Clearing the list forces a rebuild on the next call; TableName already names
					// the new table at this point.
					mPrevFieldList = "";
					throw new DataTierException(String.Format("Failed to validate database table or fields with requested database table - {0}\n or Fields - {1}", tableName, fields), dte);
				}
				finally
				{
					// Also forces a rebuild when no insert command came out of the setup.
					if(mInsertCmd == null)
						mPrevFieldList = "";
				}
			}

			{
				if(mInsertCmd != null)
				{
					// The table is looked up by TableName, so the caller must name its DataTable
					// after the target table, as TableExportOracle does.
					DataTable table = ds.Tables[TableName];
					if (table != null)
					{

						// This adapter holds only InsertCommand. A modified or deleted row in the
						// table makes Update throw for lack of a matching command, and
						// UpdateTableRows wraps that error as DataTierException.
						OracleDataAdapter localOneCmdAdapter = new OracleDataAdapter();
						localOneCmdAdapter.InsertCommand = mInsertCmd;

						// HasChanges covers every table in the DataSet, not only this one.
						if (ds.HasChanges(DataRowState.Added))
						{
							try
							{
								UpdateTableRows(localOneCmdAdapter, table);
							}
							catch (DataTierException dte)
							{
								throw new DataTierException(String.Format("Failed writing to database table - {0}\n Fields - {1}", tableName, fields), dte);
							}
						}
					}
				}
			}
		}
	}
}
