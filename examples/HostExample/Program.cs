// Does the host program's part, so the add-in can be started and tried: it loads the add-in
// through AddInManager and uses only the tier's interfaces, as the host does.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using RalnoLix.Data;
using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;
using Sherpa.ViewInterface;
using Welbeto.BSTierTypes;
using Welbeto.DatabaseTypes;
using Welbeto.TPDBConnection;

namespace HostExample
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			// Every command needs a command word and a settings file. Exit codes are 2 for usage,
			// 1 for a thrown failure and 0 for success.
			if (args.Length < 2)
			{
				Console.WriteLine("usage: HostExample setup|test|options <settings-file>");
				Console.WriteLine("       HostExample export <settings-file> <csv-file> <column>=<table>:<dbcolumn>...");
				return (2);
			}

			IAddInMgr addIn = new AddInManager();
			BSTierInfo info = new BSTierInfo();
			// The add-in lists one data type, and GetBSTier throws AddInException for a data type
			// or add-in name it does not know.
			info.DataTypeName = (string)addIn.GetDataTypeList()[0];
			info.AddInName = "RalnoLix.Data";
			try
			{
				BSTier tier = addIn.GetBSTier(info);
				switch (args[0])
				{
					case "setup":
						Setup(tier, args[1]);
						break;
					case "test":
						Load(tier, args[1]);
						tier.TestConnection();
						Console.WriteLine("Connection succeeded");
						break;
					case "export":
						Export(tier, args);
						break;
					case "options":
						Load(tier, args[1]);
						// Load comes first, so the tier has an established provider before its
						// export object is asked for.
						ITableExport export = (ITableExport)((IAuxProvider)tier).GetAuxProvider();
						Form form = new Form();
						form.Text = export.ExportName;
						form.Controls.Add(export.ITableExportOptionUIRef.TableExportUCRef);
						Application.Run(form);
						break;
					default:
						Console.WriteLine("unknown command: " + args[0]);
						return (2);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return (1);
			}
			return (0);
		}

		/// <summary>
		/// The settings file holds a DBConnection written with BinaryFormatter, as Setup saves it.
		/// The tier is pointed at it right away.
		/// </summary>
		static DBConnection Load(BSTier tier, string file)
		{
			DBConnection dbCon;
			using (FileStream fs = File.OpenRead(file))
			{
				dbCon = (DBConnection)new BinaryFormatter().Deserialize(fs);
			}
			tier.EstablishProvider(dbCon);
			return (dbCon);
		}

		static void Setup(BSTier tier, string file)
		{
			IBstAddInProviderSupplied supplied = (IBstAddInProviderSupplied)tier;
			DBConnection dbCon;
			if (File.Exists(file))
				dbCon = Load(tier, file);
			else
			{
				// New settings are marked UDLSaved so the page shows editable fixed values. With
				// dsDataSource the page shows them as supplied by the add-in, and typing is not
				// written back.
				dbCon = supplied.GetNewConnection();
				dbCon.ConnectionHandler = SourceHandler.UDLSaved;
				tier.EstablishProvider(dbCon);
			}

			// The page gets the provider first and then the connection. From then on, typing in
			// the page writes straight into dbCon.
			IDataSourceUser page = supplied.GetDataSourceUser();
			page.EditorInitialize(tier.GetProvider());
			page.EditorInitSourceHandler(dbCon);

			Form form = new Form();
			form.Text = supplied.GetAddInProviderInfo().AddInSuppliedPageTitle;
			Control pageControl = (Control)page;
			// The 40 extra pixels below the page hold the buttons placed at Height + 8.
			form.ClientSize = new System.Drawing.Size(pageControl.Width, pageControl.Height + 40);
			form.Controls.Add(pageControl);
			Button btnTest = new Button();
			btnTest.Text = "Test";
			btnTest.Location = new System.Drawing.Point(pageControl.Width - 200, pageControl.Height + 8);
			btnTest.Click += delegate
			{
				// Testing works on a copy so that encrypting for the test leaves the settings
				// being edited as they are. A null message from EditorTestInitialize means the
				// values are complete.
				DBConnection testCon = supplied.GetNewConnection();
				dbCon.CopyTo(testCon);
				string msg = page.EditorTestInitialize(testCon);
				if (msg == null)
				{
					try
					{
						tier.GetProvider().EncryptConParams(testCon);
						tier.EstablishProvider(testCon);
						tier.TestConnection();
						msg = "Connection succeeded";
					}
					catch (Exception exc)
					{
						msg = exc.Message;
					}
				}
				MessageBox.Show(form, msg, form.Text);
			};
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(pageControl.Width - 100, pageControl.Height + 8);
			form.Controls.Add(btnTest);
			form.Controls.Add(btnOK);

			if (form.ShowDialog() != DialogResult.OK)
				return;

			// The connection is encrypted before it is written, so the file holds the encrypted
			// form of the marked values.
			tier.GetProvider().EncryptConParams(dbCon);
			using (FileStream fs = File.Create(file))
			{
				((DBConOracle)dbCon).Serialize(fs);
			}
			// The prompts and values are parallel arrays. Encrypted items show as "(Encrypted)"
			// rather than their text.
			string[] prompts = page.EditorGetDSHdrPrompts();
			string[] values = page.EditorGetDSHdrInfo();
			for (int i = 0; i < prompts.Length; i++)
				Console.WriteLine("{0} {1}", prompts[i], values[i]);
		}

		/// <summary>
		/// The args are settings file, CSV file, then mappings such as Name=SAMPLES:NAME. The key
		/// is the CSV column and the value is the text after the first '='.
		/// </summary>
		static void Export(BSTier tier, string[] args)
		{
			Load(tier, args[1]);
			AuxType auxType = (AuxType)((IAux)tier).GetAuxTypes(null)[0];
			Console.WriteLine("{0} / {1}: {2}", auxType.Category, auxType.Name, auxType.Description);
			ITableExport export = (ITableExport)((IAuxProvider)tier).GetAuxProvider();

			DataTable dt = new DataTable();
			string[] lines = File.ReadAllLines(args[2]);
			foreach (string column in lines[0].Split(','))
				dt.Columns.Add(column.Trim());
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim() != "")
					dt.Rows.Add(lines[i].Split(','));
			}

			Hashtable map = new Hashtable();
			for (int i = 3; i < args.Length; i++)
			{
				// An argument without '=' makes Substring throw, which Main reports as a failure.
				int eq = args[i].IndexOf('=');
				map[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
			}

			// The empty list means no column is inactive. A false result is reported as no mapped
			// active column.
			if (export.Export(dt, new ArrayList(), map))
				Console.WriteLine(export.GetExportStatus());
			else
				Console.WriteLine("Nothing was exported: no active column is mapped");
		}
	}
}
