/*
 * Shows a transport file: a member chosen from the toolbar, its rows in the Data tab (a page at a
 * time when AppState asks for paging, with previous and next page) and its variables in the
 * Contents tab. The file name is the title and the full path is in the status bar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GARRETRA.UniViewer;
using GARRETRA.UniViewer.Properties;
using GARRETRA.UV.Transport;
using GARRETRA.UV.Utility;

namespace GARRETRA.UV.IMVA.Formats
{
	/// <summary>
	/// Each constructor ends in LoadContents, which needs both `_dp.Filename` and the controls from
	/// InitializeComponent, so it must stay last in both.
	/// </summary>
	public class TransportForm : ViewerForm
	{
		/// <summary>
		/// Every member of the file, in the same order as the combo box items, so the selected
		/// index indexes this list directly.
		/// </summary>
		private List<GARRETRADataset> _datasets;
		/// <summary>
		/// The member being shown; the page buttons move its CursorPosition.
		/// </summary>
		private GARRETRADataset _ds;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripComboBox toolStripComboBoxMember;
		private System.Windows.Forms.ToolStripButton toolStripButtonPrevious;
		private System.Windows.Forms.ToolStripButton toolStripButtonNext;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageData;
		private System.Windows.Forms.TabPage tabPageContents;
		private System.Windows.Forms.DataGridView dataGridViewData;
		private System.Windows.Forms.DataGridView dataGridViewContents;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelUri;

		public TransportForm(string filespec)
		{
			_dp = new DataPackage();
			_dp.Type = DataPackage.EType.DPT_Transport;
			_dp.Filename = filespec;
			_dp.Form = this;
			InitializeComponent();
			SetIcons();
			LoadContents();
		}

		/// <summary>
		/// Location and Size are copied from `dp` before `_dp.Form` is set to this window. Once a
		/// form is attached, DataPackage's getters read that form's current placement, so reversing
		/// the order would return this window's default placement instead of the saved one.
		/// </summary>
		public TransportForm(DataPackage dp)
		{
			InitializeComponent();
			SetIcons();
			Location = dp.Location;
			Size = dp.Size;
			_dp = dp;
			_dp.Form = this;
			LoadContents();
		}

		internal override void SetIcons()
		{
		}

		/// <summary>
		/// Setting SelectedIndex to 0 raises SelectedIndexChanged, which binds the first member. An
		/// IOException from reading the file is shown in a message box and leaves the member list
		/// empty.
		/// </summary>
		internal override void LoadContents()
		{
			Text = Path.GetFileName(_dp.Filename);
			toolStripStatusLabelUri.Text = _dp.Filename;
			try
			{
				_datasets = new TransportFile(_dp.Filename).Datasets;
				foreach(GARRETRADataset ds in _datasets)
					toolStripComboBoxMember.Items.Add(ds.Name);
				toolStripComboBoxMember.SelectedIndex = 0;
			}
			catch(IOException)
			{
				MessageBox.Show(this, Resources.ERRCANTLOADTABLE, Resources.ERRCANTLOADHDR);
			}
		}

		/// <summary>
		/// SetPaging runs on every pick, so AppState values changed since the last pick take
		/// effect; the viewer test sets PageSize to 2 and then picks SHORT.
		/// </summary>
		private void toolStripComboBoxMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ds = _datasets[toolStripComboBoxMember.SelectedIndex];
			_ds.SetPaging();
			dataGridViewContents.DataSource = _ds.Contents;
			ShowPage();
		}

		/// <summary>
		/// Example for 5 rows with PageSize 2: at cursor 0, Next is on (0+2&lt;5). At cursor 2 it
		/// stays on (4&lt;5). At cursor 4, Data holds only row "e" and Next turns off (6&lt;5 is
		/// false).
		/// </summary>
		private void ShowPage()
		{
			dataGridViewData.DataSource = _ds.Data;
			toolStripButtonPrevious.Enabled = _ds.IsPaged && _ds.CursorPosition > 0;
			toolStripButtonNext.Enabled = _ds.IsPaged && _ds.CursorPosition + _ds.PageSize < _ds.RowCount;
		}

		/// <summary>
		/// There is no bounds check here; the cursor stays in range only because ShowPage enables
		/// this button just when CursorPosition &gt; 0.
		/// </summary>
		private void toolStripButtonPrevious_Click(object sender, EventArgs e)
		{
			_ds.CursorPosition -= _ds.PageSize;
			ShowPage();
		}

		private void toolStripButtonNext_Click(object sender, EventArgs e)
		{
			_ds.CursorPosition += _ds.PageSize;
			ShowPage();
		}

		/// <summary>
		/// The grids are read-only and have no new-row line, so Rows.Count equals the number of
		/// data rows; the workspace test relies on this. The tab control is added first so it is
		/// docked last and fills the space left by the strips.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripComboBoxMember = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.tabPageContents = new System.Windows.Forms.TabPage();
			this.dataGridViewData = new System.Windows.Forms.DataGridView();
			this.dataGridViewContents = new System.Windows.Forms.DataGridView();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelUri = new System.Windows.Forms.ToolStripStatusLabel();
			this.SuspendLayout();
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				new System.Windows.Forms.ToolStripLabel("Member:"), this.toolStripComboBoxMember,
				this.toolStripButtonPrevious, this.toolStripButtonNext});
			this.toolStripComboBoxMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripComboBoxMember.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxMember_SelectedIndexChanged);
			this.toolStripButtonPrevious.Text = "< Previous page";
			this.toolStripButtonPrevious.Click += new System.EventHandler(this.toolStripButtonPrevious_Click);
			this.toolStripButtonNext.Text = "Next page >";
			this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
			this.tabControl1.Controls.Add(this.tabPageData);
			this.tabControl1.Controls.Add(this.tabPageContents);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPageData.Controls.Add(this.dataGridViewData);
			this.tabPageData.Text = "Data";
			this.tabPageContents.Controls.Add(this.dataGridViewContents);
			this.tabPageContents.Text = "Contents";
			foreach(DataGridView grid in new DataGridView[] {this.dataGridViewData, this.dataGridViewContents})
			{
				grid.Dock = System.Windows.Forms.DockStyle.Fill;
				grid.ReadOnly = true;
				grid.AllowUserToAddRows = false;
			}
			this.statusStrip1.Items.Add(this.toolStripStatusLabelUri);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Name = "TransportForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
