// Stand-in for the host program's data tier, connection, exception and security types
// (Welbeto.TPDataTier, Welbeto.TPDBConnection, Welbeto.DatabaseTypes, Welbeto.WelbetoExceptions,
// Sherpa.Security). The host itself is not here; these are only the members the add-in uses, with
// plain behaviour. The cipher is this stand-in's own, with its own key.
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

using Sherpa.Security;
using Welbeto.DatabaseTypes;
using Welbeto.TPDBConnection;

namespace Welbeto.DatabaseTypes
{
	public enum ProviderType
	{
		Ole,
		Oracle
	}

	public enum SourceHandler
	{
		dsDataSource,
		UDLSaved
	}
}

namespace Welbeto.WelbetoExceptions
{
	[Serializable]
	public class WelbetoException : Exception
	{
		public WelbetoException(String message) : base(message) {}
		public WelbetoException(String message, Exception inner) : base(message, inner) {}
	}

	[Serializable]
	public class BSTierException : WelbetoException
	{
		public BSTierException(String message) : base(message) {}
		public BSTierException(String message, Exception inner) : base(message, inner) {}
		public BSTierException(String message, String detail, Exception inner) : base(message + "\n" + detail, inner) {}
	}

	[Serializable]
	public class AddInException : WelbetoException
	{
		public AddInException(String message) : base(message) {}
	}
}

namespace Sherpa.Security
{
	/// <summary>
	/// Reversible AES encryption of connection values: a random IV followed by the cipher text.
	/// </summary>
	public static class Cipher
	{
		private static readonly byte[] mKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Stubs host stand-in key"));

		public static byte[] Encrypt(String plain)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = mKey;
				byte[] data = Encoding.UTF8.GetBytes(plain);
				byte[] enc = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
				byte[] result = new byte[aes.IV.Length + enc.Length];
				aes.IV.CopyTo(result, 0);
				enc.CopyTo(result, aes.IV.Length);
				return (result);
			}
		}

		public static String Decrypt(byte[] cipher)
		{
			using (Aes aes = Aes.Create())
			{
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(cipher, iv, iv.Length);
				aes.Key = mKey;
				aes.IV = iv;
				byte[] data = aes.CreateDecryptor().TransformFinalBlock(cipher, iv.Length, cipher.Length - iv.Length);
				return (Encoding.UTF8.GetString(data));
			}
		}
	}
}

namespace Welbeto.TPDBConnection
{
	/// <summary>
	/// Connection settings the host keeps for a provider; subclasses add their own values.
	/// </summary>
	[Serializable]
	public class DBConnection : ISerializable
	{
		#region FIELDS
		private ProviderType mProvType = ProviderType.Ole;
		private SourceHandler mConnectionHandler = SourceHandler.dsDataSource;
		private String mCompanyName = "";
		private String mProductName = "";
		#endregion

		#region CONSTRUCTORS
		public DBConnection() {}

		protected DBConnection(SerializationInfo info, StreamingContext ctxt)
		{
			mProvType = (ProviderType)info.GetValue("ProvType", typeof(ProviderType));
			mConnectionHandler = (SourceHandler)info.GetValue("ConnectionHandler", typeof(SourceHandler));
			mCompanyName = info.GetString("CompanyName");
			mProductName = info.GetString("ProductName");
		}
		#endregion

		#region SERIALIZATION
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("ProvType", mProvType);
			info.AddValue("ConnectionHandler", mConnectionHandler);
			info.AddValue("CompanyName", mCompanyName);
			info.AddValue("ProductName", mProductName);
		}
		#endregion

		#region PROPERTIES
		public ProviderType ProvType
		{
			get { return (mProvType); }
			set { mProvType = value; }
		}

		public SourceHandler ConnectionHandler
		{
			get { return (mConnectionHandler); }
			set { mConnectionHandler = value; }
		}

		public String CompanyName
		{
			get { return (mCompanyName); }
			set { mCompanyName = value; }
		}

		public String ProductName
		{
			get { return (mProductName); }
			set { mProductName = value; }
		}

		public virtual bool IsCriticalEncryption
		{
			get { return (false); }
		}
		#endregion

		#region METHODS
		public virtual bool HasUserOverride()
		{
			return (false);
		}

		public virtual void CopyTo(DBConnection dbcDest)
		{
			dbcDest.mProvType = mProvType;
			dbcDest.mConnectionHandler = mConnectionHandler;
			dbcDest.mCompanyName = mCompanyName;
			dbcDest.mProductName = mProductName;
		}
		#endregion
	}
}

namespace Welbeto.TPDataTier
{
	public interface IRowFill
	{
		void FillRow(DataRow dataRow);
	}

	public interface IGenPurpose
	{
		void TestConnection();
		bool RestrictConnectionErrorMsg { get; set; }
	}

	[Serializable]
	public class DataTierException : Exception
	{
		public DataTierException(String message) : base(message) {}
		public DataTierException(String message, Exception inner) : base(message, inner) {}
	}

	[Serializable]
	public class DataTierConcurrencyException : DataTierException
	{
		public DataTierConcurrencyException(String message) : base(message) {}
	}

	/// <summary>
	/// Base of the objects that wrap one database table.
	/// </summary>
	public class DataTier
	{
		#region FIELDS
		private String mTableName = "";
		private String mPrimaryKey = "";
		#endregion

		#region PROPERTIES
		public String TableName
		{
			get { return (mTableName); }
			set { mTableName = value; }
		}

		public String PrimaryKey
		{
			get { return (mPrimaryKey); }
			set { mPrimaryKey = value; }
		}
		#endregion
	}

	/// <summary>
	/// Base of the providers that turn the host's connection settings into a live connection.
	/// </summary>
	public abstract class Provider
	{
		#region FIELDS
		private ProviderType mThisProviderType = ProviderType.Ole;
		private bool mIsCriticalEncryption = false;
		#endregion

		#region PROPERTIES
		public ProviderType ThisProviderType
		{
			get { return (mThisProviderType); }
			set { mThisProviderType = value; }
		}

		public bool IsCriticalEncryption
		{
			get { return (mIsCriticalEncryption); }
			set { mIsCriticalEncryption = value; }
		}
		#endregion

		#region METHODS
		public abstract void NewConnection(String connection);
		public abstract void NewConnection(DBConnection dbConnection);
		public abstract void EncryptConParams(DBConnection dbConnection);

		protected byte[] Encrypt(String value)
		{
			return (Cipher.Encrypt(value));
		}

		/// <summary>
		/// No bytes give an empty value, as for a new connection that has nothing encrypted yet.
		/// </summary>
		protected String Decrypt(byte[] value)
		{
			if (value == null)
				return ("");
			return (Cipher.Decrypt(value));
		}
		#endregion
	}
}
