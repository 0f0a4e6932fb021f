using System;
using System.Linq;
using CodeMeterActivation;

namespace SoftwareActivation
{
    /// <summary>
    /// Wraps CodeMeter activation for one firm code: one file-based container and two phone
    /// containers (10 and 30). Each container is found by its CodeMeterActId and is registered from
    /// its LIF file when it is missing.
    /// </summary>
    public class Nornero
    {
        /// <summary>
        /// Serial and installation ID of one phone container.
        /// </summary>
        public class CmActPhoneAsset
        {
            public string Serial;
            public string InstallationId;

            public CmActPhoneAsset(string serial, string installationId)
            {
                Serial = serial;
                InstallationId = installationId;
            }
        }

        /// <summary>
        /// The Phone10 and Phone30 pair returned by GetNorneroPhoneLicenses.
        /// </summary>
        public class NorneroPhoneAssets
        {
            public CmActPhoneAsset Phone10;
            public CmActPhoneAsset Phone30;
            
            public NorneroPhoneAssets(string serial10, string installationId10, string serial30, string installationId30)
            {
                Phone10 = new CmActPhoneAsset(serial10, installationId10);
                Phone30 = new CmActPhoneAsset(serial30, installationId30);
            }
        }

        uint FirmCode;

        string CodeMeterActIdFileBased;
        string LifNameFileBased;

        string CodeMeterActIdPhone10;
        string LifNamePhone10;
        string CodeMeterActIdPhone30;
        string LifNamePhone30;

        string UrlGetLicenses;
        string UrlSendReceipt;

        /// <summary>
        /// Set by the first successful GetNorneroPhoneLicenses call and returned as-is afterwards,
        /// so later calls never query CodeMeter again.
        /// </summary>
        NorneroPhoneAssets PhoneAssetsCache;

        /// <summary>
        /// Serials of phone containers known to this instance. CleanUpPhoneLicenses removes only
        /// these, and they stay null while no container is known.
        /// </summary>
        string Serial10Cache;
        string Serial30Cache;

        public Nornero(uint firmCode, string codeMeterActIdFileBased, string lifNameFileBased, string codeMeterActIdPhone10, string lifNamePhone10, string codeMeterActIdPhone30, string lifNamePhone30, string urlGetLicenses, string urlSendReceipt)
        {
            FirmCode = firmCode;
            CodeMeterActIdFileBased = codeMeterActIdFileBased;
            LifNameFileBased = lifNameFileBased;
            CodeMeterActIdPhone10 = codeMeterActIdPhone10;
            LifNamePhone10 = lifNamePhone10;
            CodeMeterActIdPhone30 = codeMeterActIdPhone30;
            LifNamePhone30 = lifNamePhone30;
            UrlGetLicenses = urlGetLicenses;
            UrlSendReceipt = urlSendReceipt;
            GeneratePhoneLicensesCache();
        }

