/*
 * Windows Mobile form that shows live battery readings as text, plots the chosen quantities on a
 * two-axis chart and can warn when discharge current passes a user threshold. A Monitor worker
 * thread, started and aborted by this form, calls evUpdateBatteryStatus with each new reading.
 * Every UI step marshals itself onto the UI thread with Invoke, so the worker blocks until each
 * step has run, in order. User choices are kept in the current user's registry key, and reloaded
 * before anything starts because loading them fires the same change handlers the user does. While
 * "continue session after reset" is on, each reading also rewrites a binary session file next to
 * the executable. The next launch offers to resume from that file, and stopping or exiting deletes
 * it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Microsoft.Win32;

using C1.Win.C1Chart;
using Microsoft.WindowsCE.Forms;

using PointF = C1.Win.C1Chart.PointF;

namespace PowerGuard
{
	/// <summary>
	/// The Monitor built in the constructor gets this form as its IBatteryStatusEv sink, so
	/// readings arrive here on the worker thread, not the UI thread.
	/// </summary>
	public class PowerGuard : System.Windows.Forms.Form,
		IBatteryStatusEv
	{
		/// <summary>
		/// The three delegate shapes used to re-invoke status, parameterless and integer methods on
		/// the UI thread.
		/// </summary>
		private delegate void SetStatusCallback(SYSTEM_POWER_STATUS_EX2 status);
		private delegate void SetVoidCallback();
		private delegate void SetIntCallback(int iValue);

		/// <summary>
		/// Capacity of every chart series. Once a series holds 30 points, each new reading shifts
		/// the oldest one out.
		/// </summary>
		private const int iMaxPoints = 30;
		
		/// <summary>
		/// Series on chart group 0, the primary Y axis. SetupGraph creates only the one that
		/// cmbPrimaryY selects. The others stay null or keep pointing at a series that ResetGraphs
		/// removed.
		/// </summary>
		private C1.Win.C1Chart.ChartDataSeries dsCurrent;
		private C1.Win.C1Chart.ChartDataSeries dsTemperature;
		private C1.Win.C1Chart.ChartDataSeries dsVoltage;
		private C1.Win.C1Chart.ChartDataSeries dsRemaining;
		private C1.Win.C1Chart.ChartDataSeries dsCurrent1;
		private C1.Win.C1Chart.ChartDataSeries dsTemperature1;
		private C1.Win.C1Chart.ChartDataSeries dsVoltage1;
		private C1.Win.C1Chart.ChartDataSeries dsRemaining1;
		/// <summary>
		/// Held by UpdateGraph around the current-series update, and by ChangeCurrentSigns while it
		/// negates the same points.
		/// </summary>
		private static Mutex m_mutex = new Mutex(); //synchronizing Thread/UI access for chart
		/// <summary>
		/// Created once in the constructor and reused for every session; only the thread that runs
		/// it is recreated.
		/// </summary>
		private Monitor m_monitor;
		/// <summary>
		/// Null means no worker is running. StartMonitor creates a thread only when this is null,
		/// and StopMonitor nulls it after the join.
		/// </summary>
		private Thread m_monitorThread;
		
		/// <summary>
		/// Number of filled slots in each quantity's series, from 0 to iMaxPoints. The primary and
		/// secondary series of the same quantity share one counter and receive identical points.
		/// SetupGraph zeroes these counters, and a resumed session restores them.
		/// </summary>
		private int m_iCurrentCounter;
		private int m_iTemperatureCounter;
		private int m_iVoltageCounter;
		private int m_iRemainingCounter;

		/// <summary>
		/// Seconds the session has been running; UpdateSessionTime formats it as hh:mm:ss and
		/// PersistSession stores it.
		/// </summary>
		private int m_iSessionTime;

		/// <summary>
		/// Positive mA limit the user types in. int.MaxValue while the warning is off, so the
		/// negated comparison value in UpdateNotification is the lowest int but one.
		/// </summary>
		private int	m_iCurrentWarningThreshold = int.MaxValue;

		private bool m_bCurrentWarning;
		/// <summary>
		/// Set when a notification is shown and cleared by any response, so a sustained
		/// over-threshold current raises one bubble, not one per reading.
		/// </summary>
		private bool m_bNotificationPending;
		private bool m_bMonitoring;
		/// <summary>
		/// Cleared while LoadSettings fills the controls. Their change handlers call SaveSettings,
		/// and without this flag they would write half-loaded values back to the registry.
		/// </summary>
		private bool m_bAllowSaveSettings = true;

		/// <summary>
		/// Folder of the executable with a trailing separator; the session file "PowerGuard.tmp" is
		/// built from it.
		/// </summary>
		private string m_strPath;
		/// <summary>
		/// Registry path under HKEY_CURRENT_USER holding every setting; CreateSubKey opens it or
		/// creates it on first use.
		/// </summary>
		private string m_strKeyName = @"Software\Zenledor\PowerGuard";
		
		private Notification m_ntfCurrent;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabText;
		private System.Windows.Forms.TabPage tabGraphics;
		private System.Windows.Forms.TabPage tabAbout;
		private System.Windows.Forms.TextBox txtBattRemaining;
		private System.Windows.Forms.ProgressBar prgBattLife;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabControl;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtBatteryCurrent;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ComboBox cmbSecMin;
		private System.Windows.Forms.ComboBox cmbNumber;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtChemistry;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTemperature;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox txtBatteryVoltage;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtACLineStatus;
		private System.Windows.Forms.TextBox txtBatteryStatus;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private C1.Win.C1Chart.C1Chart c1BatteryChart;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.TextBox txtCurrentThreshold;
		private System.Windows.Forms.CheckBox chkCurrentWarning;
		private Microsoft.WindowsCE.Forms.Notification ntfCurrent;
		private System.Windows.Forms.CheckBox chkLogToFile;
		private System.Windows.Forms.ComboBox cmbCurrentSign;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtSessionTime;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cmbPrimaryY;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cmbSecondaryY;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.CheckBox chkAutoStart;

		/// <summary>
		/// The order below matters. The Monitor must exist before LoadSettings, because setting the
		/// interval combos fires SetUpdateFrequency, which calls into it. The notification and
		/// settings must be ready before CheckForPersistedSession, which may start monitoring at
		/// once.
		/// </summary>
		public PowerGuard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The assembly's full file name is cut back to its folder plus a trailing separator,
			// e.g. "\Program Files\PG\PowerGuard.exe" becomes "\Program Files\PG\"; the session
			// file path is built from it.
			m_strPath = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			m_strPath = m_strPath.Remove(m_strPath.LastIndexOf(Path.DirectorySeparatorChar), m_strPath.Length - m_strPath.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar;

			//construct new instance of monitor
			m_monitor = new Monitor(this);

			//get rid of old style AppData entries
			DiscardOldSettings();

			//load user's settings
			LoadSettings();

			//construct notification form
			ConstructNotification();

			//check if there was an active session
			CheckForPersistedSession();
		}

		/// <summary>
		/// Removes four obsolete value names. DeleteValue throws ArgumentException when a name is
		/// absent, so each delete is tried on its own and a missing name is ignored.
		/// </summary>
		private void DiscardOldSettings()
		{
			RegistryKey hkcu = Registry.CurrentUser.CreateSubKey(m_strKeyName);

			string[] keys = {"ShowCurrent", 
							"ShowRemaining", 
							"ShowTemperature", 
							"ShowVoltage"};
			foreach (string key in keys)
			{
				try
				{
					hkcu.DeleteValue(key);			
				}
				catch (ArgumentException)
				{
				}
			}
		}

		/// <summary>
		/// Each assignment below can fire that control's change handler, and with saving suspended
		/// those handlers only update the UI and the Monitor. The defaults are: current on the
		/// primary axis, temperature on the secondary, index 3 of cmbNumber ("15"), and seconds,
		/// which gives a 15 s interval.
		/// </summary>
		private void LoadSettings()
		{
			m_bAllowSaveSettings = false;
			RegistryKey hkcu = Registry.CurrentUser.CreateSubKey(m_strKeyName);

			//set selection
			cmbPrimaryY.SelectedIndex = Convert.ToInt32(hkcu.GetValue("PrimaryY", 0));
			cmbSecondaryY.SelectedIndex = Convert.ToInt32(hkcu.GetValue("SecondaryY", 2));
			// The threshold text is set before the warning checkbox, because checking the box runs
			// chkCurrentWarning_CheckStateChanged, which parses this text.
			txtCurrentThreshold.Text = Convert.ToString(hkcu.GetValue("CurrentThreshold", ""));
			chkCurrentWarning.Checked = Convert.ToBoolean(hkcu.GetValue("CurrentWarning", false));
			// Setting this runs chkAutoStart_CheckStateChanged, which deletes the startup shortcut
			// and recreates it when checked.
			chkAutoStart.Checked = Convert.ToBoolean(hkcu.GetValue("AutoStart", false));
			chkLogToFile.Checked = Convert.ToBoolean(hkcu.GetValue("LogToFile", false));
			// Fires cmbCurrentSign_SelectedIndexChanged. Its sign flip does nothing here because
			// m_bMonitoring is still false.
			cmbCurrentSign.SelectedIndex = Convert.ToInt32(hkcu.GetValue("CurrentSign", 0));
			// cmbNumber is set before cmbSecMin because the cmbSecMin handler reads
			// cmbNumber.Items at the selected index, and a SelectedIndex of -1 there would throw.
			cmbNumber.SelectedIndex = Convert.ToInt32(hkcu.GetValue("UpdateFreqNumber", 3));
			cmbSecMin.SelectedIndex = Convert.ToInt32(hkcu.GetValue("UpdateFreqMinSec", 0));
			txtSessionTime.Text = "";

			m_bAllowSaveSettings = true;
		}

		/// <summary>
		/// Every setting is written whenever any one control changes, so the registry always
		/// mirrors the whole Control tab.
		/// </summary>
		private void SaveSettings()
		{
			//is false if settings are being loaded;
			//save settings only when selected or input
			if (m_bAllowSaveSettings)
			{
				RegistryKey hkcu = Registry.CurrentUser.CreateSubKey(m_strKeyName);
				hkcu.SetValue("PrimaryY", cmbPrimaryY.SelectedIndex);
				hkcu.SetValue("SecondaryY", cmbSecondaryY.SelectedIndex);
				hkcu.SetValue("CurrentWarning", chkCurrentWarning.Checked);
				hkcu.SetValue("LogToFile", chkLogToFile.Checked);
				hkcu.SetValue("AutoStart", chkAutoStart.Checked);
				hkcu.SetValue("CurrentSign", cmbCurrentSign.SelectedIndex);
				hkcu.SetValue("UpdateFreqNumber", cmbNumber.SelectedIndex);
				hkcu.SetValue("UpdateFreqMinSec", cmbSecMin.SelectedIndex);
				hkcu.SetValue("CurrentThreshold", txtCurrentThreshold.Text);
				hkcu.Close();
			}
		}

		/// <summary>
		/// Runs on the monitor thread. Each call below performs its own blocking Invoke, so the
		/// steps run on the UI thread strictly in this order. PersistSession comes last so the
		/// saved file contains the points this reading just added.
		/// </summary>
		public void evUpdateBatteryStatus(SYSTEM_POWER_STATUS_EX2 status)
		{
			SetCurrentBattery(status);
			SetVoltageBattery(status);
			SetRemainingBattery(status);

			SetBatteryChemistry(status);
			SetBatteryTemperature(status);
			SetACLineStatus(status);
			SetBatteryStatus(status);
			// Must run before UpdateGraph: UpdateSessionTime only adds time once a series counter
			// is non-zero, and UpdateGraph raises those counters, so the first reading of a session
			// counts as zero seconds.
			UpdateSessionTime();
			
			UpdateGraph(status);
			UpdateNotification(status);
			
			PersistSession();
		}

		/// <summary>
		/// When called from the worker, the method wraps itself in a delegate and blocks in Invoke.
		/// The UI thread then reruns it, sees InvokeRequired as false and writes the text. The
		/// other Set methods below follow the same pattern.
		/// </summary>
		private void SetCurrentBattery(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (txtBatteryCurrent.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(SetCurrentBattery);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				// The conversions to text are done by the Battery helper; this method only adds
				// the ": " prefix that the labels expect.
				txtBatteryCurrent.Text = ": " + 
					Battery.BatteryCurrentToString(status);
			}

		}

		private void SetACLineStatus(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (txtACLineStatus.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(SetACLineStatus);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				txtACLineStatus.Text = ": " +
					Battery.ACLineStatusToString(status);
			}
		}

		private void SetBatteryStatus(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (txtBatteryStatus.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(SetBatteryStatus);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				txtBatteryStatus.Text = ": " + 
					Battery.BatteryFlagToString(status);
			}
		}

		private void SetVoltageBattery(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (txtBatteryVoltage.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(SetVoltageBattery);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				txtBatteryVoltage.Text = ": " + 
					Battery.BatteryVoltageToString(status);
				
			}
		}

		private void SetRemainingBattery(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (prgBattLife.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(SetRemainingBattery);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				// An unknown level (0xFF) leaves the bar empty; the text shows it as unknown.
				prgBattLife.Value = status.BatteryLifePercent == (int)BATTERY_PERCENTAGE.BATTERY_PERCENTAGE_UNKNOWN ?
					0 : status.BatteryLifePercent;
				txtBattRemaining.Text = ": " +
					Battery.BatteryLifePercentToString(status) + "%";
			}
		}

		private void SetBatteryChemistry(SYSTEM_POWER_STATUS_EX2 
			status)
		{
			// thread safe GUI update
			if (txtChemistry.InvokeRequired)
			{
				SetStatusCallback d = 
					new SetStatusCallback(SetBatteryChemistry);

				object[] args = { status };
				this.Invoke(d, args);
			}
			else
			{
				// Chemistry is shown in parentheses beside the "Battery Power" label rather than
				// with a colon prefix.
				txtChemistry.Text = "(" + 
					Battery.BatteryChemistryToString(status) + ")";
			}
		}

		private void SetBatteryTemperature(SYSTEM_POWER_STATUS_EX2 
			status)
		{
			// thread safe GUI update
			if (txtTemperature.InvokeRequired)
			{
				SetStatusCallback d = 
					new SetStatusCallback(SetBatteryTemperature);

				object[] args = {status};
				this.Invoke(d, args);
			}
			else
			{
				txtTemperature.Text = ": " + 
					Battery.BatteryTemperatureToString(status);
					
			}
		}

		/// <summary>
		/// Explicit exit deletes the session file, so the next launch starts fresh. Closing the
		/// window by other means only stops the worker, which keeps the file for a resume.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			ExitWorkers();
			DeletePersistedData();
			Close();
		}

		/// <summary>
		/// Abort ends the worker wherever it is, and Join waits until it has really stopped before
		/// the form goes on tearing down.
		/// </summary>
		private void ExitWorkers()
		{
			if (m_monitorThread != null)
			{
				m_monitorThread.Abort();
				m_monitorThread.Join();
			}
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			// One button both starts and stops; m_bMonitoring decides which, and StartMonitor and
			// StopMonitor change the caption to match.
			if (!m_bMonitoring)
			{
				StartMonitor(false);
			}
			else
			{
				StopMonitor();
			}
		}

		private void DisableYAxisSelection()
		{
			cmbPrimaryY.Enabled = false;
			cmbSecondaryY.Enabled = false;
		}

		private void DisableFreqSelection()
		{
			cmbNumber.Enabled = false;
			cmbSecMin.Enabled = false;
		}
	
		private void DisableLogSelection()
		{
			chkLogToFile.Enabled = false;
		}


		private void EnableYAxisSelection()
		{
			cmbPrimaryY.Enabled = true;
			cmbSecondaryY.Enabled = true;
		}

		private void EnableFreqSelection()
		{
			cmbNumber.Enabled = true;
			cmbSecMin.Enabled = true;
		}
	
		private void EnableLogSelection()
		{
			chkLogToFile.Enabled = true;
		}

		/// <summary>
		/// The axis, interval and logging controls are locked for the whole session, because
		/// UpdateGraph and the session file both read them on every reading. SetupGraph creates
		/// fresh series and zeroes the counters. On a resume, LoadPersistedData then fills those
		/// series and overwrites the counters and session time, which is why it must come after
		/// both.
		/// </summary>
		private void StartMonitor(bool bResumeSession)
		{
			DisableYAxisSelection();
			DisableFreqSelection();
			DisableLogSelection();

			SetUpdateFrequency();
			SetupGraph();

			//initialize data
			m_iSessionTime = 0;

			//use this to restore state
			if (bResumeSession)
			{
				LoadPersistedData();
				// A resumed session keeps monitoring with the window hidden.
				this.Hide();
			}

			//create thread that monitors
			if (m_monitorThread == null)
			{
				m_monitorThread = new Thread(
					new ThreadStart(m_monitor.ThreadRun));
				m_monitorThread.Start();
				statusBar.Text = "Monitoring";
			}

			btnStart.Text = "Stop Monitor";
			m_bMonitoring = true;
		}

		/// <summary>
		/// Nulling the thread field lets the next StartMonitor create a new worker. ResetData
		/// removes the chart series, and deleting the session file stops a later launch from
		/// offering to resume a session the user ended.
		/// </summary>
		private void StopMonitor()
		{
			if (m_monitorThread != null)
			{
				m_monitorThread.Abort();
				m_monitorThread.Join();
				m_monitorThread = null;
			}

			statusBar.Text = "Not Monitoring";
			ResetData();
			DeletePersistedData();
			
			EnableYAxisSelection();
			EnableFreqSelection();
			EnableLogSelection();
			
			btnStart.Text = "Start Monitor";
			m_bMonitoring = false;
		}

		/// <summary>
		/// Does something only while a worker exists. StopMonitor clears the field before
		/// StartMonitor runs, so the SetUpdateFrequency call inside StartMonitor does not recurse
		/// back into here. A restart discards the plotted history and the session file.
		/// </summary>
		private void RestartMonitoring()
		{
			if (m_monitorThread != null)
			{
				StopMonitor();
				StartMonitor(false);
			}
		}

		private void ResetData()
		{
			txtChemistry.Text ="";
			txtBattRemaining.Text = "";
			txtBatteryCurrent.Text = "";
			txtBatteryVoltage.Text = "";
			txtACLineStatus.Text = "";
			txtBatteryStatus.Text = "";
			txtTemperature.Text = "";
			prgBattLife.Value = 0;
			txtSessionTime.Text = "";

			ResetGraphs();
		}

		/// <summary>
		/// Removes every series from both groups; the ds fields keep their old references until
		/// SetupGraph assigns new series.
		/// </summary>
		private void ResetGraphs()
		{
			c1BatteryChart.ChartGroups[0].ChartData.SeriesList.Clear();
			c1BatteryChart.ChartGroups[1].ChartData.SeriesList.Clear();
		}
		
		/// <summary>
		/// Converts the interval to seconds for the Monitor. For example, item "15" with minutes
		/// (index 1) gives 15 * 60 = 900 s. Any other unit index, including -1 during loading,
		/// leaves the number as seconds.
		/// </summary>
		private void SetUpdateFrequency()
		{
			uint iUpdateFreq = uint.Parse(
				cmbNumber.Items[cmbNumber.SelectedIndex].ToString());

			//0: selected second(s)
			//1: selected minute(s)
			if (cmbSecMin.SelectedIndex == 1)
				iUpdateFreq = iUpdateFreq * 60;
			
			m_monitor.SetUpdateFrequency(iUpdateFreq);

			RestartMonitoring();
		}

		private void cmbNumber_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetUpdateFrequency();
			SaveSettings();
		}

		private void cmbSecMin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetUpdateFrequency();
			SaveSettings();
		}

		/// <summary>
		/// The X axis is measured in the chosen unit. The newest point sits at X = 0 and each older
		/// point lies one interval number further left. With "15" seconds the 30 points span -435
		/// to 0, and UnitMajor = 10 * 15 = 150 puts a tick every ten readings.
		/// </summary>
		private void SetupGraph()
		{
			if (cmbSecMin.SelectedIndex == 0)
				c1BatteryChart.ChartArea.AxisX.Text = "[s]";
			else
				c1BatteryChart.ChartArea.AxisX.Text = "[min]";

			int iUpdateFreq = int.Parse(
				cmbNumber.Items[cmbNumber.SelectedIndex].ToString());

			c1BatteryChart.ChartArea.AxisX.UnitMajor = 10 * iUpdateFreq;
			c1BatteryChart.ChartArea.AxisX.UnitMinor = 
				c1BatteryChart.ChartArea.AxisX.UnitMajor;

			// Cases 0 to 3 follow the item order of cmbPrimaryY (current, voltage, temperature,
			// remaining). Each quantity gets the same label, shape and colour on either axis.
			switch (cmbPrimaryY.SelectedIndex)
			{
				case 0: // <current>
					dsCurrent = 
						c1BatteryChart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
					dsCurrent.PointData.Length = iMaxPoints;
					dsCurrent.Label = "Current [mA]";
					dsCurrent.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Dot;
					dsCurrent.SymbolStyle.Color = Color.Coral;
					dsCurrent.LineStyle.Color = Color.Coral;
					dsCurrent.SymbolStyle.Size = 2;
					break;
				case 1: // <voltage>
					dsVoltage = 
						c1BatteryChart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
					dsVoltage.PointData.Length = iMaxPoints;
					dsVoltage.Label = "Voltage [mV]";
					dsVoltage.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Circle;
					dsVoltage.SymbolStyle.Color = Color.LawnGreen;
					dsVoltage.LineStyle.Color = Color.LawnGreen;
					dsVoltage.SymbolStyle.Size = 2;
					break;
				case 2: // <temperature>
					dsTemperature = 
						c1BatteryChart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
					dsTemperature.PointData.Length = iMaxPoints;
					dsTemperature.Label = "Temp [°C]";
					dsTemperature.SymbolStyle.Shape = 	
						C1.Win.C1Chart.SymbolShapeEnum.Box;
					dsTemperature.SymbolStyle.Color = Color.MidnightBlue;
					dsTemperature.LineStyle.Color = Color.MidnightBlue;
					dsTemperature.SymbolStyle.Size = 2;
					break;
				case 3: // <remaining>
					dsRemaining = 
						c1BatteryChart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
					dsRemaining.PointData.Length = iMaxPoints;
					dsRemaining.Label = "Remain [%]";
					dsRemaining.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Diamond;
					dsRemaining.SymbolStyle.Color = Color.DeepPink;
					dsRemaining.LineStyle.Color = Color.DeepPink;
					dsRemaining.SymbolStyle.Size = 2;
					break;
			}

			switch (cmbSecondaryY.SelectedIndex)
			{

				case 0: // <current>
					dsCurrent1 = 
						c1BatteryChart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
					dsCurrent1.PointData.Length = iMaxPoints;
					dsCurrent1.Label = "Current [mA]";
					dsCurrent1.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Dot;
					dsCurrent1.SymbolStyle.Color = Color.Coral;
					dsCurrent1.LineStyle.Color = Color.Coral;
					dsCurrent1.SymbolStyle.Size = 2;
					break;
				case 1: // <voltage>
					dsVoltage1 = 
						c1BatteryChart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
					dsVoltage1.PointData.Length = iMaxPoints;
					dsVoltage1.Label = "Voltage [mV]";
					dsVoltage1.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Circle;
					dsVoltage1.SymbolStyle.Color = Color.LawnGreen;
					dsVoltage1.LineStyle.Color = Color.LawnGreen;
					dsVoltage1.SymbolStyle.Size = 2;
					break;
				case 2: // <temperature>
					dsTemperature1 = 
						c1BatteryChart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
					dsTemperature1.PointData.Length = iMaxPoints;
					dsTemperature1.Label = "Temp [°C]";
					dsTemperature1.SymbolStyle.Shape = 	
						C1.Win.C1Chart.SymbolShapeEnum.Box;
					dsTemperature1.SymbolStyle.Color = Color.MidnightBlue;
					dsTemperature1.LineStyle.Color = Color.MidnightBlue;
					dsTemperature1.SymbolStyle.Size = 2;
					break;
				case 3: // <remaining>
					dsRemaining1 = 
						c1BatteryChart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
					dsRemaining1.PointData.Length = iMaxPoints;
					dsRemaining1.Label = "Remain [%]";
					dsRemaining1.SymbolStyle.Shape = 
						C1.Win.C1Chart.SymbolShapeEnum.Diamond;
					dsRemaining1.SymbolStyle.Color = Color.DeepPink;
					dsRemaining1.LineStyle.Color = Color.DeepPink;
					dsRemaining1.SymbolStyle.Size = 2;
					break;

				case 4: //none
					break;
			}

			// Every counter restarts at zero with the new, empty series. UpdateSessionTime relies
			// on this zero to skip counting time for the first reading.
			m_iCurrentCounter = 0;
			m_iTemperatureCounter = 0;
			m_iVoltageCounter = 0;
			m_iRemainingCounter = 0;
		}

		private void UpdateYScale()
		{
			int iMaxScale = int.MinValue;
			int iMinScale = int.MaxValue;
			int i;
			int j;
			int k;
			int l;
			int m;
			int n;
			int o;
			int p;
			int q;
			int r;
			int t;
			
			// max/min for all series
			if (dsVoltage.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{

				m = dsVoltage.PointData.Length;
				for (i = 0; i < m-1 /*otherwise scale would be too big*/; i++)
				{
					l = (int)((PointF) dsVoltage.PointData[i]).Y;
					if (iMaxScale < l)
						iMaxScale = l;
					if (iMinScale > l)
						iMinScale = l;
				}
			}

			if (dsCurrent.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{

				n = dsCurrent.PointData.Length;
				for (j = 0; j < n-1; j++)
				{
					o = (int)((PointF) dsCurrent.PointData[j]).Y;
					if (iMaxScale < o)
						iMaxScale = o;
					if (iMinScale > o)
						iMinScale = o;
				}
			}

			if (dsTemperature.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{
				
				p = dsTemperature.PointData.Length;
				for (k = 0; k < p-1; k++)
				{
					q = (int)((PointF) dsTemperature.PointData[k]).Y + 1;
					if (iMaxScale < q)
						iMaxScale = q;
					if (iMinScale > q)
						iMinScale = q;
				}
			}

			if (dsRemaining.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{
				r = dsRemaining.PointData.Length;
				for (m = 0; m < r-1; m++)
				{
					t = (int)((PointF) dsRemaining.PointData[m]).Y;
					if (iMaxScale < t)
						iMaxScale = t;
					if (iMinScale > t)
						iMinScale = t;
				}
			}

			c1BatteryChart.ChartArea.AxisY.Max = iMaxScale;
			c1BatteryChart.ChartArea.AxisY.Min = iMinScale;
		}

		private void UpdateY2Scale()
		{
			int iMaxScale = int.MinValue;
			int iMinScale = int.MaxValue;
			int i;
			int j;
			int k;
			int l;
			int m;
			int n;
			int o;
			int p;
			int q;
			int r;
			int t;
			
			// max/min for all series
			if (dsVoltage1.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{

				m = dsVoltage.PointData.Length;
				for (i = 0; i < m-1 /*otherwise scale would be too big*/; i++)
				{
					l = (int)((PointF) dsVoltage.PointData[i]).Y;
					if (iMaxScale < l)
						iMaxScale = l;
					if (iMinScale > l)
						iMinScale = l;
				}
			}

			if (dsCurrent1.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{

				n = dsCurrent.PointData.Length;
				for (j = 0; j < n-1; j++)
				{
					o = (int)((PointF) dsCurrent.PointData[j]).Y;
					if (iMaxScale < o)
						iMaxScale = o;
					if (iMinScale > o)
						iMinScale = o;
				}
			}

			if (dsTemperature1.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{
				
				p = dsTemperature.PointData.Length;
				for (k = 0; k < p-1; k++)
				{
					q = (int)((PointF) dsTemperature.PointData[k]).Y + 1;
					if (iMaxScale < q)
						iMaxScale = q;
					if (iMinScale > q)
						iMinScale = q;
				}
			}

			if (dsRemaining1.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show) 
			{
				r = dsRemaining.PointData.Length;
				for (m = 0; m < r-1; m++)
				{
					t = (int)((PointF) dsRemaining.PointData[m]).Y;
					if (iMaxScale < t)
						iMaxScale = t;
					if (iMinScale > t)
						iMinScale = t;
				}
			}

			c1BatteryChart.ChartArea.AxisY2.Max = iMaxScale;
			c1BatteryChart.ChartArea.AxisY2.Min = iMinScale;
		}

		/// <summary>
		/// Unlike the Set methods, this returns right after Invoke, and the worker continues once
		/// the UI thread has run the whole update. Each quantity goes through two phases. While its
		/// counter is below iMaxPoints, the new point goes into slot counter and the earlier slots
		/// move left. Once full, every slot takes its right neighbour's point moved left, which
		/// drops slot 0, and the new point goes into slot 29. Example at interval 5: after three
		/// readings the X values are -10, -5, 0.
		/// </summary>
		private void UpdateGraph(SYSTEM_POWER_STATUS_EX2 status)
		{
			// thread safe GUI update
			if (c1BatteryChart.InvokeRequired)
			{
				SetStatusCallback d = new SetStatusCallback(UpdateGraph);

				object[] args = { status };
				this.Invoke(d, args);
				return;
			}

			// Repainting is suspended while many points move, and turned back on at the end, so
			// the chart redraws once per reading.
			c1BatteryChart.Repaint = false;

			// The raw combo number, not seconds, is the X step, matching the unit that SetupGraph
			// wrote on the axis.
			int iUpdateFreq = int.Parse(
				cmbNumber.Items[cmbNumber.SelectedIndex].ToString());

			m_mutex.WaitOne();

			//draw current values
			int iCurrent = cmbCurrentSign.SelectedIndex == 0 ? 
				status.BatteryCurrent : 
				status.BatteryCurrent * -1;

			int i;
			int j;

			if (cmbPrimaryY.SelectedIndex == 0 || 
				cmbSecondaryY.SelectedIndex == 0)
			{
				// assignment new items, move already existent items
				if (m_iCurrentCounter < iMaxPoints)
				{
					// One point object serves both axes. Both series of a quantity always hold the
					// same values because they share one counter.
					PointF point = new PointF(
						0,
						iCurrent);

					if (cmbPrimaryY.SelectedIndex == 0)
					{
						dsCurrent.PointData[m_iCurrentCounter] = point;

						for (i = 0; i < m_iCurrentCounter; i++)
						{
							PointF p = (PointF)dsCurrent.PointData[i];

							p.X -= iUpdateFreq;

							dsCurrent.PointData[i] = p;
						}
					}

					if (cmbSecondaryY.SelectedIndex == 0)
					{
						dsCurrent1.PointData[m_iCurrentCounter] = point;

						for (j = 0; j < m_iCurrentCounter; j++)
						{
							PointF p = (PointF)dsCurrent1.PointData[j];

							p.X -= iUpdateFreq;

							dsCurrent1.PointData[j] = p;
						}
					}

					// A single increment per reading covers both axes, which keeps the primary and
					// secondary series of a quantity in step.
					m_iCurrentCounter++;
				}
				else
				{
					// assign current item to the last
					if (cmbPrimaryY.SelectedIndex == 0)
					{
						// Full series: slot i receives slot i+1 moved one interval left, so after
						// 29 moves slot 28 holds the previous newest point at -interval.
						for (i = 0; i < iMaxPoints-1; i++)
						{
							dsCurrent.PointData[i] = dsCurrent.PointData[i + 1];
							
							PointF p = (PointF)dsCurrent.PointData[i];

							p.X -= iUpdateFreq;

							dsCurrent.PointData[i] = p;
						}

						dsCurrent.PointData[iMaxPoints - 1] = 
							new PointF(0, iCurrent);
					}

					if (cmbSecondaryY.SelectedIndex == 0)
					{
						// move current items back
						for (j = 0; j < iMaxPoints - 1; j++)
						{
							dsCurrent1.PointData[j] = 
								dsCurrent1.PointData[j + 1];

							PointF p = (PointF)dsCurrent1.PointData[j];

							p.X -= iUpdateFreq;

							dsCurrent1.PointData[j] = p;
						}

						dsCurrent1.PointData[iMaxPoints - 1] = 
							new PointF(0, iCurrent);
					}
				}
			}

			m_mutex.ReleaseMutex();

			//draw voltage values
			if (cmbPrimaryY.SelectedIndex == 1 || 
				cmbSecondaryY.SelectedIndex == 1)
			{
				// update voltage
				int iVoltage = status.BatteryVoltage;
				
				// assignment new items, move already existent items
				if (m_iVoltageCounter < iMaxPoints)
				{
					PointF point = new PointF(
						0,
						iVoltage);

					if (cmbPrimaryY.SelectedIndex == 1)
					{
						dsVoltage.PointData[m_iVoltageCounter] = point;

						for (i = 0; i < m_iVoltageCounter; i++)
						{
							PointF p = (PointF)dsVoltage.PointData[i];

							p.X -= iUpdateFreq;

							dsVoltage.PointData[i] = p;
						}
					}

					if (cmbSecondaryY.SelectedIndex == 1)
					{
						dsVoltage1.PointData[m_iVoltageCounter] = point;

						for (j = 0; j < m_iVoltageCounter; j++)
						{
							PointF p = (PointF)dsVoltage1.PointData[j];

							p.X -= iUpdateFreq;

							dsVoltage1.PointData[j] = p;
						}
					}

					m_iVoltageCounter++;
				}
				else
				{
					// assign current item to the last
					if (cmbPrimaryY.SelectedIndex == 1)
					{
						for (i = 0; i < iMaxPoints - 1; i++)
						{
							dsVoltage.PointData[i] = 
								dsVoltage.PointData[i + 1];

							PointF p = (PointF)dsVoltage.PointData[i];

							p.X -= iUpdateFreq;

							dsVoltage.PointData[i] = p;
						}

						dsVoltage.PointData[iMaxPoints - 1] = 
							new PointF(0, iVoltage);
					}

					if (cmbSecondaryY.SelectedIndex == 1)
					{
						// move current items back
						for (j = 0; j < iMaxPoints - 1; j++)
						{
							dsVoltage1.PointData[j] = 
								dsVoltage1.PointData[j + 1];
							
							PointF p = (PointF)dsVoltage1.PointData[j];

							p.X -= iUpdateFreq;

							dsVoltage1.PointData[j] = p;
						}

						dsVoltage1.PointData[iMaxPoints - 1] =
							new PointF(0, iVoltage);
					}
				}
			}
			//draw temperature values
			if (cmbPrimaryY.SelectedIndex == 2 || 
				cmbSecondaryY.SelectedIndex == 2)
			{
				// BatteryTemperature comes in tenths of a degree, so 253 is plotted as 25.3 °C.
				float fTemperature = status.BatteryTemperature/10f;

				// assignment new items, move already existent items
				if (m_iTemperatureCounter < iMaxPoints)
				{
					PointF point = new PointF(
						0, 
						fTemperature);
					
					if (cmbPrimaryY.SelectedIndex == 2)
					{
						dsTemperature.PointData[m_iTemperatureCounter] = 
							point;

						for (i = 0; i < m_iTemperatureCounter; i++)
						{
							PointF p = 
								(PointF)dsTemperature.PointData[i];

							p.X -= iUpdateFreq;

							dsTemperature.PointData[i] = p;
						}
					}

					if (cmbSecondaryY.SelectedIndex == 2)
					{
						dsTemperature1.PointData[m_iTemperatureCounter] = 
							point;

						for (j = 0; j < m_iTemperatureCounter; j++)
						{
							PointF p = (PointF)dsTemperature1.PointData[j];

							p.X -= iUpdateFreq;

							dsTemperature1.PointData[j] = p;
						}
					}

					m_iTemperatureCounter++;
				}
				else
				{
					// assign current item to the last
					if (cmbPrimaryY.SelectedIndex == 2)
					{
						// move current items back
						for (i = 0; i < iMaxPoints - 1; i++)
						{
							dsTemperature.PointData[i] = 
								dsTemperature.PointData[i + 1];

							PointF p = 
								(PointF)dsTemperature.PointData[i];

							p.X -= iUpdateFreq;

							dsTemperature.PointData[i] = p;
						}

						dsTemperature.PointData[iMaxPoints - 1] = 
							new PointF(0, fTemperature);
					}

					if (cmbSecondaryY.SelectedIndex == 2)
					{
						// move current items back
						for (j = 0; j < iMaxPoints - 1; j++)
						{
							dsTemperature1.PointData[j] = 
								dsTemperature1.PointData[j + 1];
						
							PointF p = 
								(PointF)dsTemperature1.PointData[j];

							p.X -= iUpdateFreq;

							dsTemperature1.PointData[j] = p;
						}

						dsTemperature1.PointData[iMaxPoints - 1] = 
							new PointF(0, fTemperature);
					}
				}
			}
			//draw remaining values
			if (cmbPrimaryY.SelectedIndex == 3 || 
				cmbSecondaryY.SelectedIndex == 3)
			{
				// update remaining
				int iPercent = status.BatteryLifePercent;

				// assignment new items, move already existent items
				if (m_iRemainingCounter < iMaxPoints)
				{
					PointF point = new PointF(
						0,
						iPercent);

					if (cmbPrimaryY.SelectedIndex == 3)
					{
						dsRemaining.PointData[m_iRemainingCounter] = point;

						for (i = 0; i < m_iRemainingCounter; i++)
						{
							PointF p = (PointF)dsRemaining.PointData[i];

							p.X -= iUpdateFreq;

							dsRemaining.PointData[i] = p;
						}
					}

					if (cmbSecondaryY.SelectedIndex == 3)
					{
						dsRemaining1.PointData[m_iRemainingCounter] = point;

						for (j = 0; j < m_iRemainingCounter; j++)
						{
							PointF p = (PointF)dsRemaining1.PointData[j];

							p.X -= iUpdateFreq;

							dsRemaining1.PointData[j] = p;
						}
					}

					m_iRemainingCounter++;
				}
				else
				{
					// assign current item to the last
					if (cmbPrimaryY.SelectedIndex == 3)
					{
						// move current items back
						for (i = 0; i < iMaxPoints - 1; i++)
						{
							dsRemaining.PointData[i] = 
								dsRemaining.PointData[i + 1];
						
							PointF p = (PointF)dsRemaining.PointData[i];

							p.X -= iUpdateFreq;

							dsRemaining.PointData[i] = p;
						}

						dsRemaining.PointData[iMaxPoints - 1] = 
							new PointF(0, iPercent);
					}

					if (cmbSecondaryY.SelectedIndex == 3)
					{
						// move current items back
						for (j = 0; j < iMaxPoints - 1; j++)
						{
							dsRemaining1.PointData[j] = 
								dsRemaining1.PointData[j + 1];
						
							PointF p = (PointF)dsRemaining1.PointData[j];

							p.X -= iUpdateFreq;

							dsRemaining1.PointData[j] = p;
						}

						dsRemaining1.PointData[iMaxPoints - 1] = 
							new PointF(0, iPercent);
					}
				}
			}

			c1BatteryChart.Repaint = true;
		}

		/// <summary>
		/// The second if is the body of the first, so the test runs only while warnings are on and
		/// no bubble is pending. The raw current, before any sign choice, is compared with the
		/// negated threshold. With a threshold of 300, a reading of -350 passes (-350 &lt; -300)
		/// and raises the bubble.
		/// </summary>
		private void UpdateNotification(SYSTEM_POWER_STATUS_EX2 status)
		{
			//thres hold configured AND
			if(m_bCurrentWarning && !m_bNotificationPending)
			if (status.BatteryCurrent < (m_iCurrentWarningThreshold*-1))
			{
				RaiseNotification(status.BatteryCurrent);
				m_bNotificationPending = true;
			}
		}

		/// <summary>
		/// The interval is read back from the Monitor in seconds, so minute intervals add 60 per
		/// unit. Example: 3725 s gives 1 h, (3725 % 3600) / 60 = 2 min and 3725 % 60 = 5 s, shown
		/// as ": 01:02:05".
		/// </summary>
		private void UpdateSessionTime()
		{
			// thread safe GUI update
			if (txtSessionTime.InvokeRequired)
			{
				SetVoidCallback d = new SetVoidCallback(UpdateSessionTime);
				this.Invoke(d, new object[]{});
				return;
			}

			//take care of the offset on start
			if (m_iCurrentCounter + m_iVoltageCounter + m_iTemperatureCounter + m_iRemainingCounter != 0)
				m_iSessionTime += m_monitor.GetUpdateFrequency();

			int iHours = m_iSessionTime/3600;
			int iMinutes = (m_iSessionTime%3600)/60;
			int iSeconds = m_iSessionTime%60;

			string str = ": " + iHours.ToString("00") + ":" + 
				iMinutes.ToString("00") + ":" + iSeconds.ToString("00");

			txtSessionTime.Text = str;
		}

		/// <summary>
		/// FileMode.Create truncates the file, so each reading replaces the previous snapshot. The
		/// layout is: session time, then the current, voltage, temperature and remaining counters,
		/// then the top index for Y1 and for Y2 (all Int32). After that come X/Y pairs as doubles,
		/// first for Y1 indexes 0 through its top, then for Y2. LoadPersistedData reads the fields
		/// back in exactly this order.
		/// </summary>
		private void PersistSession()
		{
			//check if GUI thread has access
			if (chkLogToFile.InvokeRequired)
			{
				SetVoidCallback d = 
					new SetVoidCallback(PersistSession);
				this.Invoke(d, new object[] {});
				return;
			}

			//only persist if chkLogToFile checked
			if (chkLogToFile.Checked)
			{
			string strTmpFile = m_strPath + "PowerGuard.tmp";
				FileStream fs = null;

				try
				{
					fs = new FileStream(strTmpFile, FileMode.Create);
				}
				catch (IOException)
				{
					// Assume file is in use, delete
					try
					{
						DeletePersistedData();

						// This should work now, we still capture the 
						// generic exception
						fs = new FileStream(strTmpFile, FileMode.Create);
					}
					catch (Exception)
					{
						MessageBox.Show(
							"Failed to save session data", 
							"PowerGuard Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning,
							MessageBoxDefaultButton.Button1);

						return;
					}
				}
			
				BinaryWriter bw = new 
					BinaryWriter(fs);
				//store last updatedatatime
				bw.Write(m_iSessionTime);
				//store data counters
				bw.Write(m_iCurrentCounter);
				bw.Write(m_iVoltageCounter);
				bw.Write(m_iTemperatureCounter);
				bw.Write(m_iRemainingCounter);
				//store last value for for each measurement so visibly 
				//comparable to.
				//- identify Y axis
				ChartDataSeries dsYAxis1 = null;
				ChartDataSeries dsYAxis2 = null;
				// No axis choice is written to the file. The points belong to whichever series the
				// combos select, and a resume reads them into the series the combos select at that
				// time.
				switch (cmbPrimaryY.SelectedIndex)
				{
					case 0:
						dsYAxis1 = dsCurrent;
						break;
					case 1:
						dsYAxis1 = dsVoltage;
						break;
					case 2:
						dsYAxis1 = dsTemperature;
						break;
					case 3:
						dsYAxis1 = dsRemaining;
						break;
					default:
						break;
				}
				switch (cmbSecondaryY.SelectedIndex)
				{
					case 0:
						dsYAxis2 = dsCurrent1;
						break;
					case 1:
						dsYAxis2 = dsVoltage1;
						break;
					case 2:
						dsYAxis2 = dsTemperature1;
						break;
					case 3:
						dsYAxis2 = dsRemaining1;
						break;
					default:
						break;
				}
				
				//- store lenght PointData collections, each from the counter of its series
				int[] iCounters = {m_iCurrentCounter, m_iVoltageCounter, m_iTemperatureCounter, m_iRemainingCounter};
				// The stored top index is capped at 29, the last valid slot. A series with 12
				// filled points stores 12, and one with 30 stores 29.
				if (dsYAxis1 != null)
					bw.Write(Math.Min(iCounters[cmbPrimaryY.SelectedIndex], iMaxPoints-1));
				else
					bw.Write(0);

				if (dsYAxis2 != null)
					bw.Write(Math.Min(iCounters[cmbSecondaryY.SelectedIndex], iMaxPoints-1));
				else
					bw.Write(0);

				//- store PointData PointF values (2*double)
				if (dsYAxis1 != null)
				{
					int iHigher = 
						Math.Min(iCounters[cmbPrimaryY.SelectedIndex], iMaxPoints-1);

					for (int i = 0; i <= iHigher; i++)
					{
						PointF p = 
							(PointF)dsYAxis1.PointData[i];

						bw.Write((double)p.X);
						bw.Write((double)p.Y);
					}
				}

				if (dsYAxis2 != null)
				{
					int iHigher = 
						Math.Min(iCounters[cmbSecondaryY.SelectedIndex], iMaxPoints-1);

					for (int i = 0; i <= iHigher; i++)
					{
						PointF p = 
							(PointF)dsYAxis2.PointData[i];

						bw.Write((double)p.X);
						bw.Write((double)p.Y);
					}
				}

				// The writer is closed before its stream to flush the buffered bytes.
				bw.Close();
				fs.Close();
			}
		}

		/// <summary>
		/// Removing this file is what marks a session as finished; CheckForPersistedSession treats
		/// any file it finds as a session to offer for resume.
		/// </summary>
		private void DeletePersistedData()
		{
			string strTmpFile = m_strPath+"PowerGuard.tmp";

			if (File.Exists(strTmpFile))
			{
				File.Delete(strTmpFile);
			}
		}

		/// <summary>
		/// Runs once, at the end of construction. "Yes" restarts monitoring with the file's data
		/// and hides the window, and "No" deletes the file so the question is not asked again.
		/// </summary>
		private void CheckForPersistedSession()
		{
			string strTmpFile = m_strPath+"PowerGuard.tmp";

			if (File.Exists(strTmpFile))
			{
				DialogResult dResult = MessageBox.Show(
					"Resume previous PowerGuard session?",
					"PowerGuard Startup",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1);

				if (dResult == DialogResult.Yes)
				{
					StartMonitor(true);
				}
				else
				{
					File.Delete(strTmpFile);
				}
			}
		}

		/// <summary>
		/// Called only from StartMonitor(true), after SetupGraph has created the series these loops
		/// fill. Restoring the counters lets UpdateGraph carry on filling or shifting where the
		/// saved session stopped. The stored doubles are narrowed back to the chart's float points.
		/// </summary>
		private void LoadPersistedData()
		{
			string strTmpFile = m_strPath+"PowerGuard.tmp";

			FileStream fs = new FileStream(strTmpFile, 
				FileMode.Open, 
				FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);

			try
			{
				m_iSessionTime = br.ReadInt32();

				m_iCurrentCounter = br.ReadInt32();
				m_iVoltageCounter = br.ReadInt32();
				m_iTemperatureCounter = br.ReadInt32();
				m_iRemainingCounter = br.ReadInt32();

				int iHigherY1 = br.ReadInt32();
				int iHigherY2 = br.ReadInt32();

				//restore Y1
				if(iHigherY1 > 0)
				{
					switch (cmbPrimaryY.SelectedIndex)
					{
						case 0:
							for (int i = 0; i <= iHigherY1; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsCurrent.PointData[i] = p;
							}
							break;
						case 1:
							for (int i = 0; i <= iHigherY1; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsVoltage.PointData[i] = p;
							}
							break;
						case 2:
							for (int i = 0; i <= iHigherY1; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsTemperature.PointData[i] = p;
							}
							break;
						case 3:
							for (int i = 0; i <= iHigherY1; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsRemaining.PointData[i] = p;
							}
							break;
						default:
							break;
					}
				}

				//restore Y2
				if(iHigherY2 > 0)
				{
					switch (cmbSecondaryY.SelectedIndex)
					{
						case 0:
							for (int i = 0; i <= iHigherY2; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsCurrent1.PointData[i] = p;
							}
							break;
						case 1:
							for (int i = 0; i <= iHigherY2; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsVoltage1.PointData[i] = p;
							}
							break;
						case 2:
							for (int i = 0; i <= iHigherY2; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsTemperature1.PointData[i] = p;
							}
							break;
						case 3:
							for (int i = 0; i <= iHigherY2; i++)
							{
								PointF p = new PointF(
									(float)br.ReadDouble(),
									(float)br.ReadDouble());
								dsRemaining1.PointData[i] = p;
							}
							break;
						default:
							break;
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show(
					"Failed to open previous session", 
					"PowerGuard Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
			}

			br.Close();
			fs.Close();
		}

		/// <summary>
		/// Negates the stored points of each charted current series so the existing history
		/// follows the newly chosen sign convention; stopped, the chart holds none.
		/// </summary>
		private void ChangeCurrentSigns()
		{
			c1BatteryChart.Repaint = false;

			m_mutex.WaitOne();
			
			// Only the first m_iCurrentCounter slots hold readings, and a full series has all 30.
			// Each point keeps its X and its Y is negated, so (-5, -420) becomes (-5, 420).
			for (int i = 0; m_bMonitoring && i < m_iCurrentCounter; i++)
			{
				if (cmbPrimaryY.SelectedIndex == 0)
				{
					PointF point = (PointF)dsCurrent.PointData[i];
					PointF newPoint = new PointF(point.X, point.Y * -1);
					dsCurrent.PointData[i] = newPoint;
				}

				if (cmbSecondaryY.SelectedIndex == 0)
				{
					PointF point = (PointF)dsCurrent1.PointData[i];
					PointF newPoint = new PointF(point.X, point.Y * -1);
					dsCurrent1.PointData[i] = newPoint;
				}
			}

			m_mutex.ReleaseMutex();

			c1BatteryChart.Repaint = true;
		}

		/// <summary>
		/// Opens the project website in Internet Explorer.
		/// </summary>
		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo psi = new ProcessStartInfo(
				"IExplore.exe", 
				"http://www.powerguard-home.example/PowerGuard");
			System.Diagnostics.Process.Start(psi);
		}

		/// <summary>
		/// Opens a prefilled donation form in Internet Explorer; the query string is passed to the
		/// browser unchanged.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo psi = new ProcessStartInfo(
				@"IExplore.exe", 
				@"https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&" +
					"business=donate%40powerguard-home%2eexample&" +
					"item_name=PowerGuard&" +
					"no_shipping=0&" +
					"no_note=1&" +
					"tax=0&" +
					"currency_code=USD&" +
					"lc=US&" +
					"bn=PP%2dDonationsBF&" +
					"charset=UTF%2d8");
			System.Diagnostics.Process.Start(psi);
		}

		/// <summary>
		/// Stops only the worker. The session file stays, so the next launch offers to resume.
		/// </summary>
		private void PowerGuard_Closing(object sender, 
			System.ComponentModel.CancelEventArgs e)
		{
			ExitWorkers();
		}

		/// <summary>
		/// Wired to CheckedChanged. If the threshold text does not parse, unchecking the box
		/// re-enters this handler, which resets the threshold to int.MaxValue and saves with the
		/// old text. The outer call then clears the text and saves again, leaving an empty
		/// threshold in the registry.
		/// </summary>
		private void chkCurrentWarning_CheckStateChanged(object sender, 
			System.EventArgs e)
		{
			m_bCurrentWarning = chkCurrentWarning.Checked;

			if (m_bCurrentWarning)
			{
				try
				{
					m_iCurrentWarningThreshold = int.Parse(txtCurrentThreshold.Text);
				}
				catch (Exception)
				{
					MessageBox.Show(
						"You did not enter a threshold properly.", 
						"PowerGuard Warning",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);

					chkCurrentWarning.Checked = false;
					txtCurrentThreshold.Text = "";
				}
			}
			else
			{
				m_bCurrentWarning = false;
				m_iCurrentWarningThreshold = int.MaxValue;
			}

			SaveSettings();
		}

		/// <summary>
		/// Logging has no effect until the next reading, when PersistSession checks the box.
		/// </summary>
		private void chkLogToFile_CheckStateChanged(object sender, 
			System.EventArgs e)
		{
			SaveSettings();
		}

		/// <summary>
		/// The existing current points are flipped before the setting is saved, so old and new
		/// readings on the chart use the same sign.
		/// </summary>
		private void cmbCurrentSign_SelectedIndexChanged(object sender, 
				System.EventArgs e)
		{
			ChangeCurrentSigns();
			SaveSettings();
		}

		/// <summary>
		/// The bubble shows the threshold and the negated raw current as the dissipation, so a raw
		/// reading of -350 appears as 350 mA. The button's name, btnDismiss, is the response that
		/// OnResponseSubmitted checks for.
		/// </summary>
		private void RaiseNotification(int iCurrent)
		{
			// thread safe GUI update
			if (this.InvokeRequired)
			{
				SetIntCallback d = new SetIntCallback(RaiseNotification);

				object[] args = { iCurrent };
				this.Invoke(d, args);
				return;
			}

			System.Text.StringBuilder sbNotification = new 
				System.Text.StringBuilder();

			sbNotification.Append("<html><body>");
			sbNotification.Append("<font color=\"#000000\"><b>" +
				"Battery current threshold exceeded!</b> " +
				"&nbsp;");
			sbNotification.Append("<p>Max dissipation: " + 
				m_iCurrentWarningThreshold.ToString());
			sbNotification.Append(" [mA]; Current dissipation: " + 
				(iCurrent*-1).ToString());
			sbNotification.Append(" [mA]</p></font>");
			sbNotification.Append("<p align=left>" +
				"<input type=button name='btnDismiss' value='Dismiss'></p>");
			sbNotification.Append("</body></html>");

			m_ntfCurrent.Text = sbNotification.ToString();
			m_ntfCurrent.Visible = true;
		}

		/// <summary>
		/// The notification is built once and reused. RaiseNotification only replaces its HTML text
		/// and makes it visible.
		/// </summary>
		private void ConstructNotification()
		{
			m_ntfCurrent = new Notification();
			m_ntfCurrent.Caption = "PowerGuard Warning";
			m_ntfCurrent.Critical = false;
			m_ntfCurrent.ResponseSubmitted +=
				new ResponseSubmittedEventHandler(OnResponseSubmitted);
			m_ntfCurrent.Visible = false;
		}
		
		/// <summary>
		/// Only the Dismiss button hides the bubble, but any response clears the pending flag. The
		/// next over-threshold reading can then raise it again.
		/// </summary>
		private void OnResponseSubmitted(object obj, 
			ResponseSubmittedEventArgs e)
		{
			if (e.Response == "btnDismiss"){
				m_ntfCurrent.Visible = false;
			}

			m_bNotificationPending = false;			
		}

		private void cmbPrimaryY_SelectedIndexChanged(object sender, 
			System.EventArgs e)
		{
			SaveSettings();
		}

		private void cmbSecondaryY_SelectedIndexChanged(object sender, 
			System.EventArgs e)
		{
			SaveSettings();
		}

		/// <summary>
		/// The shortcut is always deleted first and recreated only when the box is checked, so
		/// unchecking removes the automatic start. The settings are saved before the file work.
		/// </summary>
		private void chkAutoStart_CheckStateChanged(object sender, System.EventArgs e)
		{
			string strShortCut = 
				Environment.GetFolderPath(
				Environment.SpecialFolder.Startup) +
				@"\PowerGuard.lnk";

			string strFileName = 
				System.Reflection.Assembly.GetExecutingAssembly().
				GetModules()[0].FullyQualifiedName;

			SaveSettings();

			if (File.Exists(strShortCut))
				File.Delete(strShortCut);

			if (chkAutoStart.Checked)
			{
				CreateLink(strFileName, strShortCut, "");
			}

		}

		/// <summary>
		/// Writes a one-line shortcut: the length of the target text, "#", then the target. A path
		/// with a space is quoted. For example, \Program Files\PG\PowerGuard.exe (32 characters)
		/// becomes a 34-character quoted target, written as 34#"\Program Files\PG\PowerGuard.exe".
		/// Returns false when no shortcut path is given or any step throws, and true otherwise.
		/// </summary>
		private bool CreateLink(string destination, string shortCut, string parameters)
		{
			try
			{
				bool quotes = false;
  
				destination = destination.Trim();
      
				if (destination.IndexOf(' ') > -1)
				{
					//if there are any spaces, then it needs to be quoted
					quotes = true;
				}
      
				// complete filename including params
				string filename = destination;
      
				if(quotes)
				{
					filename = "\"" + filename + "\"";
				}
      
				if (parameters != null)
				{
					if (parameters.Length > 0)
					{
						filename = filename +  " " + parameters;
					}
				}

				// complete filename length, quotes and parameters included
				int nLength = filename.Length;

				// FileMode.Create overwrites an existing shortcut of the same name.
				FileStream files = shortCut != null?
					new FileStream(shortCut, FileMode.Create, FileAccess.Write, FileShare.ReadWrite):
					null;

				StreamWriter sf = null;
      
				if( files != null )
					sf = new StreamWriter(files);
      
				if( sf != null )
				{
					sf.WriteLine(nLength + "#" + filename);
					sf.Close();
					files.Close();
				} 
				else 
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components are disposed only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerGuard));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabText = new System.Windows.Forms.TabPage();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.txtSessionTime = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.txtBatteryStatus = new System.Windows.Forms.TextBox();
			this.txtACLineStatus = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.txtTemperature = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.prgBattLife = new System.Windows.Forms.ProgressBar();
			this.txtChemistry = new System.Windows.Forms.TextBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtBatteryVoltage = new System.Windows.Forms.TextBox();
			this.txtBatteryCurrent = new System.Windows.Forms.TextBox();
			this.txtBattRemaining = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabGraphics = new System.Windows.Forms.TabPage();
			this.c1BatteryChart = new C1.Win.C1Chart.C1Chart();
			this.tabControl = new System.Windows.Forms.TabPage();
			this.chkAutoStart = new System.Windows.Forms.CheckBox();
			this.label13 = new System.Windows.Forms.Label();
			this.cmbSecondaryY = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.cmbPrimaryY = new System.Windows.Forms.ComboBox();
			this.cmbCurrentSign = new System.Windows.Forms.ComboBox();
			this.chkLogToFile = new System.Windows.Forms.CheckBox();
			this.textBox6 = new System.Windows.Forms.TextBox();
			this.txtCurrentThreshold = new System.Windows.Forms.TextBox();
			this.chkCurrentWarning = new System.Windows.Forms.CheckBox();
			this.cmbSecMin = new System.Windows.Forms.ComboBox();
			this.cmbNumber = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.tabAbout = new System.Windows.Forms.TabPage();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.textBox4 = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.ntfCurrent = new Microsoft.WindowsCE.Forms.Notification();
			this.tabMain.SuspendLayout();
			this.tabText.SuspendLayout();
			this.tabGraphics.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.mnuExit);
			this.menuItem1.Text = "Menu";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabText);
			this.tabMain.Controls.Add(this.tabGraphics);
			this.tabMain.Controls.Add(this.tabControl);
			this.tabMain.Controls.Add(this.tabAbout);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(240, 268);
			this.tabMain.TabIndex = 0;
			// 
			// tabText
			// 
			this.tabText.Controls.Add(this.textBox5);
			this.tabText.Controls.Add(this.txtSessionTime);
			this.tabText.Controls.Add(this.label10);
			this.tabText.Controls.Add(this.label7);
			this.tabText.Controls.Add(this.label6);
			this.tabText.Controls.Add(this.splitter1);
			this.tabText.Controls.Add(this.txtBatteryStatus);
			this.tabText.Controls.Add(this.txtACLineStatus);
			this.tabText.Controls.Add(this.textBox2);
			this.tabText.Controls.Add(this.textBox3);
			this.tabText.Controls.Add(this.textBox1);
			this.tabText.Controls.Add(this.txtTemperature);
			this.tabText.Controls.Add(this.label4);
			this.tabText.Controls.Add(this.prgBattLife);
			this.tabText.Controls.Add(this.txtChemistry);
			this.tabText.Controls.Add(this.statusBar);
			this.tabText.Controls.Add(this.label5);
			this.tabText.Controls.Add(this.label2);
			this.tabText.Controls.Add(this.txtBatteryVoltage);
			this.tabText.Controls.Add(this.txtBatteryCurrent);
			this.tabText.Controls.Add(this.txtBattRemaining);
			this.tabText.Controls.Add(this.label1);
			this.tabText.Location = new System.Drawing.Point(0, 0);
			this.tabText.Name = "tabText";
			this.tabText.Size = new System.Drawing.Size(240, 245);
			this.tabText.Text = "Text";
			// 
			// textBox5
			// 
			this.textBox5.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox5.Location = new System.Drawing.Point(171, 174);
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new System.Drawing.Size(66, 21);
			this.textBox5.TabIndex = 41;
			this.textBox5.Text = "[hh:mm:ss]";
			// 
			// txtSessionTime
			// 
			this.txtSessionTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSessionTime.Location = new System.Drawing.Point(102, 175);
			this.txtSessionTime.Name = "txtSessionTime";
			this.txtSessionTime.Size = new System.Drawing.Size(67, 21);
			this.txtSessionTime.TabIndex = 30;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(7, 175);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(84, 20);
			this.label10.Text = "Session Time";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(7, 71);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(85, 20);
			this.label7.Text = "Battery Status";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(7, 45);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(85, 20);
			this.label6.Text = "AC Line Status";
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(0, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 223);
			// 
			// txtBatteryStatus
			// 
			this.txtBatteryStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtBatteryStatus.Location = new System.Drawing.Point(102, 70);
			this.txtBatteryStatus.Name = "txtBatteryStatus";
			this.txtBatteryStatus.Size = new System.Drawing.Size(63, 21);
			this.txtBatteryStatus.TabIndex = 23;
			// 
			// txtACLineStatus
			// 
			this.txtACLineStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtACLineStatus.Location = new System.Drawing.Point(102, 45);
			this.txtACLineStatus.Name = "txtACLineStatus";
			this.txtACLineStatus.Size = new System.Drawing.Size(63, 21);
			this.txtACLineStatus.TabIndex = 23;
			// 
			// textBox2
			// 
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox2.Location = new System.Drawing.Point(171, 149);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(28, 21);
			this.textBox2.TabIndex = 16;
			this.textBox2.Text = "[°C]";
			// 
			// textBox3
			// 
			this.textBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox3.Location = new System.Drawing.Point(171, 123);
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new System.Drawing.Size(28, 21);
			this.textBox3.TabIndex = 16;
			this.textBox3.Text = "[mV]";
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(171, 97);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(28, 21);
			this.textBox1.TabIndex = 16;
			this.textBox1.Text = "[mA]";
			// 
			// txtTemperature
			// 
			this.txtTemperature.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtTemperature.Location = new System.Drawing.Point(102, 149);
			this.txtTemperature.Name = "txtTemperature";
			this.txtTemperature.Size = new System.Drawing.Size(67, 21);
			this.txtTemperature.TabIndex = 10;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(7, 149);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(85, 20);
			this.label4.Text = "Battery Temp.";
			// 
			// prgBattLife
			// 
			this.prgBattLife.Location = new System.Drawing.Point(7, 23);
			this.prgBattLife.Name = "prgBattLife";
			this.prgBattLife.Size = new System.Drawing.Size(187, 16);
			// 
			// txtChemistry
			// 
			this.txtChemistry.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtChemistry.Location = new System.Drawing.Point(88, 4);
			this.txtChemistry.Name = "txtChemistry";
			this.txtChemistry.Size = new System.Drawing.Size(100, 21);
			this.txtChemistry.TabIndex = 8;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 223);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(240, 22);
			this.statusBar.Text = "Not Monitoring";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(7, 123);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(94, 20);
			this.label5.Text = "Battery Voltage";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 97);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(94, 20);
			this.label2.Text = "Battery Current";
			// 
			// txtBatteryVoltage
			// 
			this.txtBatteryVoltage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtBatteryVoltage.Location = new System.Drawing.Point(102, 123);
			this.txtBatteryVoltage.Name = "txtBatteryVoltage";
			this.txtBatteryVoltage.Size = new System.Drawing.Size(65, 21);
			this.txtBatteryVoltage.TabIndex = 5;
			// 
			// txtBatteryCurrent
			// 
			this.txtBatteryCurrent.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtBatteryCurrent.Location = new System.Drawing.Point(102, 97);
			this.txtBatteryCurrent.Name = "txtBatteryCurrent";
			this.txtBatteryCurrent.Size = new System.Drawing.Size(65, 21);
			this.txtBatteryCurrent.TabIndex = 5;
			// 
			// txtBattRemaining
			// 
			this.txtBattRemaining.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtBattRemaining.Location = new System.Drawing.Point(200, 21);
			this.txtBattRemaining.Name = "txtBattRemaining";
			this.txtBattRemaining.Size = new System.Drawing.Size(37, 21);
			this.txtBattRemaining.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(7, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 20);
			this.label1.Text = "Battery Power";
			// 
			// tabGraphics
			// 
			this.tabGraphics.Controls.Add(this.c1BatteryChart);
			this.tabGraphics.Location = new System.Drawing.Point(0, 0);
			this.tabGraphics.Name = "tabGraphics";
			this.tabGraphics.Size = new System.Drawing.Size(240, 245);
			this.tabGraphics.Text = "Graphics";
			// 
			// c1BatteryChart
			// 
			this.c1BatteryChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1BatteryChart.Location = new System.Drawing.Point(0, 0);
			this.c1BatteryChart.Name = "c1BatteryChart";
			this.c1BatteryChart.PropBag = resources.GetString("c1BatteryChart.PropBag");
			this.c1BatteryChart.Size = new System.Drawing.Size(240, 245);
			this.c1BatteryChart.SupportInfo = "RAD1ALIBaQHAAK0B6gCkAIUAgACLAIcA3wD9AM0ANQH/ABMBqwCcAEkASQAkAaEAMwCnABYBhwDNABYB" +
				"1QA5AA==";
			this.c1BatteryChart.TabIndex = 0;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.chkAutoStart);
			this.tabControl.Controls.Add(this.label13);
			this.tabControl.Controls.Add(this.cmbSecondaryY);
			this.tabControl.Controls.Add(this.label12);
			this.tabControl.Controls.Add(this.label11);
			this.tabControl.Controls.Add(this.cmbPrimaryY);
			this.tabControl.Controls.Add(this.cmbCurrentSign);
			this.tabControl.Controls.Add(this.chkLogToFile);
			this.tabControl.Controls.Add(this.textBox6);
			this.tabControl.Controls.Add(this.txtCurrentThreshold);
			this.tabControl.Controls.Add(this.chkCurrentWarning);
			this.tabControl.Controls.Add(this.cmbSecMin);
			this.tabControl.Controls.Add(this.cmbNumber);
			this.tabControl.Controls.Add(this.label3);
			this.tabControl.Controls.Add(this.btnStart);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Size = new System.Drawing.Size(240, 245);
			this.tabControl.Text = "Control";
			// 
			// chkAutoStart
			// 
			this.chkAutoStart.Location = new System.Drawing.Point(3, 67);
			this.chkAutoStart.Name = "chkAutoStart";
			this.chkAutoStart.Size = new System.Drawing.Size(219, 20);
			this.chkAutoStart.TabIndex = 28;
			this.chkAutoStart.Text = "Start PowerGuard with Windows";
			this.chkAutoStart.CheckStateChanged += new System.EventHandler(this.chkAutoStart_CheckStateChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(7, 188);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(97, 17);
			this.label13.Text = "Current Graph";
			// 
			// cmbSecondaryY
			// 
			this.cmbSecondaryY.Items.Add("Current");
			this.cmbSecondaryY.Items.Add("Voltage");
			this.cmbSecondaryY.Items.Add("Temperature");
			this.cmbSecondaryY.Items.Add("Remaining %");
			this.cmbSecondaryY.Items.Add("<none>");
			this.cmbSecondaryY.Location = new System.Drawing.Point(113, 150);
			this.cmbSecondaryY.Name = "cmbSecondaryY";
			this.cmbSecondaryY.Size = new System.Drawing.Size(109, 22);
			this.cmbSecondaryY.TabIndex = 24;
			this.cmbSecondaryY.SelectedIndexChanged += new System.EventHandler(this.cmbSecondaryY_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(7, 153);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 16);
			this.label12.Text = "Secondary Y-axis";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(7, 125);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(100, 16);
			this.label11.Text = "Primary Y-axis";
			// 
			// cmbPrimaryY
			// 
			this.cmbPrimaryY.Items.Add("Current");
			this.cmbPrimaryY.Items.Add("Voltage");
			this.cmbPrimaryY.Items.Add("Temperature");
			this.cmbPrimaryY.Items.Add("Remaining %");
			this.cmbPrimaryY.Location = new System.Drawing.Point(113, 122);
			this.cmbPrimaryY.Name = "cmbPrimaryY";
			this.cmbPrimaryY.Size = new System.Drawing.Size(109, 22);
			this.cmbPrimaryY.TabIndex = 22;
			this.cmbPrimaryY.SelectedIndexChanged += new System.EventHandler(this.cmbPrimaryY_SelectedIndexChanged);
			// 
			// cmbCurrentSign
			// 
			this.cmbCurrentSign.Items.Add("<0 = discharge");
			this.cmbCurrentSign.Items.Add(">0 = discharge");
			this.cmbCurrentSign.Location = new System.Drawing.Point(113, 185);
			this.cmbCurrentSign.Name = "cmbCurrentSign";
			this.cmbCurrentSign.Size = new System.Drawing.Size(109, 22);
			this.cmbCurrentSign.TabIndex = 20;
			this.cmbCurrentSign.SelectedIndexChanged += new System.EventHandler(this.cmbCurrentSign_SelectedIndexChanged);
			// 
			// chkLogToFile
			// 
			this.chkLogToFile.Location = new System.Drawing.Point(3, 43);
			this.chkLogToFile.Name = "chkLogToFile";
			this.chkLogToFile.Size = new System.Drawing.Size(219, 20);
			this.chkLogToFile.TabIndex = 16;
			this.chkLogToFile.Text = "Continue session after reset";
			this.chkLogToFile.CheckStateChanged += new System.EventHandler(this.chkLogToFile_CheckStateChanged);
			// 
			// textBox6
			// 
			this.textBox6.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox6.Location = new System.Drawing.Point(195, 91);
			this.textBox6.Name = "textBox6";
			this.textBox6.Size = new System.Drawing.Size(34, 21);
			this.textBox6.TabIndex = 14;
			this.textBox6.Text = "[mA]";
			this.textBox6.WordWrap = false;
			// 
			// txtCurrentThreshold
			// 
			this.txtCurrentThreshold.Location = new System.Drawing.Point(145, 90);
			this.txtCurrentThreshold.Name = "txtCurrentThreshold";
			this.txtCurrentThreshold.Size = new System.Drawing.Size(44, 21);
			this.txtCurrentThreshold.TabIndex = 13;
			this.txtCurrentThreshold.WordWrap = false;
			// 
			// chkCurrentWarning
			// 
			this.chkCurrentWarning.Location = new System.Drawing.Point(3, 91);
			this.chkCurrentWarning.Name = "chkCurrentWarning";
			this.chkCurrentWarning.Size = new System.Drawing.Size(136, 20);
			this.chkCurrentWarning.TabIndex = 12;
			this.chkCurrentWarning.Text = "Set current warning";
			this.chkCurrentWarning.CheckedChanged += new System.EventHandler(this.chkCurrentWarning_CheckStateChanged);
			// 
			// cmbSecMin
			// 
			this.cmbSecMin.Items.Add("second(s)");
			this.cmbSecMin.Items.Add("minute(s)");
			this.cmbSecMin.Location = new System.Drawing.Point(149, 15);
			this.cmbSecMin.Name = "cmbSecMin";
			this.cmbSecMin.Size = new System.Drawing.Size(73, 22);
			this.cmbSecMin.TabIndex = 4;
			this.cmbSecMin.SelectedIndexChanged += new System.EventHandler(this.cmbSecMin_SelectedIndexChanged);
			// 
			// cmbNumber
			// 
			this.cmbNumber.Items.Add("1");
			this.cmbNumber.Items.Add("2");
			this.cmbNumber.Items.Add("5");
			this.cmbNumber.Items.Add("15");
			this.cmbNumber.Items.Add("30");
			this.cmbNumber.Items.Add("60");
			this.cmbNumber.Location = new System.Drawing.Point(89, 15);
			this.cmbNumber.Name = "cmbNumber";
			this.cmbNumber.Size = new System.Drawing.Size(54, 22);
			this.cmbNumber.TabIndex = 3;
			this.cmbNumber.SelectedIndexChanged += new System.EventHandler(this.cmbNumber_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(7, 17);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(87, 20);
			this.label3.Text = "Update every";
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(7, 218);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(226, 20);
			this.btnStart.TabIndex = 0;
			this.btnStart.Text = "Start Monitor";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// tabAbout
			// 
			this.tabAbout.Controls.Add(this.pictureBox2);
			this.tabAbout.Controls.Add(this.textBox4);
			this.tabAbout.Controls.Add(this.pictureBox1);
			this.tabAbout.Controls.Add(this.linkLabel1);
			this.tabAbout.Controls.Add(this.label9);
			this.tabAbout.Controls.Add(this.label8);
			this.tabAbout.Location = new System.Drawing.Point(0, 0);
			this.tabAbout.Name = "tabAbout";
			this.tabAbout.Size = new System.Drawing.Size(232, 242);
			this.tabAbout.Text = "About";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(98, 44);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(44, 40);
			// 
			// textBox4
			// 
			this.textBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox4.Location = new System.Drawing.Point(33, 143);
			this.textBox4.Multiline = true;
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new System.Drawing.Size(174, 46);
			this.textBox4.TabIndex = 6;
			this.textBox4.Text = "If you like this software, you can express your gratitude by making a donation:";
			this.textBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(82, 195);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(75, 30);
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(57, 110);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(125, 30);
			this.linkLabel1.TabIndex = 2;
			this.linkLabel1.Text = "PowerGuard Website";
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(40, 92);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(161, 18);
			this.label9.Text = "Copyright © 2008 by Zenledor";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(32, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(176, 20);
			this.label8.Text = "PowerGuard v1.2";
			// 
			// ntfCurrent
			// 
			this.ntfCurrent.Text = "";
			// 
			// PowerGuard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tabMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "PowerGuard";
			this.Text = "PowerGuard";
			this.Closing += new CancelEventHandler(this.PowerGuard_Closing);
			this.tabMain.ResumeLayout(false);
			this.tabText.ResumeLayout(false);
			this.tabGraphics.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
