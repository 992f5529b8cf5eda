using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The COM interface of a form field. The signature members work on signature fields only.
	/// </summary>
	[ComVisible(true)]
	public interface IField
	{
		/// <summary>The factory COM clients create further objects with.</summary>
		IComFactory ComFactory { get; }
		/// <summary>The field type as text.</summary>
		string Type { get; }
		/// <summary>The options of a choice field.</summary>
		object Options { get; }
		/// <summary>The ID of the page holding the field.</summary>
		int Page { get; }
		/// <summary>The validation policy of a signature.</summary>
		int ValidationPolicy { get; set; }
		/// <summary>The certificates of a signature.</summary>
		object GetCertificates();
		/// <summary>Sign the field with a certificate file or data.</summary>
		void Sign(object pathOrData, string password);
		/// <summary>Commit a signature.</summary>
		void Commit();
		/// <summary>The location of the signer.</summary>
		string Location { get; set; }
		/// <summary>The reason for signing.</summary>
		string Reason { get; set; }
		/// <summary>The signer.</summary>
		string Signer { get; set; }
		/// <summary>The URL of the timestamp service.</summary>
		string TimestampServiceUrl { get; set; }
		/// <summary>The time of signing (UTC).</summary>
		DateTime SigningUtcTime { get; set; }
		/// <summary>Whether the document was changed after signing.</summary>
		bool IsModified { get; }
		/// <summary>Whether the signing certificate is trusted.</summary>
		bool IsTrusted { get; }
		/// <summary>Whether the signing time is valid.</summary>
		bool IsTimeValid { get; }
		/// <summary>Validate the signature against certificates.</summary>
		bool Validate(object certificates);
	}
}
