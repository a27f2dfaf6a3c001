using System.Collections;

using Sherpa.SherpaBSTier;
using Welbeto.WelbetoExceptions;
using Xunit;

namespace RalnoLix.Data.Tests
{
	public class AddInManagerTests
	{
		[Fact]
		public void HostFindsTheTierThroughTheListedDataType()
		{
			IAddInMgr mgr = new AddInManager();
			ArrayList types = mgr.GetDataTypeList();

			Assert.Single(types);
			BSTierInfo info = new BSTierInfo();
			info.DataTypeName = (string)types[0];
			info.AddInName = "RalnoLix.Data";
			Assert.IsType<BSTExportOracle>(mgr.GetBSTier(info));

			// Any other data type is refused, and the message quotes both the data type and the
			// add-in name.
			info.DataTypeName = "TableExportSqlAuxClient";
			AddInException e = Assert.Throws<AddInException>(() => mgr.GetBSTier(info));
			Assert.Contains("'TableExportSqlAuxClient'", e.Message);
			Assert.Contains("'RalnoLix.Data'", e.Message);
		}
	}
}
