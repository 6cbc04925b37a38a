/*
 * Starts the Windows Forms application: sets the rendering defaults, builds the main form from the
 * command-line arguments and runs its message loop.
 */
using System;
using System.Windows.Forms;

namespace TelnoNia
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            Form1.FormResizing = false;
            Form f = new Form1(args);
            // Limits the form's size to the primary screen's working area.
            f.MaximumSize = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            Application.Run(f);                      
		}
	}
}
