/*
 * Shows a fixed-size welcome text loaded from the form's resources, with an OK button that closes
 * and disposes the form. A check box saves its state as the showWelcomeDialogOnStartUp setting
 * each time it changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Alnodor.Util;

namespace Alnodor.Scorm2CC.GUI
{
  public class WelcomeDialog : Form
  {
    private IContainer components;
    private CheckBox showOnStartUpCheckBox;
    private Button okButton;
    private TextBox textBox1;

    public WelcomeDialog()
    {
      InitializeComponent();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      this.Close();
      this.Dispose();
    }

    /// <summary>
    /// Changing Checked through this reference raises CheckedChanged, so the stored setting is
    /// rewritten.
    /// </summary>
    public CheckBox getShowOnStartUpCheckBox() {
      return showOnStartUpCheckBox;
    }

    private void showOnStartUpCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (showOnStartUpCheckBox.Checked) {
        IOUtils.WriteSetting("showWelcomeDialogOnStartUp", "true");
      } else {
        IOUtils.WriteSetting("showWelcomeDialogOnStartUp", "false");
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Checked is set true before the handler is attached, so building the form writes no setting.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(WelcomeDialog));
      showOnStartUpCheckBox = new CheckBox();
      okButton = new Button();
      textBox1 = new TextBox();
      SuspendLayout();

      showOnStartUpCheckBox.AutoSize = true;
      showOnStartUpCheckBox.CausesValidation = false;
      showOnStartUpCheckBox.Checked = true;
      showOnStartUpCheckBox.CheckState = CheckState.Checked;
      showOnStartUpCheckBox.Location = new Point(12, 206);
      showOnStartUpCheckBox.Name = "showOnStartUpCheckBox";
      showOnStartUpCheckBox.Size = new Size(248, 17);
      showOnStartUpCheckBox.TabIndex = 0;
      showOnStartUpCheckBox.Text = "Show this dialog next time I start SCORM 2 CC.";
      showOnStartUpCheckBox.TextAlign = ContentAlignment.MiddleCenter;
      showOnStartUpCheckBox.UseVisualStyleBackColor = true;
      showOnStartUpCheckBox.CheckedChanged += new EventHandler(showOnStartUpCheckBox_CheckedChanged);

      okButton.Location = new Point(181, 229);
      okButton.Name = "okButton";
      okButton.Size = new Size(75, 23);
      okButton.TabIndex = 1;
      okButton.Text = "OK";
      okButton.UseVisualStyleBackColor = true;
      okButton.Click += new EventHandler(okButton_Click);

      textBox1.Location = new Point(12, 13);
      textBox1.Multiline = true;
      textBox1.Name = "textBox1";
      textBox1.Size = new Size(244, 187);
      textBox1.TabIndex = 2;
      textBox1.Text = resources.GetString("textBox1.Text");

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(284, 264);
      Controls.Add(textBox1);
      Controls.Add(okButton);
      Controls.Add(showOnStartUpCheckBox);
      Icon = (Icon) resources.GetObject("$this.Icon");
      MaximizeBox = false;
      MaximumSize = new Size(300, 300);
      MinimizeBox = false;
      MinimumSize = new Size(300, 300);
      Name = "WelcomeDialog";
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Hide;
      Text = "SCORM 2 CC";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
