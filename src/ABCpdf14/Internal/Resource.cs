using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The resource strings of the signature code: sub-filter names and validation messages,
	/// looked up by key. A key with arguments is formatted with them.
	/// </summary>
	internal static class Resource
	{
		private static readonly Dictionary<string, string> sStrings = new Dictionary<string, string>
		{
			{ "Sig.SubFilter.AdobePPKMS.Detached", "adbe.pkcs7.detached" },
			{ "Sig.SubFilter.AdobePPKMS", "adbe.pkcs7.sha1" },
			{ "Sig.SubFilter.AdobePPKLite", "adbe.x509.rsa_sha1" },
			{ "Sig.SubFilter.CAdES.Detached", "ETSI.CAdES.detached" },
			{ "Sig.SubFilter.ETSI.RFC3161.Detached", "ETSI.RFC3161" },
			{ "Sig.SubFilterEmpty", "The signature has no SubFilter." },
			{ "Sig.SubFilterNotSupported", "The signature SubFilter '{0}' is not supported." },
			{ "Validator.NoTrustAnchors", "No trusted certificates were supplied to validate the signature against." },
			{ "Validator.SignerInfoError", "The signer information of the signature could not be read." },
			{ "Validator.SignatureCorrupt", "The signature is corrupt." },
			{ "Validator.NullDigestAlgo", "The signer information has no digest algorithm." },
		};

		/// <summary>Returns the string for the key (the key itself when there is none).</summary>
		public static string GetString(string key)
		{
			string value;
			return key != null && sStrings.TryGetValue(key, out value) ? value : key;
		}

		/// <summary>Returns the string for the key, formatted with the arguments.</summary>
		public static string GetString(string key, params object[] args)
		{
			return string.Format(GetString(key), args);
		}
	}
}
