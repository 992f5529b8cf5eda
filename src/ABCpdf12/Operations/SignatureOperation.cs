/*
 * Reads and writes long-term validation data for PDF signatures in a Doc. ValidateLongTerm finds
 * the catalog's DSS dictionary and first looks for a per-signature entry, keyed by the hash that
 * ComputeSHA1Hash makes of the signature's CMS bytes. It falls back to the store-wide arrays and
 * hands the collected certificate, OCSP and CRL bytes to LongTermValidation. AddLongTermValidation
 * goes the other way: it processes a signed signature's CMS, checks that it still validates,
 * registers certificates already in the store, then writes new streams, store-wide arrays and
 * per-signature entries. All methods share the Doc, the Log builder and ReferenceCertificates.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf.Crypto;

namespace WebAlvetor.ABCpdf12.Operations
{

    internal sealed class SignatureOperation
    {
        #region Private variables

        /// <summary>
        /// The document every method reads from and writes to; the constructor sets it once and it
        /// is never null after that.
        /// </summary>
        private Doc _doc;
        private IEnumerable _ocp;
        /// <summary>
        /// Shared diagnostic text; ValidateLongTerm appends progress lines here and hands this same
        /// builder to LongTermValidation, so both write into one log.
        /// </summary>
        private StringBuilder _log = new StringBuilder();
        /// <summary>
        /// Holds DateTime.MinValue until HasDocumentTimestamp finds a timestamp signature that
        /// validates; a later false result does not reset it.
        /// </summary>
        private DateTime _timestampTime = DateTime.MinValue;

        #endregion

        #region Constructor

        public SignatureOperation(Doc doc)
        {
            // A null document fails at construction rather than at the first call that touches the
            // object soup.
            _doc = doc ?? throw new ArgumentNullException(AM.Resource(0x500001e));
        }

        #endregion

        #region Properties

        public StringBuilder Log
        {
            get { return _log; }
            // Replacing the builder redirects later log lines; lines already written stay in the
            // old builder.
            set { _log = value; }
        }
        /// <summary>
        /// A Collection of System.Security.Cryptography.X509Certificates.X509Certificate2. 
        /// See <see cref="ABCpdf.Crypto.SignatureProperties.ReferenceCertificates"/> for an
        /// explanation of its intended use. 
        /// </summary>
        public IEnumerable ReferenceCertificates
        {
            get { return _ocp; }
            // AddLongTermValidation passes the current value to LongTermValidation at its start.
            // AddCertificateStore runs later and may assign a new X509Certificate2Collection here
            // when the value is null and the store holds certificates.
            set { _ocp = value; }
        }

        /// <summary>
        /// Validates that the given signature in the document has embedded LTV data.
        /// </summary>
        public void ValidateLongTerm(int signatureID, SignatureProperties sigProperties)
        {
            // Cleared first so that every early return below leaves the property false; only the
            // final ValidateLTV call can set it true.
            sigProperties.HasValidLTVData = false;
            Catalog catalog = _doc.ObjectSoup.Catalog;

            List<byte[]> cert, ocsp, crls;
            DictAtom dict, dssdicts;
            StreamObject ts;
            StringAtom tu;
            // The signature's CMS bytes, read from the document info of signatureID; they are
            // hashed to find the per-signature entry and are also passed on to ValidateLTV.
            byte[] cmsData = X509.GetBinaryDataFromPdfString(
                _doc.GetInfo(signatureID, AM.Resource(0x500005a)));
            String sigHash = LongTermValidation.ComputeSHA1Hash(cmsData);
            cert = null;
            ocsp = null;
            crls = null;
            DateTime? timeStamp = null;
            // Without the DSS dictionary in the catalog there is nothing to check, so the method
            // logs this and returns with HasValidLTVData still false.
            dict = catalog.Resolve(Atom.GetItem(catalog.Atom, AM.Resource(0x50000e9))) as DictAtom;

            if (dict == null)
            {

                Log.AppendLine(AM.Resource(0x50000b1));
                return;
            }
            // The VRI dictionary is optional; when it is missing, all three lists stay null and
            // the store-wide arrays below are used instead.
            dssdicts = catalog.Resolve(Atom.GetItem(dict, AM.Resource(0x50000d3))) as DictAtom;

            if (dssdicts != null)

            {
                //	The VRI dictionary is present, try to locate information 
                //	indexed by the hash of the signature and return it immediately.
                Log.AppendLine(AM.Resource(0x50000c0));

                // Entries are keyed by the hash string, so a signature whose hash has no entry
                // falls through to the store-wide arrays, just as a missing VRI dictionary does.
                DictAtom pair = catalog.Resolve(Atom.GetItem(dssdicts, sigHash)) as DictAtom;
                if (pair != null)

                {

                    Log.AppendLine(AM.Resource(0x50000a5));

                    // Each call returns an empty list, not null, when the key is absent, so an
                    // entry with no arrays still leads to the fallbacks below.
                    cert = LoadRawStreamsFromArray(catalog, pair, AM.Resource(0x50000eb));
                    ocsp = LoadRawStreamsFromArray(catalog, pair, AM.Resource(0x50000e4));

                    crls = LoadRawStreamsFromArray(catalog, pair, AM.Resource(0x50000e2));
                    Log.AppendLine(string.Format(AM.Resource(0x50000ce), (cert != null ? cert.Count : 0), (ocsp != null ? ocsp.Count : 0), (crls != null ? crls.Count : 0)));
                    ts = catalog.ResolveObj(Atom.GetItem(pair, AM.Resource(0x50000de))) as StreamObject;
                    if (ts != null)

                    {
                        Log.AppendLine(AM.Resource(0x50000d8));
                        // The first call, with a null buffer, only reports the decompressed
                        // length; that length sizes the array the second call fills.
                        byte[] rTs = new byte[ts.CopyDecompressedData(null, 0, int.MaxValue)];
                        ts.CopyDecompressedData(rTs, 0, int.MaxValue);
                        SignedCms signedCms = new SignedCms();
                        signedCms.Decode(rTs);

                        // DateTime.MinValue from the validator is treated as a failed timestamp,
                        // so timeStamp becomes null and the TU string may be used in its place.
                        timeStamp = TimeStampCryptography.ValidateTimestampData(signedCms);
                        if (timeStamp == DateTime.MinValue)
                        {
                            Log.AppendLine(AM.Resource(0x50000f2));
                            timeStamp = null;
                        }
                        else
                        {

                            Log.AppendLine(string.Format(AM.Resource(0x50000b7), timeStamp.Value));
                        }
                    }
                    // The TU date string is only a fallback: it is logged either way, but it
                    // replaces timeStamp only when no valid timestamp token was found above.
                    tu = catalog.Resolve(Atom.GetItem(pair, AM.Resource(0x50000df))) as StringAtom;
                    if (tu != null)
                    {

                        Log.AppendLine(AM.Resource(0x5000095) + tu.Text + AM.Resource(0x50000d7));
                        if (timeStamp != null)
                        {
                            Log.AppendLine(AM.Resource(0x5000116));
                        }

                        else
                        {
                            timeStamp = StringAtom.StringToDate(tu.Text);
                        }
                    }
                }
            }

            //	Look for the optional VRI dictionary contained as a value to each key
            //
            //	This dictionary contains information that may speed up processing of 
            //	this PDF file for future validations. The goal is to embed 
            //	certificates, CRLs and OCSP responses that are required to validate the 
            //	signature so that there is no need to connect to external servers to 
            //	retrieve them.
            //
            //
            //  The layout of this dictionary is as follows:
            //
            //  Use the SHA1 hash of the signature as the key
            //      6 0 obj
            //          << /SHA1_HEX_OF_SIG_1 8 0 R
            //             /SHA1_HEX_OF_SIG_2 9 0 R 
            //      >>
            //      endobj
            //
            //  The value in the the dictionary has the form as follows:
            //      8 0 obj
            //      <<
            //        /Cert 2 0 R		% Optional
            //        /CRL 3 0 R		% Optional
            //        /Cert [ ]		% Optional
            //        /OCSP [10 0 R 11 0 R]	% Optional
            //        /TS   12 0 R		% Optional
            //        /TU  (D:YYYYMMDDhhmmss) % Optional
            //      >>
            //      endobj
            //
            //  The dictionary may contain certificates and/or CRLs and/or OCSP responses. 
            //  Certificates, CRLS and OCSP responses can be streamobject/numbers(i.e:  0 R, to be 
            //  interpreted as an indirect object, as seen in both dictionaries above) 
            //  or constructed as inline arrays(i.e: [ ], to be
            //  interpreted as a direct object as seen in the first dictionary -- /Cert), such as
            //  
            //  8 0 obj
            //      <<
            //        /Cert [ . . . ]		% Optional
            //      >>
            //      endobj
            //
            // i.e 8 0 obj << /Cert [ . . . ] >> endobj
            //
            //  10 0 obj
            //     <<
            //        /OCSP [10 0 R 11 0 R]	% Optional
            //     >>
            //  endobj
            //

            if (cert == null || cert.Count == 0)
            {

                // Reached when there was no VRI entry or it gave no certificates; certificates
                // from the store-wide array replace the empty or null list.
                Log.AppendLine(AM.Resource(0x500002c));

                // Nothing found yet
                // Fall back to the arrays in the DSS dictionary
                cert = LoadRawStreamsFromArray(catalog, dict, AM.Resource(0x50000e8));
            }
            // cert cannot be null here because the loader always returns a list; an empty list
            // means there is no certificate source at all.
            if (cert.Count == 0)

            {
                Log.AppendLine(AM.Resource(0x50000f9));
                return;
                // We are wasting our time, nowhere to get the certificate from
            }
            // OCSP and CRL data fall back independently, so a VRI entry may supply one kind while
            // the store-wide array supplies the other.
            if (ocsp == null || ocsp.Count == 0)

            {

                Log.AppendLine(AM.Resource(0x50000f7));

                ocsp = LoadRawStreamsFromArray(catalog, dict, AM.Resource(0x50000ea));
            }
            if (crls == null || crls.Count == 0)

            {

                Log.AppendLine(AM.Resource(0x50000da));

                crls = LoadRawStreamsFromArray(catalog, dict, AM.Resource(0x50000e7));
            }
            // At least one revocation source is needed; with neither OCSP responses nor CRLs, the
            // method returns and HasValidLTVData stays false.
            if (ocsp.Count == 0 && crls.Count == 0)

            {

                Log.AppendLine(AM.Resource(0x50000e3));

                return;

                // No checks for this! Ha ha ha
            }
            // The validator gets the signing time from sigProperties and writes to the shared log;
            // the timestamp, which may be null, is passed separately to ValidateLTV.
            LongTermValidation myLTV = new LongTermValidation(sigProperties.SigningTime);
            myLTV.Log = Log;

            sigProperties.HasValidLTVData = myLTV.ValidateLTV(timeStamp, cmsData, cert, ocsp, crls, sigProperties);
        }

        //  Will grab data from an array of referenced streams in a Dictionary.
        //
        //      <<
        //        /Cert [10 0 R 11 0 R]  % Certificates in streams
        //          .
        //      >>
        //

        private List<byte[]> LoadRawStreamsFromArray(Catalog catalog, DictAtom dict, string arrayKey)
        {
            // This list is always returned, possibly empty, so callers can test Count without a
            // null check.
            List<byte[]> certs = new List<byte[]>();
            // The key may hold an inline array or a reference to one, and Resolve handles both;
            // any other value gives null and an empty result.
            ArrayAtom array = _doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(dict, arrayKey)) as ArrayAtom;
            if (array != null && dict.Count > 0)
            {
                foreach (Atom item in array)
                {
                    byte[] certData;
                    // Only indirect references are read; inline items and references to non-stream
                    // objects are skipped without logging.
                    if (!(item is RefAtom ra))
                        continue;
                    StreamObject streamObj = catalog.ResolveObj(ra) as StreamObject;
                    if (streamObj == null)
                        continue;
                    // The same two-step copy as for the timestamp stream: get the size first, then
                    // fill the buffer.
                    certData = new byte[streamObj.CopyDecompressedData(null, 0, int.MaxValue)];
                    streamObj.CopyDecompressedData(certData, 0, int.MaxValue);
                    certs.Add(certData);
                }
            }
            return certs;
        }

        #endregion



        #region Long-Term Validation

        /// <summary>
        /// DateTime.MinValue until HasDocumentTimestamp has returned true at least once.
        /// </summary>
        public DateTime DocTimestampTime { get { return _timestampTime; } }

        private void SetDocTimestampTime(DateTime time) { _timestampTime = time; }

        /// <exclude/>
        public bool HasDocumentTimestamp(int sigRevision)
        {
            // Tracks the lowest qualifying signature revision seen so far.
            Signature signature = null;
            foreach (Field field in _doc.Form.Fields)
            {
                // Only signature fields that have Contents and carry the one SubFilter value
                // tested here count; unsigned fields and fields with other filters are ignored.
                if (field is Signature s && IsSigned(s) && s.SubFilter == AM.Resource(0x50000cd))
                {
                    // Only revisions after sigRevision count, and of those the lowest wins.
                    // Example: with sigRevision 1 and matching signatures at revisions 1, 3 and 2,
                    // revision 1 is skipped and revision 2 is chosen.
                    if (s.Revision <= sigRevision)
                        continue;

                    if (signature == null || s.Revision < signature.Revision)
                        signature = s;
                }
            }

            // The chosen signature must also pass Validate; if it fails, no later revision is
            // tried and the method returns false.
            if (signature != null && signature.Validate())
            {
                SetDocTimestampTime(signature.SigningUtcTime);
                return true;
            }
            return false;
        }

        /// <exclude/>
        public void AddLongTermValidation(Signature signature,
            Uri tsaUri, Func<byte[], int, byte[]> tsaCb,
            SigningDelegateArgumentType tsaArg, Oid tsHashAlgorithm)
        {
            // The signature must already have Contents; the exception names the field.
            if (IsSigned(signature) == false)
                throw PDFException.Create(AM.Resource(0x50000f3) + signature.Name);

            //  Construct the desired LTV information

            #region Construct the LTV man

            LongTermValidation ltvMan = new LongTermValidation(ReferenceCertificates);
            // The signature's DSS policy value is cast directly to RevocationPolicy, so its
            // numeric value carries over unchanged.
            ltvMan.Revocation = (RevocationPolicy)signature.DSSPolicy;
            // A VRI timestamp is requested whenever either timestamp source is given; when both
            // are set, the URI is used rather than the callback.
            ltvMan.IncludeVRITimestamp = (tsaUri != null || tsaCb != null);

            //  Gather the timestamp sources

            TimeStampCryptography tiCrypto = null;
            if (tsaUri != null)
                tiCrypto = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
            else if (tsaCb != null)
                tiCrypto = new TimeStampCryptography(tsaCb, tsaArg, tsHashAlgorithm);
            // ProcessCMS runs before the check below, which uses ltvMan.CMSSigningCertificate, and
            // before BuildVRI.
            ltvMan.ProcessCMS(X509.GetBinaryDataFromPdfString(_doc.GetInfo(signature.ID, AM.Resource(0x500005a))), tiCrypto);

            //  Peek to temporarily determine if the document even validates, default to CertificateSignature

            var previousSigValidationPolicy = signature.ValidationPolicy;
            // Stays empty unless the check below fails; the catch block uses this to tell its own
            // exception apart from one raised inside Validate.
            string failureReason = string.Empty;
            try
            {
                // The policy is switched only for this check and is restored in the finally block
                // whatever happens.
                signature.ValidationPolicy = Objects.Signature.ValidationPolicyType.CertificateSignatureOnly;

                // Validation uses only the signing certificate taken from the CMS. The flags are
                // tested in order, so only the first matching reason is appended.
                if (signature.Validate(new X509Certificate2[] { ltvMan.CMSSigningCertificate }, false) == false)
                {
                    if (signature.IsTimeValid == false)
                        failureReason += AM.Resource(0x50000c3);
                    else if (signature.IsModified == true)
                        failureReason += AM.Resource(0x500002a);
                    else if (signature.IsTrusted == true)
                        failureReason += AM.Resource(0x5000019);
                    else if (signature.IsSecure == true)
                    {
                        failureReason += AM.Resource(0x50000e1);
                    }
                    else
                    {
                        failureReason += AM.Resource(0x5000047);
                    }
                    throw PDFException.Create(AM.Resource(0x500009c) + signature.Name + AM.Resource(0x50000e0) + failureReason);
                }
            }
            catch (PDFException e)
            {
                // A non-empty reason means the exception came from the throw above, and it is
                // rethrown as is. Any other PDFException, such as one from Validate, is wrapped
                // with the signature name. Exceptions of other types pass through unwrapped.
                if (failureReason != String.Empty)
                    throw;
                else
                    throw PDFException.Create(AM.Resource(0x50000fb) + signature.Name, e);
            }
            finally
            {
                signature.ValidationPolicy = previousSigValidationPolicy;
            }

            #endregion
            // Builds the VRI data for the signing UTC time; after this, ltvMan.DSS holds the
            // objects and VRI entries that are written below.
            ltvMan.BuildVRI(signature.SigningUtcTime);
            // Certificates already in the catalog's store array are registered with their existing
            // stream IDs before any new streams are made.
            AddCertificateStore(ltvMan.DSS);

            Catalog catalog = _doc.ObjectSoup.Catalog;
            // Creates the DSS dictionary as a new indirect object only when the catalog lacks one;
            // an existing dictionary is reused.
            AddDictIfNeeded(catalog.Atom as DictAtom, AM.Resource(0x50000e9), out DictAtom DSSDict);
            for (int i = 0; i < ltvMan.DSS.Count; i++)
            {
                // Each object that gives non-null bytes becomes a new Flate-compressed stream, and
                // its index is mapped to the new stream ID. MakeAtomArray later turns indices into
                // references through store.GetObjectId, so this loop has to finish first.
                if (ltvMan.DSS.GetObject(i) != null)
                {
                    // Note: for lazy users, we need to convert from raw byte data to objects and mapping this to the ID in DocumentSecurityStore
                    StreamObject embeddedStream = new StreamObject(_doc.ObjectSoup, ltvMan.DSS.GetObject(i));
                    embeddedStream.CompressFlate();
                    ltvMan.DSS.MapToObjectId(i, embeddedStream.ID);
                }
            }

            // Each store-wide array is fetched or created lazily, at most once, and only when some
            // VRI entry has items of that kind.
            ArrayAtom certArray = null, crlArray = null, ocspArray = null;
            DictAtom vriDict = null;
            AddDictIfNeeded(DSSDict, AM.Resource(0x50000d3), out vriDict);
            foreach (var x in ltvMan.DSS.VRI)
            {
                // One entry per VRI key. It gets a key for each kind that has items, and each key
                // points to its own indirect array holding the same references that are appended
                // to the store-wide array.
                DictAtom vriEntry = new DictAtom();

                ArrayAtom atomCert = MakeAtomArray(x.Value.Cert, ltvMan.DSS);
                if (atomCert != null)
                {
                    if (certArray == null)
                        AddArrayIfNeeded(DSSDict, AM.Resource(0x50000e8), out certArray);
                    certArray.AddRange(atomCert);
                    if (vriDict != null)
                        vriEntry[AM.Resource(0x50000eb)] = MakeAtomRef(atomCert);
                }
                ArrayAtom atomOcsp = MakeAtomArray(x.Value.OCSP, ltvMan.DSS);
                if (atomOcsp != null)
                {
                    if (ocspArray == null)
                        AddArrayIfNeeded(DSSDict, AM.Resource(0x50000ea), out ocspArray);
                    ocspArray.AddRange(atomOcsp);
                    if (vriDict != null)
                        vriEntry[AM.Resource(0x50000e4)] = MakeAtomRef(atomOcsp);
                }
                ArrayAtom atomCrl = MakeAtomArray(x.Value.CRL, ltvMan.DSS);
                if (atomCrl != null)
                {
                    if (crlArray == null)
                        AddArrayIfNeeded(DSSDict, AM.Resource(0x50000e7), out crlArray);
                    crlArray.AddRange(atomCrl);
                    if (vriDict != null)
                        vriEntry[AM.Resource(0x50000e2)] = MakeAtomRef(atomCrl);
                }
                if (vriDict != null)
                {
                    // A timestamp token reference takes precedence; the TU date string is written
                    // only when there is no token and TU is not DateTime.MinValue.
                    if (x.Value.TS != null)
                        vriEntry[AM.Resource(0x50000de)] = new RefAtom { ID = ltvMan.DSS.GetObjectId(x.Value.TS.Value) };
                    else if (x.Value.TU != DateTime.MinValue)
                        vriEntry[AM.Resource(0x50000df)] = new StringAtom(Utilities.FormatPdfDate(x.Value.TU));
                    // Each entry is stored as an indirect object and replaces any existing entry
                    // with the same key.
                    vriDict[x.Key] = MakeAtomRef(vriEntry);
                }
            }
            UpdateFormCryptoFilter();
            // The changes are saved as an incremental update.
            _doc.SaveOptions.Incremental = true;
        }

        /// <exclude/>
        private void AddCertificateStore(DocumentSecurityStore ltvMan)
        {
            Catalog catalog = _doc.ObjectSoup.Catalog;
            // Returns silently when either the DSS dictionary or its certificate array is absent;
            // nothing is registered then.
            if (!(catalog.Resolve(Atom.GetItem(catalog.Atom, AM.Resource(0x50000e9))) is DictAtom dss))
                return;
            if (!(catalog.Resolve(Atom.GetItem(dss, AM.Resource(0x50000e8))) is ArrayAtom certArray))
                return;

            // The collection is created only when the array has at least one item.
            if ((certArray.Count > 0) && (ReferenceCertificates == null))
                ReferenceCertificates = new X509Certificate2Collection();

            foreach (Atom item in certArray)
            {
                if (item is RefAtom refItem)
                {
                    if (catalog.ResolveObj(refItem) is StreamObject stream)
                    {
                        int len = stream.CopyDecompressedData(null, 0, int.MaxValue);
                        // Zero-length streams are skipped.
                        if (len > 0)
                        {
                            byte[] itemBytes = new byte[len];
                            stream.CopyDecompressedData(itemBytes, 0, int.MaxValue);
                            // The certificate is registered with the ID of the stream it already
                            // lives in.
                            ltvMan.AddPreExistingCertificate(itemBytes, stream.ID);

                            (ReferenceCertificates as X509Certificate2Collection).Add(X509.MakeX509Certificate2(itemBytes));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any value under key that does not resolve to a dictionary, including a missing one, is
        /// replaced by a reference to a new empty indirect dictionary.
        /// </summary>
        private void AddDictIfNeeded(DictAtom atom, string key, out DictAtom newDict)
        {
            // Ensure this method is writing to the Atom on target onject directly (resolv locks atom)
            Catalog catalog = _doc.ObjectSoup.Catalog;

            newDict = catalog.Resolve(Atom.GetItem(atom, key)) as DictAtom;
            if (newDict == null)
            {
                atom[key] = MakeAtomRef(new DictAtom());
                // Resolving again returns the atom held in the object soup, so later edits made
                // through newDict land in the document.
                newDict = catalog.Resolve(Atom.GetItem(atom, key)) as DictAtom;
            }
        }

        /// <summary>
        /// The same pattern as AddDictIfNeeded, applied to arrays.
        /// </summary>
        private void AddArrayIfNeeded(DictAtom atom, string key, out ArrayAtom newArray)
        {
            // Ensure this method is writing to the Atom on target onject directly (resolv locks atom)
            Catalog catalog = _doc.ObjectSoup.Catalog;

            newArray = catalog.Resolve(Atom.GetItem(atom, key)) as ArrayAtom;
            if (newArray == null)
            {
                atom[key] = MakeAtomRef(new ArrayAtom());
                newArray = catalog.Resolve(Atom.GetItem(atom, key)) as ArrayAtom;
            }
        }

        private ArrayAtom MakeAtomArray(List<int> list, DocumentSecurityStore store)
        {
            ArrayAtom array = null;
            // An empty list yields null rather than an empty array; callers use that null to skip
            // the kind entirely.
            if (list.Count > 0)
                array = new ArrayAtom();
            foreach (int i in list)
            {
                array.Add(new RefAtom { ID = store.GetObjectId(i) });
            }
            return array;
        }

        private RefAtom MakeAtomRef(Atom atom)
        {
            // The object is added to the soup first to obtain its ID, and only then is it given
            // the atom.
            IndirectObject obj = new IndirectObject();
            int id = _doc.ObjectSoup.Add(obj);
            obj.Atom = atom;

            // An ID of 0 is treated as a failed add.
            if (id == 0)
                throw new Exception(AM.Resource(0x50000cf));
            return new RefAtom { ID = id };
        }

        private bool IsSigned(Signature s)
        {
            // Empty or whitespace-only Contents counts as unsigned.
            return !string.IsNullOrWhiteSpace(s.Contents);
        }

        private void UpdateFormCryptoFilter()
        {
            _doc.ObjectSoup.Catalog.SetInfo(AM.Resource(0x50000b9), AM.Resource(0x50000da));
            _doc.ObjectSoup.Catalog.SetInfo(AM.Resource(0x50000ad), AM.Resource(0x50000c8));
        }

        #endregion
    }
}
