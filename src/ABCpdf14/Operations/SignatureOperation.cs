/*
 * Reads and writes long-term validation data for the signatures of one Doc. ValidateLongTerm takes
 * a signature's CMS bytes and uses their SHA-1 hash as a key. It looks in a catalog dictionary for
 * per-signature certificate, OCSP and CRL streams plus a time, falls back to that dictionary's
 * shared arrays, and passes everything to LongTermValidation. AddLongTermValidation runs the other
 * way: it loads the certificates already stored, builds new data with LongTermValidation and
 * checks the signature. It then writes streams, shared reference arrays and per-key entries into
 * the same catalog dictionary and switches saving to incremental. Both paths write to the one Log
 * builder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Signatures;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;

namespace WebAlvetor.ABCpdf14.Operations {
	/// <summary>
	/// Bound to one Doc for its whole life, and the constructor rejects null, so no method needs to
	/// check _Doc.
	/// </summary>
	sealed class SignatureOperation {
		Doc _Doc;
		/// <summary>
		/// Starts null. AddDocumentSecurityStore casts it to X509Certificate2Collection when it
		/// adds certificates, so a caller who sets it must supply that type if the document already
		/// holds stored certificates.
		/// </summary>
		IEnumerable _ReferenceCertificates;
		StringBuilder _Log;

		public SignatureOperation(Doc doc) {
			if (doc == null)
				throw new ArgumentNullException(AB("ᵡ핸膟꿣弞楴⮳躏悸萹"));
			_Doc = doc;
			// Starts empty. The setter can swap the builder, and ValidateLongTerm hands the same
			// builder to LongTermValidation so their messages interleave.
			_Log = new StringBuilder();
		}

		public StringBuilder Log {
			get { return _Log; }
			set { _Log = value; }
		}

		public IEnumerable ReferenceCertificates {
			get { return _ReferenceCertificates; }
			set { _ReferenceCertificates = value; }
		}

		/// <summary>
		/// HasValidLTVData ends true only when every lookup below succeeds and ValidateLTV returns
		/// true. Each early return writes a log line first.
		/// </summary>
		public void ValidateLongTerm(int signatureID, WebAlvetor.ABCpdf.Crypto.SignatureProperties sigProperties) {
			// Reset first so that every early return reports that no valid data was found.
			sigProperties.HasValidLTVData = false;
	
			Catalog cat = _Doc.ObjectSoup.Catalog;
	
			List<byte[]> certs = null, ocsps = null, crls = null;
			DictAtom vri;
			StreamObject tso;
			StringAtom ta;
			
			// The CMS blob comes from the document info of signatureID. Its SHA-1 hash is the key
			// of the per-signature entry looked up below.
			byte[] cms = Internal.X509.GetBinaryDataFromPdfString(_Doc.GetInfo(signatureID, AB("燛听戆邳楊쟗禰㭏⾙郼")));
			string sha1Hash = LongTermValidation.ComputeSHA1Hash(cms);
			
			DateTime? cmsTime = null;

			// This is the same catalog entry that AddLongTermValidation fills. Without it there is
			// nothing to check, so the method stops here.
			vri = cat.Resolve(Atom.GetItem(cat.Atom, AB("燛听戆䟔＄瀠"))) as DictAtom;
			if (vri == null) {
				Log.AppendLine(AB("炞乴戋韇烶႖뀸硳⍥鏕㍬⎍"));
				return;
			}

			// This inner dictionary is optional. When it is absent, every list is filled from the
			// outer dictionary further down.
			var documentForm = cat.Resolve(Atom.GetItem(vri, AB("燛听戆鿐蚓"))) as DictAtom;
			if (documentForm != null) {
				Log.AppendLine(AB("炞乴戋輶死塐"));

				DictAtom dict = cat.Resolve(Atom.GetItem(documentForm, sha1Hash)) as DictAtom;
				if (dict != null) {
					Log.AppendLine(AB("炞乴戋輶歲䋧脤"));
					certs = GetStreamRefData(cat, dict, AB("燛听戆柀殖"));
					ocsps = GetStreamRefData(cat, dict, AB("燛听戆鿝燇"));
					crls = GetStreamRefData(cat, dict, AB("燛听戆鿝燙"));
					Log.AppendLine(string.Format(AB("炞乴戋蔶歙"), certs == null ? 0 : certs.Count, ocsps == null ? 0 : ocsps.Count, crls == null ? 0 : crls.Count));
					tso = cat.ResolveObj(Atom.GetItem(dict, AB("燛听戆꿠绿㈫ユ"))) as StreamObject;
					if (tso != null) {
						Log.AppendLine(AB("炞乴戋輶歲ر"));
						// Two-pass copy: a call with a null buffer returns the decompressed size,
						// and the second call fills an array of exactly that size.
						byte[] data = new byte[tso.CopyDecompressedData(null, 0, int.MaxValue)];
						tso.CopyDecompressedData(data, 0, int.MaxValue);

						var timestamp = new SignedCms();
						timestamp.Decode(data);

						// The timestamp token supplies the validation time. DateTime.MinValue from
						// the validator means it found no usable time.
						cmsTime = TimeStampCryptography.ValidateTimestampData(timestamp);

						// if we couldn't find time convert back to null so we can try the 'TU'
						if (cmsTime == DateTime.MinValue) {
							Log.AppendLine(AB("炞乴戋輶歲⠭糽趯㫆浫"));
							cmsTime = null;
						}
						else {
							Log.AppendLine(string.Format(AB("炞乴戋輶歲細歟ɨⲧ㌧㉱㑣಻ዣ瑯㭷᭞"), cmsTime.Value));
						}
					}
					// The string time is used only when no token time was found. A token time
					// always takes precedence over it.
					ta = cat.Resolve(Atom.GetItem(dict, AB("燛听戆概猚"))) as StringAtom;
					if (ta != null) {
						Log.AppendLine(AB("炞乴戋輶歲᜴猡") + ta.Text + AB("ॽ೙㮣敻㵇⒉蝤蟂歶"));
						if (cmsTime != null) {                        
							Log.AppendLine(AB("炞乴戋輶歲癲ᳱ矓"));
						}
						else {
							cmsTime = StringAtom.StringToDate(ta.Text);
						}
					}
				}
			}

			// Per-signature data wins, and each list is refilled from the outer dictionary only
			// when it is missing or empty. GetStreamRefData never returns null, so certs is
			// non-null from here on.
			if (certs == null || certs.Count == 0) {
				Log.AppendLine(AB("炞乴戋輶歲眱೟矉"));
				certs = GetStreamRefData(cat, vri, AB("燛听戆柄殬"));
			}

			// With no certificates at all there is no chain to check.
			if (certs.Count == 0) {
				Log.AppendLine(AB("炞乴戋蔶氡矓"));
				return;
			}

			if (ocsps == null || ocsps.Count == 0) {
				Log.AppendLine(AB("炞乴戋蔶民矓"));
				ocsps = GetStreamRefData(cat, vri, AB("燛听戆柄殢"));
			}

			if (crls == null || crls.Count == 0) {
				Log.AppendLine(AB("炞乴戋蔶歲矓"));
				crls = GetStreamRefData(cat, vri, AB("燛听戆杄殖"));
			}

			// Both lists are non-null after the fallbacks. At least one OCSP or CRL blob is needed
			// to continue.
			if (ocsps.Count == 0 && crls.Count == 0) {
				Log.AppendLine(AB("炞乴戋蔶歲獓矓"));
				return;
			}

			// The validator is seeded with the signing time from sigProperties. The validation
			// time is cmsTime, which may still be null.
			LongTermValidation process = new LongTermValidation(sigProperties.SigningTime);
			process.Log = Log;
			sigProperties.HasValidLTVData = process.ValidateLTV(cmsTime, cms, certs, ocsps, crls, sigProperties);
		}


		/// <summary>
		/// Returns the decompressed bytes of each stream referenced by the array under refKey. The
		/// result is an empty list, never null, when the entry is absent or is not an array, and
		/// each element is cast to RefAtom.
		/// </summary>
		List<byte[]> GetStreamRefData(Catalog cat, DictAtom dict, string refKey) {
			List<byte[]> result = new List<byte[]>();
			ArrayAtom refs = _Doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(dict, refKey)) as ArrayAtom;
			if (refs != null && dict.Count > 0) {
				foreach (RefAtom r in refs) {
					StreamObject so = cat.ResolveObj(r) as StreamObject;
					byte[] data = new byte[so.CopyDecompressedData(null, 0, int.MaxValue)];
					so.CopyDecompressedData(data, 0, int.MaxValue);
					result.Add(data);
				}
			}
			return result;
		}

		/// <summary>
		/// Set only by HasDocumentTimestamp when a timestamp validates; otherwise it keeps its
		/// default or its previous value.
		/// </summary>
		DateTime _docTimestampTime;
		public DateTime DocTimestampTime { get { return _docTimestampTime; } }
		void SetDocTimestampTime(DateTime time) {
			_docTimestampTime = time;
		}

		/// <summary>
		/// Among signatures with non-blank contents and the given SubFilter, picks the one with the
		/// lowest revision above sigRevision. For example, revisions 2, 5 and 4 with sigRevision 3
		/// pick 4. Returns true only if that signature validates, and records its UTC signing time.
		/// </summary>
		public bool HasDocumentTimestamp(int sigRevision) {
			Objects.Signature result = null;

			foreach (Field fld in _Doc.Form.Fields) {
				Signature sig = fld as Signature;
				if (sig == null) continue;

				if (CanRemove(sig)) continue;

				if (sig.SubFilter != AB("晜淋汌ȓ们᤼夃㕡汙㾇餳א")) continue;

				if (sig.Revision <= sigRevision) continue;

				if (result == null || sig.Revision < result.Revision)
					result = sig;
			}

			if (result != null && result.Validate()) {
				SetDocTimestampTime(result.SigningUtcTime);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Signatures with blank contents are rejected before any work is done. The document
		/// changes happen only after the signature check has passed.
		/// </summary>
		public void AddLongTermValidation(WebAlvetor.ABCpdf14.Objects.Signature signature, System.Uri tsaUri, Func<byte[], int, byte[]> tsaCb, SigningDelegateArgumentType tsaArg, System.Security.Cryptography.Oid tsHashAlgorithm) {
			if (CanRemove(signature))
				throw PDFException.Create(AB("侕佬伀北乄") + signature.Name);

			byte[] cms = Internal.X509.GetBinaryDataFromPdfString(_Doc.GetInfo(signature.ID, AB("燛听戆邳楊쟗禰㭏⾙郼")));

			LongTermValidation process = new LongTermValidation(ReferenceCertificates);

			// The signature stores these policies as other enum types, so they are cast across.
			process.Revocation = (RevocationPolicy)signature.DSSPolicy;
			process.Chains = (PartialChainPolicy)signature.VRIPolicy;
			// A VRI timestamp is requested when either a TSA URI or a callback is given. The URI
			// is used when both are set.
			process.IncludeVRITimestamp = tsaUri != null || tsaCb != null;

			TimeStampCryptography tsCrypto = null; 
			if (tsaUri != null)
				tsCrypto = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
			else if (tsaCb != null)
				tsCrypto = new TimeStampCryptography(tsaCb, tsaArg, tsHashAlgorithm);

			process.ProcessCMS(cms, tsCrypto);


			// The caller's policy is saved and restored in finally, so the temporary
			// CertificateSignatureOnly setting is undone even on failure.
			Signature.ValidationPolicyType policy = signature.ValidationPolicy;
			string error = string.Empty;
			try {
				// when fully digitally validating the signature does revocation checks by default
				// however, since users have the ability to specify their own policies and controls, 
				// they might set it to not do revocation and we would still be licensing a bad certificate
				// initially we want to test it _digitally_ up to the point where we could change the 
				// revocation settings. (And lock the document down)
				signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
				// Checks the signature against the signing certificate taken from the CMS. On
				// failure, the first flag that matches in this order chooses the message.
				if (!signature.Validate(new X509Certificate2[] { process.CMSSigningCertificate }, false)) {
					if (!signature.IsTimeValid) {
						error += AB("倏僊偝偍倓停偗偮倘偓");
					}
					else if (signature.IsModified) {
						error += AB("侊佺倐倖倒倎倞息儆兎");
					}
					else if (signature.IsTrusted) {
						error += AB("侑佴估倖倈儛兂兒兙兛兒");
					}
					else if (signature.IsSecure) {
						error += AB("侐佨倆倌停儜儂億儙儆儍億");
					}
					else {
						error += AB("侑佫倌倌倆儓兆兀兎兆兆兀");
					}
					throw PDFException.Create(AB("侊佷倆儓兆兀兎兆兆兀兎儎儍") + signature.Name + AB("儅儆儆兛儎儊儈Ƃﺹ㕽㶵慩櫿䛭᯳텱ࢳ떵沷ഹ븻宽۹馿ﺻ꺹굻쿽۹ﶻ겻正ैﻹ顿냿鞺鶼봾ﶾ죹") + error);
				}
			}
			catch (PDFException e) {
				// A failure with a built message is rethrown unchanged. Any other PDFException
				// from validation is wrapped with the signature name.
				if (error != string.Empty)
					throw;
				else
					throw PDFException.Create(AB("停侂偷倇偡倞偄倌儕儔") + signature.Name, e);
			}
			finally {
				signature.ValidationPolicy = policy;
			}

			// VRI entries are built at the signature's UTC signing time.
			process.BuildVRI(signature.SigningUtcTime);


			// Registers the certificates already stored, with their object IDs, in process.DSS and
			// ReferenceCertificates before the dictionaries are created or extended below.
			AddDocumentSecurityStore(process.DSS);

			Catalog cat = _Doc.ObjectSoup.Catalog;

			DictAtom documentSecurityStore;
			// Fetches the catalog dictionary that ValidateLongTerm reads, creating an empty
			// indirect one when it is missing.
			GetOptionalDict(cat.Atom as DictAtom, AB("燛听戆䟔＄瀠"), out documentSecurityStore);

			// Each non-null blob becomes a Flate-compressed stream, and its index is mapped to the
			// new object ID so that GetObjectId resolves the references built next.
			for (int i = 0; i < process.DSS.Count; i++) {
				if (process.DSS.GetObject(i) != null) {
					var so = new StreamObject(_Doc.ObjectSoup, process.DSS.GetObject(i));
					so.CompressFlate();
					process.DSS.MapToObjectId(i, so.ID);
				}
			}


			ArrayAtom certRefs = null;
			ArrayAtom ocspRefs = null;
			ArrayAtom crlRefs = null;
			DictAtom vri = null;
			GetOptionalDict(documentSecurityStore, AB("燛听戆鿐蚓"), out vri);

			// For each VRI entry, references are appended to the shared arrays, which are created
			// only when first needed. The same references, wrapped in new indirect objects, go
			// into a per-key dictionary.
			foreach (var v in process.DSS.VRI) {
				DictAtom val = new DictAtom();

				ArrayAtom certs = GetCryptographicReferences(v.Value.Cert, process.DSS);
				if (certs != null) {
					if (certRefs == null)
						GetOptionalArray(documentSecurityStore, AB("燛听戆柄殬"), out certRefs);
					certRefs.AddRange(certs);
					if (vri != null)
						val[AB("燛听戆柀殖")] = ConvertAtomToIndirectRef(certs);
				}
				ArrayAtom ocsps = GetCryptographicReferences(v.Value.OCSP, process.DSS);
				if (ocsps != null) {
					if (ocspRefs == null)
						GetOptionalArray(documentSecurityStore, AB("燛听戆柄殢"), out ocspRefs);
					ocspRefs.AddRange(ocsps);
					if (vri != null)
						val[AB("燛听戆鿝燇")] = ConvertAtomToIndirectRef(ocsps);
				}
				ArrayAtom crls = GetCryptographicReferences(v.Value.CRL, process.DSS);
				if (crls != null) {
					if (crlRefs == null) GetOptionalArray(documentSecurityStore, AB("燛听戆杄殖"), out crlRefs);
					crlRefs.AddRange(crls);
					if (vri != null) val[AB("燛听戆鿝燙")] = ConvertAtomToIndirectRef(crls);
				}
				
				// the 'VRI' entry might be emitted as an indirect ref for a lot of reasons (like it's already in the file as a direct)
				// so we need to double check.
				if (vri != null) {
					// A timestamp stream reference takes precedence. The date string is written
					// only when there is no stream and TU is not DateTime.MinValue.
					if (v.Value.TS != null)
						val[AB("燛听戆꿠绿㈫ユ")] = new RefAtom() { ID = process.DSS.GetObjectId(v.Value.TS.Value) }; // signature timestamp stream
					else if (v.Value.TU != DateTime.MinValue)
						val[AB("燛听戆概猚")] = new StringAtom(Internal.Utilities.FormatPdfDate(v.Value.TU)); // timestamp as date
					vri[v.Key] = ConvertAtomToIndirectRef(val);
				}
			}

			// Saving becomes incremental, so the new objects are appended after the existing
			// signed bytes.
			AddDeveloperExtensions(_Doc);
			_Doc.SaveOptions.Incremental = true;
		}

		/// <summary>
		/// Does nothing when the catalog dictionary or its certificate array is missing. Only
		/// RefAtom entries that resolve to non-empty streams are read.
		/// </summary>
		void AddDocumentSecurityStore(DocumentSecurityStore store) {
			Catalog cat = _Doc.ObjectSoup.Catalog;

			DictAtom documentSecurityStore = cat.Resolve(Atom.GetItem(cat.Atom, AB("燛听戆䟔＄瀠"))) as DictAtom;
			if (documentSecurityStore == null)
				return;

			ArrayAtom certRefs = cat.Resolve(Atom.GetItem(documentSecurityStore, AB("燛听戆柄殬"))) as ArrayAtom;
			if (certRefs == null)
				return;

			if (certRefs.Count > 0 && ReferenceCertificates == null) {
				// certificates that were in the DSS when we began will be added to the store we will pass off to validation functions
				// if all of the certs within a chain are in the store, they won't do chain building at all (which is ok, but quirky)
				ReferenceCertificates = new X509Certificate2Collection();
			}

			foreach (var certRef in certRefs) {
				if (certRef is RefAtom) {
					var certStreamObject = cat.ResolveObj(certRef) as StreamObject;
					if (certStreamObject != null) {
						int size = certStreamObject.CopyDecompressedData(null, 0, int.MaxValue);
						if (size > 0) {
							byte[] certBytes = new byte[size];
							certStreamObject.CopyDecompressedData(certBytes, 0, int.MaxValue);
							store.AddPreExistingCertificate(certBytes, certStreamObject.ID);
							((X509Certificate2Collection)ReferenceCertificates).Add(Internal.X509.MakeX509Certificate2(certBytes));
						}						
					}
				}
			}
		}

		/// <summary>
		/// Returns the dictionary under name. When the entry is absent or is not a dictionary, it
		/// first stores an empty one behind a new indirect reference, and the second resolve
		/// returns that object.
		/// </summary>
		void GetOptionalDict(DictAtom dict, string name, out DictAtom value) {
			Catalog cat = _Doc.ObjectSoup.Catalog;
			value = cat.Resolve(Atom.GetItem(dict, name)) as DictAtom;
			if (value == null) {
				dict[name] = ConvertAtomToIndirectRef(new DictAtom());
				value = cat.Resolve(Atom.GetItem(dict, name)) as DictAtom;
			}
		}

		/// <summary>
		/// Works like GetOptionalDict but for arrays.
		/// </summary>
		void GetOptionalArray(DictAtom dict, string name, out ArrayAtom value) {
			Catalog cat = _Doc.ObjectSoup.Catalog;
			value = cat.Resolve(Atom.GetItem(dict, name)) as ArrayAtom;
			if (value == null) {
				dict[name] = ConvertAtomToIndirectRef(new ArrayAtom());
				value = cat.Resolve(Atom.GetItem(dict, name)) as ArrayAtom;
			}
		}

		/// <summary>
		/// Returns null, not an empty array, when col is empty, and callers use that null to skip
		/// the entry. Indexes must already be mapped to object IDs.
		/// </summary>
		ArrayAtom GetCryptographicReferences(List<int> col, DocumentSecurityStore store) {
			ArrayAtom refs = null;
			if (col.Count > 0)
				refs = new ArrayAtom();
			foreach (int certId in col) {
				refs.Add(new RefAtom() { ID = store.GetObjectId(certId) });
			}
			return refs;
		}

		/// <summary>
		/// Adds an empty indirect object to the soup and then sets its atom. An ID of zero means
		/// the add failed, and the method throws.
		/// </summary>
		RefAtom ConvertAtomToIndirectRef(Atom atom) {
			IndirectObject io = new WebAlvetor.ABCpdf14.Objects.IndirectObject();
			int io_id = _Doc.ObjectSoup.Add(io);
			io.Atom = atom;
			if (io_id == 0) throw new Exception(AB("令㯮旱渳鼵曷瞹肻䠼ቾ"));
			return new RefAtom() { ID = io_id };
		}

		/// <summary>
		/// Returns null rather than an empty list when no signature has non-blank contents.
		/// </summary>
		List<Signature> GetSignatures() {
			List<Signature> result = null;
			foreach (Field fld in _Doc.Form.Fields) {
				Signature sig = fld as Signature;
				if (sig == null) continue;
				if (CanRemove(sig)) continue;

				if (result == null)
					result = new List<Signature>();

				result.Add(sig);
			}
			return result;
		}

		/// <summary>
		/// True for a signature whose Contents is null, empty or whitespace. Callers skip or reject
		/// such signatures.
		/// </summary>
		bool CanRemove(Signature sig) {
			return (string.IsNullOrWhiteSpace(sig.Contents));
		}

		/// <summary>
		/// Adds the extensions dictionary with a type entry when it is missing. It then adds an
		/// inner dictionary with a name and the number 2 unless a dictionary is already there, so
		/// repeated calls change nothing.
		/// </summary>
		public static void AddDeveloperExtensions(Doc doc) {
			Catalog cat = doc.ObjectSoup.Catalog;

			var extensions = Atom.GetItem(cat.Atom, AB("晃厎吖吘吖")) as DictAtom;
			if (extensions == null) {
				extensions = Atom.SetItem(cat.Atom, AB("晃厎吖吘吖"), new DictAtom()) as DictAtom;
				Atom.SetItem(extensions, AB("昋唂儂儔"), new NameAtom(AB("晃厎吖吘吖")));
			}

			if (!(Atom.GetItem(extensions, AB("摣搧")) is DictAtom)) {
				var aldus = Atom.SetItem(extensions, AB("摣搧"), new DictAtom()) as DictAtom;
				aldus[AB("摏摅")] = new NameAtom(AB("摵摺摡摫"));
				aldus[AB("摏摉")] = new NumAtom(2);
			}
		}
	}

	/// <summary>
	/// Plain pair of an object ID and an offset, with no behaviour.
	/// </summary>
	struct StreamRef {
		public int ID, Offset;
		public StreamRef(int id, int offset) {
			ID = id;
			Offset = offset;
		}
	}
}
