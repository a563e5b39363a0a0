/*
 * Starts the Windows Forms app, handing the command-line arguments to the main window.
 */
namespace GLOBE_DownloadTool
{
	using System;
	using System.Windows.Forms;

	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new form_MainWindow(args));
		}
	}
}
