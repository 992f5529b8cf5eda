using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// The certificates the signatures of this document have met, for building and checking
		/// their chains.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CertificateCache mCertCache = new CertificateCache(false);

		/// <summary>
		/// The names of the signature fields that wait to be signed when the document is next
		/// committed; null when there are none.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal List<string> mSignaturesToSign;

		/// <summary>
		/// Sign the signature fields that wait to be signed, each as a revision of its own.
		/// </summary>
		[Category("Settings"), Description("Commit the signatures that wait to be signed.")]
		public void Commit()
		{
			Signature.CommitPending(this);
		}
	}
}
