/*
 * Lets the user choose a folder of SCORM .zip packages and an output folder, then converts the
 * packages ticked in the grid on a background worker. The window shares state across its handlers:
 * the input and output folders, the selected files and the open progress dialog. The Load handler
 * creates the logger and fills the grid. A conversion runs from the button click, through DoWork,
 * into the converter, whose events update, close or fail the progress dialog and re-enable the
 * button. Update checks download a version file, compare it with the assembly version and offer a
 * download page.
 */
using System;
using System.Reflection;
using System.IO;
using System.Data;
using System.Collections;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using log4net;
using log4net.Util;
using log4net.Core;
using log4net.Appender;
using log4net.Repository.Hierarchy;

using Alnodor.Util;
using System.Net;

namespace Alnodor.Scorm2CC.GUI
{
	/// <summary>
	/// Main window for selecting packages and running the conversion.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		#region Logging
		/// <summary>
		/// An instance of the log4net logger used for logging and debugging this class.
		/// </summary>
		private static ILog log;
		#endregion

		#region Instance variables
		/// <summary>
		/// Created per run in conversionButton_Click. Set back to null by the completion and error
		/// handlers and after the modal dialog returns; most handlers test it for null before use.
		/// </summary>
		private ProgressDialog progressDialog = null;

		/// <summary>
		/// Folder whose *.zip files fill the grid. GetSelectedFiles joins grid names to this
		/// folder, so it must name the folder the grid was built from; SetInputFolder keeps the two
		/// in step.
		/// </summary>
		private DirectoryInfo input;
		/// <summary>
		/// Replaced with the ticked subset in conversionButton_Click before the worker starts, and
		/// read by DoWork.
		/// </summary>
		private FileInfo[] inputFiles;
		private DirectoryInfo output;
		/// <summary>
		/// Stylesheets handed to the converter, one for each SCORM version.
		/// </summary>
		private FileInfo xslFileForScorm1p2;
		private FileInfo xslFileForScorm2004;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;



		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.GroupBox inputGroupBox;
		private System.Windows.Forms.PictureBox inputIconBox;
		private System.Windows.Forms.Label inputLabel;
		private System.Windows.Forms.Button inputButton;
		private System.Windows.Forms.FolderBrowserDialog inputFolderBrowserDialog;
		private System.Windows.Forms.GroupBox outputGroupBox;
		private System.Windows.Forms.Button outputButton;
		private System.Windows.Forms.Label outputLabel;
		private System.Windows.Forms.PictureBox outputIconBox;
		private System.Windows.Forms.GroupBox conversionGroupBox;
		private System.Windows.Forms.Button conversionButton;
		private System.Windows.Forms.Label conversionLabel;
		private System.Windows.Forms.PictureBox conversionIconBox;
		private System.Windows.Forms.ToolStripStatusLabel statusStripVersionLabel;
		private System.Windows.Forms.ToolStripStatusLabel statusStripStatusLabel;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.Label datGridLabel;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem documentationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton logFileButton;
		private System.Windows.Forms.ToolStripMenuItem showLogFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton checkUpdatesButton;
		private System.Windows.Forms.PictureBox ccAllianceLogo;
		#endregion

