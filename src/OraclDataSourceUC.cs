/*
 * A Windows Forms control for editing the fixed connection settings of an Oracle data source:
 * server, user, password and optional parameters, each with an encrypt flag. EditorInitialize
 * turns on editor mode, and EditorInitSourceHandler binds a DBConOracle and fills the controls.
 * After that, the TextChanged and CheckedChanged handlers write edits back into that same object.
 * The mInitializing flag stops those handlers from acting while code sets control values, so
 * filling the form never writes back. EditorTestInitialize copies the edited values onto a
 * separate test connection, and EditorGetDSHdrInfo builds display text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Sherpa.SherpaBSTier;
using Sherpa.SherpaViewInterface;

using Welbeto.DatabaseTypes;
using Welbeto.TPDataTier;
using Welbeto.TPDBConnection;

namespace RalnoLix.Data
{
	/// <summary>
	/// Summary description for OraclDataSourceUC.
	/// </summary>
	public class OraclDataSourceUC : System.Windows.Forms.UserControl, IDataSourceUser
	{
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.CheckBox cbxDBPasswordEncrypt;
		private System.Windows.Forms.CheckBox cbxDBNameEncrypt;
		private System.Windows.Forms.CheckBox cbxDBUserEncrypt;
		private System.Windows.Forms.CheckBox cbxDBServerEncrypt;
		private System.Windows.Forms.TextBox txtDBUser;
		private System.Windows.Forms.Label lblPasswordPrompt;
		private System.Windows.Forms.Label lblDBServerPrompt;
		private System.Windows.Forms.Label lblDBNamePrompt;
		private System.Windows.Forms.Label lblDBUserPrompt;
		private System.Windows.Forms.TextBox txtDBServer;
		private System.Windows.Forms.TextBox txtDBName;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The connection being edited. EditorInitSourceHandler sets it, and every handler, IsDirty
		/// and the Editor methods dereference it, so EditorInitSourceHandler must run first.
		/// </summary>
		private DBConOracle mDbConOracle;
		/// <summary>
		/// Set only by EditorInitialize. The TextChanged handlers copy text into mDbConOracle only
		/// while it is true.
		/// </summary>
		private bool mEditor = false;
		/// <summary>
		/// True while code, not the user, is setting control values. Each handler checks it first
		/// and does nothing while it is set, which keeps programmatic updates from being written
		/// back.
		/// </summary>
		private bool mInitializing = false;
		private ProviderOracle mProviderOracle;

		public OraclDataSourceUC()
		{
			InitializeComponent();

		}


		/// <summary>
		/// Exposes the same instance the handlers edit, so callers see edits as they are made.
		/// </summary>
		public DBConOracle DbConOracleRef
		{
			get {return mDbConOracle;}
		}

		public bool IsDirty
		{
			get {
				// False only when all four user-override values equal the empty string. A null
				// value fails the == "" test, so it counts as dirty.
				if (mDbConOracle.ServerUser == "" && mDbConOracle.UsernameUser == "" && mDbConOracle.PWUser == "" && mDbConOracle.DBNameUser == "")
					return false;

				return true;
			}
		}


		#region IDataSourceUser Members

		public void InitializeForUserSelections(ProviderOracle providerDBConOracle, DBConOracle dbCon)
		{
		}


		public string GetStatus()
		{
			return "";
		}

		#endregion

		#region IDataSourceEditor Members

		public void EditorInitialize(Provider provider)
		{
			// The cast throws InvalidCastException if provider is not a ProviderOracle.
			mProviderOracle = (ProviderOracle)provider; 
			mEditor = true;
		}

		public void EditorInitSourceHandler(DBConnection dbCon)
		{
			mDbConOracle = (DBConOracle)dbCon; 

			// Guards the whole fill: setting Checked and Text below would otherwise fire the
			// handlers, and they would write placeholder text back into mDbConOracle.
			mInitializing = true;

			cbxDBNameEncrypt.Checked   = mDbConOracle.IsOptParamEncrypt;
			cbxDBServerEncrypt.Checked = mDbConOracle.IsServerEncrypt;
			cbxDBUserEncrypt.Checked   = mDbConOracle.IsUsernameEncrypt;
			cbxDBPasswordEncrypt.Checked = mDbConOracle.IsPWEncrypt;

			// Values for dsDataSource come from elsewhere, so each field shows a placeholder and
			// is disabled. PasswordChar is cleared so the placeholder is readable, not masked. Any
			// handler other than these two changes only the checkboxes.
			if (mDbConOracle.ConnectionHandler == SourceHandler.dsDataSource)	
			{
				txtDBServer.Text = "(Supplied by Addin)";
				cbxDBServerEncrypt.Visible = false;
				txtDBServer.Enabled = false;
				cbxDBNameEncrypt.Visible = false;

				txtDBUser.Text = "(Supplied by Addin)";
				txtDBUser.ReadOnly = true;
				txtDBUser.Enabled = false;
				cbxDBUserEncrypt.Visible = false;

				txtPassword.PasswordChar = '\0';
				txtPassword.Text = "(Supplied by Addin)";
				txtPassword.ReadOnly = true;
				txtPassword.Enabled = false;
				cbxDBPasswordEncrypt.Visible = false;
			}
			else if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	
			{
				cbxDBServerEncrypt.Visible = true;
				txtDBServer.Enabled = true;

				// A field shows the placeholder only when it is flagged encrypted, has encrypted
				// data and its plain value is empty. Otherwise the plain value is shown, even when
				// it is flagged encrypted.
				if (mDbConOracle.IsServerEncrypt && mDbConOracle.ServerEncrypt != null && mDbConOracle.Server == "")
				{
					txtDBServer.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtDBServer.Text = mDbConOracle.Server;
				}

				cbxDBNameEncrypt.Visible = true;

				cbxDBUserEncrypt.Visible = true;
				txtDBUser.ReadOnly = false;
				txtDBUser.Enabled = true;
				if (mDbConOracle.IsUsernameEncrypt && mDbConOracle.UsernameEncrypt != null && mDbConOracle.Username == "")
				{
					txtDBUser.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtDBUser.Text = mDbConOracle.Username;
				}

				cbxDBPasswordEncrypt.Visible = true;
				cbxDBPasswordEncrypt.Enabled = false;		// Chk-Box can never be entered or changed
				txtPassword.ReadOnly = false;
				txtPassword.Focus();
				txtPassword.SelectAll();
				txtPassword.Enabled = true;
				// The password uses null, not "", to mean no plain value. An empty-string PW
				// therefore shows as an empty masked field, not as the placeholder.
				if (mDbConOracle.IsPWEncrypt && mDbConOracle.PWEncrypt != null && mDbConOracle.PW == null)
				{
					txtPassword.PasswordChar = '\0';
					txtPassword.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtPassword.PasswordChar = '*';
					txtPassword.Text = (mDbConOracle.PW == null) ? "" : mDbConOracle.PW;
				}

				cbxDBNameEncrypt.Visible = true;
				txtDBName.ReadOnly = false;
				txtDBName.Enabled = true;
				if (mDbConOracle.IsOptParamEncrypt && mDbConOracle.OptParamEncrypt != null && mDbConOracle.OptParam == "")
				{
					txtDBName.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtDBName.Text = mDbConOracle.OptParam;
				}
			}

			// Handlers respond to user edits again from here on.
			mInitializing = false;
		}


		public string EditorTestInitialize(DBConnection dbCon)
		{
			// The passed-in connection is used as the TEST connection; its properties are set here from the editor settings.
			// If a fixed data source item is missing, a message string is returned instead.
			string msgString = null;

			// The cast throws InvalidCastException if dbCon is not a DBConOracle.
			DBConOracle mTestDBConOracle = (DBConOracle)dbCon;  // passed in

			// Firstly validate the fixed values entered for a TEST (optional parameters are not required)
			if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)
			{
				// Each of server, username and password must either be encrypted with encrypted
				// data present, or have a non-empty plain value. For example, a Server of "" with
				// no encryption fails the first group and returns the message before the test
				// connection is touched. When the encrypted test fails, Length is read, so Server
				// and Username must not be null.
				if (((mDbConOracle.IsServerEncrypt && mDbConOracle.ServerEncrypt != null) || (mDbConOracle.Server.Length > 0)) 
					&& ((mDbConOracle.IsUsernameEncrypt && mDbConOracle.UsernameEncrypt != null) || (mDbConOracle.Username.Length > 0)) 
					&& ((mDbConOracle.IsPWEncrypt && mDbConOracle.PWEncrypt != null) || (mDbConOracle.PW != null && mDbConOracle.PW.Length > 0)))
				{
					// valid entry groups, do nothing here to continue test
				}
				else
				{
					msgString = "At least one Fixed data source item is empty";
					return msgString;
				}
			}

			// Clears every user override on the test connection, so only the fixed or in-memory
			// values take part in the test.
			mTestDBConOracle.ConnectionHandler = mDbConOracle.ConnectionHandler;

			mTestDBConOracle.IsServerUserOverride = false;
			mTestDBConOracle.ServerUser = "";
			mTestDBConOracle.IsDBNameUserOverride = false;
			mTestDBConOracle.DBNameUser = "";
			mTestDBConOracle.IsUsernameUserOverride = false;
			mTestDBConOracle.UsernameUser = "";
			mTestDBConOracle.IsPWUserOverride = false;
			mTestDBConOracle.PWUser = "";
			mTestDBConOracle.IsPWMustEnter = false;

			if (mDbConOracle.ConnectionHandler == SourceHandler.dsDataSource)	// InMemory properties
			{
				mTestDBConOracle.CompanyName = mDbConOracle.CompanyName;
				mTestDBConOracle.ProductName = mDbConOracle.ProductName;
			}
			else		// UDLSaved - Fixed properties
			{
				mTestDBConOracle.IsServerEncrypt = mDbConOracle.IsServerEncrypt;
				mTestDBConOracle.Server = mDbConOracle.Server;	// May be empty, encrypted, or fixed
				mTestDBConOracle.IsOptParamEncrypt = mDbConOracle.IsOptParamEncrypt;		// requires extra parms
				mTestDBConOracle.OptParam = mDbConOracle.OptParam;	// May be empty, encrypted, or fixed
				mTestDBConOracle.IsUsernameEncrypt = mDbConOracle.IsUsernameEncrypt;
				mTestDBConOracle.Username = mDbConOracle.Username;	// May be empty, encrypted, or fixed
				mTestDBConOracle.IsPWEncrypt = mDbConOracle.IsPWEncrypt;
				mTestDBConOracle.PW = mDbConOracle.PW;				// May be null, empty, encrypted, or fixed
				if (mDbConOracle.PWEncrypt == null) {mTestDBConOracle.PWEncrypt = null;} // Ensure test prop Null as well
			}
			// Null here means validation passed and the test connection has been filled.
			return msgString;
		}


		/// <summary>
		/// Builds a text dump of the given connection, not of mDbConOracle. For each of the four
		/// settings it shows the encrypt flag, whether the encrypted data is null, the fixed value
		/// and the user value. The DBName lines report the OptParam properties.
		/// </summary>
		public string EditorGetConnectionParams(DBConnection dbCon)
		{
			DBConOracle dbConLocal = (DBConOracle)dbCon;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(" Display Connection Params \n\n"); 
			sb.Append(String.Format(" IsServerEncrypt - {0} \n", dbConLocal.IsServerEncrypt));
			sb.Append(String.Format(" ServerEncrypt(null) -   {0} \n", dbConLocal.ServerEncrypt == null ));
			sb.Append(String.Format(" Server -      {0} \n", dbConLocal.Server)); 
			sb.Append(String.Format(" ServerUser -  {0} \n\n", dbConLocal.ServerUser)); 
			sb.Append(String.Format(" IsDBNameEncrypt - {0} \n", dbConLocal.IsOptParamEncrypt));
			sb.Append(String.Format(" DBNameEncrypt(null) -   {0} \n", dbConLocal.OptParamEncrypt == null ));
			sb.Append(String.Format(" DBName -      {0} \n", dbConLocal.OptParam)); 
			sb.Append(String.Format(" DBNameUser -  {0} \n\n", dbConLocal.DBNameUser )); 
			sb.Append(String.Format(" IsUsernameEncrypt - {0} \n", dbConLocal.IsUsernameEncrypt));
			sb.Append(String.Format(" UsernameEncrypt(null) -   {0} \n", dbConLocal.UsernameEncrypt == null ));
			sb.Append(String.Format(" Username -      {0} \n", dbConLocal.Username)); 
			sb.Append(String.Format(" UsernameUser -  {0} \n\n", dbConLocal.UsernameUser)); 
			sb.Append(String.Format(" IsPWEnc - {0} \n", dbConLocal.IsPWEncrypt));
			sb.Append(String.Format(" PWEnc(null) -   {0} \n", dbConLocal.PWEncrypt == null ));
			// A null PW prints as an empty string.
			sb.Append(String.Format(" PW -      {0} \n", dbConLocal.PW == null ? "" : dbConLocal.PW)); 
			sb.Append(String.Format(" PWUser -  {0} \n\n", dbConLocal.PWUser )); 

			return sb.ToString();
		}

		#endregion

		#region IDataSource references

		/// <summary>
		/// The prompts are in the same slot order as the EditorGetDSHdrInfo array: server, user,
		/// password, name.
		/// </summary>
		public string[] EditorGetDSHdrPrompts()
		{
			string[] r = new string[4];
			r[0] = "Database Server :";
			r[1] = "Database User :";
			r[2] = "Database Password :";
			r[3] = "Database Name :";

			return r;
		}

		public string[] EditorGetDSHdrInfo()
		{
			string[] r = new string[4];

			// Every slot gets the same text, and the method returns before any fixed or encrypted
			// value is read.
			if (mDbConOracle.ConnectionHandler == SourceHandler.dsDataSource)
			{
				r[0] = "Supplied by AddIn. ";
				r[1] = "Supplied by AddIn. ";
				r[2] = "Supplied by AddIn. ";
				r[3] = "Supplied by AddIn. ";
				return r;
			}

			// Each slot starts null, and += on a null string yields only the appended text. For
			// example, an unencrypted Server of "db1" gives r[0] = "db1", and an encrypted one
			// gives "(Encrypted)".
			if (mDbConOracle.IsServerEncrypt)
			{
				r[0] += "(Encrypted)";
			}
			else
				r[0] += mDbConOracle.Server;

			if (mDbConOracle.IsUsernameEncrypt)
			{
				r[1] += "(Encrypted)";
			}
			else
				r[1] += mDbConOracle.Username;

			if (mDbConOracle.IsPWEncrypt)
			{
				r[2] += "(Encrypted)";
			}
			else
			{
				// Appends one asterisk per password character. A 5-character PW gives "*****", and
				// a null or empty PW leaves r[2] null because the loop never runs.
				for (int i = (mDbConOracle.PW == null) ? 0 : mDbConOracle.PW.Length, j = 0 ; j < i ;j++)
				{
					r[2] += '*';
				}
			}

			if (mDbConOracle.IsOptParamEncrypt)
			{
				r[3] += "(Encrypted)";
			}
			else
				r[3] += mDbConOracle.OptParam;

			return r;
		}

		#endregion


		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on explicit disposal, not on finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.cbxDBPasswordEncrypt = new System.Windows.Forms.CheckBox();
			this.lblPasswordPrompt = new System.Windows.Forms.Label();
			this.cbxDBServerEncrypt = new System.Windows.Forms.CheckBox();
			this.lblDBServerPrompt = new System.Windows.Forms.Label();
			this.cbxDBNameEncrypt = new System.Windows.Forms.CheckBox();
			this.lblDBNamePrompt = new System.Windows.Forms.Label();
			this.txtDBUser = new System.Windows.Forms.TextBox();
			this.cbxDBUserEncrypt = new System.Windows.Forms.CheckBox();
			this.lblDBUserPrompt = new System.Windows.Forms.Label();
			this.txtDBServer = new System.Windows.Forms.TextBox();
			this.txtDBName = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(32, 179);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(408, 20);
			this.txtPassword.TabIndex = 140;
			this.txtPassword.Text = "";
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// cbxDBPasswordEncrypt
			// 
			this.cbxDBPasswordEncrypt.Enabled = false;
			this.cbxDBPasswordEncrypt.Location = new System.Drawing.Point(195, 152);
			this.cbxDBPasswordEncrypt.Name = "cbxDBPasswordEncrypt";
			this.cbxDBPasswordEncrypt.Size = new System.Drawing.Size(64, 24);
			this.cbxDBPasswordEncrypt.TabIndex = 110;
			this.cbxDBPasswordEncrypt.Text = "Encypt?";
			this.cbxDBPasswordEncrypt.CheckedChanged += new System.EventHandler(this.cbxDBPasswordEncrypt_CheckedChanged);
			// 
			// lblPasswordPrompt
			// 
			this.lblPasswordPrompt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPasswordPrompt.Location = new System.Drawing.Point(32, 152);
			this.lblPasswordPrompt.Name = "lblPasswordPrompt";
			this.lblPasswordPrompt.Size = new System.Drawing.Size(128, 24);
			this.lblPasswordPrompt.TabIndex = 100;
			this.lblPasswordPrompt.Text = "Password";
			this.lblPasswordPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbxDBServerEncrypt
			// 
			this.cbxDBServerEncrypt.Location = new System.Drawing.Point(195, 0);
			this.cbxDBServerEncrypt.Name = "cbxDBServerEncrypt";
			this.cbxDBServerEncrypt.Size = new System.Drawing.Size(72, 24);
			this.cbxDBServerEncrypt.TabIndex = 20;
			this.cbxDBServerEncrypt.Text = "Encypt?";
			this.cbxDBServerEncrypt.CheckedChanged += new System.EventHandler(this.cbxDBServerEncrypt_CheckedChanged);
			// 
			// lblDBServerPrompt
			// 
			this.lblDBServerPrompt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDBServerPrompt.Location = new System.Drawing.Point(32, 0);
			this.lblDBServerPrompt.Name = "lblDBServerPrompt";
			this.lblDBServerPrompt.Size = new System.Drawing.Size(128, 24);
			this.lblDBServerPrompt.TabIndex = 10;
			this.lblDBServerPrompt.Text = "Oracle Server Name";
			this.lblDBServerPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbxDBNameEncrypt
			// 
			this.cbxDBNameEncrypt.Location = new System.Drawing.Point(195, 216);
			this.cbxDBNameEncrypt.Name = "cbxDBNameEncrypt";
			this.cbxDBNameEncrypt.Size = new System.Drawing.Size(64, 24);
			this.cbxDBNameEncrypt.TabIndex = 160;
			this.cbxDBNameEncrypt.Text = "Encypt?";
			this.cbxDBNameEncrypt.CheckedChanged += new System.EventHandler(this.cbxDBNameEncrypt_CheckedChanged);
			// 
			// lblDBNamePrompt
			// 
			this.lblDBNamePrompt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDBNamePrompt.Location = new System.Drawing.Point(32, 216);
			this.lblDBNamePrompt.Name = "lblDBNamePrompt";
			this.lblDBNamePrompt.Size = new System.Drawing.Size(128, 24);
			this.lblDBNamePrompt.TabIndex = 150;
			this.lblDBNamePrompt.Text = "Optional Parameters";
			this.lblDBNamePrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDBUser
			// 
			this.txtDBUser.Location = new System.Drawing.Point(32, 111);
			this.txtDBUser.Name = "txtDBUser";
			this.txtDBUser.Size = new System.Drawing.Size(408, 20);
			this.txtDBUser.TabIndex = 90;
			this.txtDBUser.Text = "";
			this.txtDBUser.TextChanged += new System.EventHandler(this.txtDBUser_TextChanged);
			// 
			// cbxDBUserEncrypt
			// 
			this.cbxDBUserEncrypt.Location = new System.Drawing.Point(195, 73);
			this.cbxDBUserEncrypt.Name = "cbxDBUserEncrypt";
			this.cbxDBUserEncrypt.Size = new System.Drawing.Size(64, 24);
			this.cbxDBUserEncrypt.TabIndex = 70;
			this.cbxDBUserEncrypt.Text = "Encypt?";
			this.cbxDBUserEncrypt.CheckedChanged += new System.EventHandler(this.cbxDBUserEncrypt_CheckedChanged);
			// 
			// lblDBUserPrompt
			// 
			this.lblDBUserPrompt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDBUserPrompt.Location = new System.Drawing.Point(32, 72);
			this.lblDBUserPrompt.Name = "lblDBUserPrompt";
			this.lblDBUserPrompt.Size = new System.Drawing.Size(128, 24);
			this.lblDBUserPrompt.TabIndex = 60;
			this.lblDBUserPrompt.Text = "User Name";
			this.lblDBUserPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDBServer
			// 
			this.txtDBServer.Location = new System.Drawing.Point(32, 30);
			this.txtDBServer.Name = "txtDBServer";
			this.txtDBServer.Size = new System.Drawing.Size(408, 20);
			this.txtDBServer.TabIndex = 40;
			this.txtDBServer.Text = "";
			this.txtDBServer.TextChanged += new System.EventHandler(this.txtDBServer_TextChanged);
			// 
			// txtDBName
			// 
			this.txtDBName.Location = new System.Drawing.Point(32, 243);
			this.txtDBName.Name = "txtDBName";
			this.txtDBName.Size = new System.Drawing.Size(408, 20);
			this.txtDBName.TabIndex = 140;
			this.txtDBName.Text = "";
			this.toolTip1.SetToolTip(this.txtDBName, "e.g. enlist=dynamic");
			this.txtDBName.TextChanged += new System.EventHandler(this.txtDBName_TextChanged);
			// 
			// OraclDataSourceUC
			// 
			this.Controls.Add(this.txtDBServer);
			this.Controls.Add(this.txtDBUser);
			this.Controls.Add(this.cbxDBUserEncrypt);
			this.Controls.Add(this.lblDBUserPrompt);
			this.Controls.Add(this.txtDBName);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.cbxDBPasswordEncrypt);
			this.Controls.Add(this.lblPasswordPrompt);
			this.Controls.Add(this.cbxDBServerEncrypt);
			this.Controls.Add(this.lblDBServerPrompt);
			this.Controls.Add(this.cbxDBNameEncrypt);
			this.Controls.Add(this.lblDBNamePrompt);
			this.Name = "OraclDataSourceUC";
			this.Size = new System.Drawing.Size(488, 272);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		

		#endregion

		

		/// <summary>
		/// Copies only the flag. Unlike the other checkbox handlers, it does not refresh the name
		/// text box.
		/// </summary>
		private void cbxDBNameEncrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				mDbConOracle.IsOptParamEncrypt = this.cbxDBNameEncrypt.Checked;
				mInitializing = true;
				mInitializing = false;
			}
		}

		/// <summary>
		/// Copies the flag, then refreshes the server text with mInitializing set. That keeps
		/// txtDBServer_TextChanged from storing the placeholder text as Server and nulling
		/// ServerEncrypt.
		/// </summary>
		private void cbxDBServerEncrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				mDbConOracle.IsServerEncrypt = this.cbxDBServerEncrypt.Checked;
				mInitializing = true;
				if (mDbConOracle.IsServerEncrypt && mDbConOracle.ServerEncrypt != null && mDbConOracle.Server == "")
				{
					txtDBServer.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtDBServer.Text = mDbConOracle.Server;
				}
				mInitializing = false;
			}
		}

		/// <summary>
		/// Same pattern as the server checkbox: copies the flag, then refreshes the user text
		/// without triggering txtDBUser_TextChanged.
		/// </summary>
		private void cbxDBUserEncrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				mDbConOracle.IsUsernameEncrypt = this.cbxDBUserEncrypt.Checked;
				mInitializing = true;
				if (mDbConOracle.IsUsernameEncrypt && mDbConOracle.UsernameEncrypt != null && mDbConOracle.Username == "")
				{
					txtDBUser.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtDBUser.Text = mDbConOracle.Username;
				}
				mInitializing = false;
			}
		}

		/// <summary>
		/// The designer and the UDLSaved branch keep this checkbox disabled, so the user cannot
		/// toggle it. In the placeholder case, PasswordChar is left as it was.
		/// </summary>
		private void cbxDBPasswordEncrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				mDbConOracle.IsPWEncrypt = this.cbxDBPasswordEncrypt.Checked;
				mInitializing = true;
				if (mDbConOracle.IsPWEncrypt && mDbConOracle.PWEncrypt != null && mDbConOracle.PW == null)
				{
					txtPassword.Text = "(Encrypted - Change fixed value if you wish)";
				}
				else
				{
					txtPassword.PasswordChar = '*';
					txtPassword.Text = (mDbConOracle.PW == null) ? "" : mDbConOracle.PW;
				}
				mInitializing = false;
			}
		}

		private void lblDBName_TextChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				if (mEditor)
				{
					if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	//  Fixed properties
					{
						mDbConOracle.DBNameUser = "";  // By initializing Null, if edited again, we can: i. Reset other's .UserNames as Nulls, ii. and also enter new values.
						mDbConOracle.OptParamEncrypt = null;	// From cbx Null = No Encryptions required
					}
				}
			}
		}

		/// <summary>
		/// Editing the fixed server replaces Server, clears ServerUser and nulls ServerEncrypt, so
		/// the old encrypted data no longer counts. After that, EditorTestInitialize accepts the
		/// server only if Server is non-empty, and the placeholder is no longer shown.
		/// </summary>
		private void txtDBServer_TextChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				if (mEditor)
				{
					if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	//  Fixed properties
					{
						mDbConOracle.Server = txtDBServer.Text;
						mDbConOracle.ServerUser = "";  // By initializing Null, if edited again, we can: i. Reset other's .UserNames as Nulls, ii. and also enter new values.
						mDbConOracle.ServerEncrypt = null;	// From cbx Null = No Encryptions required
					}
				}
			}
		}

		/// <summary>
		/// Same as the server handler: the typed text becomes Username, UsernameUser is cleared,
		/// and UsernameEncrypt is nulled, so a non-empty Username is now needed to pass the test
		/// check.
		/// </summary>
		private void txtDBUser_TextChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				if (mEditor)
				{
					if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	//  Fixed properties
					{
						mDbConOracle.Username = txtDBUser.Text;
						mDbConOracle.UsernameUser = "";  // By initializing Null, if edited again, we can: i. Reset other's .UserNames as Nulls, ii. and also enter new values.
						mDbConOracle.UsernameEncrypt = null;	// From cbx Null = No Encryptions required
					}
				}
			}
		}


		/// <summary>
		/// Typing restores masking, which EditorInitSourceHandler clears to show a placeholder;
		/// this happens even outside editor mode. Only PW is updated; PWEncrypt and PWUser are left
		/// as they are.
		/// </summary>
		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				txtPassword.PasswordChar = '*';
				if (mEditor)
				{
					if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	//  Fixed properties
					{
						mDbConOracle.PW = txtPassword.Text;
					}
				}
			}
		}


		/// <summary>
		/// Only OptParam is updated; DBNameUser and OptParamEncrypt are left unchanged. The test
		/// check does not require this value.
		/// </summary>
		private void txtDBName_TextChanged(object sender, System.EventArgs e)
		{
			if (!mInitializing)
			{
				if (mEditor)
				{
					if (mDbConOracle.ConnectionHandler == SourceHandler.UDLSaved)	//  Fixed properties
					{
						mDbConOracle.OptParam = txtDBName.Text;
					}
				}
			}
		}
	}







}
