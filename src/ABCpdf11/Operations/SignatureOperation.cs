/*
 * Reads and writes long-term validation data for a document's signatures, kept in the catalog's
 * DSS dictionary and its per-signature VRI entries. ValidateLongTerm gathers certificates, CRLs
 * and OCSP responses for one signature and passes them to LongTermValidation. For each category it
 * prefers the signature's VRI entry and falls back to the DSS-wide arrays. AddLongTermValidation
 * runs the reverse path: it processes the signature's CMS, checks the signature under a temporary
 * policy and merges certificates already in the DSS. It then writes new data as compressed streams
 * referenced from DSS and VRI, and switches the document to incremental saving.
 * HasDocumentTimestamp validates a later RFC 3161 document timestamp and records its time in
 * DocTimestampTime.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Collections;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf.Crypto;
using PDFException = WebAlvetor.ABCpdf14.PDFException;

namespace WebAlvetor.ABCpdf11.Operations
{
    sealed class SignatureOperation
    {
        /// <summary>
        /// Document whose catalog, form fields and save options these operations read and change;
        /// the constructor rejects null, so it is never null afterwards.
        /// </summary>
        Doc                          _doc;
        /// <summary>
        /// Passed to LongTermValidation as extra certificates in AddLongTermValidation; SetDSSData
        /// creates an X509Certificate2Collection here when it is null and the existing DSS holds
        /// certificates.
        /// </summary>
        IEnumerable     _referenceCertificates;
        System.DateTime _docTimestampTime = DateTime.MinValue;

        public SignatureOperation(Doc doc)
        {
            this._doc = doc ?? throw new ArgumentNullException("doc");
        }

        public IEnumerable ReferenceCertificates
        {
            get { return _referenceCertificates; }
            set { _referenceCertificates = value;}
        }

        /// <summary>
        /// Sets HasValidLTVData to true only when LongTermValidation accepts the gathered data;
        /// each early return leaves it false.
        /// </summary>
        public void ValidateLongTerm(int signatureID, SignatureProperties sigProperties)
        {
            // Default to not having long-term validation
            sigProperties.HasValidLTVData = false;

            // Retrieve DSS data
            Catalog objCatalog = _doc.ObjectSoup.Catalog;
            List<byte[]> crls = null;
            List<byte[]> ocspResponses = null;
            List<byte[]> certificates = null; 
            // The hash of these decoded /Contents bytes is looked up below as the key of this
            // signature's VRI entry.
            byte[] signatureData = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signatureID, "_Contents"));
            string signatureHash = LongTermValidation.ComputeSHA1Hash(signatureData);
            DictAtom dssDict = (objCatalog.Resolve(Atom.GetItem(objCatalog.Atom, "DSS")) as DictAtom);
            // Without a DSS dictionary there is nothing to check, so HasValidLTVData stays false.
            if (dssDict == null) return;

            DictAtom vriDict = objCatalog.Resolve(Atom.GetItem(dssDict, "VRI")) as DictAtom;
            if(vriDict != null)
            {
                // Retrieve the VRI entry for this signature. We will need to pull independent 
                // information from that location.
                DictAtom vriEntry = objCatalog.Resolve(Atom.GetItem(vriDict, signatureHash)) as DictAtom;

                if (vriEntry != null)
                {
                    // Retrieve the entries for certs, CRLs and OCSPs that apply to this signature 
                    crls = ExtractItemArray(objCatalog, vriEntry, "CRL");
                    ocspResponses = ExtractItemArray(objCatalog, vriEntry, "OCSP");
                    certificates = ExtractItemArray(objCatalog, vriEntry, "Cert");
                }
            }
           
            // Now retrieve data for the Internal Certs (if not found in VRI array) and any full (VRI-independent) revocation 
            // items that we may have.
            if (crls == null || crls.Count == 0)
            {
                // Each category falls back to the DSS-wide array on its own, so a VRI entry with
                // certificates but no CRLs still gets the document's CRLs. ExtractItemArray never
                // returns null, so the Count checks below never see null.
                crls = ExtractItemArray(objCatalog, dssDict, "CRLs");
            }
            if (ocspResponses == null || ocspResponses.Count == 0)
            {
                ocspResponses = ExtractItemArray(objCatalog, dssDict, "OCSPs");
            }
            if (certificates == null || certificates.Count == 0)
            {
                certificates = ExtractItemArray(objCatalog, dssDict, "Certs");
            }

            // No certificates or revocation data were found
            if (certificates.Count == 0 || (ocspResponses.Count == 0 && crls.Count == 0)) return;
            
            // Verify that we haven't been modified too!
            LongTermValidation ltv = new LongTermValidation(sigProperties.SigningTime);
            // Reached only with at least one certificate plus OCSP or CRL data; for example, two
            // certificates, no OCSPs and one CRL get here, while two certificates and no
            // revocation data return early.
            sigProperties.HasValidLTVData = ltv.ValidateLTV(null, signatureData, certificates, ocspResponses, crls, sigProperties);
        }

        /// <summary>
        /// Returns the decompressed bytes of each stream referenced by the array under key, in
        /// array order; an absent or non-array value gives an empty list.
        /// </summary>
        List<byte[]> ExtractItemArray(Catalog objCatalog, DictAtom parent, string key)
        {
            List<byte[]> result = new List<byte[]>();
            ArrayAtom dataArray = (_doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(parent, key)) as ArrayAtom);

            if (dataArray != null &&  parent.Count > 0)
            {
                foreach(RefAtom objRef in dataArray)
                {
                    byte[] tempArray;
                    StreamObject streamObj = (objCatalog.ResolveObj(objRef) as StreamObject);
                    // The first call, with a null buffer, only yields the decompressed length that
                    // sizes the array; the second call fills it.
                    tempArray = new byte[streamObj.CopyDecompressedData(null, 0, Int32.MaxValue)];
                    streamObj.CopyDecompressedData(tempArray, 0, Int32.MaxValue);

                    result.Add(tempArray);
                }
            }

            return result;
        }

        /// <summary>
        /// Holds MinValue until HasDocumentTimestamp finds a valid timestamp; a later call that
        /// finds none leaves the last recorded time in place.
        /// </summary>
        public DateTime DocTimestampTime
        {
            get
            {
                return _docTimestampTime;
            }
        }

        void SetDocTimestampTime(DateTime time)
        {
            _docTimestampTime = time;
        }

        /// <summary>
        /// Picks the signed ETSI.RFC3161 signature with the lowest revision above sigRevision. For
        /// example, with sigRevision 2 and timestamps at revisions 3 and 5, it chooses revision 3,
        /// and revision 5 is never tried even if 3 fails to validate.
        /// </summary>
        public bool HasDocumentTimestamp(int sigRevision)
        {
            // Look through the signatures fields for the lowest revision number that is higher than the current (PAdES LTV) signature revision.
            Signature docTimestampSig = null;
            foreach (Field fld in _doc.Form.Fields)
            {
                Signature sig = fld as Signature;
                if (sig != null && !IsUnsigned(sig) && sig.SubFilter == "ETSI.RFC3161" && sig.Revision > sigRevision)
                {
                    if (docTimestampSig == null || sig.Revision < docTimestampSig.Revision)
                    {
                        docTimestampSig = sig;
                    }
                }
            }

            // Validate if found
            if(docTimestampSig != null)
            {
                if (docTimestampSig.Validate())
                {
                    // Document is still valid, record timestamp if found
                    SetDocTimestampTime(docTimestampSig.SigningUtcTime);
                    return true;
                } 
            }

            // No valid document timestamp found
            return false;
        }

        /// <summary>
        /// Requires a signed signature and throws PDFException if the signature fails the check
        /// below; on success it has added DSS and VRI objects and set incremental saving.
        /// </summary>
        public void AddLongTermValidation(Signature signature, Uri tsaUri, Oid tsHashAlgorithm)
        { 
            // Signature must be signed (consistent with other checks for signed)
            if (IsUnsigned(signature)) throw PDFException.Create("Cannot add long-term validation to the signature named " + signature.Name);

            byte[] rawContent = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signature.ID, "_Contents"));

            LongTermValidation ltv;

            // Add the references cert PKI, which allows ABCpdf to verify informaiton not contain in the certstore or embedded in DSS
            ltv = new LongTermValidation(this.ReferenceCertificates);
            // DSSPolicy is cast straight to the internal RevocationPolicy, so its numeric value
            // carries over unchanged.
            ltv.Revocation = (WebAlvetor.ABCpdf14.Internal.RevocationPolicy)signature.DSSPolicy;

            // A VRI timestamp is requested only when a TSA address is given; otherwise ts stays
            // null.
            ltv.IncludeVRITimestamp = (tsaUri != null);

            TimeStampCryptography ts = null;
            if (tsaUri != null)
            {
                ts = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
            }

            // Runs before the validation below, which reads ltv.CMSSigningCertificate.
            ltv.ProcessCMS(rawContent, ts);

            // document must still be valid with tempory policy
            var oldPolicy = signature.ValidationPolicy;
            string valFailReason = string.Empty;
            try
            {
                // CertificateSignatureOnly applies only to this check; the finally block restores
                // the caller's policy even when validation throws.
                signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
                if (!signature.Validate(new X509Certificate2[] { ltv.CMSSigningCertificate }))
                {
                    // Only one reason is appended, chosen by the first branch that applies, tested
                    // in this order.
                    if (!signature.IsTimeValid)
                    {
                        valFailReason += ", the certificate had expired";
                    }
                    else if (signature.IsModified)
                    {
                        valFailReason += ", the digital signature is invalid, or there was a domain mismatch";
                    }
                    else if (signature.IsTrusted)
                    {
                        valFailReason += ", the certificate is not trusted (not in the recipient's Adobe, Next root certificate list";
                    }
                    else if (signature.IsSecure)
                    {
                        valFailReason += ", the handler did not support validation on one or more of the following: file identifier, bytes range, and/or LonTermValidaiton";
                    }
                    else
                    {
                        valFailReason += ", the signature could not be verified (see UnknownCode for details)";
                    }
                    throw PDFException.Create("The signature, " + signature.Name + ", cannot be validated to receipient Adobe, Next!"+ valFailReason);
                }
            }
            catch (PDFException ex)
            {
                // A non-empty reason means the exception came from the check above and is rethrown
                // as is. Any other PDFException from Validate is wrapped with the signature name.
                // Exceptions of other types pass through unchanged.
                if (valFailReason != string.Empty)
                    throw;
                else
                    throw PDFException.Create("Unknown error in signature, " + signature.Name, ex);             
            }
            finally
            {
                // revert policy
                signature.ValidationPolicy = oldPolicy;
            }

            // Build VRI entries (assume DSS has been read, added to.
            ltv.BuildVRI(signature.SigningUtcTime);

            // Registers certificates already in the document's DSS with the store under their
            // existing object IDs, and adds them to ReferenceCertificates.
            SetDSSData(ltv.DSS);
            Catalog objCatalog = _doc.ObjectSoup.Catalog;

            // Get/create the main DSS
            DictAtom dss;
            // If the catalog has no DSS, a new one is created as an indirect object and linked
            // from the catalog.
            GetOrCreateDictionary((objCatalog.Atom as WebAlvetor.ABCpdf11.Atoms.DictAtom), "DSS", out dss);

            // If any data that is in the DocumentSecurityStore is missing, save it and add it to the DocumentSecurityStore
            for (int i=0; i<ltv.DSS.Count; i++)
            {
                // Each store entry with data becomes a new Flate-compressed stream object. Its
                // index is mapped to that object's ID so GetObjectId can turn VRI indexes into
                // references below.
                if (ltv.DSS.GetObject(i) != null)
                {
                    // Signature referenced data
                    StreamObject dataStreamObj = new StreamObject(_doc.ObjectSoup, ltv.DSS.GetObject(i));
                    dataStreamObj.CompressFlate();
                    ltv.DSS.MapToObjectId(i, dataStreamObj.ID);
                }
            }
 
            // Write the DocumentSecurityStore to the document
            ArrayAtom certsArray = null, crlsArray = null, ocspsArray = null;
            DictAtom vriDict;
            
            // Recover the VRI dictionary
            GetOrCreateDictionary(dss, "VRI", out vriDict); 
            
            // For each VRI entry, non-empty Cert, OCSP and CRL index lists become arrays of
            // references. Each array is appended to the DSS-wide Certs, OCSPs or CRLs array,
            // created on first use, and also stored indirectly in the entry's own dictionary.
            foreach (KeyValuePair<string, DocumentSecurityStore.VRIEntry> vri in ltv.DSS.VRI)
            {
                DictAtom vriInner = new DictAtom();
                // MakeRefsToItems returns null for an empty list, which is how a category with no
                // items is skipped.
                ArrayAtom vriCert = MakeRefsToItems(vri.Value.Cert, ltv.DSS);
                if (vriCert != null)
                {
                    if(certsArray == null)
                        GetOrCreateDictionary(dss, "Certs", out certsArray);
                    certsArray.AddRange(vriCert);
                    if (vriDict != null)
                        vriInner["Cert"] = MakeItemIndirect(vriCert);
                }

                ArrayAtom vriOCSP = MakeRefsToItems(vri.Value.OCSP, ltv.DSS);
                if(vriOCSP != null)
                {
                    if (ocspsArray == null)
                        GetOrCreateDictionary(dss, "OCSPs", out ocspsArray);
                    ocspsArray.AddRange(vriOCSP);
                    if (vriDict != null)
                        vriInner["OCSP"] = MakeItemIndirect(vriOCSP);
                }

                ArrayAtom vriCRL = MakeRefsToItems(vri.Value.CRL, ltv.DSS);
                if (vriCRL != null)
                {
                    if (crlsArray == null)
                        GetOrCreateDictionary(dss, "CRLs", out crlsArray);
                    crlsArray.AddRange(vriCRL);
                    if (vriDict != null)
                        vriInner["CRL"] = MakeItemIndirect(vriCRL);
                }

                if (vriDict != null)
                {
                    // TS, a reference to the timestamp's stream, takes precedence; TU, a formatted
                    // date string, is written only when there is no TS and TU is not
                    // DateTime.MinValue.
                    if (vri.Value.TS.HasValue)
                    {
                        vriInner["TS"] = new RefAtom() { ID = ltv.DSS.GetObjectId(vri.Value.TS.Value)};
                    }
                    else if(vri.Value.TU != DateTime.MinValue)
                    {
                        vriInner["TU"] = new StringAtom(Utilities.FormatPdfDate(vri.Value.TU));                
                    }
                    vriDict[vri.Key] = MakeItemIndirect(vriInner);
                }
            }

            UpdateFileInformation();

            // Always use incremental saves to avoid corrupting the signature with a full save.
            _doc.SaveOptions.Incremental = true;
        }

        /// <summary>
        /// Loads certificates from the document's existing DSS Certs array and returns unchanged if
        /// DSS or Certs is missing. Items that are not references, do not resolve to streams, or
        /// decompress to zero bytes are skipped.
        /// </summary>
        void SetDSSData(DocumentSecurityStore dss)
        {
            Catalog objCatalog = _doc.ObjectSoup.Catalog;
            ArrayAtom array;
            DictAtom dictAtom = objCatalog.Resolve(Atom.GetItem((objCatalog.Atom as WebAlvetor.ABCpdf11.Atoms.DictAtom), "DSS")) as DictAtom;
            if (dictAtom == null) return;
            array = objCatalog.Resolve(Atom.GetItem(dictAtom, "Certs")) as ArrayAtom;
            if (array == null) return;
            // The collection is created only when there is at least one certificate and the caller
            // supplied none.
            if (array.Count > 0 && ReferenceCertificates == null)
                ReferenceCertificates = new X509Certificate2Collection();
            foreach(Atom atom in array)
            {
                if(atom is RefAtom)
                {
                    StreamObject stmObj = objCatalog.ResolveObj(atom) as StreamObject;
                    if (stmObj != null)
                    {
                        int len = stmObj.CopyDecompressedData(null, 0, Int32.MaxValue);
                        if(len > 0)
                        {
                            byte[] b = new byte[len];
                            stmObj.CopyDecompressedData(b, 0, Int32.MaxValue);
                            dss.AddPreExistingCertificate(b, stmObj.ID);
                            (ReferenceCertificates as X509Certificate2Collection).Add(X509.MakeX509Certificate2(b));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves parent[key] as a dictionary. If it is missing or of another type, a new empty
        /// dictionary is stored under key as an indirect object, replacing any old value, and is
        /// resolved again so the out value is the stored one.
        /// </summary>
        void GetOrCreateDictionary(DictAtom parent, string key, out DictAtom dictAtom)
        {
            Catalog objCatalog = _doc.ObjectSoup.Catalog;
            dictAtom = objCatalog.Resolve(Atom.GetItem((WebAlvetor.ABCpdf11.Atoms.DictAtom)parent, key)) as DictAtom;
            if (dictAtom == null)
            {
                parent[key] = MakeItemIndirect(new DictAtom());
                dictAtom = objCatalog.Resolve(Atom.GetItem((WebAlvetor.ABCpdf11.Atoms.DictAtom)parent, key)) as DictAtom;
            }
        }

        /// <summary>
        /// Works like the dictionary overload but for arrays; an existing non-array value under key
        /// is replaced.
        /// </summary>
        void GetOrCreateDictionary(DictAtom parent, string key, out ArrayAtom arrayAtom)
        {
            Catalog objCatalog = _doc.ObjectSoup.Catalog;
            arrayAtom = objCatalog.Resolve(Atom.GetItem((WebAlvetor.ABCpdf11.Atoms.DictAtom)parent, key)) as ArrayAtom;
            if (arrayAtom == null)
            {
                parent[key] = MakeItemIndirect(new ArrayAtom());
                arrayAtom = objCatalog.Resolve(Atom.GetItem((WebAlvetor.ABCpdf11.Atoms.DictAtom)parent, key)) as ArrayAtom;
            }
        }

        /// <summary>
        /// Turns store indexes into references through the IDs set by MapToObjectId; an empty list
        /// gives null rather than an empty array, and callers test for that.
        /// </summary>
        ArrayAtom MakeRefsToItems(List<int> atoms, DocumentSecurityStore dss)
        {
            ArrayAtom result = null;
            if(atoms.Count>0)
            {
                result = new ArrayAtom();
            }

            foreach(int atom in atoms)
            {
                result.Add(new RefAtom() { ID = dss.GetObjectId(atom) });
            }
            return result;
        }

        /// <summary>
        /// Adds a new indirect object to the object soup, then sets its content, and returns a
        /// reference to it; an ID of 0 from Add counts as failure.
        /// </summary>
        RefAtom MakeItemIndirect(Atom item)
        {
            IndirectObject obj = new IndirectObject();
            int id = _doc.ObjectSoup.Add(obj);
            obj.Atom = item;
            if (id == 0)
            {
                throw new Exception("Could not store indirect long term validation data!?");
            }
            return new RefAtom() { ID = id };
        }

        /// <summary>
        /// Returns null, not an empty list, when no field is a signed signature.
        /// </summary>
        List<Signature> FindSignedSignatures()
        {
            List<Signature> result = null;
            foreach (Field fld in _doc.Form.Fields)
            {
                Signature sig = fld as Signature;
                if (sig != null && !IsUnsigned(sig))
                {
                    if (result == null)
                    {
                        result = new List<Signature>();
                    }

                    result.Add(sig);
                }
            }
            return result;
        }

        /// <summary>
        /// A signature counts as unsigned when Contents is null, empty or only whitespace;
        /// HasDocumentTimestamp, AddLongTermValidation and FindSignedSignatures all use this test.
        /// </summary>
        bool IsUnsigned(Signature sig)
        {
            return String.IsNullOrWhiteSpace(sig.Contents);
        }

        /// <summary>
        /// Overwrites the catalog's ModDate and ID info entries with fixed literal values.
        /// </summary>
        void UpdateFileInformation()
        { 
            // Set modification date and file identifier
            _doc.ObjectSoup.Catalog.SetInfo("ModDate", "D:19700101000000Z");
            _doc.ObjectSoup.Catalog.SetInfo("ID", "0000000000000000000000000000000000000000000000000000000000000000");
        }
    }
}
