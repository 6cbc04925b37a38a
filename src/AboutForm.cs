/*
 * Shows the About dialog. The constructor turns the two title labels into a full-width white
 * banner. It fills the version label from the running assembly's version and the build-date label
 * from the linker timestamp in the PE header, showing N/A if reading that timestamp throws. The
 * link label opens a web address through the shell, and the OK button closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

namespace TelnoNia
{
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();

            // Stretches the title to the form's full width and makes it taller; at the designer's
            // 23-pixel height, 23 * 1.5 = 34.5, which truncates to 34.
            titleLabel1.Size = new Size(this.Width, (int) (titleLabel1.Height * 1.5));
            titleLabel1.Location = new Point(0, 0);
            titleLabel1.BackColor = Color.White;
            titleLabel1.ForeColor = Color.MidnightBlue;

            titleLabel2.Size = new Size(this.Width, (int) (titleLabel2.Height * 1.2));
            // Stacks the subtitle directly under the title, so below a 34-pixel title it starts at
            // Y 34.
            titleLabel2.Location = new Point(0, titleLabel1.Location.Y + titleLabel1.Height);
            titleLabel2.BackColor = Color.White;
            titleLabel2.ForeColor = Color.MidnightBlue;

            // Retrieve the version information.
            Assembly ThisAsm = Assembly.GetExecutingAssembly();
            AssemblyName ThisAsmName = ThisAsm.GetName();
            System.Version ver = ThisAsmName.Version;

            versionLabel.Text = "Version: " + ver.ToString();
            
            // Catching any failure here, such as a file that can't be opened or a bad header
            // offset, lets the dialog still open.
            try
            {
                buildDateLabel.Text = "Build Date: " + RetrieveLinkerTimestamp();
            }
            catch
            {
                buildDateLabel.Text = "Build Date: N/A";
            }
        }

        private DateTime RetrieveLinkerTimestamp()
        {
            string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read, so the PE header must lie inside them for the
            // lookups below to work.
            byte[] b = new byte[2048];
            System.IO.Stream s = null;

            try
            {
                s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            // Offset 60 holds the file offset of the PE header; the linker timestamp sits 8 bytes
            // past it, after the 4-byte signature, the 2-byte machine field and the 2-byte section
            // count.
            int i = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
            int secondsSince1970 = System.BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
            // The timestamp counts seconds from the Unix epoch in UTC and is then shown in local
            // time.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(secondsSince1970);
            dt = dt.ToLocalTime();

            return dt;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string target = "http://www.zalsavan.com";
            System.Diagnostics.Process.Start(target);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
