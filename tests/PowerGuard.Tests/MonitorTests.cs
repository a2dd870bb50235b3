/*
 * Tests the Monitor thread against a reading file named by POWER_STATUS_FILE, whose lines are
 * Name=value pairs of SYSTEM_POWER_STATUS_EX2 fields. The first test receives readings itself
 * through IBatteryStatusEv, with an AutoResetEvent telling the test thread that a reading arrived;
 * the second goes through the form and checks the Text tab.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PowerGuard.Tests
{
    public class MonitorTests : FormTest, IBatteryStatusEv
    {
        private readonly string m_strReadingFile = Path.GetTempFileName();
        /// <summary>
        /// Set on the monitor thread only after m_iCurrent is stored, so a successful WaitOne means
        /// the value is ready to read.
        /// </summary>
        private readonly AutoResetEvent m_evReading = new AutoResetEvent(false);
        private int m_iCurrent;

        void IBatteryStatusEv.evUpdateBatteryStatus(SYSTEM_POWER_STATUS_EX2 status)
        {
            m_iCurrent = status.BatteryCurrent;
            m_evReading.Set();
        }

        public override void Dispose()
        {
            base.Dispose();
            File.Delete(m_strReadingFile);
        }

        [Fact]
        public void MonitorHandsOnEachReadingOfTheFileAndSkipsAFailedOne()
        {
            Environment.SetEnvironmentVariable("POWER_STATUS_FILE", m_strReadingFile);
            File.WriteAllText(m_strReadingFile, "BatteryCurrent=-250\n");
            Monitor monitor = new Monitor(this);
            // A frequency of 1 lets each rewrite of the file be picked up within the 5 second
            // waits below.
            monitor.SetUpdateFrequency(1);
            Thread thread = new Thread(monitor.ThreadRun);
            thread.Start();
            try
            {
                Assert.True(m_evReading.WaitOne(5000));
                Assert.Equal(-250, m_iCurrent);

                File.WriteAllText(m_strReadingFile, "BatteryCurrent=-100\n");
                Assert.True(m_evReading.WaitOne(5000));
                Assert.Equal(-100, m_iCurrent);

                // With the file gone, reading fails; receiving no event for 2.5 seconds shows that
                // the failed reading is skipped rather than handed on.
                File.Delete(m_strReadingFile);
                Assert.False(m_evReading.WaitOne(2500));
            }
            finally
            {
                thread.Abort();
                thread.Join();
            }
        }

        [Fact]
        public void StartShowsTheReadingOnTheTextTabAndStopClearsIt()
        {
            File.WriteAllText(m_strReadingFile,
                "ACLineStatus=0\nBatteryFlag=1\nBatteryLifePercent=87\nBatteryVoltage=3950\n" +
                "BatteryCurrent=-250\nBatteryTemperature=253\nBatteryChemistry=4\n");
            Environment.SetEnvironmentVariable("POWER_STATUS_FILE", m_strReadingFile);
            PowerGuard form = NewForm();
            // Showing the form creates its handle, so readings handed over from the monitor thread
            // can be pumped by WaitFor.
            form.Show();
            Field<ComboBox>(form, "cmbNumber").SelectedIndex = 0;

            Click(form, "btnStart_Click");
            Assert.Equal("Monitoring", Field<StatusBar>(form, "statusBar").Text);
            Assert.Equal("Stop Monitor", Field<Button>(form, "btnStart").Text);
            // The first reading counts as 0 seconds, so waiting for one second of session time
            // ensures a second reading has arrived before the fields are checked.
            Assert.True(WaitFor(() => Field<TextBox>(form, "txtSessionTime").Text == ": 00:00:01"));
            Assert.Equal(": 87%", Field<TextBox>(form, "txtBattRemaining").Text);
            Assert.Equal(87, Field<ProgressBar>(form, "prgBattLife").Value);
            Assert.Equal("(Li-Ion)", Field<TextBox>(form, "txtChemistry").Text);
            Assert.Equal(": Offline", Field<TextBox>(form, "txtACLineStatus").Text);
            Assert.Equal(": High", Field<TextBox>(form, "txtBatteryStatus").Text);
            Assert.Equal(": -250", Field<TextBox>(form, "txtBatteryCurrent").Text);
            Assert.Equal(": 3950", Field<TextBox>(form, "txtBatteryVoltage").Text);
            Assert.Equal(": 25.3", Field<TextBox>(form, "txtTemperature").Text);

            // A file giving only a percent of 255 is the unknown marker: the text shows Unknown
            // and the progress bar drops to 0.
            File.WriteAllText(m_strReadingFile, "BatteryLifePercent=255\n");
            Assert.True(WaitFor(() => Field<TextBox>(form, "txtBattRemaining").Text == ": Unknown%"));
            Assert.Equal(0, Field<ProgressBar>(form, "prgBattLife").Value);

            // Stopping clears the reading fields and resets the bar.
            Click(form, "btnStart_Click");
            Assert.Equal("Not Monitoring", Field<StatusBar>(form, "statusBar").Text);
            Assert.Equal("Start Monitor", Field<Button>(form, "btnStart").Text);
            Assert.Equal("", Field<TextBox>(form, "txtBatteryCurrent").Text);
            Assert.Equal("", Field<TextBox>(form, "txtSessionTime").Text);
            Assert.Equal(0, Field<ProgressBar>(form, "prgBattLife").Value);
        }
    }
}
