// Stand-in for the vendor's licence library (QlmLicenseLib.QlmLicense), whose validation needs the
// vendor's licence server, which cannot be had. It keeps the check in force by always refusing:
// with no key it reports that no licence was found, and any key it is given is reported as not
// validated, since only the server can validate it. No key, date or setting passes it, so the
// program always runs as the evaluation edition.
using System;

namespace QlmLicenseLib
{
	/// <summary>Outcome of a licence validation (flags, as the library reports them).</summary>
	[Flags]
	public enum ELicenseStatus
	{
		EKeyNotFound = 1,
		EKeyInvalid = 2,
		EKeyExpired = 4,
		EKeyValid = 8
	}

	public class QlmLicense
	{
		ELicenseStatus status_ = ELicenseStatus.EKeyNotFound;

		/// <summary>
		/// Validates an activation key for a computer and returns the library's message. The server
		/// that holds the keys is out of reach, so no key is ever accepted.
		/// </summary>
		public string ValidateLicenseEx(string activationKey, string computerID)
		{
			if (string.IsNullOrEmpty(activationKey))
			{
				status_ = ELicenseStatus.EKeyNotFound;
				return "No licence key was found.";
			}
			status_ = ELicenseStatus.EKeyInvalid;
			return "The licence key for " + computerID + " could not be validated: the licence server cannot be reached.";
		}

		/// <summary>Status of the last validation.</summary>
		public ELicenseStatus GetStatus()
		{
			return status_;
		}
	}
}
