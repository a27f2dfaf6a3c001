using System;
using System.Collections;
using System.IO;

using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;

using Welbeto.TPDataTier;
using Welbeto.WelbetoExceptions;
using Welbeto.BSTierTypes;

namespace RalnoLix.Data
{
	/// <summary>
	/// Business tier for exporting table contents to an Oracle database.
    /// </summary>
    public class BSTExportOracle : BSTier, IAux, IAuxProvider, IBstAddInProviderSupplied
	{
		private ProviderWelbetoOracle mProviderExport = null;
        private TableExportOracleUC mExportUC = null;
        private OraclDataSourceUC mOracleDataSourceUC = null;
		protected ISetupParams mISetupParams = null;

		//-----------------------------------------------------------------------
		// Constructors
		//-----------------------------------------------------------------------
		public BSTExportOracle()
		{
            // The data-source page is created once here, so GetDataSourceUser hands the host the
            // same instance on every call.
            mOracleDataSourceUC = new OraclDataSourceUC();

			// Turn off the inherited delete, requery, append and refresh actions for this tier.
			mDeleteEnabled		= false;
			mRequeryEnable		= false;
			mAppendEnable		= false;
			mRefreshEnable		= false;
		}

		//-----------------------------------------------------------------------
		// BSTier partially abstract functions needing override
		//-----------------------------------------------------------------------
		protected override Provider ProviderRef
		{
			get { return mProviderExport; }
		}

		protected override void EstablishDataTiers() 
		{
			mProviderExport = ProviderRef as ProviderWelbetoOracle;
		}

		protected override IBSTierSetup InvokeBSTierSetup()
		{
			// invoking a BSTier setup is optional for Add Ins
			return null;
		}

		protected override ISetupParams EstablishSetupParams()
		{
			// Setup parameters need to be established when the first three parameters
			// are known i.e. it cannot be done in the Constructor

			// there are no setup params that need saving and loading for AdOns
			// since this is done in IAuxSession.SaveSetupParams()
			return null;
		}
		
		protected override ISetupParams EstablishSetupParams(Stream stream) 
		{
			// there are no setup params that need saving and loading for AdOns
			// since this is done in IAuxSession.LoadSetupParams()
			return null;
		}

		protected override void EstablishDepSessionObjects() {}

		//-----------------------------------------------------------------------
		// Effectively implements the IAux interface through BSTier
		//-----------------------------------------------------------------------
		public ArrayList GetAuxTypes(IAuxSession iAuxSession)
		{
			ArrayList aList = new ArrayList();
			// Always exactly one entry. This tier is passed as the handler for the "Export to
			// Oracle" entry.
			aList.Add (new AuxType("Table Export", "Export to Oracle", "Export Table to Oracle Database",
                "ToposTableExportOracle", this));
			return aList;
		}

		public object GetAuxProvider() 
		{
			TableExportOracle tableExport = null;

			// Returns null until EstablishProvider has created the provider.
			if (mProviderExport != null)
			{
                IExportData iExportData = mProviderExport.GetOracleExport();
                tableExport = new TableExportOracle(iExportData);
				// Each call builds a new TableExportOracle, but all of them share one export user
				// control, created on first use.
				if (mExportUC == null)
				{
                    mExportUC = new TableExportOracleUC();
				}

                tableExport.ITableExportOptionUIRef.TableExportUCRef = mExportUC;
            }

			return tableExport;
		}

		//-----------------------------------------------------------------------
		// Wrapped provider functionality
		//-----------------------------------------------------------------------
		public override void EstablishProvider(Welbeto.TPDBConnection.DBConnection dbCon)
		{
			mProviderExport = new ProviderWelbetoOracle();

			if (mProviderExport == null)
			{
				throw new BSTierException("Failed to get a valid database provider");
			}

			mProviderExport.NewConnection(dbCon);
		}

        public IDataSourceUser GetDataSourceUser()
        {
            return mOracleDataSourceUC;
        }

        //-----------------------------------------------------------------------
        public Welbeto.TPDBConnection.DBConnection GetNewConnection()
        {
            // The connection created here must stay the type that GetConnectionType reports.
            return new DBConOracle();
        }

        //-----------------------------------------------------------------------
        public System.Type GetConnectionType()
        {
            return typeof(DBConOracle);
        }


        public AddInProviderInfo GetAddInProviderInfo()
        {
            AddInProviderInfo aipInfo = new AddInProviderInfo();
            aipInfo.AddInSuppliedPageTitle = "Oracle Data Source";
            return aipInfo;
        }

        public override Welbeto.DatabaseTypes.ProviderType[] GetProviderList()
        {
            Welbeto.DatabaseTypes.ProviderType[] arProvider = new Welbeto.DatabaseTypes.ProviderType[1];
            // Only the OLE DB provider type is offered.
            arProvider[0] = Welbeto.DatabaseTypes.ProviderType.Ole;
            return arProvider;
        }

        public override void TestConnection()
        {
            // Requires EstablishProvider to have run first; otherwise mProviderExport is null.
            IGenPurpose igen = mProviderExport.GetGenPurpose();

            try
            {
                igen.TestConnection();
            }
            catch (Welbeto.TPDataTier.DataTierException dtEx)
            {
                throw new BSTierException(dtEx.Message);
            }
        }

	}//CLASS
}
