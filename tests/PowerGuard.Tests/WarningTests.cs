/*
 * Checks the current warning: with a 300 mA threshold, a draw of 100 shows nothing and a draw of
 * 450 shows the notification. While it is shown, its text keeps the first value, and only after
 * its btnDismiss button is clicked can a new reading raise it again.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Xunit;

namespace PowerGuard.Tests
{
    public class WarningTests : FormTest
    {
        [Fact]
        public void WarningIsRaisedPastTheThresholdOnceUntilDismissed()
        {
            PowerGuard form = NewForm();
            Field<TextBox>(form, "txtCurrentThreshold").Text = "300";
            Field<CheckBox>(form, "chkCurrentWarning").CheckState = CheckState.Checked;
            Click(form, "btnStart_Click");
            Notification warning = Field<Notification>(form, "m_ntfCurrent");

            form.evUpdateBatteryStatus(Reading(-100));
            Assert.False(warning.Visible);

            form.evUpdateBatteryStatus(Reading(-450));
            Assert.True(warning.Visible);
            Assert.Contains("Max dissipation: 300 [mA]; Current dissipation: 450 [mA]", warning.Text);
            form.evUpdateBatteryStatus(Reading(-500));
            Assert.Contains("Current dissipation: 450 [mA]", warning.Text);

            // The Notification stub shows its bubble as a form titled with Caption and turns the
            // button in its HTML into btnDismiss, whose click raises ResponseSubmitted.
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PowerGuard Warning");
            ((Button)window.Controls.Find("btnDismiss", true).Single()).PerformClick();
            Assert.False(warning.Visible);

            form.evUpdateBatteryStatus(Reading(-500));
            Assert.True(warning.Visible);
            Assert.Contains("Current dissipation: 500 [mA]", warning.Text);
        }
    }
}
