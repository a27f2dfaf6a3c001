/*
 * Exercises the tier's table export against the SAMPLES table. Each test establishes the provider,
 * gets the exporter from the aux provider, and exports the three-row sample table with a map from
 * source column to "TABLE:COLUMN" and a list of columns to leave out. It then reads the table back
 * with SQL.
 */
using System.Collections;
using System.Data;

using Sherpa.BSTierInterface;
using Sherpa.ViewInterface;
using Welbeto.WelbetoExceptions;
using Xunit;

namespace RalnoLix.Data.Tests
{
	public class TableExportTests
	{
		private static DataTable Samples()
		{
			DataTable dt = new DataTable("View");
			dt.Columns.Add("ID", typeof(int));
			dt.Columns.Add("SampleName", typeof(string));
			dt.Columns.Add("RESULT", typeof(double));
			dt.Columns.Add("Comment", typeof(string));
			dt.Columns.Add("Operator", typeof(string));
			dt.Rows.Add(1, "S-1", 1.5, "c1", "ann");
			dt.Rows.Add(2, "S-2", 2.5, "c2", "bob");
			dt.Rows.Add(3, "S-3", 3.5, "c3", "cy");
			return dt;
		}

		private static ITableExport Export(TestHost host)
		{
			host.Establish();
			return (ITableExport)((IAuxProvider)host.Tier).GetAuxProvider();
		}

		[Fact]
		public void MappedActiveColumnsLandInTheTable()
		{
			using (TestHost host = new TestHost())
			{
				ITableExport export = Export(host);
				Hashtable map = new Hashtable();
				map["ID"] = "SAMPLES:ID";
				// Spaces around the table and column parts are expected to be ignored, since NAME
				// is read back filled.
				map["SampleName"] = " SAMPLES : NAME ";
				map["RESULT"] = "SAMPLES:RESULT";
				map["Comment"] = "SAMPLES:NOTE";

				// Comment is listed as excluded, so its mapped NOTE column stays null. Operator
				// has no map entry and is not written.
				Assert.True(export.Export(Samples(), new ArrayList { "Comment" }, map));

				// SQLite returns COUNT as a 64-bit integer, hence the long literal.
				Assert.Equal(3L, host.Execute("SELECT COUNT(*) FROM SAMPLES"));
				Assert.Equal("S-1|1.5,S-2|2.5,S-3|3.5", host.Execute(
					"SELECT group_concat(NAME || '|' || RESULT) FROM (SELECT * FROM SAMPLES ORDER BY ID)"));
				Assert.Equal(0L, host.Execute("SELECT COUNT(NOTE) FROM SAMPLES"));
				Assert.Contains("To Oracle Table - SAMPLES", export.GetExportStatus());
			}
		}

		[Fact]
		public void ColumnNamesWithSpacesLandInTheTable()
		{
			using (TestHost host = new TestHost())
			{
				host.Execute("ALTER TABLE SAMPLES ADD COLUMN \"LAB NOTE\" TEXT");
				ITableExport export = Export(host);
				DataTable dt = Samples();
				dt.Columns["SampleName"].ColumnName = "Sample Name";
				Hashtable map = new Hashtable();
				map["Sample Name"] = "SAMPLES:NAME";
				map["Comment"] = "SAMPLES:LAB NOTE";

				// A null exclusion list means every mapped column is written, including the one
				// mapped to a column name that contains a space.
				Assert.True(export.Export(dt, null, map));

				Assert.Equal("S-1|c1,S-2|c2,S-3|c3", host.Execute(
					"SELECT group_concat(NAME || '|' || \"LAB NOTE\") FROM (SELECT * FROM SAMPLES ORDER BY NAME)"));
			}
		}

		[Fact]
		public void MapNamingTwoTablesFailsAndNoMappedColumnGivesFalse()
		{
			using (TestHost host = new TestHost())
			{
				ITableExport export = Export(host);
				Hashtable map = new Hashtable();
				map["ID"] = "SAMPLES:ID";
				map["RESULT"] = "RESULTS:RESULT";
				WelbetoException e = Assert.Throws<WelbetoException>(() => export.Export(Samples(), null, map));
				Assert.Contains("Table Name must be the same", e.Message);

				map.Clear();
				// An entry with no column part counts as unmapped. With Comment excluded nothing
				// is left to write, so Export returns false and inserts no rows.
				map["Operator"] = "SAMPLES";
				map["Comment"] = "SAMPLES:NOTE";
				Assert.False(export.Export(Samples(), new ArrayList { "Comment" }, map));
				Assert.Equal(0L, host.Execute("SELECT COUNT(*) FROM SAMPLES"));
			}
		}
	}
}
