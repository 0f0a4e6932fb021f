using System;
using System.Windows.Forms;
using Xunit;

namespace SoftwareActivation.Tests
{
    /// <summary>
    /// The wizard as Program starts it: needs a display.
    /// </summary>
    public class WizardTests : IDisposable
    {
        readonly frmFrame frame = new frmFrame();

        public WizardTests()
        {
            frame.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            frame.Close();
            NorneroTests.RemoveAllContainers();
        }

        static void Click(Button button)
        {
            button.PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NextReachesTheFilePageAndCancelShowsTheClosingPage()
        {
            Assert.True(frmFrame.Welcome.Visible);

            Click(frmFrame.Welcome.btnNext);
            Assert.True(frmFrame.ChooseActivationMethod.Visible);
            frmFrame.ChooseActivationMethod.rbFileTransfer.Checked = true;
            Click(frmFrame.ChooseActivationMethod.btnNext);
            Assert.True(frmFrame.FileBasedActivation.Visible);

            Click(frmFrame.FileBasedActivation.btnCancel);
            Assert.False(frmFrame.FileBasedActivation.Visible);
            Assert.True(frmFrame.Advertisement.Visible);
            Assert.Equal(NorneroStrings.ButtonClose, frmFrame.Advertisement.btnCancel.Text);
        }
    }
}
