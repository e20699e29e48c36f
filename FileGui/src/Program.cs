using System;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.file
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visual styles and text rendering must be set before any window is created.
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			TelvaTorApplication.Run( typeof(cz.ralnoria.telvator.file.FileWizard));
		}
	}
}
