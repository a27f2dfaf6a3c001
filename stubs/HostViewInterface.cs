// Stand-in for the host program's table-export interfaces (Sherpa.ViewInterface). The host itself
// is not here; these are only the members the add-in's export classes write.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Sherpa.ViewInterface
{
	public enum ExportType
	{
		REALTIME
	}

	public class ExportLabSpeedProps {}

	public interface IExternalProperties {}

	/// <summary>
	/// Base of the option controls an export shows in the host's export task editor.
	/// </summary>
	public class TableExportBaseUC : UserControl {}

	public interface ITableExportOptionUI
	{
		bool UseLabSpeedExportFileUC();
		bool SupportsAdvancedButton();
		void OnAdvancedButtonClick();
		string GetExportFileExtension { get; }
		TableExportBaseUC TableExportUCRef { get; set; }
		bool OnAcceptChanges();
		void OnCancelChanges();
		bool HasChanges();
	}

	public interface ITableExport
	{
		String ExportName { get; set; }
		ExportType GetExportType { get; }
		ITableExportOptionUI ITableExportOptionUIRef { get; set; }
		IExternalProperties IExternalPropertiesRef { get; set; }
		bool GetExportFilenameSupported { get; }
		bool HasExtProperties { get; set; }
		string GetExportFilename(string exportDir, string exportFile);
		string GetExportFilename(bool isMonitorMode, string exportDir, string exportFile);
		void ExportLabSpeedProps(ExportLabSpeedProps props);
		bool IsPreviewSupported();
		bool Export(DataTable dt, ArrayList inactiveCol, Hashtable mapHash, String fullpath);
		bool AutoExport(DataTable dt, ArrayList inactiveCol, Hashtable mapHash, String fullpath);
		bool Export(DataTable dt, ArrayList inactiveCol, Hashtable mapHash);
		bool AutoExport(DataTable dt, ArrayList inactiveCol, Hashtable map);
		bool Preview(DataTable dt, ArrayList inactiveCol, Hashtable mapHash, StreamWriter sw);
		String GetExportStatus();
	}
}
