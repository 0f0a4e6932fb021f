/*
 * Drives the frmFrame wizard through the static page fields that frmFrame exposes. Each click is
 * followed by Application.DoEvents, so the click handlers and page switches have run before the
 * asserts. Every test gets a new frame, shown in the constructor; Dispose closes it and removes
 * any containers the wizard registered.
 */
using System;
using System.Windows.Forms;
using CodeMeterActivation;
using Xunit;

namespace SoftwareActivation.Tests
{
    /// <summary>
    /// The wizard as Program starts it: needs a display, and the activation server stand-in for
    /// the internet activation.
    /// </summary>
    public class WizardTests : IDisposable
    {
        readonly frmFrame frame = new frmFrame();

        public WizardTests()
        {
            frame.Show();
            // Pumping messages lets the load handlers run, so the Welcome page is showing when a
            // test starts.
            Application.DoEvents();
        }

        public void Dispose()
        {
            frame.Close();
            NorneroTests.RemoveAllContainers();
        }

        static void Click(Button button)
        {
            // PerformClick raises Click only for a visible, enabled button, so a click on a hidden
            // page does nothing.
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
            // After a cancel, the closing page's Cancel button turns into a Close button.
            Assert.Equal(NorneroStrings.ButtonClose, frmFrame.Advertisement.btnCancel.Text);
        }

        [Fact]
        public void InternetActivationSpreadsThePastedTicketAndEndsRefused()
        {
            // Application.ExecutablePath is the test host here, so the file-based container is
            // registered beforehand from the LIF file beside the tests.
            Assert.True(Activation.RegisterCmActContainer(NorneroTests.LifFile("Nornero_Group.wbb")));
            Click(frmFrame.Welcome.btnNext);
            // With the default choice left unchanged, Next leads to the internet page.
            Click(frmFrame.ChooseActivationMethod.btnNext);
            frmInternetActivation page = frmFrame.InternetActivation;

            // The whole ticket is pasted into the first box; the page spreads its five groups over
            // the five boxes.
            page.edTicket1.Text = "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE";
            Assert.Equal(new[] { "AAAAA", "BBBBB", "CCCCC", "DDDDD", "EEEEE" },
                new[] { page.edTicket1.Text, page.edTicket2.Text, page.edTicket3.Text, page.edTicket4.Text, page.edTicket5.Text });

            Click(page.btnNext);
            Assert.True(frmFrame.Activating.Visible);
            Assert.EndsWith(NorneroStrings.InternetActivatingFailed + "\n", frmFrame.Activating.edOutline.Text);
            // Back stays enabled after a refusal, so the user can correct the ticket and retry.
            Assert.True(frmFrame.Activating.btnBack.Enabled);
        }

        [Fact]
        public void InternetActivationMessageCarriesTheServersRefusal()
        {
            string message;
            // The refusal comes back as false, with a message that names the ticket that was sent.
            Assert.False(NorneroTests.CreateNornero().DoInternetActivation("AAAAA-BBBBB", "en", out message));
            Assert.Contains("AAAAA-BBBBB", message);
        }
    }
}
