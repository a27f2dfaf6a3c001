using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

using Welbeto.WelbetoExceptions;
using Xunit;

namespace RalnoLix.Data.Tests
{
	public class ConnectionSettingsTests
	{
		private static DBConOracle RoundTrip(DBConOracle con)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				con.Serialize(ms);
				ms.Position = 0;
				return (DBConOracle)new BinaryFormatter().Deserialize(ms);
			}
		}

		[Fact]
		public void EncryptedSettingsAreSavedAndStillConnect()
		{
			using (TestHost host = new TestHost())
			{
				host.Connection.IsServerEncrypt = true;
				// Marking one value for encryption does not make the encryption critical here. The
				// reloaded copy, which carries encrypted bytes, does report it.
				Assert.False(host.Connection.IsCriticalEncryption);
				host.Connection.IsOptParamEncrypt = true;
				host.Connection.OptParam = "Pooling=False";
				// Establish encrypts the marked values and clears their plain text. The password
				// is encrypted by default, the user name is not.
				host.Establish();
				Assert.Equal("", host.Connection.Server);
				Assert.Equal("", host.Connection.OptParam);
				Assert.Null(host.Connection.PW);
				Assert.NotNull(host.Connection.ServerEncrypt);
				Assert.NotNull(host.Connection.PWEncrypt);
				Assert.Null(host.Connection.UsernameEncrypt);

				// Plain text set after encryption is not saved. The reloaded Server stays empty
				// and only the cipher bytes come back.
				host.Connection.Server = "plain copy";
				host.Connection.IsUsernameUserOverride = true;
				DBConOracle loaded = RoundTrip(host.Connection);
				Assert.Equal("", loaded.Server);
				Assert.Equal(host.Connection.ServerEncrypt, loaded.ServerEncrypt);
				Assert.Equal("lab", loaded.Username);
				Assert.True(loaded.IsUsernameUserOverride);
				Assert.True(loaded.IsCriticalEncryption);

				host.Tier.EstablishProvider(loaded);
				host.Tier.TestConnection();
			}
		}

		[Fact]
		public void UserOverrideIsUsedOverTheFixedValue()
		{
			using (TestHost host = new TestHost())
			{
				// The fixed server names a missing file and only the override names the real one.
				// Switching the override off must make the test connection fail.
				host.Connection.Server = Path.Combine(Path.GetTempPath(), "missing-lab.db");
				host.Connection.IsServerUserOverride = true;
				host.Connection.ServerUser = host.DbPath;
				Assert.True(host.Connection.HasUserOverride());
				host.Establish();
				host.Tier.TestConnection();

				host.Connection.IsServerUserOverride = false;
				host.Tier.EstablishProvider(host.Connection);
				Assert.Throws<BSTierException>(() => host.Tier.TestConnection());
			}
		}

		[Fact]
		public void OlderVersionsKeepTheNewerFlagsAtTheirDefaults()
		{
			DBConOracle con = new DBConOracle();
			con.IsServerUserOverride = true;
			con.IsPWMustEnter = true;
			// Setting mVersion imitates older saved settings. Version 2 keeps the server override
			// flag but not IsPWMustEnter, and version 1 keeps no override at all.
			typeof(DBConOracle).GetField("mVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(con, 2);
			DBConOracle loaded = RoundTrip(con);
			Assert.True(loaded.IsServerUserOverride);
			Assert.False(loaded.IsPWMustEnter);

			typeof(DBConOracle).GetField("mVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(con, 1);
			Assert.False(RoundTrip(con).HasUserOverride());
		}

		[Fact]
		public void CopyToCopiesWithoutSharingEncryptedBytes()
		{
			using (TestHost host = new TestHost())
			{
				host.Connection.IsUsernameEncrypt = true;
				host.Connection.IsPWMustEnter = true;
				host.Connection.CompanyName = "Lab Co";
				host.Establish();

				DBConOracle copy = new DBConOracle();
				host.Connection.CopyTo(copy);
				Assert.Equal(host.Connection.UsernameEncrypt, copy.UsernameEncrypt);
				// The copy must own its bytes, so that encrypting or clearing one connection
				// leaves the other intact.
				Assert.NotSame(host.Connection.UsernameEncrypt, copy.UsernameEncrypt);
				Assert.NotSame(host.Connection.PWEncrypt, copy.PWEncrypt);
				Assert.Equal(host.DbPath, copy.Server);
				Assert.True(copy.IsPWMustEnter);
				Assert.Equal("Lab Co", copy.CompanyName);
				Assert.True(copy.IsCriticalEncryption);

				host.Tier.EstablishProvider(copy);
				host.Tier.TestConnection();
			}
		}
	}
}
