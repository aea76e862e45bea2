/*
 * An About box: a fixed-size dialog with logos and link labels in two group boxes, a status-strip
 * line and an OK button. The constructor builds every control through InitializeComponent, which
 * also attaches each link label's LinkClicked handler. Each handler passes a fixed Uri to Open,
 * which hands it to the shell and reports failures in a message box. OK both closes and disposes
 * the form.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.Windows.Forms;

namespace Alnodor.Scorm2CC.GUI
{
	public class AboutDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox ccaGroupBox;
		private System.Windows.Forms.LinkLabel ccaLinkLabel;
		private System.Windows.Forms.PictureBox ccaPictureBox;
		private System.Windows.Forms.GroupBox scorm2ccGroupBox;
		private System.Windows.Forms.LinkLabel alnodorLinkLabel;
		private System.Windows.Forms.LinkLabel scorm2ccLinkLabel;
		private System.Windows.Forms.PictureBox synetorPictureBox;
		private System.Windows.Forms.PictureBox alnodorPictureBox;
		private System.Windows.Forms.PictureBox scorm2ccPictureBox;
		private System.Windows.Forms.LinkLabel synetorLinkLabel;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel copyrightStatusLabel;
		private System.Windows.Forms.Button okButton;

		public AboutDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Starts the address with the shell's default handler, passing OriginalString so the text
		/// goes through exactly as given to the Uri constructor. Launch errors are caught here, so
		/// none escape into the click handler.
		/// </summary>
		private void Open(Uri uri)
		{
			try 
			{
				Process.Start(uri.OriginalString);			
			}
			catch (System.ComponentModel.Win32Exception noBrowser)
			{
				// Only a Win32Exception with this error code shows its message; one with any other
				// code is dropped with no notice.
				if (noBrowser.ErrorCode == -2147467259)
				{
					MessageBox.Show(noBrowser.Message);
				}
			}
			catch (Exception other)
			{
				MessageBox.Show(other.Message);
			}
		}

		private void ccaLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Open(new Uri("http://www.imsglobal.org/cc/alliance.html"));
		}

		private void scorm2ccLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Open(new Uri("http://www.codeplex.com/scorm2cc"));
		}

		private void alnodorLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Open(new Uri("http://www.alnodor.example"));
		}

		private void synetorLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Open(new Uri("http://www.synetor.example"));
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			Close();
			// Close alone does not dispose a form shown with ShowDialog, so Dispose is called as
			// well.
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			// The components field stays null unless something assigns it, so the check keeps this
			// from failing.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Logos load at run time from Resources/ beside the executable; a missing file throws out
		/// of the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
			this.ccaGroupBox = new System.Windows.Forms.GroupBox();
			this.ccaLinkLabel = new System.Windows.Forms.LinkLabel();
			this.ccaPictureBox = new System.Windows.Forms.PictureBox();
			this.scorm2ccGroupBox = new System.Windows.Forms.GroupBox();
			this.synetorLinkLabel = new System.Windows.Forms.LinkLabel();
			this.alnodorLinkLabel = new System.Windows.Forms.LinkLabel();
			this.scorm2ccLinkLabel = new System.Windows.Forms.LinkLabel();
			this.synetorPictureBox = new System.Windows.Forms.PictureBox();
			this.alnodorPictureBox = new System.Windows.Forms.PictureBox();
			this.scorm2ccPictureBox = new System.Windows.Forms.PictureBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.copyrightStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.okButton = new System.Windows.Forms.Button();
			this.ccaGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ccaPictureBox)).BeginInit();
			this.scorm2ccGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.synetorPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.alnodorPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scorm2ccPictureBox)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ccaGroupBox
			// 
			this.ccaGroupBox.Controls.Add(this.ccaLinkLabel);
			this.ccaGroupBox.Controls.Add(this.ccaPictureBox);
			this.ccaGroupBox.Location = new System.Drawing.Point(13, 13);
			this.ccaGroupBox.Name = "ccaGroupBox";
			this.ccaGroupBox.Size = new System.Drawing.Size(327, 80);
			this.ccaGroupBox.TabIndex = 0;
			this.ccaGroupBox.TabStop = false;
			this.ccaGroupBox.Text = "SCORM 2 CC Conversion Tool";
			// 
			// ccaLinkLabel
			// 
			this.ccaLinkLabel.AutoSize = true;
			this.ccaLinkLabel.Location = new System.Drawing.Point(150, 20);
			this.ccaLinkLabel.Name = "ccaLinkLabel";
			this.ccaLinkLabel.Size = new System.Drawing.Size(133, 13);
			this.ccaLinkLabel.TabIndex = 1;
			this.ccaLinkLabel.TabStop = true;
			this.ccaLinkLabel.Text = "Common Cartridge Alliance";
			this.ccaLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ccaLinkLabel_LinkClicked);
			// 
			// ccaPictureBox
			// 
			this.ccaPictureBox.Location = new System.Drawing.Point(7, 20);
			this.ccaPictureBox.Name = "ccaPictureBox";
			this.ccaPictureBox.Size = new System.Drawing.Size(130, 50);
			this.ccaPictureBox.TabIndex = 0;
			this.ccaPictureBox.TabStop = false;
			// 
			// scorm2ccGroupBox
			// 
			this.scorm2ccGroupBox.Controls.Add(this.synetorLinkLabel);
			this.scorm2ccGroupBox.Controls.Add(this.alnodorLinkLabel);
			this.scorm2ccGroupBox.Controls.Add(this.scorm2ccLinkLabel);
			this.scorm2ccGroupBox.Controls.Add(this.synetorPictureBox);
			this.scorm2ccGroupBox.Controls.Add(this.alnodorPictureBox);
			this.scorm2ccGroupBox.Controls.Add(this.scorm2ccPictureBox);
			this.scorm2ccGroupBox.Location = new System.Drawing.Point(13, 100);
			this.scorm2ccGroupBox.Name = "scorm2ccGroupBox";
			this.scorm2ccGroupBox.Size = new System.Drawing.Size(327, 190);
			this.scorm2ccGroupBox.TabIndex = 1;
			this.scorm2ccGroupBox.TabStop = false;
			this.scorm2ccGroupBox.Text = "SCORM 2 CC Development Project";
			// 
			// synetorLinkLabel
			// 
			this.synetorLinkLabel.AutoSize = true;
			this.synetorLinkLabel.Location = new System.Drawing.Point(150, 134);
			this.synetorLinkLabel.Name = "synetorLinkLabel";
			this.synetorLinkLabel.Size = new System.Drawing.Size(83, 13);
			this.synetorLinkLabel.TabIndex = 5;
			this.synetorLinkLabel.TabStop = true;
			this.synetorLinkLabel.Text = "SyneTor Ltd, UK";
			this.synetorLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.synetorLinkLabel_LinkClicked);
			// 
			// alnodorLinkLabel
			// 
			this.alnodorLinkLabel.AutoSize = true;
			this.alnodorLinkLabel.Location = new System.Drawing.Point(150, 77);
			this.alnodorLinkLabel.Name = "alnodorLinkLabel";
			this.alnodorLinkLabel.Size = new System.Drawing.Size(85, 13);
			this.alnodorLinkLabel.TabIndex = 4;
			this.alnodorLinkLabel.TabStop = true;
			this.alnodorLinkLabel.Text = "Alnodor Ltd, UK";
			this.alnodorLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.alnodorLinkLabel_LinkClicked);
			// 
			// scorm2ccLinkLabel
			// 
			this.scorm2ccLinkLabel.AutoSize = true;
			this.scorm2ccLinkLabel.Location = new System.Drawing.Point(150, 20);
			this.scorm2ccLinkLabel.Name = "scorm2ccLinkLabel";
			this.scorm2ccLinkLabel.Size = new System.Drawing.Size(139, 13);
			this.scorm2ccLinkLabel.TabIndex = 3;
			this.scorm2ccLinkLabel.TabStop = true;
			this.scorm2ccLinkLabel.Text = "SCORM 2 CC Project Home";
			this.scorm2ccLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.scorm2ccLinkLabel_LinkClicked);
			// 
			// synetorPictureBox
			// 
			this.synetorPictureBox.Location = new System.Drawing.Point(7, 134);
			this.synetorPictureBox.Name = "synetorPictureBox";
			this.synetorPictureBox.Size = new System.Drawing.Size(130, 50);
			this.synetorPictureBox.TabIndex = 2;
			this.synetorPictureBox.TabStop = false;
			// 
			// alnodorPictureBox
			// 
			this.alnodorPictureBox.Location = new System.Drawing.Point(7, 77);
			this.alnodorPictureBox.Name = "alnodorPictureBox";
			this.alnodorPictureBox.Size = new System.Drawing.Size(130, 50);
			this.alnodorPictureBox.TabIndex = 1;
			this.alnodorPictureBox.TabStop = false;
			// 
			// scorm2ccPictureBox
			// 
			this.scorm2ccPictureBox.Location = new System.Drawing.Point(7, 20);
			this.scorm2ccPictureBox.Name = "scorm2ccPictureBox";
			this.scorm2ccPictureBox.Size = new System.Drawing.Size(130, 50);
			this.scorm2ccPictureBox.TabIndex = 0;
			this.scorm2ccPictureBox.TabStop = false;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.copyrightStatusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 328);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(352, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// copyrightStatusLabel
			// 
			this.copyrightStatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.copyrightStatusLabel.Name = "copyrightStatusLabel";
			this.copyrightStatusLabel.Size = new System.Drawing.Size(161, 17);
			this.copyrightStatusLabel.Text = "Copyright Alnodor Ltd, UK 2008";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(264, 297);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// logos
			// 
			this.ccaPictureBox.Image = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/cca_48.png"));
			this.scorm2ccPictureBox.Image = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/codeplex_48.png"));
			this.alnodorPictureBox.Image = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/alnodor_48.png"));
			this.synetorPictureBox.Image = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/synetor_48.png"));
			// 
			// AboutDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(352, 350);
			this.ControlBox = false;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.scorm2ccGroupBox);
			this.Controls.Add(this.ccaGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SCORM 2 CC";
			this.ccaGroupBox.ResumeLayout(false);
			this.ccaGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ccaPictureBox)).EndInit();
			this.scorm2ccGroupBox.ResumeLayout(false);
			this.scorm2ccGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.synetorPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.alnodorPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scorm2ccPictureBox)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}	
}
