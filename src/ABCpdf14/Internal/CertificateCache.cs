using System;
using System.Collections;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// An ordered set of X509Certificate2 objects: the certificates a user trusts when signatures
	/// are validated. A null cache (NewNull) holds no collection and counts zero certificates.
	/// </summary>
	internal sealed class CertificateCache
	{
		/// <summary>The certificates held, in order; null for a null cache.</summary>
		internal X509Certificate2Collection mCertificates;

		private CertificateCache()
		{
		}

		/// <summary>Creates an empty cache (the flag says whether to start as a null cache).</summary>
		public CertificateCache(bool isNull)
		{
			if (!isNull)
				mCertificates = new X509Certificate2Collection();
		}

		/// <summary>Creates a cache holding the certificates of another.</summary>
		public CertificateCache(CertificateCache other) : this(false)
		{
			if (other != null && other.mCertificates != null)
				mCertificates.AddRange(other.mCertificates);
		}

		/// <summary>Creates a cache holding one certificate.</summary>
		public CertificateCache(X509Certificate2 cert) : this(false)
		{
			Add(cert);
		}

		/// <summary>A cache that holds nothing, so that CertificateCount can be read at once.</summary>
		public static CertificateCache NewNull()
		{
			return new CertificateCache();
		}

		/// <summary>The number of certificates held.</summary>
		public int CertificateCount
		{
			get { return mCertificates == null ? 0 : mCertificates.Count; }
		}

		/// <summary>This cache, or the other when this one is a null cache.</summary>
		public CertificateCache GetValueOrDefault(CertificateCache other)
		{
			return mCertificates == null ? other : this;
		}

		public bool Contains(X509Certificate2 cert)
		{
			return IndexOf(cert) >= 0;
		}

		public int IndexOf(X509Certificate2 cert)
		{
			if (mCertificates == null || cert == null)
				return -1;
			for (int i = 0; i < mCertificates.Count; i++)
			{
				if (mCertificates[i].Equals(cert))
					return i;
			}
			return -1;
		}

		/// <summary>Adds the certificate unless it is held already; true if it was added.</summary>
		public bool Add(X509Certificate2 cert)
		{
			return Insert(CertificateCount, cert);
		}

		/// <summary>Inserts the certificate unless it is held already; true if it was inserted.</summary>
		public bool Insert(int index, X509Certificate2 cert)
		{
			if (cert == null || Contains(cert))
				return false;
			if (mCertificates == null)
				mCertificates = new X509Certificate2Collection();
			// Mono's collection refuses to insert at the end, so appending goes through Add.
			if (index == mCertificates.Count)
				mCertificates.Add(cert);
			else
				mCertificates.Insert(index, cert);
			return true;
		}

		/// <summary>Adds count certificates of another cache from startIndex; returns how many were new.</summary>
		public int AddRange(CertificateCache other, int startIndex, int count)
		{
			return InsertRange(CertificateCount, other, startIndex, count);
		}

		public int InsertRange(int index, CertificateCache other, int startIndex, int count)
		{
			int added = 0;
			for (int i = startIndex; i < startIndex + count; i++)
			{
				if (Insert(index + added, other.mCertificates[i]))
					added++;
			}
			return added;
		}

		/// <summary>Adds the certificates; a null item stops the work and is reported through error.</summary>
		public int AddRange(X509Certificate2[] certs, string nullItemName, out Exception error)
		{
			return InsertRange(CertificateCount, certs, nullItemName, out error);
		}

		public int InsertRange(int index, X509Certificate2[] certs, string nullItemName, out Exception error)
		{
			error = null;
			int added = 0;
			foreach (X509Certificate2 cert in certs)
			{
				if (cert == null)
				{
					error = new ArgumentNullException(nullItemName);
					break;
				}
				if (Insert(index + added, cert))
					added++;
			}
			return added;
		}

		/// <summary>Adds the certificates of a file (DER, PEM or PKCS#12 without password); returns how many were new.</summary>
		public int Import(string path)
		{
			return ImportAt(CertificateCount, path);
		}

		/// <summary>Adds the certificates held in the bytes; returns how many were new.</summary>
		public int Import(byte[] data)
		{
			X509Certificate2Collection certs = new X509Certificate2Collection();
			certs.Import(data);
			return InsertCollection(CertificateCount, certs);
		}

		/// <summary>Inserts the certificates of a file at the index; returns how many were new.</summary>
		public int ImportAt(int index, string path)
		{
			X509Certificate2Collection certs = new X509Certificate2Collection();
			certs.Import(path);
			return InsertCollection(index, certs);
		}

		/// <summary>Adds the certificates of each file.</summary>
		public int ImportRange(string[] paths)
		{
			int added = 0;
			foreach (string path in paths)
				added += Import(path);
			return added;
		}

		/// <summary>
		/// Adds each item: an X509Certificate2 as it is, bytes or a path by import. The first item
		/// that fails stops the work and is reported through error.
		/// </summary>
		public int AddOrImportRange(IEnumerable items, out Exception error)
		{
			error = null;
			int added = 0;
			try
			{
				foreach (object item in items)
				{
					X509Certificate2 cert = item as X509Certificate2;
					byte[] data = item as byte[];
					string path = item as string;
					if (cert != null)
						added += Add(cert) ? 1 : 0;
					else if (data != null)
						added += Import(data);
					else if (path != null)
						added += Import(path);
					else
						throw new ArgumentException("The item is neither a certificate, certificate data nor a path.");
				}
			}
			catch (Exception e)
			{
				error = e;
			}
			return added;
		}

		private int InsertCollection(int index, X509Certificate2Collection certs)
		{
			int added = 0;
			foreach (X509Certificate2 cert in certs)
			{
				if (Insert(index + added, cert))
					added++;
			}
			return added;
		}

		public void RemoveAt(int index)
		{
			mCertificates.RemoveAt(index);
		}

		public void Clear()
		{
			if (mCertificates != null)
				mCertificates.Clear();
		}
	}
}
