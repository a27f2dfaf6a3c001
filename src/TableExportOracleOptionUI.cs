/*
 * Answers the table export option queries with fixed values: no export file control, no advanced
 * button, no file extension, accept always succeeds and no changes are ever reported. Its only
 * state is the export user control reference, which is assigned from outside, for example when
 * BSTExportOracle.GetAuxProvider builds its export.
 */
using System.Windows.Forms;

using Sherpa.ViewInterface;

namespace RalnoLix.Data
{
    /// <summary>
    /// Export options UI for the Oracle table export.
	/// </summary>

    public class TableExportOracleOptionUI : ITableExportOptionUI
	{
        /// <summary>
        /// Stays null until the TableExportUCRef setter runs; the getter returns whatever was last
        /// assigned.
        /// </summary>
        private TableExportBaseUC mExportBaseUC = null;
        
		//---------------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------------
        public TableExportOracleOptionUI()
		{
		}

        #region ITableExportOptionUI Members

        public bool UseLabSpeedExportFileUC()
        {
            return false;
        }

        public bool SupportsAdvancedButton()
        {
            return false;
        }

        public void OnAdvancedButtonClick()
        {
        }

        public string GetExportFileExtension
        {
            // Null, matching UseLabSpeedExportFileUC returning false.
            get { return null; }
        }

        public TableExportBaseUC TableExportUCRef
        {
            get 
            { 
                return mExportBaseUC; 
            }
            set 
            { 
                mExportBaseUC = value;
            }
        }

        public bool OnAcceptChanges()
        {
            // True accepts changes without any validation.
            return true;
        }

        public void OnCancelChanges()
        {
        }

        public bool HasChanges()
        {
            return false;
        }

        #endregion
    }
}
