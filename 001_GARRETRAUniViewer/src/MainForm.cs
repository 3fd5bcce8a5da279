/*
 * The main window: an MDI container with a File menu and a status bar. Each path it is given, as an
 * argument or through File > Open..., opens in a viewer window inside it: a transport file (*.xpt)
 * in a TransportForm, any other file in a TextForm. Started with no path, it shows the welcome window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GARRETRA.UV;
using GARRETRA.UV.IMVA.Formats;
using GARRETRA.UniViewer.Properties;

namespace GARRETRA.UniViewer
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

		public MainForm(string[] args)
		{
			InitializeComponent();
			if(args.Length == 0)
				ShowChild(new WelcomeForm());
			foreach(string path in args)
				OpenFile(path);
		}

		/// <summary>
		/// Opens the file in the viewer window that fits its kind; a missing file is reported.
		/// </summary>
		internal void OpenFile(string path)
		{
			if(!File.Exists(path))
			{
				MessageBox.Show(this, Resources.ERRFILENOTFOUNDTXT + path, Resources.ERRFILENOTFOUNDHDR);
				return;
			}
			if(Path.GetExtension(path).ToLowerInvariant() == ".xpt")
				ShowChild(new TransportForm(path));
			else
				ShowChild(new TextForm(path));
		}

		private void ShowChild(Form form)
		{
			form.MdiParent = this;
			form.Show();
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "All files (*.*)|*.*|Transport files (*.xpt)|*.xpt";
				dialog.Multiselect = true;
				if(dialog.ShowDialog(this) == DialogResult.OK)
					foreach(string path in dialog.FileNames)
						OpenFile(path);
			}
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			this.menuStrip1.Items.Add(this.fileToolStripMenuItem);
			this.menuStrip1.Name = "menuStrip1";
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openToolStripMenuItem, new System.Windows.Forms.ToolStripSeparator(), this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Text = "&File";
			this.openToolStripMenuItem.Image = Resources.File_Open;
			this.openToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			this.openToolStripMenuItem.Text = "&Open...";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
			this.statusStrip1.Name = "statusStrip1";
			this.toolStripStatusLabel1.Text = Resources.READY;
			this.ClientSize = new System.Drawing.Size(1024, 720);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.Text = Resources.SUVAPPNAME;
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