        /// <summary>
        /// Looks up phone containers that already exist without registering new ones, so containers
        /// left from an earlier run are still removed on exit. Any failure, such as more than one
        /// fitting container, is swallowed and leaves that serial null.
        /// </summary>
        private void GeneratePhoneLicensesCache()
        {
            try
            {
                Serial10Cache = GetCmActSerial(CodeMeterActIdPhone10, LifNamePhone10,false);
            }
            catch
            {
            }

            try
            {
                Serial30Cache = GetCmActSerial(CodeMeterActIdPhone30, LifNamePhone30,false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get Nornero CmActLicense - first search, if exist, if not register it from file
        /// </summary>
        /// <returns></returns>
        public string GetNorneroCmActLicenseForFileBasedActivation()
        {
            // May register the file-based container from its LIF file as a side effect. Throws if
            // registration fails or the match is not exactly one container.
            return GetCmActSerial(CodeMeterActIdFileBased, LifNameFileBased);
        }

        /// <summary>
        /// Generate Remote Context and write the file to the path
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool GenerateRemoteContextFile(string filename)
        {
            // Exceptions from the container lookup propagate to the caller instead of turning into
            // false.
            return Activation.GetRemoteContextFile(GetNorneroCmActLicenseForFileBasedActivation(), FirmCode, filename);            
        }

        /// <summary>
        /// Internet activation of a Nornero permanent license
        /// </summary>
        /// <param name="ticket">Ticket as string</param>
        /// <param name="language">Language - can bei null</param>
        /// <param name="message">Message of internet activation server, can be used for information</param>
        /// <returns>
        /// True, if license was successfully set, false otherwise
        /// </returns>
        public bool DoInternetActivation(string ticket, string language, out string message)
        {
            // The new serial reported by the update is not passed on.
            string newSerial;
            return Activation.DoInternetActivation(GetNorneroCmActLicenseForFileBasedActivation(), FirmCode, ticket, language, UrlGetLicenses, out message, out newSerial);
        }

        /// <summary>
        /// Internet receipt of a Nornero permanent license
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="language"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool DoInternetReceipt(string ticket, string language, out string message)
        {
            return Activation.DoInternetReceipt(GetNorneroCmActLicenseForFileBasedActivation(), FirmCode, ticket, language, UrlSendReceipt, out message);
        }

        /// <summary>
        /// Remove CmActContainer if possible
        /// </summary>
        public void CleanUpPhoneLicenses()
        {
            // Removal is attempted only for containers that still exist.
            if (Serial10Cache != null && Activation.GetCmActLicenseStatus(Serial10Cache) != Activation.CmActLicenseStatus.NotExisting) Activation.RemoveCmActContainer(Serial10Cache);
            if (Serial30Cache != null && Activation.GetCmActLicenseStatus(Serial30Cache) != Activation.CmActLicenseStatus.NotExisting) Activation.RemoveCmActContainer(Serial30Cache);
        }

        /// <summary>
        /// Get Nornero phone licenses - first search, if it exist, if not register it from file
        /// </summary>
        /// <returns></returns>
        public Nornero.NorneroPhoneAssets GetNorneroPhoneLicenses()
        {
            // Both containers are registered before any installation ID is read. If a step throws,
            // the cache stays null and the next call starts over.
            if (PhoneAssetsCache == null)
            {
                try
                {
                    //Open/Register the licenses (Phone 10 and Phone 30)
                    string serial10 = GetCmActSerial(CodeMeterActIdPhone10, LifNamePhone10);
                    // Stored at once so the container is removed on exit even if a later step
                    // throws.
                    Serial10Cache = serial10;
                    string serial30 = GetCmActSerial(CodeMeterActIdPhone30, LifNamePhone30);
                    Serial30Cache = serial30;

                    //Get InstallationIds
                    string installationId10 = Activation.GetInstallationId(serial10);
                    string installationId30 = Activation.GetInstallationId(serial30);

                    //Check, if installation IDs are available
                    if (installationId10 == null || installationId30 == null)
                    {
                        throw new Exception("Could not get InstallationId");
                    }

                    //If license not exist, set InstallationId to filler
                    if (Activation.GetCmActLicenseStatus(serial10) == Activation.CmActLicenseStatus.NotExisting)
                    {
                        installationId10 = "000000000000000000000000000";
                    }
                    //If license not exist, set InstallationId to filler
                    if (Activation.GetCmActLicenseStatus(serial30) == Activation.CmActLicenseStatus.NotExisting)
                    {
                        installationId30 = "000000000000000000000000000";
                    }

                    PhoneAssetsCache = new NorneroPhoneAssets(serial10, installationId10, serial30, installationId30);
                    return PhoneAssetsCache;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                return PhoneAssetsCache;
            }
        }

        /// <summary>
        /// Get a CmActLicence from container, if it does not exist, register it
        /// </summary>
        /// <param name="codeMeterActId">Needed fitting CodeMeterActId</param>
        /// <param name="lifFileName">LIF file, if CmActLicense does not exist in container, it will be registered by file</param>
        /// <param name="registerNew">Indicates, if the license should be registered, if license does not exist</param>
        /// <returns>Serial of CmActLicense or null</returns>
        private string GetCmActSerial(string codeMeterActId, string lifFileName, bool registerNew=true)
        {
            //Get available containers
            String[] list = Activation.GetCmActContainers(FirmCode, codeMeterActId);

            //If some containers exist, remove broken containers if possible
            if (list.Length > 0)
            {
                // Broken containers are removed before counting, so they never count as a match or
                // trigger the "too many" error.
                foreach (String serial in list)
                {
                    if (Activation.GetCmActLicenseStatus(serial) == Activation.CmActLicenseStatus.Broken)
                    {
                        Activation.RemoveCmActContainer(serial);
                    }
                }
            }

            //Get available containers again
            list = Activation.GetCmActContainers(FirmCode, codeMeterActId);

            //Check, if container is available
            if (list.Length == 0)
            {
                //If no license is in container, try to register it, if allowed
                if (registerNew)
                {
                    // Registration is tried only when no fitting container is left. The list is
                    // read again afterwards to pick up the new container.
                    bool ok = Activation.RegisterCmActContainer(lifFileName);
                    if (!ok)
                    {
                        throw new Exception(String.Format("Registration of License Information File failed: {0}.", lifFileName));
                    }
                    //Get available containers again
                    list = Activation.GetCmActContainers(FirmCode, codeMeterActId);
                } else
                {
                    return null;
                }
            }

            // Exactly one fitting container is required; none after registration and more than one
            // are both errors. With registerNew false, a missing container returns null instead.
            if (list.Length == 0)
            {
                throw new Exception(String.Format("No fitting CmActLicense found. Firm Code = {0}, CodeMeterActId = {1}", FirmCode, codeMeterActId));
            }
            else if (list.Length == 1)
            {
                //Get Serial
                return list[0];
            }
            else if (list.Length > 1)
            {
                throw new Exception(String.Format("Too many fitting CmActLicense found. Firm Code = {0}, CodeMeterActId = {1}", FirmCode, codeMeterActId));
            }

            return null;
        }
    }

}
