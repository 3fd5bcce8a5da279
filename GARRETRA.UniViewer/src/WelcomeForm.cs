/*
 * Shows a welcome window with one rich text box; its text, layout and window settings all come
 * from the form's resources in InitializeComponent.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.UV;

namespace GARRETRA.UniViewer
{
	public class WelcomeForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RichTextBox richTextBox1;

		public WelcomeForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only explicit disposal releases the designer container; the base form then disposes its
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // WelcomeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox1);
            this.Name = "WelcomeForm";
            this.ResumeLayout(false);
	    }
        #endregion

    }
}
