using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>Names of object identifiers, for logs.</summary>
	internal static class ABCOID
	{
		/// <summary>The friendly name of the OID, or its dotted value when it has none; "(null)" for null.</summary>
		public static string GetOidName(Oid oid)
		{
			if (oid == null)
				return "(null)";
			switch (oid.Value)
			{
				case SignatureDigestOIDs.SHA1: return "SHA1";
				case SignatureDigestOIDs.SHA256: return "SHA256";
				case "2.16.840.1.101.3.4.2.2": return "SHA384";
				case "2.16.840.1.101.3.4.2.3": return "SHA512";
			}
			return string.IsNullOrEmpty(oid.FriendlyName) ? oid.Value : oid.FriendlyName;
		}
	}
}
