/*
 * Holds the state shared by revocation checkers: reference certificates for signature checks, an
 * optional capture time stored in UTC, and the result properties and Log that subclasses fill
 * during a check after calling _reset.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Org.BouncyCastle.X509;

namespace WebAlvetor.ABCpdf.Crypto
{
	//
	// RevocationChecker
	//
	internal class RevocationChecker
	{
		protected List<X509Certificate> _referenceCertificates;
		protected DateTime? _captureTime = null;

        protected RevocationChecker(List<X509Certificate> refCerts, System.DateTime? captureTime)
		{
			_referenceCertificates = refCerts;
			_captureTime = (captureTime.HasValue) ? captureTime.Value.ToUniversalTime() : (DateTime?)null;
		}

		public bool IsRevoked { get; protected set; } = false;
		public DateTime RevocationDate { get; protected set; }
		public string RevocationReason { get; protected set; }
		public StringBuilder Log { get; set; } = new StringBuilder();

		//reset general fields
		protected void _reset()
		{
			IsRevoked = false;
			RevocationReason = string.Empty;
		}

        /// <summary>
        /// Indexed by CRL reason code; for example, code 6 maps to "Certificate hold".
        /// </summary>
        static readonly string[] _reasons =
        {
            "Unspecified"
            , "Key compromise"
            , "CA compromise"
            , "Affiliation changed"
            , "Superseded"
            , "Cessation of operation"
            , "Certificate hold"
            , "Unknown"
            , "Remove from CRL"
            , "Privilege withdrawn"
            , "AA compromise"
        };

        //parses and converts CRL Reason code
        protected string getRevocationReason(int r)
		{
			// Codes outside the table give lowercase "unknown", which differs from the "Unknown"
			// entry at index 7.
			if (r < 0 || r >= _reasons.Length)
				return "unknown";
			return _reasons[r];
		}
	}
}
