/*
 * Drives the program's main window in a separate AppDomain and brings results back through that
 * domain's data slots. RunInProgramDomain creates the domain with a base directory ending in a
 * separator and the test's config file, runs one static action in it, reads the names that action
 * stored with Record, then unloads the domain. ShowWindow and Find are shared with ProgramTests.
 * The update test starts a Python stub server and points http_proxy at it, so HTTP requests the
 * window makes go to the stub.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using Alnodor.Scorm2CC;
using Alnodor.Scorm2CC.GUI;
using Xunit;

namespace Alnodor.Tests
{
	/// <summary>
	/// Drives the main window under Xvfb; what the window does is recorded in the domain's data and
	/// checked outside it.
	/// </summary>
	public class WindowTests
	{
		/// <summary>
		/// Runs the actions in a domain whose base directory ends with a separator, as s2cc.exe's
		/// does, so the program finds scorm2cc/ beside itself.
		/// </summary>
		private static object[] RunInProgramDomain(CrossAppDomainDelegate actions, params string[] results)
		{
			AppDomainSetup setup = new AppDomainSetup();
			// TrimEnd followed by one separator yields exactly one, whether or not the current
			// base directory already ends with it.
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			// The new domain reads the same config file as the test domain.
			setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			AppDomain domain = AppDomain.CreateDomain("s2cc", null, setup);
			try
			{
				domain.DoCallBack(actions);
				// Values are read before Unload, after which the domain's data can no longer be
				// reached.
				return results.Select(domain.GetData).ToArray();
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		private static void Record(string name, object value)
		{
			// Called inside the created domain, so the value lands in that domain's data; only
			// strings and booleans are recorded, which cross domains by value.
			AppDomain.CurrentDomain.SetData(name, value);
		}

		internal static MainWindow ShowWindow(DirectoryInfo input, DirectoryInfo output)
		{
			Scorm2ccDefaults defaults = new Scorm2ccDefaults();
			// Stylesheets come from the program's defaults, as a normal start would use.
			MainWindow window = new MainWindow(input, output, defaults.XslFileForScorm1p2, defaults.XslFileForScorm2004);
			window.Show();
			// Lets the window handle pending messages, such as its first layout, before the test
			// touches it.
			Application.DoEvents();
			return window;
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants and takes the first match; a missing name throws.
			return (T)parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void ConvertButtonConvertsTheTickedPackagesAndTheWindowWorksAfterwards()
		{
			object[] results = RunInProgramDomain(ConvertTwice, "first", "second");
			// Expected form: sorted zip names, whether the window is enabled, and the status text
			// without its prefix.
			Assert.Equal("course12.zip course2004.zip enabled conversion completed.", results[0]);
			// The second click must give the same result as the first.
			Assert.Equal(results[0], results[1]);
		}

		private static void ConvertTwice()
		{
			DirectoryInfo input = Packages.NewFolder();
			DirectoryInfo output = Packages.NewFolder();
			Packages.Write1p2(input, "course12.zip");
			Packages.Write2004(input, "course2004.zip");
			using (MainWindow window = ShowWindow(input, output))
			{
				foreach (string run in new[] { "first", "second" })
				{
					// Output is emptied before each click so each run's listing shows only what
					// that run wrote.
					foreach (DirectoryInfo converted in output.GetDirectories()) converted.Delete(true);
					foreach (FileInfo zip in output.GetFiles()) zip.Delete();
					Find<Button>(window, "conversionButton").PerformClick();
					Application.DoEvents();
					string zips = string.Join(" ", output.GetFiles("*.zip").Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
					// The second status item holds the conversion message; its SCORM 2 CC prefix
					// is stripped before recording.
					string status = ((StatusStrip)Find<Control>(window, "statusStrip1")).Items[1].Text;
					Record(run, zips + (window.Enabled ? " enabled " : " disabled ") + status.Replace("SCORM 2 CC ", ""));
				}
				window.Close();
			}
		}

		[Fact]
		public void CheckForUpdatesComparesTheServedVersionPartByPart()
		{
			DirectoryInfo updates = Packages.NewFolder();
			Directory.CreateDirectory(Path.Combine(updates.FullName, "scorm2cc"));
			// A port from 20000 to 29999, since Next's upper bound is exclusive.
			int port = new Random().Next(20000, 30000);
			// The stub lies four levels above the test binaries' folder and is given the folder to
			// serve and the port.
			string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/update_server.py");
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			using (Process server = Process.Start(new ProcessStartInfo("python3", stub + " " + updates.FullName + " " + port) { UseShellExecute = false }))
			{
				try
				{
					// Waits up to about five seconds, 50 tries of 100 ms, for the stub to accept
					// connections.
					for (int tries = 0; tries < 50 && !Listening(port); tries++) System.Threading.Thread.Sleep(100);
					// Environment variables are per process, so the domain created below sees this
					// proxy too.
					Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
					// CheckForUpdatesTwice writes each version to this file inside the served
					// folder.
					Environment.SetEnvironmentVariable("S2CC_TEST_VERSION_FILE", Path.Combine(updates.FullName, "scorm2cc/version.inf"));
					object[] results = RunInProgramDomain(CheckForUpdatesTwice, "1.0.1.0", "0.99.0.0");
					Assert.Equal(new object[] { "Upgrade available", "No upgrade available" }, results);
				}
				finally
				{
					// Restores the earlier value; if it was null, the variable is removed again.
					Environment.SetEnvironmentVariable("http_proxy", proxy);
					server.Kill();
				}
			}
		}

		private static bool Listening(int port)
		{
			try
			{
				// A successful connection means the stub is listening; a refused one throws
				// SocketException.
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>
		/// Serves each version in turn, presses the toolbar's update button and records the caption
		/// of the message box that answers, then closes it with No.
		/// </summary>
		private static void CheckForUpdatesTwice()
		{
			using (MainWindow window = ShowWindow(Packages.NewFolder(), Packages.NewFolder()))
			{
				foreach (string version in new[] { "1.0.1.0", "0.99.0.0" })
				{
					// The newline-terminated version is written before each click so the stub
					// serves it.
					File.WriteAllText(Environment.GetEnvironmentVariable("S2CC_TEST_VERSION_FILE"), version + "\n");
					// A Windows Forms timer ticks on the UI thread, so it keeps running while the
					// message box's modal loop is active.
					Timer timer = new Timer();
					timer.Interval = 100;
					timer.Tick += delegate
					{
						// The first open form other than the main window is taken as the message
						// box.
						Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != window);
						if (box == null) return;
						timer.Stop();
						Record(version, box.Text);
						box.DialogResult = DialogResult.No;
					};
					// Started before the click because the click does not return until the message
					// box is closed.
					timer.Start();
					((ToolStrip)Find<Control>(window, "toolStrip1")).Items["checkUpdatesButton"].PerformClick();
					// Disposed each round so the next version gets a fresh timer.
					timer.Dispose();
				}
				window.Close();
			}
		}

		[Fact]
		public void WelcomeDialogCheckBoxWritesTheSettingAndClosesOnOk()
		{
			object[] results = RunInProgramDomain(ToggleWelcomeCheckBox, "written", "enabled");
			// Ticking the box must write "true" into the config file, and the window must be
			// enabled again once the dialog closes.
			Assert.Equal(new object[] { "true", true }, results);
		}

		private static void ToggleWelcomeCheckBox()
		{
			using (MainWindow window = ShowWindow(Packages.NewFolder(), Packages.NewFolder()))
			{
				// The setting is read back from the config file beside the program assembly.
				string config = typeof(MainWindow).Assembly.Location + ".config";
				// Queued rather than run now: it executes from the message loop while the welcome
				// dialog opened below is showing.
				window.BeginInvoke((MethodInvoker)delegate
				{
					Form welcome = Application.OpenForms.OfType<WelcomeDialog>().Single();
					// Ticking the box is expected to save the setting at once, before OK is
					// pressed.
					Find<CheckBox>(welcome, "showOnStartUpCheckBox").Checked = true;
					XmlDocument document = new XmlDocument();
					document.Load(config);
					Record("written", document.SelectSingleNode("//appSettings/add[@key='showWelcomeDialogOnStartUp']/@value").Value);
					Find<Button>(welcome, "okButton").PerformClick();
				});
				// Help > Documentation shows the welcome dialog again.
				((MenuStrip)Find<Control>(window, "menuStrip1")).Items.OfType<ToolStripMenuItem>().Last().DropDownItems[0].PerformClick();
				// Handles the remaining messages so the window's state is current before it is
				// recorded.
				Application.DoEvents();
				Record("enabled", window.Enabled);
				window.Close();
			}
		}
	}
}
