/*
 * Checks the tier's connection test against an existing and a missing SQLite file, and checks that
 * malformed optional parameters are rejected while the provider is established.
 */
using System.IO;

using Welbeto.WelbetoExceptions;
using Xunit;

namespace RalnoLix.Data.Tests
{
	public class TestConnectionTests
	{
		[Fact]
		public void ConnectsToAnExistingDatabase()
		{
			using (TestHost host = new TestHost())
			{
				host.Establish();
				host.Tier.TestConnection();
			}
		}

		[Fact]
		public void MissingDatabaseFailsAndCriticalEncryptionHidesTheValues()
		{
			using (TestHost host = new TestHost())
			{
				host.Connection.Server = Path.Combine(Path.GetTempPath(), "missing-lab.db");
				host.Establish();
				Assert.Throws<BSTierException>(() => host.Tier.TestConnection());

				// With the username marked encrypted, the failure message must not reveal the
				// server path.
				host.Connection.IsUsernameEncrypt = true;
				host.Establish();
				BSTierException e = Assert.Throws<BSTierException>(() => host.Tier.TestConnection());
				Assert.StartsWith("Oracle Databse connection failure. Unable to display", e.Message);
				Assert.DoesNotContain("missing-lab", e.Message);
			}
		}

		[Fact]
		public void MalformedOptionalParametersFailWhenTheProviderIsEstablished()
		{
			using (TestHost host = new TestHost())
			{
				// A parameter with no value is rejected during Establish, before any connection
				// test runs.
				host.Connection.OptParam = "enlist";
				BSTierException e = Assert.Throws<BSTierException>(() => host.Establish());
				Assert.Contains("Optional Parameters", e.Message);
			}
		}
	}
}
