/*
 * Reads and writes the long-term validation data that a PDF keeps for its digital signatures.
 * ValidateLongTerm reads the catalog's DSS dictionary, prefers the per-signature VRI entry and
 * falls back to the DSS-level arrays, then hands the collected bytes to LongTermValidation.
 * AddLongTermValidation runs the other way: it validates a signed field, builds the store and
 * writes streams, the DSS and VRI dictionaries and the extensions entry into the document. It then
 * switches on incremental saving. HasDocumentTimestamp looks for a later document timestamp field
 * and records its time for DocTimestampTime. The instance's log and reference certificates are
 * shared with LongTermValidation, and the reference certificates may grow as DSS certificates are
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Helpers;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf13.Atoms.Atom;
using static WebAlvetor.ABCpdf14.Internal.X509;

namespace WebAlvetor.ABCpdf13.Operations
{
    internal sealed class SignatureOperation
    {
        /// <summary>
        /// Set once by the constructor, which throws on null. It is the document whose catalog and
        /// object soup every method here reads and changes.
        /// </summary>
        private Doc _doc;
        /// <summary>
        /// Passed to the LongTermValidation built in AddLongTermValidation.
        /// ExtractClientCertificates creates an X509Certificate2Collection here when it is null and
        /// the DSS lists certificates, then appends to it.
        /// </summary>
        private IEnumerable _referenceCertificates;
        /// <summary>
        /// Explanatory lines from ValidateLongTerm go here, and the same builder is handed to
        /// LongTermValidation so both write into one log.
        /// </summary>
        private StringBuilder _log = new StringBuilder();
        /// <summary>
        /// Stays DateTime.MinValue until HasDocumentTimestamp finds and validates a document
        /// timestamp.
        /// </summary>
        private DateTime _paperTrailTime = DateTime.MinValue;

        public SignatureOperation(Doc doc)
        {
            _doc = doc ?? throw new ArgumentNullException("_doc");
        }

        public StringBuilder Log
        {
            get { return _log; }
            set { _log = value; }
        }

        public IEnumerable ReferenceCertificates
        {
            get { return _referenceCertificates; }
            set { _referenceCertificates = value; }
        }

        /// <summary>
        /// Determines whether or not a signature is LTV-enabled and has all data needed to validate it.
        /// </summary>
        public void ValidateLongTerm(int signatureID, SignatureProperties sigProperties)
        {
            // Cleared first so that every early return below leaves the signature reported as
            // lacking valid LTV data.
            sigProperties.HasValidLTVData = false; // default

            Catalog catalog = _doc.ObjectSoup.Catalog;
            // Raw bytes of the signature's Contents string. Their SHA-1 hash, computed next, is
            // the key looked up in the VRI dictionary.
            byte[] contents = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signatureID, "Contents"));

            // compute hash value of signature
            string hash = LongTermValidation.ComputeSHA1Hash(contents);

            List<byte[]> crls = null;
            List<byte[]> ocsps = null;
            List<byte[]> certs = null;

            DictAtom dssDict = null;

            DateTime? secondaryTs = null;

            // Without a DSS dictionary in the catalog there is nothing to check, so the result
            // stays false.
            if (!(catalog.Resolve(Atom.GetItem(catalog.Atom, "DSS")) is DictAtom adobeLtvDict))
            {
                Log.AppendLine("There is no Adobe extensions dictionary at the document catalog, the signature is not LTV-enabled.");
                return;
            }

            // The VRI subdictionary is optional. When it is absent, only the DSS-level arrays are
            // used below.
            var extensionsDict = catalog.Resolve(Atom.GetItem(adobeLtvDict, "VRI")) as DictAtom;

            if (extensionsDict != null)
            {
                Log.AppendLine("There is an Adobe extensions dictionary at the document catalog, the signature could be LTV-enabled.");
                // Per-signature entry, found by the hash of this signature's contents. Other
                // signatures' entries are ignored.
                dssDict = catalog.Resolve(Atom.GetItem(extensionsDict, hash)) as DictAtom;

                if (dssDict != null)
                {
                    Log.AppendLine("There is a secondary DSS at the document catalog, the signature could be LTV-enabled.");
                    // Each call returns a list of decompressed stream bytes, never null. A missing
                    // key gives an empty list, and an empty list triggers the fallback to the
                    // DSS-level arrays further down.
                    crls = ResolveLTCertificatesFromDict(catalog, dssDict, "Cert");
                    ocsps = ResolveLTCertificatesFromDict(catalog, dssDict, "OCSP");
                    certs = ResolveLTCertificatesFromDict(catalog, dssDict, "CRL");
                    Log.AppendLine(string.Format("There are {0} CRLs, {1} OCSPs and {2} certificates in the secondary DSS.", crls != null ? crls.Count : 0, ocsps != null ? ocsps.Count : 0, certs != null ? certs.Count : 0));

                    var tsContents = catalog.ResolveObj(Atom.GetItem(dssDict, "TS")) as StreamObject;

                    if (tsContents != null)
                    {
                        Log.AppendLine("There is a paper trail TS in the secondary DSS, we validate it to check that it should stand.");
                        // The first call, with a null buffer, is used only for its returned length
                        // to size the array. The second call fills it.
                        byte[] cmsData = new byte[tsContents.CopyDecompressedData(null, 0, int.MaxValue)];
                        tsContents.CopyDecompressedData(cmsData, 0, int.MaxValue);

                        SignedCms cms = new SignedCms();
                        cms.Decode(cmsData);

                        // A corrupt token comes back as DateTime.MinValue, which is tested next
                        // and turned into null.
                        secondaryTs = TimeStampCryptography.ValidateTimestampData(cms);

                        if (DateTime.MinValue == secondaryTs)
                        {
                            Log.AppendLine("The paper trail timestamp is corrupt and will be discarded.");
                            secondaryTs = null;
                        }
                        else
                        {
                            Log.AppendLine(string.Format("The paper trail timestamp is valid and is claimed to date from {0}.", secondaryTs.Value));
                        }
                    }

                    // TU is parsed only when no valid TS was found, so a verified timestamp always
                    // wins over a plain date string.
                    if (catalog.Resolve(Atom.GetItem(dssDict, "TU")) is StringAtom tu)
                    {
                        Log.AppendLine("There is a paper trail TU at the secondary DSS. We\'re considering it." + tu.Text + ".");

                        if (secondaryTs != null)
                        {
                            Log.AppendLine("A valid timestamp was found in the secondary DSS TS entry, we\'re ignoring the TU entry.");
                        }
                        else
                        {
                            secondaryTs = StringAtom.StringToDate(tu.Text);
                        }
                    }
                }
            }

            // Falls back to the DSS-level array when the VRI entry is missing or gave no items.
            // After this step each list is non-null.
            if (crls == null || crls.Count == 0)
            {
                Log.AppendLine("We didn\'t get any CRL items from the secondary DSS, we look into the primary DSS.");
                crls = ResolveLTCertificatesFromDict(catalog, adobeLtvDict, "Certs");
            }

            // Without any items in this list the check stops, and HasValidLTVData stays false.
            if (crls.Count == 0)
            {
                Log.AppendLine("There are no CRLs, we can go no further.");
                return;
            }

            if (ocsps == null || ocsps.Count == 0)
            {
                Log.AppendLine("We didn\'t get any OCSP items from the secondary DSS, we look into the primary DSS.");
                ocsps = ResolveLTCertificatesFromDict(catalog, adobeLtvDict, "OCSPs");
            }

            if (certs == null || certs.Count == 0)
            {
                Log.AppendLine("We didn\'t get any Cert items from the secondary DSS, we look into the primary DSS.");
                certs = ResolveLTCertificatesFromDict(catalog, adobeLtvDict, "CRLs");
            }

            // At least one of the two remaining lists must have entries for validation to go on.
            if (ocsps.Count == 0 && certs.Count == 0)
            {
                Log.AppendLine("There are no OCSPs or Certs, we can go no further.");
                return;
            }


            // Built with the signing time and sharing this log. secondaryTs is null when neither a
            // valid TS nor a TU was found, and the verdict becomes HasValidLTVData.
            LongTermValidation ltv = new LongTermValidation(sigProperties.SigningTime);
            ltv.Log = Log;
            sigProperties.HasValidLTVData = ltv.ValidateLTV(secondaryTs, contents, crls, ocsps, certs, sigProperties);
            return;
        }


        /// <summary>
        /// Resolves the array under key and decompresses each referenced stream, keeping array
        /// order. A missing key or an empty dict gives an empty list.
        /// </summary>
        private List<byte[]> ResolveLTCertificatesFromDict(Catalog catalog, DictAtom dict, string key)
        {
            List<byte[]> items = new List<byte[]>();

            if (_doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(dict, key)) is ArrayAtom objsIds && dict.Count > 0)
            {
                foreach (RefAtom refItem in objsIds)
                {
                    var streamObj = catalog.ResolveObj(refItem) as StreamObject;
                    byte[] item = new byte[streamObj.CopyDecompressedData(null, 0, int.MaxValue)];
                    streamObj.CopyDecompressedData(item, 0, int.MaxValue);
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// DateTime.MinValue unless HasDocumentTimestamp has returned true.
        /// </summary>
        public DateTime DocTimestampTime => _paperTrailTime;

        private void SetDocTimestampTime(DateTime time)
        {
            _paperTrailTime = time;
        }

        /// <summary>
        /// Determines whether there is a Document Timestamp token which is valid.
        /// </summary>
        /// <returns>True is there is a Document Timestamp, false if there is none</returns>
        public bool HasDocumentTimestamp(int sigRevision)
        {
            // Keeps the lowest revision among filled ETSI.RFC3161 fields newer than sigRevision.
            // For example, with sigRevision 1 and timestamps at revisions 2 and 3, revision 2 is
            // chosen.
            Signature latestDocTimeStampSignature = null;

            foreach (Field formField in _doc.Form.Fields)
            {
                if (formField is Signature s && !IsEmptySignatureToSign(s) && s.SubFilter == "ETSI.RFC3161")
                {
                    if (s.Revision > sigRevision) // Document timestamp must be in incremental update
                    {
                        if (latestDocTimeStampSignature == null || s.Revision < latestDocTimeStampSignature.Revision) // We are only interested in the earliest token
                        {
                            latestDocTimeStampSignature = s;
                        }
                    }
                }
            }

            // Only the chosen field is validated. If it fails, false is returned and
            // DocTimestampTime keeps its previous value.
            if (latestDocTimeStampSignature != null && latestDocTimeStampSignature.Validate())
            {
                SetDocTimestampTime(latestDocTimeStampSignature.SigningUtcTime);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds LTV data for one signed field: collects certificates, OCSP and CRL data through
        /// LongTermValidation, then writes them into the catalog's DSS. The optional timestamp
        /// authority is given by URI or by callback.
        /// </summary>
        public void AddLongTermValidation(Signature signature, Uri tsaUri, Func<byte[], int, byte[]> tsaCb, SigningDelegateArgumentType tsaArg, Oid tsHashAlgorithm)
        {
            // A field whose Contents is blank has not been signed, so it has no CMS data to
            // process.
            if (IsEmptySignatureToSign(signature))
            {
                throw PDFException.Create("Unable to add long term validation to an unsigned signature: " + signature.Name);
            }

            byte[] contents = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signature.ID, "Contents"));

            // The signature's DSS and VRI policy values are cast straight to LongTermValidation's
            // policy enums. VRI timestamps are requested only when a timestamp source was given.
            var ltv = new LongTermValidation(ReferenceCertificates)
            {
                Revocation = (RevocationPolicy)signature.DSSPolicy,
                Chains = (PartialChainPolicy)signature.VRIPolicy,
                IncludeVRITimestamp = tsaUri != null || tsaCb != null
            };

            TimeStampCryptography tsCrypto = null;
            // A URI takes precedence over a callback. When neither is given, a null tsCrypto is
            // passed to ProcessCMS.
            if (tsaUri != null)
            {
                tsCrypto = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
            }
            else if (tsaCb != null)
            {
                tsCrypto = new TimeStampCryptography(tsaCb, tsaArg, tsHashAlgorithm);
            }

            // Must run before validation, because the CMSSigningCertificate used below comes from
            // this processing.
            ltv.ProcessCMS(contents, tsCrypto);

            // Before continuing we must do a true signature validate. The validation policy can be changed by the client
            // when invoking AddLongTermValidation/2 so we must temporarily set it so.
            Signature.ValidationPolicyType originalValidationPolicy = signature.ValidationPolicy;

            // A non-empty errorMessage marks the exception thrown in this block, and the catch
            // rethrows it unchanged. Any other PDFException from Validate is wrapped with the
            // signature name added.
            string errorMessage = string.Empty;
            try
            {
                signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
                // Validation is done against the CMS signing certificate alone, under the
                // temporarily set policy.
                if (!signature.Validate(new X509Certificate2[] { ltv.CMSSigningCertificate }, false))
                {
                    // The first condition that matches picks the reason text appended to the
                    // message.
                    if (!signature.IsTimeValid)
                    {
                        errorMessage += " The time of the signature can not be validated.";
                    }
                    else if (signature.IsModified)
                    {
                        errorMessage += " The signed data has been modified.";
                    }
                    else if (signature.IsTrusted)
                    {
                        errorMessage += " The root of the certificate chain is not trusted.";
                    }
                    else if (signature.IsSecure)
                    {
                        errorMessage += " The digital identity is not authentic.";
                    }
                    else
                    {
                        errorMessage += " The signature is not valid.";
                    }
                    throw PDFException.Create("Error validating signature [" + signature.Name + "]." + errorMessage);
                }
            }
            catch (PDFException x)
            {
                if (errorMessage != string.Empty)
                {
                    throw;
                }
                else
                {
                    throw PDFException.Create("Error validating signature [" + signature.Name + "].", x);
                }
            }
            finally
            {
                // Restores the caller's policy whether validation passed or threw.
                signature.ValidationPolicy = originalValidationPolicy;
            }

            // Builds the VRI entries for the signing time in UTC.
            ltv.BuildVRI(signature.SigningUtcTime);
            // Reads certificates already listed in the document's DSS and hands each to the store
            // with its existing object ID, before any new streams are written below.
            ExtractClientCertificates(ltv.DSS);

            // Add DSS dictionary
            Catalog catalog = _doc.ObjectSoup.Catalog;

            // Reuses the catalog's DSS dictionary when present, otherwise creates it as an
            // indirect object.
            CreateOrRetrieveDictionary(catalog.Atom as DictAtom, "DSS", out DictAtom exts);

            // Each store entry with data becomes a new Flate-compressed stream object. Its index
            // is mapped to the new object ID so ArrayAtomFromIDs can build references to it.
            for (int i = 0; i < ltv.DSS.Count; i++)
            {
                // Only add new objects. Existing objects should be left unaffected.
                if (ltv.DSS.GetObject(i) != null)
                {
                    var streamObject = new StreamObject(_doc.ObjectSoup, ltv.DSS.GetObject(i));
                    streamObject.CompressFlate();
                    ltv.DSS.MapToObjectId(i, streamObject.ID);
                }
            }

            // Each DSS-level array is fetched or created only when a VRI entry first contributes
            // to it. Entries already in it are kept and new references are appended.
            ArrayAtom allCRLs = null;
            ArrayAtom allOCSPs = null;
            ArrayAtom allCerts = null;

            DictAtom vriDict;
            DictAtom vriDicts = null;
            CreateOrRetrieveDictionary(exts, "VRI", out vriDicts);
            // For each VRI entry, the same references go both into the DSS-level arrays and into
            // per-entry indirect arrays.
            foreach (KeyValuePair<string, DocumentSecurityStore.VRIEntry> item in ltv.DSS.VRI)
            {
                vriDict = new DictAtom();

                var certs = ArrayAtomFromIDs(item.Value.Cert, ltv.DSS);
                if (certs != null)
                {
                    if (allCerts == null)
                    {
                        CreateOrRetrieveArray(exts, "Certs", out allCerts);
                    }
                    allCerts.AddRange(certs);
                    if (vriDicts != null)
                    {
                        vriDict["Cert"] = AddIndirectObjectToObjectSoup(certs);
                    }
                }
                var ocsps = ArrayAtomFromIDs(item.Value.OCSP, ltv.DSS);

                if (ocsps != null)
                {
                    if (allOCSPs == null)
                    {
                        CreateOrRetrieveArray(exts, "OCSPs", out allOCSPs);
                    }
                    allOCSPs.AddRange(ocsps);

                    if (vriDicts != null)
                    {
                        vriDict["OCSP"] = AddIndirectObjectToObjectSoup(ocsps);
                    }
                }

                var crls = ArrayAtomFromIDs(item.Value.CRL, ltv.DSS);

                if (crls != null)
                {
                    if (allCRLs == null)
                    {
                        CreateOrRetrieveArray(exts, "CRLs", out allCRLs);
                    }
                    allCRLs.AddRange(crls);

                    if (vriDicts != null)
                    {
                        vriDict["CRL"] = AddIndirectObjectToObjectSoup(crls);
                    }
                }

                if (vriDicts != null)
                {
                    // A TS reference takes precedence over a TU date. A TU of DateTime.MinValue
                    // means no date is written.
                    if (item.Value.TS != null)
                    {
                        vriDict["TS"] = new RefAtom() { ID = ltv.DSS.GetObjectId(item.Value.TS.Value) };
                    }
                    else if (item.Value.TU != DateTime.MinValue)
                    {
                        vriDict["TU"] = new StringAtom(Utilities.FormatPdfDate(item.Value.TU));
                    }

                    // The finished VRI entry is stored as an indirect object under its key.
                    vriDicts[item.Key] = AddIndirectObjectToObjectSoup(vriDict);
                }
            }

            AddDeveloperExtensions(_doc);
            // Incremental saving is switched on so the additions are written as an update after
            // the existing content.
            _doc.SaveOptions.Incremental = true;
            return;
        }

        /// <summary>
        /// Loads certificate streams already listed in the DSS Certs array into the store and into
        /// ReferenceCertificates. It returns quietly when the DSS or its Certs array is absent.
        /// </summary>
        private void ExtractClientCertificates(DocumentSecurityStore dss)
        {
            Catalog catalog = _doc.ObjectSoup.Catalog;

            if (!(catalog.Resolve(Atom.GetItem(catalog.Atom, "DSS")) is DictAtom extsDict))
            {
                return;
            }

            if (!(catalog.Resolve(Atom.GetItem(extsDict, "Certs")) is ArrayAtom certRefs))
            {
                return;
            }

            // The collection is created only when the array has entries and the caller supplied
            // none.
            if (certRefs.Count > 0 && ReferenceCertificates == null)
            {
                ReferenceCertificates = new X509Certificate2Collection();
            }

            // Items that are not references, do not resolve to streams or decompress to zero bytes
            // are skipped.
            foreach (Atom refItem in certRefs)
            {
                if (refItem is RefAtom ra)
                {
                    if (catalog.ResolveObj(ra) is StreamObject streamObj)
                    {
                        int length = streamObj.CopyDecompressedData(null, 0, int.MaxValue);

                        if (length > 0)
                        {
                            byte[] buf = new byte[length];

                            streamObj.CopyDecompressedData(buf, 0, int.MaxValue);

                            dss.AddPreExistingCertificate(buf, streamObj.ID);
                            ((X509Certificate2Collection)ReferenceCertificates).Add(X509.MakeX509Certificate2(buf));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the dictionary under key, creating an empty indirect one when it is missing.
        /// </summary>
        private void CreateOrRetrieveDictionary(DictAtom parent, string key, out DictAtom dictionary)
        {
            Catalog catalog = _doc.ObjectSoup.Catalog;

            dictionary = catalog.Resolve(Atom.GetItem(parent, key)) as DictAtom;
            if (dictionary == null)
            {
                // did not find the dictionary, create new
                parent[key] = AddIndirectObjectToObjectSoup(new DictAtom());
                // Resolves again after storing the reference, so the returned dictionary is the
                // instance reachable from parent.
                dictionary = catalog.Resolve(Atom.GetItem(parent, key)) as DictAtom;
            }
        }

        /// <summary>
        /// Same create-or-fetch step as CreateOrRetrieveDictionary, but for arrays.
        /// </summary>
        private void CreateOrRetrieveArray(DictAtom parent, string key, out ArrayAtom array)
        {
            Catalog catalog = _doc.ObjectSoup.Catalog;

            array = catalog.Resolve(Atom.GetItem(parent, key)) as ArrayAtom;
            if (array == null)
            {
                // did not find the array, create new
                parent[key] = AddIndirectObjectToObjectSoup(new ArrayAtom());
                array = catalog.Resolve(Atom.GetItem(parent, key)) as ArrayAtom;
            }
        }

        /// <summary>
        /// Maps store indexes to object IDs as references. An empty list returns null and the loop
        /// does not run, which is how callers tell that nothing was added.
        /// </summary>
        private ArrayAtom ArrayAtomFromIDs(List<int> list, DocumentSecurityStore dss)
        {
            ArrayAtom arr = null;
            if (list.Count > 0)
            {
                arr = new ArrayAtom();
            }
            foreach (int i in list)
            {
                arr.Add(new RefAtom() { ID = dss.GetObjectId(i) });
            }
            return arr;
        }

        /// <summary>
        /// Adds an empty indirect object to the soup, then assigns its atom, and returns a
        /// reference to the new ID.
        /// </summary>
        private RefAtom AddIndirectObjectToObjectSoup(Atom atom)
        {
            var io = new IndirectObject();
            var id = _doc.ObjectSoup.Add(io);

            io.Atom = atom;

            // An ID of 0 is treated as the soup refusing the object.
            if (id == 0)
            {
                throw new Exception("Could not add indirect object to Object Soup.");
            }

            return new RefAtom() { ID = id };

        }

        /// <summary>
        /// A blank Contents marks a signature field that has not been signed yet.
        /// </summary>
        private bool IsEmptySignatureToSign(Signature signature)
        {
            return string.IsNullOrWhiteSpace(signature.Contents);
        }

        /// <summary>
        /// Adds a catalog Extensions dictionary typed Extensions when absent, then an ESIC entry
        /// with BaseVersion 1.7 and ExtensionLevel 2.
        /// </summary>
        public static void AddDeveloperExtensions(Doc doc)
        {
            Catalog catalog = doc.ObjectSoup.Catalog;

            if (!(GetItem(catalog.Atom, "Extensions") is DictAtom extDict))
            {
                extDict = (DictAtom)SetItem(catalog.Atom, "Extensions", new DictAtom());
                SetItem(extDict, "Type", new NameAtom("Extensions"));
            }

            // An existing ESIC entry is left untouched, and its values are not checked.
            if (!(GetItem(extDict, "ESIC") is DictAtom))
            {
                DictAtom adbeDict = (DictAtom)SetItem(extDict, "ESIC", new DictAtom());
                adbeDict["BaseVersion"] = new NameAtom("1.7");
                adbeDict["ExtensionLevel"] = new NumAtom(2);
            }
        }
    }
}
