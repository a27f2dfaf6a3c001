using System;
using System.Data;
using System.Data.OleDb;

using Welbeto.TPDataTier;

namespace RalnoLix.Data
{
	/// <summary>
	/// Chains together common ADO commands that behind modified from TPDataTier.Database
	/// to allow oracle provider to run code common with Database (OLEDB)
	/// </summary>
	public abstract class DatabaseOLEDB : DataTier  
	{
		/// <summary>
		/// Every operation below opens this connection and closes it in its finally block. It is
		/// never left open between calls.
		/// </summary>
		private OleDbConnection mConnection;
		
		/// <summary>
		/// When true, OpenConnection replaces the driver's error text with a fixed message, so
		/// connection parameters are not shown.
		/// </summary>
		private bool mRestrictConnErrorMsg = false;
		
		//-----------------------------------------------------------------------
		public DatabaseOLEDB(OleDbConnection connection) 
		{
			this.mConnection = connection;
		}
		//-----------------------------------------------------------------------
		/// <summary>
		/// Database connection needed by parent DataTier object allowing DataTier MDP methods
		/// access to database connection.
		/// </summary>
		/// <remarks>
		/// Parameter is left public should one ever wish to change the connection associated
		/// with a provider on the fly
		/// </remarks>
		protected OleDbConnection Connection
		{
			set { mConnection = value; }
			get { return mConnection; }
		}
		
		public bool RestrictConnectionErrorMsg
		{
			set { mRestrictConnErrorMsg = value; }
			get	{ return mRestrictConnErrorMsg; }
		}

