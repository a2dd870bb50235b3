/*
 * Drives the Graphics tab chart by calling evUpdateBatteryStatus straight from the test thread and
 * then reading back the points of the single series in each chart group, where group 0 is the
 * primary Y axis and group 1 the secondary one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

namespace PowerGuard.Tests
{
    public class GraphTests : FormTest
    {
        private static float[] Xs(ChartDataSeries ds, int iCount)
        {
            return Enumerable.Range(0, iCount).Select(i => ((PointF)ds.PointData[i]).X).ToArray();
        }

        private static float[] Ys(ChartDataSeries ds, int iCount)
        {
            return Enumerable.Range(0, iCount).Select(i => ((PointF)ds.PointData[i]).Y).ToArray();
        }

        private static ChartDataSeries Series(PowerGuard form, int iGroup)
        {
            // Single fails the test unless the group holds exactly one series.
            return Field<C1Chart>(form, "c1BatteryChart").ChartGroups[iGroup].ChartData.SeriesList.Single();
        }

        private PowerGuard StartMonitoring(int iPrimary, int iSecondary)
        {
            PowerGuard form = NewForm();
            Field<ComboBox>(form, "cmbNumber").SelectedIndex = 0;
            // From the values these tests read back, axis index 0 plots current, 1 voltage, 2
            // temperature and 3 battery percent.
            Field<ComboBox>(form, "cmbPrimaryY").SelectedIndex = iPrimary;
            Field<ComboBox>(form, "cmbSecondaryY").SelectedIndex = iSecondary;
            Field<CheckBox>(form, "chkLogToFile").CheckState = CheckState.Checked;
            Click(form, "btnStart_Click");
            return form;
        }

        [Fact]
        public void ReadingsAreChartedNewestAtZeroAndTheOldestDropsAfterThirty()
        {
            PowerGuard form = StartMonitoring(0, 2);
            Assert.Equal("[s]", Field<C1Chart>(form, "c1BatteryChart").ChartArea.AxisX.Text);
            for (int i = 1; i <= 3; i++)
            {
                form.evUpdateBatteryStatus(Reading(-100 * i, 250 + i));
            }
            // The newest point is at X 0 and each older one sits one second further left, so three
            // readings give -2, -1, 0.
            Assert.Equal(new float[] { -2, -1, 0 }, Xs(Series(form, 0), 3));
            Assert.Equal(new float[] { -100, -200, -300 }, Ys(Series(form, 0), 3));
            Assert.Equal(new float[] { 25.1f, 25.2f, 25.3f }, Ys(Series(form, 1), 3));

            for (int i = 4; i <= 31; i++)
            {
                form.evUpdateBatteryStatus(Reading(-100 * i, 250 + i));
            }
            // After 31 readings only 30 points remain: the first reading (-100) is dropped, so Ys
            // run from -200 to -3100, X starts at -29, and the newest temperature is 281 tenths,
            // 28.1.
            Assert.Equal(-29, Xs(Series(form, 0), 30)[0]);
            Assert.Equal(Enumerable.Range(2, 30).Select(i => -100f * i), Ys(Series(form, 0), 30));
            Assert.Equal(0, Xs(Series(form, 1), 30)[29]);
            Assert.Equal(28.1f, Ys(Series(form, 1), 30)[29]);
        }

        [Fact]
        public void SessionWithoutCurrentAxesCountsTimeAndIsResumed()
        {
            PowerGuard first = StartMonitoring(1, 3);
            for (int i = 1; i <= 3; i++)
            {
                first.evUpdateBatteryStatus(Reading(-100, 250, 3900 + i, (byte)(90 - i)));
            }
            // Three readings one step apart give two seconds of session time.
            Assert.Equal(": 00:00:02", Field<TextBox>(first, "txtSessionTime").Text);
            first.Close();
            byte[] session = File.ReadAllBytes(SessionFile);

            // The saved session is deleted before the second form is built and written back
            // afterwards, so the replay comes from the StartMonitor(true) call and not from the
            // constructor.
            File.Delete(SessionFile);
            PowerGuard second = NewForm();
            File.WriteAllBytes(SessionFile, session);
            Call(second, "StartMonitor", true);
            Assert.Equal(new float[] { -2, -1, 0 }, Xs(Series(second, 0), 3));
            Assert.Equal(new float[] { 3901, 3902, 3903 }, Ys(Series(second, 0), 3));
            Assert.Equal(new float[] { 89, 88, 87 }, Ys(Series(second, 1), 3));

            // A new reading continues the resumed session: the time reaches 3 seconds and the
            // fourth voltage is appended.
            second.evUpdateBatteryStatus(Reading(-100, 250, 3904, 86));
            Assert.Equal(": 00:00:03", Field<TextBox>(second, "txtSessionTime").Text);
            Assert.Equal(new float[] { 3901, 3902, 3903, 3904 }, Ys(Series(second, 0), 4));

            // Stopping ends the session, and the session file is deleted with it.
            Click(second, "btnStart_Click");
            Assert.False(File.Exists(SessionFile));
        }

        [Fact]
        public void CurrentSignFollowsOnTheSecondaryAxisAndStoppedThrowsNothing()
        {
            PowerGuard form = StartMonitoring(2, 0);
            form.evUpdateBatteryStatus(Reading(-100));
            form.evUpdateBatteryStatus(Reading(-200));
            // Switching the current sign to index 1 flips the points already plotted, not only
            // later ones.
            Field<ComboBox>(form, "cmbCurrentSign").SelectedIndex = 1;
            Assert.Equal(new float[] { 100, 200 }, Ys(Series(form, 1), 2));

            form.evUpdateBatteryStatus(Reading(-300));
            Assert.Equal(300, Ys(Series(form, 1), 3)[2]);

            // Once monitoring has stopped, changing the axis and the sign must not throw, even
            // though no series is being fed.
            Click(form, "btnStart_Click");
            Field<ComboBox>(form, "cmbPrimaryY").SelectedIndex = 0;
            Field<ComboBox>(form, "cmbCurrentSign").SelectedIndex = 0;
        }
    }
}
