/*
 * Starts the Windows Forms application with visual styles enabled and runs frmMain as its main
 * window.
 */
using System;
using System.Windows.Forms;

namespace CreateIconedFolder
{
	internal sealed class Program
	{
		/// <summary>
		/// Program entry point.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}
		
	}
}
