/*
 * Runs ExportDlg as the main form of a Windows Forms message loop on a single-threaded apartment
 * thread.
 */
using System;
using System.Windows.Forms;

namespace SPTOMXFExport
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new ExportDlg());
		}
	}
}
