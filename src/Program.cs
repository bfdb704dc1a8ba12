/*
 * The program's entry point: it opens the main window on a single-threaded apartment thread, as
 * Windows Forms needs.
 */
using System;
using System.Windows.Forms;

namespace GenBLLayer
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}
	}
}
