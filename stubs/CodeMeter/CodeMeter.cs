// Stand-in for the CodeMeter runtime and its licence containers: a host program and a device that
// are not rebuilt here. It holds only the members that src/CodeMeterActivation/Activation.cs calls,
// and keeps the containers of this process in memory (none at start, no CmStick). Containers come
// from registering a LIF file; activation codes and remote updates grant licences, so they are
// always refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CodeMeter
{
	public enum CmAccessOption { cmDefault }
	public enum CmGetBoxesOption { cmGetAccessibleBoxes }
	public enum CmGetInfoOption { cmInfoGeStatus, cmInfoActLicenseInfo }
	public enum CmGetContextFileOption { cmGetLicenseRequest }
	public enum CmExecuteRemoteUpdateOption { cmUpdateLicensesAndVariables }
	public enum CmActLicenseControlOption { cmactContainerRegister, cmactSetSecurity, cmactLicenseInfo, cmactApplyActivationCode }

	[Flags]
	public enum CmActLicenseFlags { cmactValid = 1, cmactProtected = 2, cmactBroken = 4 }

	public class CmAccess
	{
		[Flags]
		public enum Option { cmaFirstMatch = 1, cmaNoUserLock = 2, cmaWithAccessor = 4, cmaSlotsAllUsb = 8 }
	}

	public class CmAccess2
	{
		public ushort BoxMask;
		public uint SerialNumber;
		public CmAccess.Option Ctrl;
	}

	/// <summary>A handle: on one container, or on the runtime itself when Box is null.</summary>
	public class HCMSysEntry
	{
		internal CmActLicenseInfo Box;
	}

	public class CmBoxInfo
	{
		public ushort BoxMask;
		public uint SerialNumber;
	}

	public class CmBoxStatus
	{
	}

	public class CmActLicenseInfo
	{
		public uint FirmCode;
		public string ProductIdMajor;
		public uint ProductIdMinor;
		public int Status;
		internal ushort Mask;
		internal uint Serial;
	}

	public class CmActActivation
	{
		public string InstallationId;
	}

	public class CmFas
	{
		public ushort Mask;
		public uint Serial;
	}

	public class Api
	{
		const ushort ContainerMask = 130;
		static readonly List<CmActLicenseInfo> Containers = new List<CmActLicenseInfo>();
		static uint LastSerial = 1000;

		public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
		{
			if (access.BoxMask == 0 && access.SerialNumber == 0)
			{
				return new HCMSysEntry();
			}
			CmActLicenseInfo box = Containers.FirstOrDefault(c => c.Mask == access.BoxMask && c.Serial == access.SerialNumber);
			return box == null ? null : new HCMSysEntry { Box = box };
		}

		/// <summary>
		/// In this stub the release does nothing and the handle stays usable, unlike the CodeMeter
		/// runtime, where CmRelease frees the handle.
		/// </summary>
		public void CmRelease(HCMSysEntry h)
		{
		}

		public CmBoxInfo[] CmGetBoxes(HCMSysEntry h, CmGetBoxesOption option)
		{
			return Containers.Select(c => new CmBoxInfo { BoxMask = c.Mask, SerialNumber = c.Serial }).ToArray();
		}

		public object CmGetInfo(HCMSysEntry h, CmGetInfoOption option)
		{
			if (option == CmGetInfoOption.cmInfoActLicenseInfo)
			{
				return h.Box;
			}
			// The cmInfoGeStatus query yields an empty CmBoxStatus here, while the CodeMeter
			// runtime fills it with the container's status.
			return new CmBoxStatus();
		}

		/// <summary>
		/// cmactContainerRegister: adds a container from a LIF file's text, lines "FirmCode=..." and
		/// "ProductId=major[-minor]", flagged protected (not activated). Every other option here,
		/// cmactApplyActivationCode among them, is refused.
		/// </summary>
		public bool CmActLicenseControl(HCMSysEntry h, CmActLicenseControlOption option, byte[] data)
		{
			if (option != CmActLicenseControlOption.cmactContainerRegister)
			{
				return false;
			}
			Dictionary<string, string> lif = Encoding.ASCII.GetString(data)
				.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(line => line.Split(new[] { '=' }, 2))
				.Where(pair => pair.Length == 2)
				.ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
			uint firmCode, minor = 0;
			string productId;
			if (!lif.TryGetValue("ProductId", out productId) || productId.Length == 0 ||
				!lif.ContainsKey("FirmCode") || !uint.TryParse(lif["FirmCode"], out firmCode))
			{
				return false;
			}
			string[] parts = productId.Split('-');
			if (parts.Length > 2 || (parts.Length == 2 && !uint.TryParse(parts[1], out minor)))
			{
				return false;
			}
			Containers.Add(new CmActLicenseInfo
			{
				FirmCode = firmCode,
				ProductIdMajor = parts[0],
				ProductIdMinor = minor,
				Status = (int)CmActLicenseFlags.cmactProtected,
				Mask = ContainerMask,
				Serial = ++LastSerial
			});
			return true;
		}

		public bool CmActLicenseControl(HCMSysEntry h, CmActLicenseControlOption option, int value)
		{
			return option == CmActLicenseControlOption.cmactSetSecurity && h.Box != null && Containers.Remove(h.Box);
		}

		public bool CmActLicenseControl(HCMSysEntry h, CmActLicenseControlOption option, CmActActivation request, out CmActActivation result)
		{
			result = request;
			if (option != CmActLicenseControlOption.cmactLicenseInfo || h.Box == null)
			{
				return false;
			}
			result.InstallationId = InstallationId(h.Box);
			return true;
		}

		public bool CmGetRemoteContextBuffer(HCMSysEntry h, CmGetContextFileOption option, uint[] firmCodes, out string context)
		{
			context = "";
			if (h.Box == null)
			{
				return false;
			}
			StringBuilder text = new StringBuilder();
			text.AppendLine("RemoteContext");
			text.AppendLine(string.Format("Serial: {0}-{1}", h.Box.Mask, h.Box.Serial));
			text.AppendLine(string.Format("ProductId: {0}-{1}", h.Box.ProductIdMajor, h.Box.ProductIdMinor));
			foreach (uint firmCode in firmCodes)
			{
				text.AppendLine(string.Format("FirmCode: {0}", firmCode));
			}
			context = text.ToString();
			return true;
		}

		public bool CmExecuteRemoteUpdate(HCMSysEntry h, CmExecuteRemoteUpdateOption option, string update, string response, out CmFas[] fas)
		{
			fas = new CmFas[0];
			return false;
		}

		static string InstallationId(CmActLicenseInfo box)
		{
			const string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string source = string.Format("{0}|{1}|{2}|{3}-{4}", box.Mask, box.Serial, box.FirmCode, box.ProductIdMajor, box.ProductIdMinor);
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
				return new string(hash.Take(27).Select(b => alphabet[b % alphabet.Length]).ToArray());
			}
		}
	}
}