		/// <summary>
		/// Initialize a new instance of the MainWindow class.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			// The parameterless constructor takes its folders and stylesheets from the default
			// settings object; the other constructor takes them from the caller.
			Scorm2ccDefaults defaults = new Scorm2ccDefaults();
			this.input = defaults.Input;
			this.output = defaults.Output;
			this.xslFileForScorm1p2 = defaults.XslFileForScorm1p2;
			this.xslFileForScorm2004 = defaults.XslFileForScorm2004;
		}

		/// <summary>
		/// Initializes a new instance of the MainWindow class.
		/// </summary>
		public MainWindow (DirectoryInfo input, DirectoryInfo output, FileInfo xslFileForScorm1p2, FileInfo xslFileForScorm2004)
		{
			InitializeComponent();

			this.input = input;
			this.output = output;
			this.xslFileForScorm1p2 = xslFileForScorm1p2;
			this.xslFileForScorm2004 = xslFileForScorm2004;
		}

		/// <summary>
		/// The logger is assigned here, so log stays null until the form has loaded. If anything in
		/// the try throws before the setting is read, openDialog stays true and the welcome dialog
		/// is still shown.
		/// </summary>
		private void MainWindow_Load(object sender, System.EventArgs e)
		{
			// Get the declaring type for the logger
			Type type = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
			log = LogManager.GetLogger(type);

			string launched = "SCORM 2 CC launched: " + DateTime.Now.ToString();
			log.Info(launched);

			bool openDialog = true;

			try
			{
				// Get the version number from the assmebly and show it
				Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				System.Version v = assembly.GetName().Version;
				string s = String.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.MinorRevision);										
				this.statusStripVersionLabel.Text = s;

				// Populate the data grid with the zip file contents of the current input folder
				this.inputFiles = this.input.GetFiles("*.zip");
				DataTable dataTable = CreateDataTable(input.GetFiles("*.zip"));		
				DataView dataView = new DataView(dataTable);
				dataGridView1.DataSource = dataView;
				dataGridView1.Refresh();

				// Show welcome dialog or not
				String str = IOUtils.ReadSetting("showWelcomeDialogOnStartUp");
				log.Info(str);
				// "true" or "True" gives true and a null setting gives false. Any other text
				// throws FormatException, which the catch logs, and the welcome dialog then still
				// opens.
				openDialog = Convert.ToBoolean(str);
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
			if (openDialog)
			{
				ShowWelcomeDialog();
			}

		}

		/// <summary>
		/// Runs on the worker thread. All five handlers are attached before StartConversion, so
		/// events raised during the run reach them.
		/// </summary>
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			Scorm2ccConverter converter = new Scorm2ccConverter();
			converter.InputFiles = this.inputFiles;
			converter.Output = this.output;
			converter.XslFileForScorm1p2 = this.xslFileForScorm1p2;
			converter.XslFileForScorm2004 = this.xslFileForScorm2004;				
			converter.ConversionStart += new ConversionStartEventHandler(Monitor_ConversionStart);
			converter.ConversionComplete += new ConversionCompleteEventHandler(Monitor_ConversionComplete);
			converter.ConversionError += new ConversionErrorEventHandler(Monitor_ConversionError);
			converter.ConversionLog += new ConversionLogEventHandler(Monitor_ConversionLog);
			converter.ConversionProgress += new ConversionProgressEventHandler(Monitor_ConversionProgress);
			converter.StartConversion();
		}

		/// <summary>
		/// Forces the dialog to a finished state, hides it and drops the reference. Later
		/// completion or error events then skip the dialog teardown and only reset the button and
		/// status text.
		/// </summary>
		public void CancelWork()
		{
			if (progressDialog != null)
			{
				progressDialog.OverallProgress = 100;
				progressDialog.OverallStatus = "All package conversion completed.";
				progressDialog.PackageProgress = 100;
				progressDialog.PackageStatus = "";
				progressDialog.Hide();
				progressDialog = null;
			}
			this.conversionButton.Enabled = true;
			MessageBox.Show("Conversion cancelled not implemented.");
		}

		private void Monitor_ConversionStart(Object sender, ConversionStartEventArgs e)
		{
			// do nothing at present
		}

		/// <summary>
		/// Copies the overall and per-package percentages and status texts from the event onto the
		/// dialog.
		/// </summary>
		private void Monitor_ConversionProgress(Object sender, ConversionProgressEventArgs e)
		{
			progressDialog.OverallProgress = e.ProgressOverall;
			progressDialog.OverallStatus = e.StatusOverall;
			progressDialog.PackageProgress = e.ProgressPackage;
			progressDialog.PackageStatus = e.StatusPackage;
		}

		/// <summary>
		/// Closing the dialog ends the modal ShowDialog in conversionButton_Click, which then
		/// clears the field again.
		/// </summary>
		private void Monitor_ConversionComplete(Object sender, ConversionCompleteEventArgs e)
		{
			if (progressDialog != null)
			{
				progressDialog.Close();
				progressDialog.Dispose();
				progressDialog = null;
			}
			this.conversionButton.Enabled = true;
			this.statusStripStatusLabel.Text = "SCORM 2 CC conversion completed.";
		}

		/// <summary>
		/// Logs the failure with its exception and reports it to the user. It then tears down the
		/// dialog like the completion handler, and the exception message also stays in the status
		/// bar.
		/// </summary>
		private void Monitor_ConversionError(Object sender, ConversionErrorEventArgs e)
		{
			log.Error(e.Exception.Message, e.Exception);
			MessageBox.Show(String.Format("An error has occured:\n\n{0}", e.Exception.Message), "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			if (progressDialog != null)
			{
				progressDialog.Close();
				progressDialog.Dispose();
				progressDialog = null;
			}
			this.conversionButton.Enabled = true;
			this.statusStripStatusLabel.Text = e.Exception.Message;
		}

		/// <summary>
		/// Passes converter messages to this window's logger at the same level, only when that
		/// level is enabled. Levels other than these five are dropped. Only Error and Fatal pass
		/// the exception along.
		/// </summary>
		private void Monitor_ConversionLog(Object sender, ConversionLogEventArgs e)
		{
			if (e.LogLevel.Equals(Level.Debug) && log.IsDebugEnabled)
			{
				log.Debug(e.Message);
			}
			else if (e.LogLevel.Equals(Level.Info) && log.IsInfoEnabled)
			{
				log.Info(e.Message);
			}
			else if (e.LogLevel.Equals(Level.Warn) && log.IsWarnEnabled)
			{
				log.Warn(e.Message);
			}
			else if (e.LogLevel.Equals(Level.Error) && log.IsErrorEnabled)
			{
				log.Error(e.Message, e.Exception);
			}
			else if (e.LogLevel.Equals(Level.Fatal) && log.IsFatalEnabled)
			{
				log.Fatal(e.Message, e.Exception);
			}
		}


		private void inputButton_Click(object sender, System.EventArgs e)
		{
			SetInputFolder();
		}

		private void outputButton_Click(object sender, System.EventArgs e)
		{
			SetOutputFolder();
		}

		private void importToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SetInputFolder();
		}

		private void exportToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SetOutputFolder();
		}

		private void checkForUpdatesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			CheckForUpdates();
		}

		private void checkUpdatesButton_Click(object sender, System.EventArgs e)
		{
			CheckForUpdates();
		}

		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AboutDialog dialog = new AboutDialog();
			dialog.ShowDialog(this);
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// With nothing ticked, the click only shows a message and the button stays enabled.
		/// Otherwise the button stays disabled until the completion or error handler re-enables it.
		/// </summary>
		private void conversionButton_Click(object sender, System.EventArgs e)
		{
			inputFiles = GetSelectedFiles();
			if (inputFiles.Length == 0)
			{
				MessageBox.Show("No .zip files were selected for conversion to Common Cartridge format.", "No Files Selected Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			conversionButton.Enabled = false;
			statusStripStatusLabel.Text = "SCORM 2 CC conversion running...";

			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += new DoWorkEventHandler(DoWork);

			progressDialog = new ProgressDialog();
			progressDialog.Owner = this;

			// The worker must start before ShowDialog, because ShowDialog blocks this method until
			// the dialog is closed.
			worker.RunWorkerAsync();
			progressDialog.ShowDialog(this);
			progressDialog = null;
		}

		/// <summary>
		/// Walks the table rows in insertion order, not the grid's display order, and keeps those
		/// whose Convert cell is true. Example: with rows a.zip ticked and b.zip unticked, it
		/// returns one FileInfo for a.zip inside the input folder.
		/// </summary>
		private FileInfo[] GetSelectedFiles()
		{
			DataView dataView = (DataView)dataGridView1.DataSource;
			DataTable dataTable = dataView.Table;
			ArrayList list = new ArrayList();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				if ((bool)dataRow["Convert"])
				{
					string fileName = (string)dataRow["Name"];
					IOUtils utils = new IOUtils();
					FileInfo selectedFile = utils.CombineDirectoryNameAndFileName(this.input, fileName);
					list.Add(selectedFile);
				}
			}
			// An empty selection gives a zero-length array, which conversionButton_Click tests by
			// Length.
			if (list.Count == 0)
			{
				return new FileInfo[0];
			} 
			else 
			{
				return (FileInfo[])list.ToArray(typeof(FileInfo));
			}
		}
		
		/// <summary>
		/// Wraps the table in a view sorted by Name descending, so b.zip is listed before a.zip.
		/// </summary>
		private DataView CreateDataView (DataTable dataTable)
		{
			// Create the DataView on the DataTable.
			DataView dataView = new DataView(dataTable);

			// Add a sort on column Name descending.
			dataView.Sort = "Name DESC";

			return dataView;
		}

		/// <summary>
		/// Builds the table behind the grid. Name and Size are read-only, so only the Convert tick
		/// box can be edited.
		/// </summary>
		private DataTable CreateDataTable (FileInfo[] inputFileList)
		{
			// Create a new DataTable titled 'Packages'.
			DataTable dataTable = new DataTable("Packages");

			// Create a DataColumn and set various properties.
			DataColumn column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name";
			column.ReadOnly = true;
			// Name is unique, so adding a second row with the same name throws a
			// ConstraintException. File names from one directory listing do not repeat.
			column.Unique = true;
			// Add the Column to the DataColumnCollection.
			dataTable.Columns.Add(column);

			// Create second column.
			column = new DataColumn();
			// Size is Int32 while FileInfo.Length is a long, so the column holds lengths only up
			// to Int32.MaxValue bytes.
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "Size";
			column.ReadOnly = true;
			// Add the Column to the DataColumnCollection.
			dataTable.Columns.Add(column);

			// Create third column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "Convert";
			column.ReadOnly = false;
			// Add the Column to the DataColumnCollection.
			dataTable.Columns.Add(column);

			DataRow row;
			foreach (FileInfo inputFile in inputFileList) 
			{
				row = dataTable.NewRow();
				row["Name"] = inputFile.Name; // this must match the order of column add above
				row["Size"] = inputFile.Length; // this must match the sort of column add above
				// Every package starts ticked, so by default a conversion takes all .zip files in
				// the folder.
				row["Convert"] = true;
				dataTable.Rows.Add(row);
			}

			return dataTable;
		}	
	
		/// <summary>
		/// The browser opens at the current input folder. Cancelling the browser leaves the folder
		/// and grid unchanged.
		/// </summary>
		private void SetInputFolder()
		{
			this.inputFolderBrowserDialog.SelectedPath = this.input.FullName;
			this.inputFolderBrowserDialog.Description = "Select the folder for importing SCORM .zip files...";

			this.inputFolderBrowserDialog.ShowNewFolderButton = false;

			DialogResult result = this.inputFolderBrowserDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				String folder = inputFolderBrowserDialog.SelectedPath;
				FileInfo[] files  = new DirectoryInfo(folder).GetFiles("*.zip");
				int count = files.Length;
				// A folder with no .zip files is rejected with a message, and the grid keeps its
				// previous rows and folder.
				if (count == 0)				
				{
					MessageBox.Show("The selected folder does not contain any .zip files.", "Empty Folder Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}										
				// The folder is updated together with the grid, so the names GetSelectedFiles
				// reads still resolve against the folder they were listed from.
				this.input = new DirectoryInfo(folder);
				DataTable dataTable = CreateDataTable(input.GetFiles("*.zip"));		
				DataView dataView = new DataView(dataTable);
				dataGridView1.DataSource = dataView;
				dataGridView1.Refresh();
			}
		}

		/// <summary>
		/// Shares the browser dialog with SetInputFolder, so each method resets the description and
		/// the new-folder button before showing it.
		/// </summary>
		private void SetOutputFolder ()
		{
			this.inputFolderBrowserDialog.SelectedPath = this.output.FullName;
			this.inputFolderBrowserDialog.Description = "Select the folder for exporting Common Cartridge .zip files...";

			this.inputFolderBrowserDialog.ShowNewFolderButton = true;

			// Try to create the output folder if it does not exist
			IOUtils utils = new IOUtils();
			// The current output folder is created first so the browser can open at it. Cancelling
			// keeps the previous output folder.
			if (!this.output.Exists)
			{
				utils.MakeDirectoriesInPath(this.output);
			}

			DialogResult result = this.inputFolderBrowserDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				String folder = inputFolderBrowserDialog.SelectedPath;
				this.output = new DirectoryInfo(folder);

				// Try to create the output folder if it does not exist
				if (!this.output.Exists)
				{
					// A folder picked in the browser is created here if it does not exist yet.
					utils.MakeDirectoriesInPath(this.output);
				}
			}
		}


		/// <summary>
		/// Fetches a one-line version file into the temp folder and compares it with the running
		/// assembly's version.
		/// </summary>
		private void CheckForUpdates()
		{
			Uri baseUri = new Uri(@"http://www.updates.example/scorm2cc");
			string file = @"version.inf";
			string uri = baseUri.OriginalString + "/" + file;
			string tempFile = String.Format("{0}\\{1}", Environment.ExpandEnvironmentVariables("%TEMP%"), file);

			// Delete the existing temporary file
			if (System.IO.File.Exists(tempFile))
			{
				// Removing any stale copy first means the File.Exists test below is true only when
				// this download succeeded. After a failed download the rest of the method is
				// skipped.
				System.IO.File.Delete(tempFile);
			}

			// Download the latest version number file
			try
			{
				WebClient webClient = new WebClient();
				webClient.DownloadFile(uri, tempFile);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Check Updates Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			// Check the version number in the downloaded file
			if (File.Exists(tempFile))
			{
				TextReader reader = new StreamReader(tempFile);
				// The version must be on the first line; an empty file gives null here.
				string remoteVersion = reader.ReadLine();
				reader.Close();

				File.Delete(tempFile);

				// Compared part by part, so 1.0.0.10 is newer than 1.0.0.9.
				System.Version upgradeVersionNumber;
				// Fails on null, which comes from an empty file, or on text that is not a version.
				// Either case is reported and the method returns.
				if (!System.Version.TryParse(remoteVersion, out upgradeVersionNumber))
				{
					MessageBox.Show(String.Format("Not a version number: {0}", remoteVersion), "Check Updates Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				System.Version v = assembly.GetName().Version;
				string localVersion = String.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.MinorRevision);										
				// Rebuilt from the same four parts as the status bar, so the number the user sees
				// is the number that is compared.
				System.Version localVersionNumber = new System.Version(localVersion);

				// compare version numbers
				if (localVersionNumber < upgradeVersionNumber) 
				{
					// offer the upgrade dialog to the user					
					DialogResult dialogResult = MessageBox.Show(String.Format("Upgrade from version {0} to {1} is now available. Upgrade now?", localVersion, remoteVersion), "Upgrade available", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					// Yes opens the download page with the shell's default handler; any other
					// answer does nothing.
					switch (dialogResult) 
					{
						case DialogResult.Yes :
							string url = "http://www.downloads.example/scorm2cc";
							try 
							{
								Process.Start(url);
							} 
							catch (System.ComponentModel.Win32Exception ex) 
							{
								if (ex.ErrorCode == -2147467259)
								{ 
									MessageBox.Show(ex.Message);
								}
							} 
							catch (System.Exception ex) 
							{
								MessageBox.Show(ex.Message);
							}
							break;

						default :
							break;
					}
				} 
				else 
				{
					// here we just say there are no upgrades available
					MessageBox.Show("There are no upgrades currently available. You have the latest version of SCORM 2 CC.", "No upgrade available", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Precondition: the WelcomeDialog must contain a CheckBox named showOnStartUpCheckBox.
		/// Otherwise controls[0] throws IndexOutOfRangeException or the cast throws
		/// InvalidCastException. The box is preset from the stored setting, and it is returned
		/// after the modal dialog closes.
		/// </summary>
		private CheckBox ShowWelcomeDialog()
		{
			WelcomeDialog dialog = new WelcomeDialog();
			String str = IOUtils.ReadSetting("showWelcomeDialogOnStartUp");
			bool check = Convert.ToBoolean(str);

			Control[] controls = dialog.Controls.Find("showOnStartUpCheckBox", true);
			CheckBox checkBox = (CheckBox)controls[0];
			checkBox.Checked = check;
			if (check)
			{
				checkBox.CheckState = CheckState.Checked;
			}
			else 
			{
				checkBox.CheckState = CheckState.Unchecked;
			}


			dialog.ShowDialog(this);

			return checkBox;
		}

		/// <summary>
		/// Wired to the documentation menu item in InitializeComponent.
		/// </summary>
		private void showWelcomeDialogMenuItem_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = ShowWelcomeDialog();
			checkBox.Enabled = false;
		}




		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.documentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.logFileButton = new System.Windows.Forms.ToolStripButton();
			this.checkUpdatesButton = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusStripVersionLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.inputGroupBox = new System.Windows.Forms.GroupBox();
			this.inputButton = new System.Windows.Forms.Button();
			this.inputLabel = new System.Windows.Forms.Label();
			this.inputIconBox = new System.Windows.Forms.PictureBox();
			this.inputFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.outputGroupBox = new System.Windows.Forms.GroupBox();
			this.outputButton = new System.Windows.Forms.Button();
			this.outputLabel = new System.Windows.Forms.Label();
			this.outputIconBox = new System.Windows.Forms.PictureBox();
			this.conversionGroupBox = new System.Windows.Forms.GroupBox();
			this.conversionButton = new System.Windows.Forms.Button();
			this.conversionLabel = new System.Windows.Forms.Label();
			this.conversionIconBox = new System.Windows.Forms.PictureBox();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.datGridLabel = new System.Windows.Forms.Label();
			this.ccAllianceLogo = new System.Windows.Forms.PictureBox();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.inputGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.inputIconBox)).BeginInit();
			this.outputGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.outputIconBox)).BeginInit();
			this.conversionGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.conversionIconBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ccAllianceLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						this.fileToolStripMenuItem,
																						this.optionToolStripMenuItem,
																						this.helpToolStripMenuItem});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											this.importToolStripMenuItem,
																											this.exportToolStripMenuItem,
																											this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
			this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// optionToolStripMenuItem
			// 
			this.optionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											this.optionsToolStripMenuItem,
																											this.showLogFileToolStripMenuItem});
			this.optionToolStripMenuItem.Name = "optionToolStripMenuItem";
			resources.ApplyResources(this.optionToolStripMenuItem, "optionToolStripMenuItem");
			// 
			// optionsToolStripMenuItem
			// 
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			// 
			// showLogFileToolStripMenuItem
			// 
			resources.ApplyResources(this.showLogFileToolStripMenuItem, "showLogFileToolStripMenuItem");
			this.showLogFileToolStripMenuItem.Name = "showLogFileToolStripMenuItem";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											this.documentationToolStripMenuItem,
																											this.aboutToolStripMenuItem,
																											this.checkForUpdatesToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// 
			// documentationToolStripMenuItem
			// 
			resources.ApplyResources(this.documentationToolStripMenuItem, "documentationToolStripMenuItem");
			this.documentationToolStripMenuItem.Name = "documentationToolStripMenuItem";
			this.documentationToolStripMenuItem.Click += new System.EventHandler(this.showWelcomeDialogMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// checkForUpdatesToolStripMenuItem
			// 
			this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
			resources.ApplyResources(this.checkForUpdatesToolStripMenuItem, "checkForUpdatesToolStripMenuItem");
			this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						this.logFileButton,
																						this.checkUpdatesButton});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// logFileButton
			// 
			this.logFileButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.logFileButton, "logFileButton");
			this.logFileButton.Name = "logFileButton";
			// 
			// checkUpdatesButton
			// 
			this.checkUpdatesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.checkUpdatesButton, "checkUpdatesButton");
			this.checkUpdatesButton.Name = "checkUpdatesButton";
			this.checkUpdatesButton.Click += new System.EventHandler(this.checkUpdatesButton_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						  this.statusStripVersionLabel,
																						  this.statusStripStatusLabel});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// statusStripVersionLabel
			// 
			this.statusStripVersionLabel.Name = "statusStripVersionLabel";
			resources.ApplyResources(this.statusStripVersionLabel, "statusStripVersionLabel");
			// 
			// statusStripStatusLabel
			// 
			this.statusStripStatusLabel.Name = "statusStripStatusLabel";
			resources.ApplyResources(this.statusStripStatusLabel, "statusStripStatusLabel");
			// 
			// inputGroupBox
			// 
			this.inputGroupBox.Controls.Add(this.inputButton);
			this.inputGroupBox.Controls.Add(this.inputLabel);
			this.inputGroupBox.Controls.Add(this.inputIconBox);
			resources.ApplyResources(this.inputGroupBox, "inputGroupBox");
			this.inputGroupBox.Name = "inputGroupBox";
			this.inputGroupBox.TabStop = false;
			// 
			// inputButton
			// 
			resources.ApplyResources(this.inputButton, "inputButton");
			this.inputButton.Name = "inputButton";
			this.inputButton.UseVisualStyleBackColor = true;
			this.inputButton.Click += new System.EventHandler(this.inputButton_Click);
			// 
			// inputLabel
			// 
			resources.ApplyResources(this.inputLabel, "inputLabel");
			this.inputLabel.MaximumSize = new System.Drawing.Size(120, 48);
			this.inputLabel.MinimumSize = new System.Drawing.Size(120, 48);
			this.inputLabel.Name = "inputLabel";
			// 
			// inputIconBox
			// 
			resources.ApplyResources(this.inputIconBox, "inputIconBox");
			this.inputIconBox.Name = "inputIconBox";
			this.inputIconBox.TabStop = false;
			// 
			// outputGroupBox
			// 
			this.outputGroupBox.Controls.Add(this.outputButton);
			this.outputGroupBox.Controls.Add(this.outputLabel);
			this.outputGroupBox.Controls.Add(this.outputIconBox);
			resources.ApplyResources(this.outputGroupBox, "outputGroupBox");
			this.outputGroupBox.Name = "outputGroupBox";
			this.outputGroupBox.TabStop = false;
			// 
			// outputButton
			// 
			resources.ApplyResources(this.outputButton, "outputButton");
			this.outputButton.Name = "outputButton";
			this.outputButton.UseVisualStyleBackColor = true;
			this.outputButton.Click += new System.EventHandler(this.outputButton_Click);
			// 
			// outputLabel
			// 
			resources.ApplyResources(this.outputLabel, "outputLabel");
			this.outputLabel.MaximumSize = new System.Drawing.Size(120, 48);
			this.outputLabel.MinimumSize = new System.Drawing.Size(120, 48);
			this.outputLabel.Name = "outputLabel";
			// 
			// outputIconBox
			// 
			resources.ApplyResources(this.outputIconBox, "outputIconBox");
			this.outputIconBox.Name = "outputIconBox";
			this.outputIconBox.TabStop = false;
			// 
			// conversionGroupBox
			// 
			this.conversionGroupBox.Controls.Add(this.conversionButton);
			this.conversionGroupBox.Controls.Add(this.conversionLabel);
			this.conversionGroupBox.Controls.Add(this.conversionIconBox);
			resources.ApplyResources(this.conversionGroupBox, "conversionGroupBox");
			this.conversionGroupBox.Name = "conversionGroupBox";
			this.conversionGroupBox.TabStop = false;
			// 
			// conversionButton
			// 
			resources.ApplyResources(this.conversionButton, "conversionButton");
			this.conversionButton.Name = "conversionButton";
			this.conversionButton.UseVisualStyleBackColor = true;
			this.conversionButton.Click += new System.EventHandler(this.conversionButton_Click);
			// 
			// conversionLabel
			// 
			resources.ApplyResources(this.conversionLabel, "conversionLabel");
			this.conversionLabel.MaximumSize = new System.Drawing.Size(120, 48);
			this.conversionLabel.MinimumSize = new System.Drawing.Size(120, 48);
			this.conversionLabel.Name = "conversionLabel";
			// 
			// conversionIconBox
			// 
			resources.ApplyResources(this.conversionIconBox, "conversionIconBox");
			this.conversionIconBox.Name = "conversionIconBox";
			this.conversionIconBox.TabStop = false;
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToOrderColumns = true;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
			this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.Name = "dataGridView1";
			// 
			// datGridLabel
			// 
			resources.ApplyResources(this.datGridLabel, "datGridLabel");
			this.datGridLabel.BackColor = System.Drawing.Color.Transparent;
			this.datGridLabel.MinimumSize = new System.Drawing.Size(200, 13);
			this.datGridLabel.Name = "datGridLabel";
			// 
			// ccAllianceLogo
			// 
			resources.ApplyResources(this.ccAllianceLogo, "ccAllianceLogo");
			this.ccAllianceLogo.Name = "ccAllianceLogo";
			this.ccAllianceLogo.TabStop = false;
			// 
			// MainWindow
			// 
			this.inputIconBox.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/folder_out.png"));
			this.outputIconBox.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/folder_into.png"));
			this.conversionIconBox.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/folder_gear.png"));
			this.importToolStripMenuItem.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/folder_out_16.png"));
			this.exportToolStripMenuItem.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/folder_into_16.png"));
			this.showLogFileToolStripMenuItem.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/document_text_16.png"));
			this.checkForUpdatesToolStripMenuItem.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/import_16.png"));

			this.logFileButton.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/document_text_16.png"));
			this.checkUpdatesButton.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/import_16.png"));
			this.ccAllianceLogo.Image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources/cca_64.png"));

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.ccAllianceLogo);
			this.Controls.Add(this.datGridLabel);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.conversionGroupBox);
			this.Controls.Add(this.outputGroupBox);
			this.Controls.Add(this.inputGroupBox);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "MainWindow";
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.inputGroupBox.ResumeLayout(false);
			this.inputGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.inputIconBox)).EndInit();
			this.outputGroupBox.ResumeLayout(false);
			this.outputGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.outputIconBox)).EndInit();
			this.conversionGroupBox.ResumeLayout(false);
			this.conversionGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.conversionIconBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ccAllianceLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
