/*
 * Checks that clicking the help button on the export options control opens the help dialog
 * modally, showing one picture of the expected width.
 */
using System.Linq;
using System.Windows.Forms;

using Sherpa.BSTierInterface;
using Sherpa.ViewInterface;
using Xunit;

namespace RalnoLix.Data.Tests
{
	public class ExportOptionsTests
	{
		[Fact]
		public void HelpButtonOpensTheHelpDialogWithItsImage()
		{
			using (TestHost host = new TestHost())
			{
				host.Establish();
				ITableExport export = (ITableExport)((IAuxProvider)host.Tier).GetAuxProvider();
				TableExportBaseUC control = export.ITableExportOptionUIRef.TableExportUCRef;
				Assert.Same(control, ((ITableExport)((IAuxProvider)host.Tier).GetAuxProvider()).ITableExportOptionUIRef.TableExportUCRef);

				Form shown = null;
				int imageWidth = 0;
				bool modal = false;
				// A Windows Forms timer ticks on the UI thread, so it still fires inside the
				// message loop that the modal dialog runs while PerformClick is blocked. Closing
				// the found form ends that loop and lets the click return.
				Timer timer = new Timer();
				timer.Interval = 100;
				timer.Tick += delegate
				{
					shown = Application.OpenForms.OfType<TableExportHelpDlg>().FirstOrDefault();
					if (shown != null)
					{
						timer.Stop();
						imageWidth = shown.Controls.OfType<PictureBox>().Single().Image.Width;
						modal = shown.Modal;
						shown.Close();
					}
				};
				timer.Start();
				((Button)control.Controls["btnHelp"]).PerformClick();

				timer.Dispose();
				Assert.NotNull(shown);
				Assert.True(modal);
				Assert.Equal(592, imageWidth);
			}
		}
	}
}
