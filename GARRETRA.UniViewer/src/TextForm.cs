/*
 * Shows one text file in a window with a text tab, a file-properties tab and a status bar holding
 * the full path. Both constructors bind a DataPackage to the form and then call LoadContents.
 * LoadContents needs the controls built by InitializeComponent, and it feeds the filename to the
 * properties control, the window title, the status label and the text view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.UV;
using GARRETRA.UV.Widgets;

namespace GARRETRA.UniViewer
{
	/// <summary>
	/// This form is for plain text views
	/// </summary>
	public class TextForm : ViewerForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelUri;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageText;
        private System.Windows.Forms.TabPage tabPageProps;
        private FilePropertiesControl filePropertiesControl;
        private TextViewControl textViewControl1;
        
		/// <summary>
		/// Builds a fresh text-type package for the path, so the window keeps the placement defined
		/// in its resources.
		/// </summary>
		public TextForm(string filespec)
		{
			_dp = new DataPackage();
			_dp.Type = DataPackage.EType.DPT_Text;
			_dp.Filename = filespec;
			_dp.Form = this;
			InitializeComponent();
			SetIcons();
			LoadContents();
		}

		public TextForm(DataPackage dp)
		{
			InitializeComponent();
			SetIcons();
			// Placement is applied after InitializeComponent so that the package's saved location
			// and size override the values loaded from resources.
			Location = dp.Location;
			Size = dp.Size;
			_dp = dp;
			_dp.Form = this;
			LoadContents();
		}

		internal override void SetIcons()
		{
		}

		internal override void LoadContents()
		{
			// With no filename the views stay empty, but focus still moves to the text view.
			if(_dp.Filename != null) {
                filePropertiesControl.SetPath(_dp.Filename);
				Text = System.IO.Path.GetFileName(_dp.Filename);
				toolStripStatusLabelUri.Text = _dp.Filename;
                textViewControl1.Path = _dp.Filename;                
			}
			ActiveControl = textViewControl1;
		}

		private void toolStripContainer1_TopToolStripPanel_Click(object sender, System.EventArgs e)
		{
		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
            filePropertiesControl.Refresh();
			textViewControl1.Refresh();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageText = new System.Windows.Forms.TabPage();
            this.textViewControl1 = new GARRETRA.UV.Widgets.TextViewControl();
            this.tabPageProps = new System.Windows.Forms.TabPage();
            this.filePropertiesControl = new GARRETRA.UV.Widgets.FilePropertiesControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelUri = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageText.SuspendLayout();
            this.tabPageProps.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Click += new System.EventHandler(this.toolStripContainer1_TopToolStripPanel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageText);
            this.tabControl1.Controls.Add(this.tabPageProps);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageText
            // 
            this.tabPageText.BackColor = System.Drawing.Color.Transparent;
            this.tabPageText.Controls.Add(this.textViewControl1);
            resources.ApplyResources(this.tabPageText, "tabPageText");
            this.tabPageText.Name = "tabPageText";
            // 
            // textViewControl1
            // 
            this.textViewControl1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.textViewControl1, "textViewControl1");
            this.textViewControl1.Name = "textViewControl1";
            this.textViewControl1.Path = null;
            // 
            // tabPageProps
            // 
            this.tabPageProps.Controls.Add(this.filePropertiesControl);
            resources.ApplyResources(this.tabPageProps, "tabPageProps");
            this.tabPageProps.Name = "tabPageProps";
            this.tabPageProps.UseVisualStyleBackColor = true;
            // 
            // filePropertiesControl
            // 
            this.filePropertiesControl.CommandsDisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            resources.ApplyResources(this.filePropertiesControl, "filePropertiesControl");
            this.filePropertiesControl.LineColor = System.Drawing.Color.DarkSeaGreen;
            this.filePropertiesControl.Name = "filePropertiesControl";
            this.filePropertiesControl.ViewBackColor = System.Drawing.SystemColors.ButtonFace;
            this.filePropertiesControl.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelUri});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabelUri
            // 
            this.toolStripStatusLabelUri.Name = "toolStripStatusLabelUri";
            resources.ApplyResources(this.toolStripStatusLabelUri, "toolStripStatusLabelUri");
            this.toolStripStatusLabelUri.Spring = true;
            // 
            // TextForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "TextForm";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageText.ResumeLayout(false);
            this.tabPageProps.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

	}
}
