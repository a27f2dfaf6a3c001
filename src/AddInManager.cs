using System;
using System.Collections;

using Sherpa.SherpaBSTier;
using Welbeto.WelbetoExceptions;

namespace RalnoLix.Data
{
	/// <summary>
	/// Supplies the business tiers provided by this Add In.
	/// </summary>
	public class AddInManager : IAddInMgr
	{
		//-----------------------------------------------------------------------
		// Constructor
		//-----------------------------------------------------------------------
		public AddInManager() {}

		//-----------------------------------------------------------------------
		// Implments the shared Add In Manger
		//-----------------------------------------------------------------------
		public BSTier GetBSTier(BSTierInfo bsTierInfo) 
		{
			BSTier bsTier = null;

            // DataTypeName must exactly match the single name listed by GetDataTypeList. Any other
            // name raises AddInException naming the add-in.
            if (bsTierInfo.DataTypeName.CompareTo("TableExportOracleAuxClient") == 0)
			{
				bsTier = new BSTExportOracle();
			}
			else
			{
				string msg = String.Format("Data Type '{0}' could not be found in Add In '{1}' ", 
					bsTierInfo.DataTypeName, bsTierInfo.AddInName);
				throw new AddInException(msg);
			}

			return bsTier;
		}

		public ArrayList GetDataTypeList()
		{
			ArrayList aList = new ArrayList();
            // This string must stay identical to the one tested in GetBSTier, or the host cannot
            // obtain the tier it was offered.
            aList.Add("TableExportOracleAuxClient");
			return aList;
		}

		//-----------------------------------------------------------------------
		// Implements the shared Client/Server Add In Licencing
		//-----------------------------------------------------------------------
		public byte[] GetWhat()
		{
			// placeholder licence key bytes
			return new byte[80];
		}
	}// END CLASS
}// END NAMESPACE
