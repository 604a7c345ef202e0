/*
 * Help window whose docked WebBrowser fills the form. Setting Path or Link rebuilds a base Uri
 * under the application startup folder and navigates to Link resolved against it, while
 * ExternalLink navigates to an absolute address. The navigation handler intercepts links
 * containing either of two marker substrings and opens a fixed external address instead.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Jalvodor
{
	public class winAjuda : Form
	{
		#region Variables //================================================================

		/// <summary>
		/// Both start empty, and m_Ayuda is rebuilt on every Link or Path assignment.
		/// </summary>
		private string m_Link;
		private string m_Path;
		private Uri m_Ayuda;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.WebBrowser webAjuda;

		#endregion Variables

		public winAjuda()
		{
			InitializeComponent();
			SuspendLayout();

			m_Link = "";
			m_Path = "";
			ResumeLayout();
		}

		public winAjuda(string _titol)
		{
			InitializeComponent();
			SuspendLayout();

			m_Link = "";
			m_Path = "";
			Text = _titol;
			ResumeLayout();
		}

		private void bExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Process.Start hands the URL to the shell, which opens it in its default handler.
		/// </summary>
		public void OpenApplication(string _url) // This opens a window in external browser or application
		{
			Process.Start(_url);
		}

		/// <summary>
		/// Both checks lowercase the URL first, and setting Cancel keeps the embedded browser from
		/// loading the page.
		/// </summary>
		private void webAjuda_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (e.Url.ToString().ToLower().Contains("amatedspstuido3"))
			{
				e.Cancel = true;
				OpenApplication("https://www.audio-vendor.example/DSPStudio3");
			}

			if (e.Url.ToString().ToLower().Contains("calvovex"))
			{
				e.Cancel = true;
				OpenApplication("https://www.sound-distributor.example");
			}
		}

		public string Link
		{
			get{return m_Link;}
			set
			{
				m_Link = value;
				// Link resolves against the base by Uri rules, which replace the last segment:
				// Path "help" and Link "index.htm" give startup\index.htm, so Path must end with a
				// separator to act as a folder.
				m_Ayuda = new Uri(Application.StartupPath + "/" + m_Path);
				webAjuda.Url = new Uri(m_Ayuda, m_Link);
			}
		}

		public string ExternalLink
		{
			get { return m_Link; }
			set
			{
				m_Link = value;
				webAjuda.Url = new Uri(m_Link);
			}
		}

		public string Path
		{
			get{return m_Path;}
			set
			{
				m_Path = value;
				m_Ayuda = new Uri(Application.StartupPath + "\\" + m_Path);
				webAjuda.Url = new Uri(m_Ayuda, m_Link);
			}
		}

		#region Windows Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(winAjuda));
            this.webAjuda = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webAjuda
            // 
            this.webAjuda.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webAjuda.Location = new System.Drawing.Point(0, 0);
            this.webAjuda.Margin = new System.Windows.Forms.Padding(0);
            this.webAjuda.MinimumSize = new System.Drawing.Size(20, 20);
            this.webAjuda.Name = "webAjuda";
            this.webAjuda.Size = new System.Drawing.Size(784, 561);
            this.webAjuda.TabIndex = 2;
            this.webAjuda.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webAjuda_Navigating);
            // 
            // winAjuda
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.webAjuda);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "winAjuda";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ayuda";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
