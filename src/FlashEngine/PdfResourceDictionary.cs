/*
 * A resource dictionary that creates four sub-dictionaries, one each for XObjects, graphics
 * states, patterns and fonts, the first time any of them is added to or looked up. Each
 * sub-dictionary is stored under its own key and names its entries from a prefix and a counter
 * kept here. The sub-dictionaries are ExternalPdfDictionary instances: when the owner's HasKey or
 * FindReference delegate is set, their key checks and reference lookups go through that delegate.
 * Clear drops all four sub-dictionaries and resets the counters.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfResourceDictionary : PdfDictionary
    {

        #region members

        #region SubDictionaries

        /// <summary>
        /// Each sub-dictionary is paired with a counter passed by ref to the naming call, so
        /// numbering continues across calls and restarts only on Clear.
        /// </summary>
        PdfDictionary m_xo_d;
        int m_xo_n;
        PdfDictionary m_gs_d;
        int m_gs_n;
        PdfDictionary m_cs_d;
        int m_cs_n;
        PdfDictionary m_fn_d;
        int m_fn_n;

        #endregion

        private HasKeyMethod m_has_key;
        private FindReferenceMethod m_find_reference;

        #endregion

        #region delegate

        /// <summary>
        /// The delegates receive the sub-dictionary key without its first character, followed by
        /// the key or object being checked.
        /// </summary>
        public delegate bool HasKeyMethod(string dictKey, string key);
        public delegate string FindReferenceMethod(string dictKey, IndirectObject obj);

        #endregion

        #region creation

        public PdfResourceDictionary(PdfGraphicsOptions options)
        {
            // Only the constructor adds the array of five names; Clear does not add it again.
            if (options.AddsProcSet)
            {
                List<PdfData> listData = new List<PdfData>(5);
                listData.Add(new PdfName(am.bkh(-420728544)));
                listData.Add(new PdfName(am.bkh(-420728545)));
                listData.Add(new PdfName(am.bkh(-420728565)));
                listData.Add(new PdfName(am.bkh(-420728571)));
                listData.Add(new PdfName(am.bkh(-420728457)));
                Add(am.bkh(-420728479), new PdfArray(listData));
            }
        }

        #endregion

        #region properties

        public HasKeyMethod HasKey { get => m_has_key; set => m_has_key = value; }

        public FindReferenceMethod FindReference { get => m_find_reference; set => m_find_reference = value; }

        #endregion

        #region methods

        public override void Clear()
        {
            base.Clear();
            m_xo_d = null;
            m_xo_n = 0;
            m_gs_d = null;
            m_gs_n = 0;
            m_cs_d = null;
            m_cs_n = 0;
            m_fn_d = null;
            m_fn_n = 0;
        }

        /// <summary>
        /// Creates the sub-dictionary on first use, registers it under dictKey, and hands it
        /// dictKey minus its first character for external checks. AddReference then names the
        /// object and advances the counter through the ref.
        /// </summary>
        private PdfName addResource(string dictKey, ref PdfDictionary dictRef, ref int nameFactory, string namePrefix, IndirectObject obj)
        {
            if (dictRef == null)
            {
                PdfDictionary dict = new ExternalPdfDictionary(this, dictKey.Substring(1));
                Add(dictKey, dict);
                dictRef = dict;
            }
            return dictRef.AddReference(namePrefix, ref nameFactory, obj);
        }

        /// <summary>
        /// A lookup also creates and registers an empty sub-dictionary when none exists yet, so a
        /// find on an empty resource dictionary still adds that key.
        /// </summary>
        private PdfName findResource(string dictKey, ref PdfDictionary dictRef, ref int nameFactory, string namePrefix, IndirectObject obj)
        {
            if (dictRef == null)
            {
                PdfDictionary dict = new ExternalPdfDictionary(this, dictKey.Substring(1));
                Add(dictKey, dict);
                dictRef = dict;
            }
            return dictRef.GetReferenceName(namePrefix, ref nameFactory, obj);
        }

        public PdfName AddXObject(StreamObject obj)
        {
            return addResource(am.bkh(-420728496), ref m_xo_d, ref m_xo_n, am.bkh(-420830848), obj);
        }

        public PdfName GetXObjectName(StreamObject obj)
        {
            return findResource(am.bkh(-420728496), ref m_xo_d, ref m_xo_n, am.bkh(-420830848), obj);
        }

        public PdfName AddExtGState(IndirectObject obj)
        {
            return addResource(am.bkh(-420728509), ref m_gs_d, ref m_gs_n, am.bkh(-420728144), obj);
        }

        public PdfName GetExtGStateName(IndirectObject obj)
        {
            return findResource(am.bkh(-420728509), ref m_gs_d, ref m_gs_n, am.bkh(-420728144), obj);
        }

        public PdfName AddPattern(IndirectObject obj)
        {
            // Uses the same constant as PdfGraphicsCache.PatternColorSpace, so the pattern
            // sub-dictionary key and that cached name share the same text.
            return addResource(am.bkh(-420728427), ref m_cs_d, ref m_cs_n, am.bkh(-420728148), obj);
        }

        public PdfName GetPatternName(IndirectObject obj)
        {
            return findResource(am.bkh(-420728427), ref m_cs_d, ref m_cs_n, am.bkh(-420728148), obj);
        }

        public PdfName AddFont(FontObject obj)
        {
            return addResource(am.bkh(-420728168), ref m_fn_d, ref m_fn_n, am.bkh(-420728172), obj);
        }

        /// <summary>
        /// Resource is a value type, so default gives an empty one. Value is set to obj only when a
        /// name was found; otherwise both Name and Value are null.
        /// </summary>
        public Resource<FontObject> GetFont(FontObject obj)
        {
            Resource<FontObject> resource = default(Resource<FontObject>);
            resource.Name = findResource(am.bkh(-420728168), ref m_fn_d, ref m_fn_n, am.bkh(-420728172), obj);
            resource.Value = resource.Name == null ? null : obj;
            return resource;
        }

        /// <summary>
        /// Both delegates are read from the owner on every call, so they can be set or replaced
        /// after the sub-dictionary exists. Without them, the base PdfDictionary behaviour applies.
        /// </summary>
        private sealed class ExternalPdfDictionary : PdfDictionary
        {
            #region members

            private PdfResourceDictionary m_owner;
            private string m_prefix;

            #endregion

            public ExternalPdfDictionary(PdfResourceDictionary owner, string prefix)
            {
                m_owner = owner;
                m_prefix = prefix;
            }

            #region methods

            protected override bool HasExternalKey(string key)
            {
                return m_owner.m_has_key == null ? base.HasExternalKey(key) : m_owner.m_has_key(m_prefix, key);
            }

            protected override string FindExternalReference(IndirectObject obj)
            {
                return m_owner.m_find_reference == null ? base.FindExternalReference(obj) : m_owner.m_find_reference(m_prefix, obj);
            }

            #endregion

        }

        #endregion

    }
}
