using System;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Utilities.Date;
using Org.BouncyCastle.Utilities.Collections;
using WebAlvetor.ABCpdf14.Internal.CMS;
using System.Collections.Generic;
using System.Linq;

namespace WebAlvetor.ABCpdf.Crypto {
	//
	// LTVChainBuilder
	//
	internal class LTVChainBuilder
	{
		private X509Certificate _RootCA; //bottom of the builded chain
		private X509Certificate _ChainTop; //top of the builded chain
		private List<X509Certificate> _CertStore; //source of certificates
		private List<X509Certificate> _BuiltChain; //partially builded chain (without root CA)
		private List<X509Certificate> _TempCertStore; //temporary certificate store
		private List<X509Certificate> _Chain; //resulting certificate chain
		private DateTime _ValidationTime; //timestamp for chain validation
		private PkixCertPathBuilderResult _BuildResult; //result of PkixCertPathBuilder

		/// <summary>
		/// certStore is kept by reference, not copied. Building removes every matched issuer from
		/// it, so the caller's list shrinks.
		/// </summary>
		public LTVChainBuilder(X509Certificate signingCert, List<X509Certificate> certStore, DateTime validationTime)
		{
			_ChainTop = signingCert;
			_CertStore = certStore;
			_ValidationTime = validationTime;

		}

		// Builds certificate chain in two steps:
		// 1) build partial chain from signing cert to the level below root CA
		// 2) build root CA chain from result of 1st step
		// Returns false if building the chain fails with an error
		public bool Build()
		{
			Exception lastException = null;

			try
			{
				// If no root CA is reached, _RootCA stays null and Build returns true without a
				// build result. GetChain then uses the partial chain.
				FindSelfSignedCert();
				if (_RootCA != null)
				{
					HashSet trust = new HashSet();
					trust.Add(new TrustAnchor(_RootCA, null));

					X509CertStoreSelector target = new X509CertStoreSelector();
					target.Certificate = _ChainTop;

					// The target is put into the collection store so the path builder can find it
					// as the end entity.
					_BuiltChain.Add(target.Certificate);

					PkixBuilderParameters param = new PkixBuilderParameters(trust, target);
					// Path building does no revocation checking. Validity dates are checked at
					// _ValidationTime.
					param.IsRevocationEnabled = false;
					param.Date = new DateTimeObject(_ValidationTime);

					X509CollectionStoreParameters parameters = new X509CollectionStoreParameters(_BuiltChain);
					param.AddStore(X509StoreFactory.Create("CERTIFICATE/COLLECTION", parameters));
					PkixCertPathBuilder builder = new PkixCertPathBuilder();
					// Throws when no valid path exists. The catch below turns that into false.
					_BuildResult = builder.Build(param);

					return true;
				}
			}
			catch (Exception ex)
			{
				lastException = ex;
			}
			return (lastException == null);
		}

		//get resulting certificate chain
		public List<X509Certificate> GetChain()
		{
			// The chain is computed once and cached. Later calls return the same list even after
			// another Build.
			if (_Chain == null)
			{
				if (_RootCA != null && _BuildResult != null)
				{
					_Chain = new List<X509Certificate>();
					_Chain.AddRange(_BuildResult.CertPath.Certificates.Cast<X509Certificate>());
					// The built path excludes the trust anchor, so the root is appended last.
					_Chain.Add(_BuildResult.TrustAnchor.TrustedCert);
				}
				else
				{
					_Chain = new List<X509Certificate>();
					_Chain.Add(_ChainTop);
					_Chain.AddRange(_BuiltChain);
				}
			}

			return _Chain;
		}

		/// <summary>
		/// Follows issuer links from _ChainTop and stops at the first root CA or when no issuer is
		/// found. Each match is removed from the store, so the loop ends after at most store.Count
		/// steps, even with cycles.
		/// </summary>
		private void FindSelfSignedCert()
		{
			_BuiltChain = new List<X509Certificate>();
			_TempCertStore = _CertStore;

			X509Certificate target = _ChainTop;
			while (target != null)
			{
				target = GetIssuerCert(target, ref _TempCertStore);
				if (target != null)
				{
					X509CertificateInfo info = new X509CertificateInfo(target);
					if (info.IsRootCA())
					{
						_RootCA = target;
						return;
					}

					_BuiltChain.Add(target);
				}
			}
		}

		/// <summary>
		/// The first matching issuer wins and is removed from the store.
		/// </summary>
		private X509Certificate GetIssuerCert(X509Certificate cert, ref List<X509Certificate> store)
		{
			for (var i = 0; i < store.Count; i++)
			{
				if (X509CertificateInfo.IsIssuer(cert, store[i]))
				{
					var ret = store[i];
					store.RemoveAt(i);
					return ret;
				}
			}

			return null;
		}
	}
}
