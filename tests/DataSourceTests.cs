using System.Collections;
using System.Windows.Forms;

using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;
using Welbeto.BSTierTypes;
using Welbeto.DatabaseTypes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoLix.Data.Tests
{
	public class DataSourceTests
	{
		/// <summary>
		/// This is the text a box shows when its fixed value is held encrypted.
		/// </summary>
		private const string Encrypted = "(Encrypted - Change fixed value if you wish)";

		[Fact]
		public void TierRegistersOneAuxEntryAndSuppliesItsDataSource()
		{
			using (TestHost host = new TestHost())
			{
				ArrayList aux = ((IAux)host.Tier).GetAuxTypes(null);
				AuxType entry = (AuxType)Assert.Single(aux);
				Assert.Equal("Export to Oracle", entry.Name);
				// The tier itself handles its aux entry. No export object is given out yet, since
				// this tier has not been through Establish.
				Assert.Same(host.Tier, entry.Handler);
				Assert.Null(((IAuxProvider)host.Tier).GetAuxProvider());

				IBstAddInProviderSupplied supplied = (IBstAddInProviderSupplied)host.Tier;
				Assert.IsType<OraclDataSourceUC>(supplied.GetDataSourceUser());
				// The page is created once and handed out again on later calls.
				Assert.Same(supplied.GetDataSourceUser(), supplied.GetDataSourceUser());
				Assert.IsType(supplied.GetConnectionType(), supplied.GetNewConnection());
				Assert.Equal("Oracle Data Source", supplied.GetAddInProviderInfo().AddInSuppliedPageTitle);
				Assert.Equal(new[] { ProviderType.Ole }, host.Tier.GetProviderList());
			}
		}

		private static IDataSourceUser Page(TestHost host)
		{
			// Establish runs before the page is filled, so the values marked for encryption
			// already show as encrypted.
			host.Establish();
			IDataSourceUser page = ((IBstAddInProviderSupplied)host.Tier).GetDataSourceUser();
			page.EditorInitialize(host.Tier.GetProvider());
			page.EditorInitSourceHandler(host.Connection);
			return page;
		}

		private static TextBox Box(IDataSourceUser page, string name)
		{
			// Boxes are found by control Name, so renaming one in the designer breaks these
			// lookups.
			return (TextBox)((Control)page).Controls[name];
		}

		[Fact]
		public void PageShowsTheFixedValuesAndTypingWritesThemBack()
		{
			using (TestHost host = new TestHost())
			{
				host.Connection.IsServerEncrypt = true;
				IDataSourceUser page = Page(host);
				Assert.Equal(Encrypted, Box(page, "txtDBServer").Text);
				Assert.Equal("lab", Box(page, "txtDBUser").Text);
				Assert.Equal(Encrypted, Box(page, "txtPassword").Text);

				// Typing writes straight into the connection. Typing into an encrypted box drops
				// its cipher bytes, so ServerEncrypt becomes null.
				Box(page, "txtDBServer").Text = "other.db";
				Box(page, "txtDBUser").Text = "tech";
				Box(page, "txtPassword").Text = "pw2";
				Box(page, "txtDBName").Text = "enlist=dynamic";
				Assert.Equal("other.db", host.Connection.Server);
				Assert.Null(host.Connection.ServerEncrypt);
				Assert.Equal("tech", host.Connection.Username);
				Assert.Equal("pw2", host.Connection.PW);
				Assert.Equal("enlist=dynamic", host.Connection.OptParam);
				Assert.Equal('*', Box(page, "txtPassword").PasswordChar);

				// EditorTestInitialize copies the page's values into the test connection and
				// clears its overrides. Null means nothing is missing.
				DBConOracle test = new DBConOracle();
				test.IsServerUserOverride = true;
				test.ServerUser = "left.db";
				Assert.Null(page.EditorTestInitialize(test));
				Assert.Equal("other.db", test.Server);
				Assert.Equal("tech", test.Username);
				Assert.Equal("pw2", test.PW);
				Assert.False(test.HasUserOverride());
				Assert.Equal("", test.ServerUser);

				Assert.Equal(new[] { "Database Server :", "Database User :", "Database Password :", "Database Name :" },
					page.EditorGetDSHdrPrompts());
				Assert.Equal(new[] { "(Encrypted)", "tech", "(Encrypted)", "enlist=dynamic" }, page.EditorGetDSHdrInfo());
				Assert.Contains(" Server -      other.db \n", page.EditorGetConnectionParams(host.Connection));
			}
		}

		[Fact]
		public void EncryptBoxesAndMissingFixedValues()
		{
			using (TestHost host = new TestHost())
			{
				// With the password unencrypted the box shows it, while the header masks it with
				// one '*' per character: "secret" gives six.
				host.Connection.IsPWEncrypt = false;
				IDataSourceUser page = Page(host);
				Assert.Equal("secret", Box(page, "txtPassword").Text);
				Assert.Equal("******", page.EditorGetDSHdrInfo()[2]);

				((CheckBox)((Control)page).Controls["cbxDBUserEncrypt"]).Checked = true;
				((CheckBox)((Control)page).Controls["cbxDBNameEncrypt"]).Checked = true;
				Assert.True(host.Connection.IsUsernameEncrypt);
				Assert.True(host.Connection.IsOptParamEncrypt);
				Assert.Equal("(Encrypted)", page.EditorGetDSHdrInfo()[1]);

				// Any empty fixed value makes EditorTestInitialize return this message instead of
				// null.
				Box(page, "txtDBUser").Text = "";
				Assert.Equal("At least one Fixed data source item is empty", page.EditorTestInitialize(new DBConOracle()));
			}
		}

		[Fact]
		public void AddInSuppliedConnectionIsShownAsSupplied()
		{
			using (TestHost host = new TestHost())
			{
				// With dsDataSource the boxes read as supplied and typing is ignored. A test
				// connection gets the handler and company but no server.
				host.Connection.ConnectionHandler = SourceHandler.dsDataSource;
				host.Connection.CompanyName = "Lab Co";
				IDataSourceUser page = Page(host);
				Assert.Equal("(Supplied by Addin)", Box(page, "txtDBServer").Text);
				Assert.False(Box(page, "txtDBUser").Enabled);
				Assert.Equal("(Supplied by Addin)", Box(page, "txtPassword").Text);

				Box(page, "txtDBServer").Text = "typed.db";
				Assert.Equal(host.DbPath, host.Connection.Server);

				DBConOracle test = new DBConOracle();
				Assert.Null(page.EditorTestInitialize(test));
				Assert.Equal(SourceHandler.dsDataSource, test.ConnectionHandler);
				Assert.Equal("Lab Co", test.CompanyName);
				Assert.Equal("", test.Server);
				Assert.Equal("Supplied by AddIn. ", page.EditorGetDSHdrInfo()[0]);
			}
		}
	}
}
