/*
 * Shows two labelled progress bars, one for the whole run and one for the current package, which
 * the owning window drives through write-only progress and read-write status properties. Its
 * Cancel button starts disabled and, once enabled, forwards the click to the owner's CancelWork.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alnodor.Scorm2CC.GUI
{
  public class ProgressDialog : Form
  {
    private IContainer components;
    private Label overallStatusLabel;
    private ProgressBar overallProgressBar;
    private Label packageStatusLabel;
    private ProgressBar packageProgressBar;
    private Button cancelButton;

    public ProgressDialog()
    {
      InitializeComponent();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      // This expects the dialog to be shown with a MainWindow as Owner; a null or different owner
      // makes this cast or the call below fail.
      MainWindow mainWin = (MainWindow) Owner;
      mainWin.CancelWork();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    public int OverallProgress
    {
      // The bar keeps its default 0 to 100 range, so a value outside it throws
      // ArgumentOutOfRangeException.
      set { overallProgressBar.Value = value; }
    }

    public string OverallStatus
    {
      get { return overallStatusLabel.Text; }
      set { overallStatusLabel.Text = value; }
    }

    public int PackageProgress
    {
      set { packageProgressBar.Value = value; }
    }

    public string PackageStatus
    {
      get { return packageStatusLabel.Text; }
      set { packageStatusLabel.Text = value; }
    }

    private void InitializeComponent()
    {
      overallStatusLabel = new Label();
      cancelButton = new Button();
      overallProgressBar = new ProgressBar();
      packageStatusLabel = new Label();
      packageProgressBar = new ProgressBar();
      SuspendLayout();

      overallStatusLabel.AutoSize = true;
      overallStatusLabel.Location = new Point(12, 12);
      overallStatusLabel.Name = "overallStatusLabel";
      overallStatusLabel.Size = new Size(74, 13);
      overallStatusLabel.TabIndex = 0;
      overallStatusLabel.Text = "Overall status:";

      cancelButton.Enabled = false;
      cancelButton.Location = new Point(257, 180);
      cancelButton.Name = "cancelButton";
      cancelButton.Size = new Size(75, 23);
      cancelButton.TabIndex = 1;
      cancelButton.Text = "Cancel";
      cancelButton.UseVisualStyleBackColor = true;
      cancelButton.Click += new EventHandler(cancelButton_Click);

      overallProgressBar.Location = new Point(12, 37);
      overallProgressBar.Name = "overallProgressBar";
      overallProgressBar.Size = new Size(320, 23);
      overallProgressBar.TabIndex = 2;

      packageStatusLabel.AutoSize = true;
      packageStatusLabel.Location = new Point(12, 72);
      packageStatusLabel.Name = "packageStatusLabel";
      packageStatusLabel.Size = new Size(84, 13);
      packageStatusLabel.TabIndex = 3;
      packageStatusLabel.Text = "Package status:";

      packageProgressBar.Location = new Point(12, 97);
      packageProgressBar.Name = "packageProgressBar";
      packageProgressBar.Size = new Size(320, 23);
      packageProgressBar.TabIndex = 4;

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(344, 214);
      Controls.Add(packageProgressBar);
      Controls.Add(packageStatusLabel);
      Controls.Add(overallProgressBar);
      Controls.Add(cancelButton);
      Controls.Add(overallStatusLabel);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ProgressDialog";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Progress...";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
