/*
 * Wraps the CodeMeter API for license activation: it lists hardware sticks and software license
 * containers, reads a container's status and installation id, and activates or updates a container
 * online, by hotline code, or through request and update files. Most CodeMeter calls follow the
 * same order: fill a CmAccess2 with a mask and serial parsed by StringToSerial, open a handle with
 * CmAccess2, act on it, then release the handle with CmRelease. Online activation chains
 * GetRemoteContextBuffer, doWebRequest and SetRemoteUpdateBuffer. The file variants write the
 * context buffer to a file or read the update buffer from one instead of making a web request.
 * Most failures come back as false, an empty string or a status value, but parse errors in
 * StringToSerial reach the caller.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using NLog;

namespace CodeMeterActivation
{
	// performs license activation
	internal class Activation
	{
		/// <summary>
		/// One static NLog logger shared by every method of the class.
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();

		#region publicEnums

		// specifies a serial  structure used internally
		private struct CmSerial
		{
			/// <summary>
			/// Box mask, the part before the dash in a serial string such as 65500-123.
			/// </summary>
			public UInt16 Mask;
			/// <summary>
			/// Container serial number, the part after the dash (123 in 65500-123).
			/// </summary>
			public UInt32 Serial;
		};

		// specifies which CmDongle should be found
		public enum CmType
		{
			cmHardware,         // finds a CmStick
			cmSoftware,         // finds a CmActLicense
		};

		// specifies the status of a CmActLicense
		public enum CmActLicenseStatus
		{
			Valid = 0,          //valid license activated
			Broken = 1,         //broken license activated
			NotActivated = 2,   //License to activate
			/// <summary>
			/// Returned when the container opens but none of the valid, protected or broken flags
			/// is set.
			/// </summary>
			Undefined,          //undefined activation state
			/// <summary>
			/// Returned when no handle could be opened for the given serial.
			/// </summary>
			NotExisting         //no container with this serial
		};

		#endregion

		#region publicFuncs


		// finds all CmSticks in the users system
		public static string[] GetCmSticks()
		{
			// Firm code 0 and the empty id are never checked, because GetCmAll compares them only
			// for software containers.
			return GetCmAll(CmType.cmHardware, 0, "");
		}


		// finds all CmActLicenses in the users system
		public static string[] GetCmActContainers(UInt32 FirmCode, string CodeMeterActId)
		{
			// Only containers whose product id and firm code both match are returned; GetCmAll
			// shows how the product id is formed.
			return GetCmAll(CmType.cmSoftware, FirmCode, CodeMeterActId);
		}


		// does a license update/activation with help of an Wibu activation server
		public static bool DoInternetActivation(	string Serial, 
													UInt32 FirmCode, 
													string ticket, 
													string language, 
													string UrlGetLicenses, 
													out string Message,
													out string newSerial)
		{
			// Assigned up front so the out parameter has a value on every return path; it is
			// filled only if SetRemoteUpdateBuffer reports exactly one updated container.
			newSerial = "";	//null if failed

			// step 1 - create RemoteContext file
			string CmRemoteContext;

			if (!GetRemoteContextBuffer(Serial, FirmCode, out CmRemoteContext))
			{
				Message = "Fehler: Erzeugung der Remote Context Datei ist fehlgeschlagen!";
				logger.Error(string.Format("DoInternetActivation() failed: {0}", Message));
				return false;
			}

			// The context is sent in a form-urlencoded body, where a literal '+' would be read as
			// a space, so it is escaped as %2B first.
			CmRemoteContext = CmRemoteContext.Replace("+", "%2B");

			// send request using web-services
			string Query = "ticketidentification={0}&firmcode={1}&context={2}&lang={3}";
			string requestquery;
			string response;
			bool ok;

			requestquery = string.Format(Query, ticket, FirmCode, CmRemoteContext, language);
			logger.Info(string.Format("DoInternetActivation(): ticketidentification = {0} & firmcode = {1}", ticket, FirmCode));
			// On failure, doWebRequest leaves the exception text, the server's error body or a
			// fixed message in Message.
			ok = doWebRequest(UrlGetLicenses, requestquery, out response, out Message);

			// doWebRequest returns true only when a response body was read.
			if (ok)
			{
				// everything is fine, set remote update from the response
				if (SetRemoteUpdateBuffer(response, out newSerial))
				{
					Message = "Lizenzupdate erfolgreich!";
					logger.Info(string.Format("DoInternetActivation(): {0}", Message));
					return true;
				}
				else
				{
					Message = "Fehler: Remote Update Datei anwenden ist fehlgeschlagen!";
					logger.Error(string.Format("DoInternetActivation() failed: {0}", Message));
					return false;
				}
			}

			// Message keeps the text doWebRequest set, so the caller sees the network or server
			// error.
			logger.Error("DoInternetActivation() failed: doWebRequest() returned false");
			return false;
		}



		//does a license receipt with help of an Wibu activation server
		//needed to store installation count on activation server
		public static bool DoInternetReceipt(	string Serial,
												UInt32 FirmCode,
												string ticket,
												string language,
												string UrlSendReceipt,
												out string Message)
		{
			// Assigned first because Message is an out parameter; doWebRequest overwrites it
			// later.
			Message = "";

			// step 1 - create RemoteContext file
			string CmRemoteContext;
			if (!GetRemoteContextBuffer(Serial, FirmCode, out CmRemoteContext))
			{
				Message = "Fehler: Erzeugung der Remote Context Datei ist fehlgeschlagen!";
				logger.Error(string.Format("DoInternetReceipt() failed: {0}", Message));
				return false;
			}

			// Same '+' escaping as in DoInternetActivation, for the same form-encoding reason.
			CmRemoteContext = CmRemoteContext.Replace("+", "%2B");

			// send request using web-services
			string Query = "ticketidentification={0}&firmcode={1}&context={2}&lang={3}";
			string requestquery;
			string response;
			bool ok;

			requestquery = string.Format(Query, ticket, FirmCode, CmRemoteContext, language);
			logger.Info(string.Format("DoInternetReceipt(): ticketidentification = {0} & firmcode = {1}", ticket, FirmCode));
			// The response body is never inspected: any reply that is read in full counts as a
			// recorded receipt.
			ok = doWebRequest(UrlSendReceipt, requestquery, out response, out Message);	

			if (ok)
			{
				//quittung erfolgreich
				Message = "Lizenzquittung erfolgreich!";
				logger.Info(string.Format("DoInternetReceipt(): {0}", Message));
				return true;
			}
			// Message keeps the text doWebRequest produced.
			logger.Info("DoInternetReceipt() failed: doWebRequest() returned false");
			return false;
		}
		

		// does a license activation with help of a hotline activation code
		public static bool DoPhoneActivation(string Serial, string ActivationCode)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;


			// A serial string without exactly one dash parses to mask 0 and serial 0; a
			// non-numeric or oversized part makes Parse throw before any handle is opened.
			access.BoxMask = StringToSerial(Serial).Mask;
			access.SerialNumber = StringToSerial(Serial).Serial;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			// A null handle means no container matched, so false is returned without trying the
			// code.
			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			if (null != h)
			{
				try
				{
					// The hotline code is handed to CodeMeter as its ASCII bytes.
					Byte[] bActCode = System.Text.Encoding.ASCII.GetBytes(ActivationCode);
					ok = api.CmActLicenseControl(h, CodeMeter.CmActLicenseControlOption.cmactApplyActivationCode, bActCode);

					// The handle is released here on success, or after the catch when an exception
					// occurs, so an opened handle is released once.
					api.CmRelease(h);
					return ok;
				}
				catch
				{
					//do nothing
				}
				api.CmRelease(h);
			}

			return false;
		}


		// registers a license container into licensing system
		public static bool RegisterCmActContainer(string FileName)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;

			// No mask or serial is set, unlike the per-container methods, so the first entry
			// matching these flags is used.
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaWithAccessor;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			if (null != h)
			{
				try
				{
					// The whole container file is read into memory and handed to CodeMeter; a
					// missing or unreadable file throws, and the catch turns that into a false
					// result.
					FileStream fsContainer = new FileStream(FileName, FileMode.Open, FileAccess.Read);
					Byte[] bContainer = new Byte[fsContainer.Length];
					fsContainer.Read(bContainer, 0, (int)fsContainer.Length);
					ok = api.CmActLicenseControl(h, CodeMeter.CmActLicenseControlOption.cmactContainerRegister, bContainer);
				}
				catch
				{
					//do nothing
				}
				// Released whether or not registration succeeded.
				api.CmRelease(h);
				return ok;
			}
			return false;
		}


		// removes a license container from licensing system
		public static bool RemoveCmActContainer(string Serial)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;

			access.BoxMask = StringToSerial(Serial).Mask;
			access.SerialNumber = StringToSerial(Serial).Serial;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			if (null != h)
			{
				try
				{
					// Removal is requested through the set-security control option with the value
					// 1; an exception leaves ok false.
					ok = api.CmActLicenseControl(h, CodeMeter.CmActLicenseControlOption.cmactSetSecurity, 1);
				}
				catch
				{
					//do nothing
				}
				api.CmRelease(h);
				return ok;
			}
			return false;
		}


		// gets the status of the license
		public static CmActLicenseStatus GetCmActLicenseStatus(string Serial)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			// Stays Undefined if the container opens but none of the three flags is set.
			CmActLicenseStatus status = CmActLicenseStatus.Undefined;

			access.BoxMask = StringToSerial(Serial).Mask;
			access.SerialNumber = StringToSerial(Serial).Serial;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			if (h != null)
			{
				try
				{
					CodeMeter.CmActLicenseInfo actLicenseInfo =
						(CodeMeter.CmActLicenseInfo)api.CmGetInfo(h, CodeMeter.CmGetInfoOption.cmInfoActLicenseInfo);
					// The checks run in a fixed order, and each later match overwrites the earlier
					// one. Broken beats protected, and protected beats valid; for example, a
					// status with both the valid and broken bits set yields Broken.
					if ((actLicenseInfo.Status & (int)CodeMeter.CmActLicenseFlags.cmactValid) ==
						(int)CodeMeter.CmActLicenseFlags.cmactValid)
					{
						status = CmActLicenseStatus.Valid;
					}
					if ((actLicenseInfo.Status & (int)CodeMeter.CmActLicenseFlags.cmactProtected) ==
						(int)CodeMeter.CmActLicenseFlags.cmactProtected)
					{
						status = CmActLicenseStatus.NotActivated;
					}
					if ((actLicenseInfo.Status & (int)CodeMeter.CmActLicenseFlags.cmactBroken) ==
						(int)CodeMeter.CmActLicenseFlags.cmactBroken)
					{
						status = CmActLicenseStatus.Broken;
					}
				}
				catch (System.Exception ex)
				{
					// The user sees the exception text, and the status found so far, possibly
					// Undefined, is still returned.
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
				api.CmRelease(h);		
				return status;
			}

			// No handle could be opened for this serial.
			return CmActLicenseStatus.NotExisting;
		}


		// gets the RemoteContextFile
		// makes sense to store this in file on the client system
		// as long as your solution can cover local and remote activation
		public static bool GetRemoteContextFile(string Serial, 
												UInt32 FirmCode, 
												string FileName)
		{
			string CmRemoteContext = "";
			bool ok = false;

			// step 1 - create RemoteContext file
			ok = GetRemoteContextBuffer(Serial, FirmCode, out CmRemoteContext);
			if (ok)
			{
				try
				{
					// Rewrites one fixed identifier from lower-case to upper-case hex before
					// saving; all other text is unchanged.
					CmRemoteContext = CmRemoteContext.Replace("00020006-0001-1100-8005-0000c06b5161", "00020006-0001-1100-8005-0000C06B5161");
					// Saved as ASCII; a write failure is caught, logged and reported as false.
					File.WriteAllText(FileName, CmRemoteContext, Encoding.ASCII);
				}
				catch
				{
					logger.Error(string.Format("GetRemoteContextFile() failed: Exception caught"));
					ok = false;
				}
			}
			else
			{
				logger.Error(string.Format("GetRemoteContextFile() failed: GetRemoteContextBuffer() returned false"));
			}
			return ok;
		}


		// sets a remote update file
		// makes sense to retrieve the file from a web-page / activation server
		public static bool SetRemoteUpdateFile(	string FileName)
		{
			bool ok = false;

			string CmRemoteUpdate = "";

			// do the remote update
			try
			{
				// The file's whole text is the update buffer; the new serial from
				// SetRemoteUpdateBuffer is discarded here.
				CmRemoteUpdate = File.ReadAllText(FileName);
				
				string newSerial;
				ok = SetRemoteUpdateBuffer(CmRemoteUpdate, out newSerial);
			}
			catch (System.Exception)
			{
				logger.Error(string.Format("SetRemoteUpdateFile() failed: Exception caught"));
				ok = false;
			}

			return ok;
		}


		// gets the installation id of the CmActLicense
		public static string GetInstallationId(string Serial)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;

			access.BoxMask = StringToSerial(Serial).Mask;
			access.SerialNumber = StringToSerial(Serial).Serial;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);

			if (null != h)
			{
				try
				{
					CodeMeter.CmActActivation CmActActivationResult = new CodeMeter.CmActActivation();
					// The license-info request fills a CmActActivation whose InstallationId is
					// returned; a false result, an exception or a missing handle all yield the
					// empty string.
					ok = api.CmActLicenseControl(h, 
						CodeMeter.CmActLicenseControlOption.cmactLicenseInfo, 
						CmActActivationResult, 
						out CmActActivationResult);

					if (ok)
					{
						// Released before the early return; the other paths release the handle
						// below.
						api.CmRelease(h);
						return CmActActivationResult.InstallationId;
					}
				}
				catch
				{
				}
				api.CmRelease(h);
			}
			return "";
		}

		#endregion

		#region licenseTransactionFunctions

		// does a web-request using the HttpWebRequest of the .NET framework
		// also used for making a license receipt
		private static bool doWebRequest(	string Url, 
											string Query, 
											out string Response, 
											out string Message)
		{
			Response = "";
			Message = "";

			// WebRequest.Create runs outside both try blocks, so an exception for a malformed URL
			// reaches the caller.
			HttpWebRequest oHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
			oHttpWebRequest.Method = "POST";
			// ContentLength is the character count of Query; the body is its ASCII encoding, one
			// byte per character.
			oHttpWebRequest.ContentLength = Query.Length;
			oHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
			// Uses the system's configured proxy settings.
			oHttpWebRequest.Proxy = WebRequest.GetSystemWebProxy();

			// first try sending the request
			try
			{
				// Errors while connecting or writing the body end the call, with the exception
				// text in Message.
				oHttpWebRequest.GetRequestStream().Write(Encoding.ASCII.GetBytes(Query), 0, Query.Length);
				oHttpWebRequest.GetRequestStream().Close();
			}
			catch (System.Exception e)
			{
				Message = e.Message;
				logger.Error(string.Format("doWebRequest() failed during sending the request: {0}", e.Message));
				logger.Error(e);
				return false;
			}

			// now handle response
			StreamReader oStreamReader;
			try
			{
				// Success means the body was read to the end; it is returned as is, without
				// checking its content.
				oStreamReader = new StreamReader(oHttpWebRequest.GetResponse().GetResponseStream());
				Response = oStreamReader.ReadToEnd();

				oStreamReader.Close();
				oHttpWebRequest.GetResponse().Close();
				return true;
			}
			catch (WebException e)
			{
				// Only WebException is caught here. When the server answered with an error status,
				// its body becomes Message, so the server's error text reaches the user.
				if (null != e.Response)
				{
					oStreamReader = new StreamReader(e.Response.GetResponseStream());
					logger.Error(string.Format("doWebRequest() failed during getting the response: {0}", e.Message));
					Message = oStreamReader.ReadToEnd();
				}
				else
				{
					// No response at all, for example after a timeout, gives this fixed message.
					Message = "Fehler: Antwort vom Server lesen ist fehlgeschlagen!";
					logger.Error(string.Format("doWebRequest() failed: {0}", Message));
				}
				return false;
			}
		}
		#endregion

		#region codemeterTransactionFunctions


		// gets all CmAct to configure a CodeMeter operatable box 
		private static string[] GetCmAll(CmType cmType, UInt32 FirmCode, string CodeMeterActId)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();

			// This first handle only enumerates boxes on all USB slots and is released right after
			// CmGetBoxes.
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaSlotsAllUsb;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			CodeMeter.CmBoxInfo[] cmBox = api.CmGetBoxes(h, CodeMeter.CmGetBoxesOption.cmGetAccessibleBoxes);
			api.CmRelease(h);
			// Keys are 'mask-serial' strings, sorted as strings and not as numbers, so '3-100'
			// comes before '3-20'; Add throws on a duplicate key.
			SortedList<string, string> sl = new SortedList<string, string>();

			for (int i = 0; i < cmBox.Length; i++)
			{
				access.SerialNumber = cmBox[i].SerialNumber;
				access.BoxMask = cmBox[i].BoxMask;
				// ORed in on each pass; repeating it after the first box changes nothing.
				access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;

				// Each accessible box is reopened by its own mask and serial to read its details.
				CodeMeter.HCMSysEntry h2 = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);

				// load box information
				CodeMeter.CmBoxStatus cmBoxStatus =
					(CodeMeter.CmBoxStatus)api.CmGetInfo(h2, CodeMeter.CmGetInfoOption.cmInfoGeStatus);

				// A non-null CmActLicenseInfo marks a software container; a null result is treated
				// as a hardware stick.
				CodeMeter.CmActLicenseInfo actsmartLicenseInfo =
					(CodeMeter.CmActLicenseInfo)api.CmGetInfo(h2, CodeMeter.CmGetInfoOption.cmInfoActLicenseInfo);
				api.CmRelease(h2);

				// if entry was cmActLicense
				if (null != actsmartLicenseInfo)
				{
					if (cmType == CmType.cmSoftware)
					{
						// The product id is the major part alone when the minor part is 0,
						// otherwise 'major-minor' (major 'ABC' with minor 2 gives 'ABC-2'); it
						// must equal CodeMeterActId exactly.
						string productId = actsmartLicenseInfo.ProductIdMajor;
						if (actsmartLicenseInfo.ProductIdMinor != 0)
						{
							productId = string.Format("{0}-{1}", 
								actsmartLicenseInfo.ProductIdMajor, 
								actsmartLicenseInfo.ProductIdMinor);
						}

						if ((productId == CodeMeterActId) &
							(actsmartLicenseInfo.FirmCode == FirmCode))
						{
							sl.Add(string.Format("{0}-{1}", cmBox[i].BoxMask, cmBox[i].SerialNumber), "");
						}
					}
				}
				// if entry is not arbitrary cmActLicense, it is a cmStick
				else
				{
					if (cmType == CmType.cmHardware)
					{
						sl.Add(string.Format("{0}-{1}", cmBox[i].BoxMask, cmBox[i].SerialNumber), "");
					}
				}
			}

			// build string list
			string[] list = new string[sl.Count];
			// Copies the sorted keys into an array; an empty box list yields an empty array.
			for (int i = 0; i < sl.Count; i++)
			{
				list[i] = sl.Keys[i];
			}
			return list;
		}


		// gets the RemoteContextBuffer
		private static bool GetRemoteContextBuffer(string Serial, UInt32 FirmCode, out string CmRemoteContext)
		{
			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;

			access.BoxMask = StringToSerial(Serial).Mask;
			access.SerialNumber = StringToSerial(Serial).Serial;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);

			if (null != h) 
			{
				// The request covers only the single firm code passed in.
				uint [] FirmCodes = new uint [] { FirmCode };
				// Asks for a license-request context for that firm code; the handle is released
				// before the result is returned.
				ok = api.CmGetRemoteContextBuffer(	h, CodeMeter.CmGetContextFileOption.cmGetLicenseRequest, 
													FirmCodes, 
													out CmRemoteContext);

				api.CmRelease(h);
				return ok;
			}
			// Assigned on the failure path so the out parameter always has a value.
			CmRemoteContext = "";
			return false;
		}


		// applies the RemoteUpdateBuffer
		private static bool SetRemoteUpdateBuffer(string CmRemoteUpdate, out string newSerial)
		{
			newSerial = "";	//null if operation failed

			CodeMeter.Api api = new CodeMeter.Api();
			CodeMeter.CmAccess2 access = new CodeMeter.CmAccess2();
			bool ok = false;

			// Opened without a mask or serial, so the update is applied through the first matching
			// entry rather than a container named by the caller.
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaFirstMatch;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaNoUserLock;
			access.Ctrl |= CodeMeter.CmAccess.Option.cmaWithAccessor;

			CodeMeter.HCMSysEntry h = api.CmAccess2(CodeMeter.CmAccessOption.cmDefault, access);
			if (null != h)
			{
				// Placeholder array; CmExecuteRemoteUpdate replaces it through the out parameter.
				CodeMeter.CmFas[] CmFas = new CodeMeter.CmFas[0];
				ok = api.CmExecuteRemoteUpdate(	h, 
												CodeMeter.CmExecuteRemoteUpdateOption.cmUpdateLicensesAndVariables, 
												CmRemoteUpdate, 
												null, out CmFas);

				// A serial is reported only when exactly one entry comes back; mask 3 with serial
				// 1000 gives '3-1000'. Zero or several entries leave newSerial empty even when ok
				// is true.
				if (CmFas.Length == 1)
				{
					newSerial = string.Format("{0}-{1}", CmFas[0].Mask, CmFas[0].Serial);
				}
				api.CmRelease(h);
				return ok;
			}
			return false;
		}

		#endregion

		#region helperFunctions

		// converts a string to a serial structure
		// works with the format 65500-123
		private static CmSerial StringToSerial(string serial)
		{
			// '65500-123' splits into '65500' and '123', giving mask 65500 and serial 123; '65500'
			// or '1-2-3' fall through to 0 and 0.
			string[] slist = serial.Split('-');

			if(2 == slist.Length) {
				// serial numbers found
				CmSerial s;
				// Parse throws on non-numeric parts or out-of-range values, such as a mask above
				// 65535, and no caller catches that around this call.
				s.Mask = UInt16.Parse(slist[0]);
				s.Serial = UInt32.Parse(slist[1]);
				return s;
			}

			// error occurred
			{
				CmSerial s;
				s.Mask = 0;
				s.Serial = 0;
				return s;
			}

		}


		// helper function to write content into a file
		// used to store offline request
		public static bool WriteFile(string FileName, string Content)
		{
			try
			{
				// Written as ASCII, replacing any existing file; an I/O exception yields false.
				System.IO.File.WriteAllText(FileName, Content, System.Text.Encoding.ASCII);
				return true;
			}
			catch
			{
			}
			return false;
		}

		#endregion
	}
}
