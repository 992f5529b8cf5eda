using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// The validation data gathered for the document security store (DSS) of a PDF: certificates,
	/// OCSP responses, CRLs and time stamps, each held once however often it is added, and for each
	/// signature (keyed by its hash) the entries of its validation-related information (VRI).
	/// Data that is already in the document is added with the ID of the object that holds it;
	/// new data gets an object ID once the caller has written it (MapToObjectId).
	/// </summary>
	internal sealed class DocumentSecurityStore
	{
		/// <summary>The entries of one signature's validation-related information.</summary>
		internal sealed class VRIEntry
		{
			/// <summary>Indexes of certificates.</summary>
			public readonly List<int> Cert = new List<int>();
			/// <summary>Indexes of OCSP responses.</summary>
			public readonly List<int> OCSP = new List<int>();
			/// <summary>Indexes of CRLs.</summary>
			public readonly List<int> CRL = new List<int>();
			/// <summary>The index of the time stamp token, if any.</summary>
			public int? TS;
			/// <summary>The time the information was put together, when there is no time stamp.</summary>
			public DateTime TU = DateTime.MinValue;
		}

		private readonly List<byte[]> mObjects = new List<byte[]>();
		private readonly List<int> mObjectIds = new List<int>();
		private readonly Dictionary<string, int> mIndexes = new Dictionary<string, int>();
		private readonly Dictionary<string, VRIEntry> mVRI = new Dictionary<string, VRIEntry>();

		/// <summary>The number of items held.</summary>
		public int Count { get { return mObjects.Count; } }

		/// <summary>The validation-related information, by signature hash.</summary>
		public IEnumerable<KeyValuePair<string, VRIEntry>> VRI { get { return mVRI; } }

		/// <summary>The data of an item, or null when it is already in the document.</summary>
		public byte[] GetObject(int index)
		{
			return mObjects[index];
		}

		/// <summary>The ID of the object that holds an item (0 until it is known).</summary>
		public int GetObjectId(int index)
		{
			return mObjectIds[index];
		}

		/// <summary>Records the ID of the object written for an item.</summary>
		public void MapToObjectId(int index, int objectId)
		{
			mObjectIds[index] = objectId;
		}

		/// <summary>A certificate that the document already holds in an object.</summary>
		public void AddPreExistingCertificate(byte[] data, int objectId)
		{
			string key = Key(data);
			if (mIndexes.ContainsKey(key)) return;
			mIndexes[key] = mObjects.Count;
			mObjects.Add(null);
			mObjectIds.Add(objectId);
		}

		/// <summary>A certificate for a signature.</summary>
		public void AddCertificate(string signatureHash, byte[] data)
		{
			AddOnce(GetVRI(signatureHash).Cert, Add(data));
		}

		/// <summary>An OCSP response for a signature.</summary>
		public void AddOCSP(string signatureHash, byte[] data)
		{
			AddOnce(GetVRI(signatureHash).OCSP, Add(data));
		}

		/// <summary>A CRL for a signature.</summary>
		public void AddCRL(string signatureHash, byte[] data)
		{
			AddOnce(GetVRI(signatureHash).CRL, Add(data));
		}

		/// <summary>The time stamp token of a signature's information.</summary>
		public void AddTS(string signatureHash, byte[] data)
		{
			GetVRI(signatureHash).TS = Add(data);
		}

		/// <summary>Dates a signature's information now, for when there is no time stamp.</summary>
		public void SetTU(string signatureHash)
		{
			GetVRI(signatureHash).TU = DateTime.UtcNow;
		}

		private VRIEntry GetVRI(string signatureHash)
		{
			VRIEntry entry;
			if (!mVRI.TryGetValue(signatureHash, out entry))
			{
				entry = new VRIEntry();
				mVRI[signatureHash] = entry;
			}
			return entry;
		}

		private int Add(byte[] data)
		{
			string key = Key(data);
			int index;
			if (mIndexes.TryGetValue(key, out index)) return index;
			index = mObjects.Count;
			mIndexes[key] = index;
			mObjects.Add(data);
			mObjectIds.Add(0);
			return index;
		}

		private static void AddOnce(List<int> list, int index)
		{
			if (!list.Contains(index)) list.Add(index);
		}

		private static string Key(byte[] data)
		{
			return Convert.ToBase64String(data);
		}
	}
}
