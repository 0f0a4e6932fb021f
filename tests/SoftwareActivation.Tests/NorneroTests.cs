/*
 * Tests Nornero and Activation against the in-memory CodeMeter stub, whose container list is
 * static and shared with WizardTests. Parallel runs are switched off for the whole assembly for
 * that reason: a test running alongside another would see that test's containers or lose its own
 * to the other's cleanup. CreateNornero builds the same Nornero as the program and looks for the
 * LIF files beside the tests. Dispose runs RemoveAllContainers after each test, so any product id
 * a test registers must be one of the ids in ContainerIds.
 */
using System;
using System.Configuration;
using System.IO;
using CodeMeterActivation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoftwareActivation.Tests
{
    /// <summary>
    /// The CodeMeter stand-in keeps its containers in this process, so every test removes the
    /// containers it made.
    /// </summary>
    public class NorneroTests : IDisposable
    {
        /// <summary>
        /// Both Nornero and RemoveAllContainers look containers up by this firm code.
        /// </summary>
        internal const uint FirmCode = 5000166;
        /// <summary>
        /// These are the three product ids CreateNornero passes, in the same order. An id added
        /// there but not here would leave its containers behind for later tests.
        /// </summary>
        static readonly string[] ContainerIds = { "0001", "0003-10", "0003-30" };

        /// <summary>A LIF file shipped beside the tests.</summary>
        internal static string LifFile(string name)
        {
            // BaseDirectory is the test output folder, so the .wbb files must be copied there at
            // build.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        /// <summary>Nornero with the arguments frmFrame gives it, LIF files taken from beside the tests.</summary>
        internal static Nornero CreateNornero(string lifFileBased = "Nornero_Group.wbb")
        {
            // Arguments run firm code, then file-based id and LIF, then the 10 and 30 phone ids
            // with their LIFs, then the two URLs from the test app.config.
            return new Nornero(FirmCode, "0001", LifFile(lifFileBased),
                "0003-10", LifFile("Widos-10.wbb"), "0003-30", LifFile("Widos-30.wbb"),
                ConfigurationManager.AppSettings["UrlGetLicenses"], ConfigurationManager.AppSettings["UrlSendReceipt"]);
        }

        internal static void RemoveAllContainers()
        {
            foreach (string id in ContainerIds)
            {
                foreach (string serial in Activation.GetCmActContainers(FirmCode, id))
                {
                    Activation.RemoveCmActContainer(serial);
                }
            }
        }

        public void Dispose()
        {
            RemoveAllContainers();
        }

        [Fact]
        public void PhoneActivationShowsBothInstallationIdsAndRefusesATypedCode()
        {
            // In the stub, the installation ID is a 27-character hash of mask, serial, firm code
            // and product id. The two phone containers get different serials, so their IDs differ.
            Nornero.NorneroPhoneAssets assets = CreateNornero().GetNorneroPhoneLicenses();

            Assert.Equal(27, assets.Phone10.InstallationId.Length);
            Assert.Equal(27, assets.Phone30.InstallationId.Length);
            Assert.NotEqual(assets.Phone10.InstallationId, assets.Phone30.InstallationId);
            Assert.NotEqual("000000000000000000000000000", assets.Phone10.InstallationId);
            // The stub refuses every activation code, so a typed code can only fail here.
            Assert.False(Activation.DoPhoneActivation(assets.Phone10.Serial, "12345-67890-ABCDE"));
        }

        [Fact]
        public void GenerateRemoteContextFileWritesTheFileAndFailsForAnUnwritablePath()
        {
            // A GUID name keeps runs from reading each other's leftover files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".WibuCmRaC");
            Nornero nornero = CreateNornero();
            try
            {
                Assert.True(nornero.GenerateRemoteContextFile(file));
                Assert.Contains(FirmCode.ToString(), File.ReadAllText(file));
                // This path treats the just-written file as a folder, so the write cannot succeed.
                // The call must report false rather than throw.
                Assert.False(nornero.GenerateRemoteContextFile(Path.Combine(file, "missing-folder", "x.WibuCmRaC")));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CleanUpRemovesPhoneContainersLeftByAnEarlierRun()
        {
            Nornero.NorneroPhoneAssets assets = CreateNornero().GetNorneroPhoneLicenses();
            // A second Nornero stands for a later program start that finds the first run's phone
            // containers.
            Nornero nextRun = CreateNornero();

            nextRun.CleanUpPhoneLicenses();

            Assert.Equal(Activation.CmActLicenseStatus.NotExisting, Activation.GetCmActLicenseStatus(assets.Phone10.Serial));
            Assert.Equal(Activation.CmActLicenseStatus.NotExisting, Activation.GetCmActLicenseStatus(assets.Phone30.Serial));
            // A second clean-up, with nothing left to remove, must still not throw.
            nextRun.CleanUpPhoneLicenses();
        }

        [Fact]
        public void ContainerLookupFailsWithoutLifFileAndWithTwoFittingContainers()
        {
            Exception missing = Assert.Throws<Exception>(() => CreateNornero("missing.wbb").GetNorneroCmActLicenseForFileBasedActivation());
            Assert.StartsWith("Registration of License Information File failed", missing.Message);

            // The same LIF registered twice gives two containers, because the stub gives each one
            // a new serial (1001, 1002). Both fit the file-based lookup, so it must refuse.
            Assert.True(Activation.RegisterCmActContainer(LifFile("Nornero_Group.wbb")));
            Assert.True(Activation.RegisterCmActContainer(LifFile("Nornero_Group.wbb")));
            Exception tooMany = Assert.Throws<Exception>(() => CreateNornero().GetNorneroCmActLicenseForFileBasedActivation());
            Assert.StartsWith("Too many fitting CmActLicense found", tooMany.Message);
        }
    }
}