		/// <summary>
		/// Add a row to the table wrapped by this DataTier object
		/// </summary>
		/// <param name="rowFill">Call back interface to parent client MDP object, used to fill or update a row</param>
		/// <param name="cmdInsert">Insert command used by parent DataAdapter</param>
		/// <returns>The autonumber assigned to the new row</returns>
		protected int AddRow(IRowFill iRowFill, OleDbCommand cmdInsert)
		{
			// Stays -1 if the schema fetch returns any rows, because the insert is then skipped.
			int id = -1;
			OleDbDataAdapter dataAdapter = new OleDbDataAdapter();

			DataTable dataTable = new DataTable(TableName);
			cmdInsert.CommandType = CommandType.Text;			

			dataAdapter.InsertCommand = cmdInsert;

			try
			{
				this.OpenConnection();

				// The WHERE 1=0 query returns no rows but loads the column layout, so NewRow has
				// every table column.
				if (GetEmptyDataTable(dataAdapter, dataTable) == 0)
				{
					DataRow newRow = dataTable.NewRow();
					// Call back to perform actual row update from instance entry
					iRowFill.FillRow(newRow); 
					dataTable.Rows.Add(newRow);

					// Insert the row and we can with a little bit of magic
					// get our primary key value of the inserted row
					dataAdapter.Update(dataTable);

					// @@IDENTITY is read on the same connection straight after the insert, before
					// the finally block closes it. The cast needs a boxed int; a DBNull or other
					// numeric type ends in a DataTierException.
					OleDbCommand cmdGetAutonumber = new OleDbCommand("SELECT @@IDENTITY", mConnection);
					id = (int) cmdGetAutonumber.ExecuteScalar();
				}
			}
			catch (OleDbException ex)
			{
				throw new DataTierException(ex.Message);
			}
			catch (DataTierException dtEx)
			{
				throw dtEx;
			}
			catch (Exception ex)
			{
				throw new DataTierException(ex.Message);
			}
			finally
			{
				// This runs even when Open failed. Closing an OleDbConnection that is already
				// closed does not throw.
				Connection.Close();
			}

			return id;
		}
        //-----------------------------------------------------------------------
        protected int FindRow(OleDbCommand cmdSelect)
        {
            // -1 means no row matched. Only the first returned row is read.
            int id = -1;

            DataTable dataTable = new DataTable(TableName);

            OleDbDataAdapter dataAdapter = new OleDbDataAdapter();

            try
            {
                cmdSelect.CommandType = CommandType.Text;
                dataAdapter.SelectCommand = cmdSelect;
                this.OpenConnection();

                // no need to parse returned row count - simple check will do 
                int totalRows = dataAdapter.Fill(dataTable);

                if (totalRows > 0)
                {
                    DataRow dataRow = dataTable.Rows[0];
                    // The PrimaryKey column must hold a boxed int, or the cast fails and is
                    // rethrown as a DataTierException.
                    id = (int) dataRow[PrimaryKey];
                }
            }
            catch (OleDbException ex)
            {
                throw new DataTierException(ex.Message);
            }
            catch (DataTierException dtEx)
            {
                throw dtEx;
            }
            catch (Exception ex)
            {
                throw new DataTierException(ex.Message);
            }
            finally
            {
                Connection.Close();
            }

            return id;

        }//METHOD
        //-----------------------------------------------------------------------
		/// <summary>
		///	Get a empty data table with the corresponding structure of the database table
		/// </summary>
		/// <param name="dataAdapter">An OleDbDataAdapter object to be used</param>
		/// <param name="dataTable">A DataTable to be used</param>
		protected long GetEmptyDataTable(OleDbDataAdapter dataAdapter, DataTable dataTable)
		{
			String query = "";
			long rows = -1;

			// TableName is pasted unquoted into the SQL text, so it must be a usable table
			// identifier.
			query = "SELECT * FROM " + TableName + " WHERE 1=0";

			OleDbCommand selectCommand = new OleDbCommand(query, Connection);
			selectCommand.CommandType = CommandType.Text;	
			dataAdapter.SelectCommand = selectCommand;

			// Fill adds the table's columns to dataTable even though no rows match, and returns 0.
			rows = dataAdapter.Fill(dataTable);

			return rows;
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Load data into a DataSet using DataTier for DataAdapter info
		/// </summary>
		/// <remarks>Useful for multi-petitive looping reference enty structures</remarks>
		/// <param name="dataSet">Object of type DataSet</param>
		/// <param name="cmdSelect">Object of type OleDbCommand with select command prepared</param>
		/// <returns>Number of rows filled in dataset</returns>
		protected int LoadDataSet(DataSet dataSet, OleDbCommand cmdSelect)
		{
			OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
			// Rows go into the DataSet table named TableName. Repeated calls add to that same
			// table.
			return LoadDataSet(dataSet, cmdSelect, dataAdapter);
		}

		/// <summary>
		/// Load data into a DataSet - allows self-filling dataadapters
		/// </summary>
		/// <param name="dataSet">Object of type DataSet</param>
		/// <param name="cmdSelect">Object of type OleDbCommand with select command prepared</param>
		/// <param name="dataAdapter">DataAdapter to use, allows caller to hook methods</param>
		/// <returns>Number of rows filled in dataset</returns>
		protected int LoadDataSet(DataSet dataSet, OleDbCommand cmdSelect, OleDbDataAdapter dataAdapter)
		{
			try
			{
				cmdSelect.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = cmdSelect;

				this.OpenConnection();
				return dataAdapter.Fill(dataSet, TableName);
			}
			catch (OleDbException ex)
			{
				throw new DataTierException(ex.Message);
			}
			catch (DataTierException dtEx)
			{
				throw dtEx;
			}
			catch (Exception ex)
			{
				throw new DataTierException(ex.Message);
			}
			finally
			{
				Connection.Close();
			}
		}//MTHD

		/// <summary>
		/// Load data into a DataTable using DataTier OleDbConnection (Connection) for DataAdapter info
		/// </summary>
		/// <param name="dataSet">Object of type DataTable</param>
		/// <param name="cmdSelect">Object of type OleDbCommand with select command prepared</param>
		/// <returns>Number of rows filled in dataset</returns>
		protected int LoadDataTable(DataTable dataTbl, OleDbCommand cmdSelect)
		{
			OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
			return LoadDataTable(dataTbl, cmdSelect, dataAdapter);
		}

		/// <summary>
		/// Load data into a DataTable - allows self-filling dataadapters
		/// </summary>
		/// <param name="dataSet">Object of type DataTable</param>
		/// <param name="cmdSelect">Object of type OleDbCommand with select command prepared</param>
		/// <param name="dataAdapter">DataAdapter to use, allows caller to hook methods</param>
		/// <returns>Number of rows filled in dataset</returns>
		protected int LoadDataTable(DataTable dataTbl, OleDbCommand cmdSelect, OleDbDataAdapter dataAdapter)
		{
			// With no DataTierException clause here, an OpenConnection failure is rewrapped by the
			// general catch. Its message is kept.
			try
			{
				cmdSelect.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = cmdSelect;
				this.OpenConnection();	
				return dataAdapter.Fill(dataTbl);
			}
			catch (OleDbException ex)
			{
				throw new DataTierException(ex.Message);
			}
			catch (Exception ex)
			{
				throw new DataTierException(ex.Message);
			}
			finally
			{
				Connection.Close();
			}
		}//MTHD

		/// <summary>
		/// Update table with information held in dataTable
		/// </summary>
		/// <param name="dataAdapter">DataAdapter to perform table update</param>
		/// <param name="dataTable">Sends updated table rows to DB table when updated</param>
		protected void UpdateTableRows(OleDbDataAdapter dataAdapter, DataTable dataTable)
		{
			try
			{
				OpenConnection();
				dataAdapter.Update(dataTable);
			}
			catch (OleDbException ex)
			{
				throw new DataTierException(ex.Message);
			}
			catch (DBConcurrencyException dbex)
			{
				throw new DataTierConcurrencyException(dbex.Message);
			}
			catch (DataTierException dtEx)
			{
				throw dtEx;
			}
			catch (Exception ex)
			{
				throw new DataTierException(ex.Message);
			}
			finally
			{
				Connection.Close();
			}
		}//MTHD

		/// <summary>
		/// Opens the database in context for the current configuration
		/// </summary>
		protected void OpenConnection()
		{
            // Open throws if the connection is already open. Every caller therefore depends on the
            // previous operation having closed it.
            try
            {
                    Connection.Open();
            }
            catch (OleDbException oleEx)
            {
                if (!mRestrictConnErrorMsg)
                {
                    throw new DataTierException(oleEx.Message);
                }
                else
                {
                    throw new DataTierException
                       ("Access Databse connection failure. " +
                        "Unable to display connection failure information because to do so would " +
                        "expose encrypted connection parameters");
                }
            }
            catch (Exception ex)
            {
                if (!mRestrictConnErrorMsg)
                {
                    throw new DataTierException(ex.Message);
                }
                else
                {
                    throw new DataTierException
                        ("Access Databse connection failure. " +
                        "Unable to display connection failure information because to do so would " +
                        "expose encrypted connection parameters");
                }
            }
            
		}

		/// <summary>
		/// Success means only that the connection opened. It is closed again right away.
		/// </summary>
		protected void DBTestConnection()
		{
			try
			{
				OpenConnection();
			}
			catch (OleDbException ex)
			{
				throw new DataTierException(ex.Message);
			}
			catch (DataTierException dtEx)
			{
				throw dtEx;
			}
			catch (Exception ex)
			{
				throw new DataTierException(ex.Message);
			}
			finally
			{
				Connection.Close();
			}
		}
	}}// END OF FILE
