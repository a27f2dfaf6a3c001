/*
 * Holds the Oracle connection settings (server, optional connection-string parameters, username
 * and password), each kept as plain text or as encrypted bytes, with a flag choosing which.
 * Override flags let a value typed in at run time win over the stored one. The object is saved
 * with BinaryFormatter through GetObjectData and read back through the serialization constructor,
 * which reads optional keys according to a stored version number. ProviderOracle.EncryptConParams
 * moves plain text into the encrypted fields before saving, and ProviderOracle.NewConnection later
 * reads these properties to build the connection string.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Sherpa.Security;

using Welbeto.TPDBConnection;
using Welbeto.DatabaseTypes;
using Welbeto.WelbetoExceptions;

namespace RalnoLix.Data
{
	/// <summary>
	/// With ISerializable the runtime builds the object through the protected constructor and saves
	/// it through GetObjectData instead of copying fields, so a new field is lost unless it is
	/// added to both.
	/// </summary>
	[Serializable()]
	public class DBConOracle : DBConnection, ISerializable
	{
		#region FIELDS
		/// <summary>
		/// Format number written with every save. Version 2 added the override flags and version 3
		/// added IsPWMustEnter. Raise it when a new key is added, and guard the new key's read on
		/// it so older saves still load.
		/// </summary>
		int mVersion = 3;
		String mServer = "";
		byte[] mServerEncrypt = null;
		bool mIsServerEncrypt = false;
		/// <summary>
		/// Override flags make NewConnection prefer the matching ...User value, which is entered at
		/// run time and never serialized.
		/// </summary>
		bool mIsServerUserOverride = false;
		String mServerUser = "";
		String mOptParam = "";
		byte[] mOptParamEncrypt = null;
		bool mIsOptParamEncrypt = false;
		bool mIsDBNameUserOverride = false;
		String mDBNameUser = "";
		String mUsername = "";
		byte[] mUsernameEncrypt = null;
		bool mIsUsernameEncrypt = false;
		bool mIsUsernameUserOverride = false;
		String mUsernameUser = "";
		String mPW = "";
		byte[] mPWEncrypt = null;
		/// <summary>
		/// Starts true, so a new object has its password encrypted by EncryptConParams unless a
		/// caller turns this off.
		/// </summary>
		bool mIsPWEncrypt = true;
		bool mIsPWUserOverride = false;
		/// <summary>
		/// When set, NewConnection treats PWUser like an override, and HasUserOverride reports true
		/// even if no override flag is set.
		/// </summary>
		bool mIsPWMustEnter = false;
		String mPWUser = "";
		#endregion

		#region CONSTRUCTORS
		public DBConOracle()
			: base()
		{
			ProvType = ProviderType.Oracle;
		}

		/// <summary>
		/// Reads the keys in the order they were saved. Keys added later are read only when
		/// savedVersion is high enough. A version 1 stream therefore leaves every override flag
		/// false, and a version 2 stream leaves IsPWMustEnter false.
		/// </summary>
		protected DBConOracle(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{
			// The key name is part of the stored format; renaming it stops existing saves from
			// loading.
			int savedVersion = (int)info.GetValue("DBConSQLVersion", typeof(int));

			mServer = (String)info.GetValue("Server", typeof(String));
			mServerEncrypt = (byte[])info.GetValue("ServerEncrypt", typeof(byte[]));
			mIsServerEncrypt = (bool)info.GetValue("IsServerEncrypt", typeof(bool));
			if (savedVersion >= 2)
				mIsServerUserOverride = (bool)info.GetValue("IsServerUserOverride", typeof(bool));

			// OptParam is stored under the DBName keys; those names must stay so that existing
			// saves still map onto these fields.
			mOptParam = (String)info.GetValue("DBName", typeof(String));
			mOptParamEncrypt = (byte[])info.GetValue("DBNameEncrypt", typeof(byte[]));
			mIsOptParamEncrypt = (bool)info.GetValue("IsDBNameEncrypt", typeof(bool));
			if (savedVersion >= 2)
				mIsDBNameUserOverride = (bool)info.GetValue("IsDBNameUserOverride", typeof(bool));

			mUsername = (String)info.GetValue("Username", typeof(String));
			mUsernameEncrypt = (byte[])info.GetValue("UsernameEncrypt", typeof(byte[]));
			mIsUsernameEncrypt = (bool)info.GetValue("IsUsernameEncrypt", typeof(bool));
			if (savedVersion >= 2)
				mIsUsernameUserOverride = (bool)info.GetValue("IsUsernameUserOverride", typeof(bool));

			mPW = (String)info.GetValue("PW", typeof(String));
			mPWEncrypt = (byte[])info.GetValue("PWEncrypt", typeof(byte[]));
			mIsPWEncrypt = (bool)info.GetValue("IsPWEncrypt", typeof(bool));
			if (savedVersion >= 2)
				mIsPWUserOverride = (bool)info.GetValue("IsPWUserOverride", typeof(bool));
			if (savedVersion >= 3)
				mIsPWMustEnter = (bool)info.GetValue("IsPWMustEnter", typeof(bool));

			// For an encrypted value the plain text is dropped after loading, so only the bytes
			// remain and NewConnection decrypts them when connecting.
			if (mIsServerEncrypt == true)
				mServer = "";

			if (mIsOptParamEncrypt == true)
				mOptParam = "";

			if (mIsUsernameEncrypt == true)
				mUsername = "";

			// NOTE: THIS IS HARD CODED TO TRUE BECAUSE OF DEVELOPMENT ERROR THAT MADE THE PASSWORD NOT ENCRYPTED ON OOPS
			mIsPWEncrypt = true;

			// The flag was forced on just above, so after every load mPW is null and the password
			// comes only from PWEncrypt or PWUser.
			if (mIsPWEncrypt == true)
				mPW = null;
		}
		#endregion

		#region SERIALIZATION

		/// <summary>
		/// Writes every key the constructor reads, including the current version. The ServerUser,
		/// DBNameUser, UsernameUser and PWUser values are not written, so they start empty after
		/// loading.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);

			info.AddValue("DBConSQLVersion", mVersion);

			info.AddValue("Server", mServer);
			info.AddValue("ServerEncrypt", mServerEncrypt);
			info.AddValue("IsServerEncrypt", mIsServerEncrypt);
			info.AddValue("IsServerUserOverride", mIsServerUserOverride);

			info.AddValue("DBName", mOptParam);
			info.AddValue("DBNameEncrypt", mOptParamEncrypt);
			info.AddValue("IsDBNameEncrypt", mIsOptParamEncrypt);
			info.AddValue("IsDBNameUserOverride", mIsDBNameUserOverride);

			info.AddValue("Username", mUsername);
			info.AddValue("UsernameEncrypt", mUsernameEncrypt);
			info.AddValue("IsUsernameEncrypt", mIsUsernameEncrypt);
			info.AddValue("IsUsernameUserOverride", mIsUsernameUserOverride);

			info.AddValue("PW", mPW);
			info.AddValue("PWEncrypt", mPWEncrypt);
			info.AddValue("IsPWEncrypt", mIsPWEncrypt);
			info.AddValue("IsPWUserOverride", mIsPWUserOverride);
			info.AddValue("IsPWMustEnter", mIsPWMustEnter);
		}
		#endregion

		#region PROPERTIES

		/// <summary>
		/// True only when the optional parameters or the username are encrypted; server and
		/// password encryption do not count. ProviderOracle copies this value, and the data tier
		/// uses it to hide the text of connection errors.
		/// </summary>
		public override bool IsCriticalEncryption
		{
			get
			{
				if (mIsOptParamEncrypt || mIsUsernameEncrypt)
					return (true);
				return (false);
			}
		}

		public String Server
		{
			get { return (mServer); }
			set { mServer = value; }
		}

		public byte[] ServerEncrypt
		{
			get { return (mServerEncrypt); }
			set { mServerEncrypt = value; }
		}

		public bool IsServerEncrypt
		{
			get { return (mIsServerEncrypt); }
			set { mIsServerEncrypt = value; }
		}

		public bool IsServerUserOverride
		{
			get { return (mIsServerUserOverride); }
			set { mIsServerUserOverride = value; }
		}

		public String ServerUser
		{
			get { return (mServerUser); }
			set { mServerUser = value; }
		}

		public String OptParam
		{
			get { return (mOptParam); }
			set { mOptParam = value; }
		}

		public byte[] OptParamEncrypt
		{
			get { return (mOptParamEncrypt); }
			set { mOptParamEncrypt = value; }
		}

		public bool IsOptParamEncrypt
		{
			get { return (mIsOptParamEncrypt); }
			set { mIsOptParamEncrypt = value; }
		}

		public bool IsDBNameUserOverride
		{
			get { return (mIsDBNameUserOverride); }
			set { mIsDBNameUserOverride = value; }
		}

		public String DBNameUser
		{
			get { return (mDBNameUser); }
			set { mDBNameUser = value; }
		}

		public String Username
		{
			get { return (mUsername); }
			set { mUsername = value; }
		}

		public byte[] UsernameEncrypt
		{
			get { return (mUsernameEncrypt); }
			set { mUsernameEncrypt = value; }
		}

		public bool IsUsernameEncrypt
		{
			get { return (mIsUsernameEncrypt); }
			set { mIsUsernameEncrypt = value; }
		}

		public bool IsUsernameUserOverride
		{
			get { return (mIsUsernameUserOverride); }
			set { mIsUsernameUserOverride = value; }
		}

		public String UsernameUser
		{
			get { return (mUsernameUser); }
			set { mUsernameUser = value; }
		}

		public String PW
		{
			get { return (mPW); }
			set { mPW = value; }
		}

		public byte[] PWEncrypt
		{
			get { return (mPWEncrypt); }
			set { mPWEncrypt = value; }
		}

		public bool IsPWEncrypt
		{
			get { return (mIsPWEncrypt); }
			set { mIsPWEncrypt = value; }
		}

		public bool IsPWUserOverride
		{
			get { return (mIsPWUserOverride); }
			set { mIsPWUserOverride = value; }
		}

		public bool IsPWMustEnter
		{
			get { return (mIsPWMustEnter); }
			set { mIsPWMustEnter = value; }
		}

		public String PWUser
		{
			get { return (mPWUser); }
			set { mPWUser = value; }
		}
		#endregion

		#region METHODS

		/// <summary>
		/// True when any value may come from run-time entry, including a password that must be
		/// typed in.
		/// </summary>
		public override bool HasUserOverride()
		{
			if (mIsServerUserOverride || mIsDBNameUserOverride || mIsUsernameUserOverride || IsPWUserOverride || IsPWMustEnter)
				return (true);
			return (false);
		}

		/// <summary>
		/// The fields are copied only when the destination is exactly DBConOracle; a derived type
		/// gets only the base copy. Encrypted arrays are cloned rather than shared, and only when
		/// their flag is on and the source array exists; otherwise the destination gets null. The
		/// run-time ...User values are not copied.
		/// </summary>
		public override void CopyTo(DBConnection dbcDest)
		{
			if (dbcDest.GetType() == typeof(DBConOracle))
			{
				DBConOracle tmpDBCon = (DBConOracle)dbcDest;

				tmpDBCon.mServer = mServer;
				tmpDBCon.ServerEncrypt = null;
				tmpDBCon.mIsServerUserOverride = mIsServerUserOverride;
				tmpDBCon.mIsServerEncrypt = mIsServerEncrypt;
				if (mIsServerEncrypt && (ServerEncrypt != null))
				{
					tmpDBCon.ServerEncrypt = new byte[mServerEncrypt.Length];
					mServerEncrypt.CopyTo(tmpDBCon.ServerEncrypt, 0);
				}

				tmpDBCon.mOptParam = mOptParam;
				tmpDBCon.mOptParamEncrypt = null;
				tmpDBCon.mIsDBNameUserOverride = mIsDBNameUserOverride;
				tmpDBCon.mIsOptParamEncrypt = mIsOptParamEncrypt;
				if (mIsOptParamEncrypt && (mOptParamEncrypt != null))
				{
					tmpDBCon.OptParamEncrypt = new byte[mOptParamEncrypt.Length];
					mOptParamEncrypt.CopyTo(tmpDBCon.OptParamEncrypt, 0);
				}

				tmpDBCon.mUsername = mUsername;
				tmpDBCon.mUsernameEncrypt = null;
				tmpDBCon.mIsUsernameUserOverride = mIsUsernameUserOverride;
				tmpDBCon.mIsUsernameEncrypt = mIsUsernameEncrypt;
				if (mIsUsernameEncrypt && (mUsernameEncrypt != null))
				{
					tmpDBCon.UsernameEncrypt = new byte[mUsernameEncrypt.Length];
					mUsernameEncrypt.CopyTo(tmpDBCon.UsernameEncrypt, 0);
				}

				tmpDBCon.mPW = mPW;
				tmpDBCon.mPWEncrypt = null;
				tmpDBCon.mIsPWUserOverride = mIsPWUserOverride;
				tmpDBCon.IsPWMustEnter = IsPWMustEnter;
				tmpDBCon.mIsPWEncrypt = mIsPWEncrypt;
				if (mIsPWEncrypt && (mPWEncrypt != null))
				{
					tmpDBCon.PWEncrypt = new byte[mPWEncrypt.Length];
					mPWEncrypt.CopyTo(tmpDBCon.PWEncrypt, 0);
				}
			}

			base.CopyTo(dbcDest);
		}

		/// <summary>
		/// Wraps serialization and reflection failures in BSTierException so callers get one error
		/// type; any other exception passes through unchanged.
		/// </summary>
		public void Serialize(Stream stream)
		{
			try
			{
				BinaryFormatter serFormat = new BinaryFormatter();

				serFormat.Serialize(stream, this);
			}
			catch (SerializationException serExc)
			{
				throw new BSTierException("Failed Saving Oracle Connection Data", serExc);
			}
			catch (TargetInvocationException tie)
			{
				throw new BSTierException("Failed Saving Oracle Connection Data", tie);
			}
		}
		#endregion
	}
}
