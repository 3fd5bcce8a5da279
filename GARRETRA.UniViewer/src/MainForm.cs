/*
 * The main window: an MDI container with a File menu and a status bar. Each path it is given, as an
 * argument or through File > Open..., opens in a viewer window inside it: a transport file (*.xpt)
 * in a TransportForm, any other file in a TextForm, a workspace (*.uvw) by reopening the windows it
 * saved. Started with no path, it shows the welcome window. The session is kept in a Workspace: the
 * DataPackage of each viewer window is added to it while the window is open.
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
		private System.Windows.Forms.ToolStripMenuItem openWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private const string _workspaceFilter = "Workspaces (*.uvw)|*.uvw";
		private Workspace _workspace;

		public MainForm(string[] args)
		{
			InitializeComponent();
			_workspace = new Workspace();
			_workspace.Form = this;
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
			path = Path.GetFullPath(path);
			if(!File.Exists(path))
			{
				MessageBox.Show(this, Resources.ERRFILENOTFOUNDTXT + path, Resources.ERRFILENOTFOUNDHDR);
				return;
			}
			string extension = Path.GetExtension(path).ToLowerInvariant();
			if(extension == ".uvw")
				OpenWorkspace(path);
			else if(extension == ".xpt")
				ShowViewer(new TransportForm(path));
			else
				ShowViewer(new TextForm(path));
		}

		/// <summary>
		/// Replaces the session with the saved one: the viewer windows close, the main window takes
		/// the saved place and size, and each saved window reopens where it was.
		/// </summary>
		internal void OpenWorkspace(string path)
		{
			Workspace workspace;
			using(FileStream stream = File.OpenRead(path))
				workspace = Workspace.Deserialize(stream);
			// Deserialize has already reported a file it could not load.
			if(workspace == null)
				return;
			foreach(Form child in MdiChildren)
				if(child is ViewerForm)
					child.Close();
			StartPosition = FormStartPosition.Manual;
			Location = workspace.Location;
			Size = workspace.Size;
			workspace.Form = this;
			// The packages are added again as their windows reopen, so PackageCount counts them.
			DataPackage[] packages = workspace.Packages;
			workspace.Packages = null;
			_workspace = workspace;
			if(packages != null)
				foreach(DataPackage package in packages)
					if(package != null)
					{
						ViewerForm viewer = package.Type == DataPackage.EType.DPT_Text ? (ViewerForm) new TextForm(package) : new TransportForm(package);
						viewer.StartPosition = FormStartPosition.Manual;
						ShowViewer(viewer);
					}
		}

		internal void SaveWorkspace(string path)
		{
			try
			{
				_workspace.ScreenRes = Screen.PrimaryScreen.Bounds.Size;
				using(FileStream stream = File.Create(path))
					_workspace.Serialize(stream);
			}
			catch(Exception)
			{
				MessageBox.Show(this, Resources.ERRCANTSAVEWORKSPACE, Resources.SUVAPPNAME);
			}
		}

		private void ShowViewer(ViewerForm viewer)
		{
			_workspace.Add(viewer._dp);
			viewer.FormClosed += delegate { _workspace.Remove(viewer._dp); };
			ShowChild(viewer);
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

		private void openWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = _workspaceFilter;
				if(dialog.ShowDialog(this) == DialogResult.OK)
					OpenWorkspace(dialog.FileName);
			}
		}

		private void saveWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = _workspaceFilter;
				dialog.DefaultExt = "uvw";
				if(dialog.ShowDialog(this) == DialogResult.OK)
					SaveWorkspace(dialog.FileName);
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
			this.openWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			this.menuStrip1.Items.Add(this.fileToolStripMenuItem);
			this.menuStrip1.Name = "menuStrip1";
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openToolStripMenuItem, this.openWorkspaceToolStripMenuItem, this.saveWorkspaceToolStripMenuItem,
				new System.Windows.Forms.ToolStripSeparator(), this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Text = "&File";
			this.openToolStripMenuItem.Image = Resources.File_Open;
			this.openToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			this.openToolStripMenuItem.Text = "&Open...";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			this.openWorkspaceToolStripMenuItem.Text = "Open &Workspace...";
			this.openWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.openWorkspaceToolStripMenuItem_Click);
			this.saveWorkspaceToolStripMenuItem.Text = "&Save Workspace...";
			this.saveWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.saveWorkspaceToolStripMenuItem_Click);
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
