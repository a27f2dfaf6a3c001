// Stand-in for the host program's business tier and add-in interfaces (Sherpa.SherpaBSTier,
// Sherpa.SherpaViewInterface, Sherpa.BSTierInterface, Welbeto.BSTierTypes). The host itself is
// not here; these are only the members the add-in uses, with plain behaviour.
using System;
using System.Collections;
using System.IO;

using Sherpa.BSTierInterface;
using Sherpa.SherpaViewInterface;
using Welbeto.BSTierTypes;
using Welbeto.DatabaseTypes;
using Welbeto.TPDataTier;
using Welbeto.TPDBConnection;

namespace Sherpa.SherpaBSTier
{
	/// <summary>
	/// What the host asks of an add-in's entry class.
	/// </summary>
	public interface IAddInMgr
	{
		BSTier GetBSTier(BSTierInfo bsTierInfo);
		ArrayList GetDataTypeList();
		byte[] GetWhat();
	}

	/// <summary>
	/// Names the data type and the add-in a business tier is asked for.
	/// </summary>
	public class BSTierInfo
	{
		#region FIELDS
		private String mDataTypeName = "";
		private String mAddInName = "";
		#endregion

		#region PROPERTIES
		public String DataTypeName
		{
			get { return (mDataTypeName); }
			set { mDataTypeName = value; }
		}

		public String AddInName
		{
			get { return (mAddInName); }
			set { mAddInName = value; }
		}
		#endregion
	}

	/// <summary>
	/// Base of every business tier the host drives.
	/// </summary>
	public abstract class BSTier
	{
		#region FIELDS
		protected bool mDeleteEnabled = true;
		protected bool mRequeryEnable = true;
		protected bool mAppendEnable = true;
		protected bool mRefreshEnable = true;
		#endregion

		#region METHODS - ABSTRACT
		protected abstract Provider ProviderRef { get; }
		protected abstract void EstablishDataTiers();
		protected abstract IBSTierSetup InvokeBSTierSetup();
		protected abstract ISetupParams EstablishSetupParams();
		protected abstract ISetupParams EstablishSetupParams(Stream stream);
		protected abstract void EstablishDepSessionObjects();
		public abstract void EstablishProvider(DBConnection dbCon);
		public abstract ProviderType[] GetProviderList();
		public abstract void TestConnection();
		#endregion

		/// <summary>
		/// The host's way to reach the provider the tier established.
		/// </summary>
		public Provider GetProvider()
		{
			return (ProviderRef);
		}
	}

	/// <summary>
	/// A data-source page the host shows for an add-in supplied provider.
	/// </summary>
	public interface IDataSourceUser : IDataSourceEditor
	{
		string GetStatus();
	}
}

namespace Sherpa.SherpaViewInterface
{
	public interface IDataSourceEditor
	{
		void EditorInitialize(Provider provider);
		void EditorInitSourceHandler(DBConnection dbCon);
		string EditorTestInitialize(DBConnection dbCon);
		string EditorGetConnectionParams(DBConnection dbCon);
		string[] EditorGetDSHdrPrompts();
		string[] EditorGetDSHdrInfo();
	}
}

namespace Sherpa.BSTierInterface
{
	public interface IAuxSession {}

	public interface ISetupParams {}

	public interface IBSTierSetup {}

	public interface IAux
	{
		ArrayList GetAuxTypes(IAuxSession iAuxSession);
	}

	public interface IAuxProvider
	{
		object GetAuxProvider();
	}

	public interface IBstAddInProviderSupplied
	{
		Sherpa.SherpaBSTier.IDataSourceUser GetDataSourceUser();
		DBConnection GetNewConnection();
		Type GetConnectionType();
		AddInProviderInfo GetAddInProviderInfo();
	}
}

namespace Welbeto.BSTierTypes
{
	/// <summary>
	/// One auxiliary entry an add-in offers the host, with the object that handles it.
	/// </summary>
	public class AuxType
	{
		#region FIELDS
		private String mCategory;
		private String mName;
		private String mDescription;
		private String mTypeId;
		private object mHandler;
		#endregion

		#region CONSTRUCTORS
		public AuxType(String category, String name, String description, String typeId, object handler)
		{
			mCategory = category;
			mName = name;
			mDescription = description;
			mTypeId = typeId;
			mHandler = handler;
		}
		#endregion

		#region PROPERTIES
		public String Category
		{
			get { return (mCategory); }
		}

		public String Name
		{
			get { return (mName); }
		}

		public String Description
		{
			get { return (mDescription); }
		}

		public String TypeId
		{
			get { return (mTypeId); }
		}

		public object Handler
		{
			get { return (mHandler); }
		}
		#endregion
	}

	public class AddInProviderInfo
	{
		private String mAddInSuppliedPageTitle = "";

		public String AddInSuppliedPageTitle
		{
			get { return (mAddInSuppliedPageTitle); }
			set { mAddInSuppliedPageTitle = value; }
		}
	}
}
