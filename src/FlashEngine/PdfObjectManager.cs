/*
 * Base class for code that creates and looks up objects in a Doc's ObjectSoup. It builds
 * graphics-state objects for fill alpha, stroke alpha and blend mode on demand. Each is cached per
 * alpha byte or per blend-mode index, so a repeated request returns the same object and adds
 * nothing to the soup. Other members pass info and font calls through to the Doc, create soup
 * objects from strings, and follow reference chains. SetDoc swaps the document and soup but leaves
 * the three caches as they are.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Render;

namespace WebAlvetor.FlashEngine
{
    internal abstract class PdfObjectManager
    {

        #region members

        private Doc m_doc;
        protected ObjectSoup _soup;
        private bool m_compress_external_content;

        /// <summary>
        /// One slot per alpha byte value 0–255; a null slot means that object has not been built
        /// yet.
        /// </summary>
        private IndirectObject[] m_fill_alpha_e_gState;
        private IndirectObject[] m_stroke_alpha_e_gState;
        /// <summary>
        /// Sixteen slots indexed by (int)BlendMode.
        /// </summary>
        private IndirectObject[] m_blend_mode_e_gState;

        #endregion

        #region creation

        public PdfObjectManager(Doc doc)
        {
            m_doc = doc;
            _soup = doc.ObjectSoup;

            m_fill_alpha_e_gState = new IndirectObject[256];
            m_stroke_alpha_e_gState = new IndirectObject[256];
            m_blend_mode_e_gState = new IndirectObject[16];
        }

        #endregion

        #region properties

        public bool CompressExternalContent { get => m_compress_external_content; set => m_compress_external_content = value; }

        #endregion

        #region methods

        public void SetDoc(Doc v)
        {
            m_doc = v;
            _soup = v?.ObjectSoup;
        }

        /// <summary>
        /// On a cache miss, creates an object from a fixed string and sets two entries in it; the
        /// second holds alpha scaled into 0–1, so 128 becomes 128/255 ≈ 0.502. The object's Version
        /// is raised to at least 4. If creation fails or the atom is not a DictAtom, null is
        /// returned and nothing is cached, so the next call tries again. An object that NewObject
        /// already added stays in the soup.
        /// </summary>
        public IndirectObject GetFillAlphaExtGState(byte alpha)
        {
            if (m_fill_alpha_e_gState[alpha] != null)
            {
                return m_fill_alpha_e_gState[alpha];
            }

            IndirectObject obj = NewObject(am.bkh(-420728396));
            if (obj == null) return null;

            DictAtom dict = obj.Atom as DictAtom;
            if (dict == null) return null;
            dict[am.bkh(-420763084)] = new NameAtom(am.bkh(-420746559));
            dict[am.bkh(-420743518), double.MaxValue] = alpha / 255.0;

            if (obj.Version < 4)
            {
                obj.Version = 4;
            }
            return m_fill_alpha_e_gState[alpha] = obj;
        }

        /// <summary>
        /// Works the same way as the fill version, but writes the alpha under a different key and
        /// uses its own cache.
        /// </summary>
        public IndirectObject GetStrokeAlphaExtGState(byte alpha)
        {
            if (m_stroke_alpha_e_gState[alpha] != null)
            {
                return m_stroke_alpha_e_gState[alpha];
            }

            IndirectObject obj = NewObject(am.bkh(-420728396));
            if (obj == null) return null;

            DictAtom dict = obj.Atom as DictAtom;
            if (dict == null) return null;
            dict[am.bkh(-420763084)] = new NameAtom(am.bkh(-420746559));
            dict[am.bkh(-420743525), double.MaxValue] = alpha / 255.0;

            if (obj.Version < 4)
            {
                obj.Version = 4;
            }
            return m_stroke_alpha_e_gState[alpha] = obj;
        }

        public IndirectObject GetBlendModeExtGState(BlendMode mode)
        {
            // The cache is read before the switch, so a mode whose index is outside 0–15 throws
            // from the array access instead of reaching the default case.
            int index = (int)mode;
            if (m_blend_mode_e_gState[index] != null)
            {
                return m_blend_mode_e_gState[index];
            }

            string key;
            switch (mode)
            {
                case BlendMode.Normal:
                    key = am.bkh(-420743428);
                    break;
                case BlendMode.Multiply:
                    key = am.bkh(-420743560);
                    break;
                case BlendMode.Screen:
                    key = am.bkh(-420743447);
                    break;
                case BlendMode.Overlay:
                    key = am.bkh(-420743573);
                    break;
                case BlendMode.Darken:
                    key = am.bkh(-420743462);
                    break;
                case BlendMode.Lighten:
                    key = am.bkh(-420743579);
                    break;
                case BlendMode.ColorDodge:
                    key = am.bkh(-420743484);
                    break;
                case BlendMode.ColorBurn:
                    key = am.bkh(-420743593);
                    break;
                case BlendMode.HardLight:
                    key = am.bkh(-420743609);
                    break;
                case BlendMode.SoftLight:
                    key = am.bkh(-420743241);
                    break;
                case BlendMode.Difference:
                    key = am.bkh(-420743627);
                    break;
                case BlendMode.Exclusion:
                    key = am.bkh(-420743257);
                    break;
                case BlendMode.Hue:
                    key = am.bkh(-420743273);
                    break;
                case BlendMode.Saturation:
                    key = am.bkh(-420743654);
                    break;
                case BlendMode.Color:
                    key = am.bkh(-420743283);
                    break;
                case BlendMode.Luminosity:
                    key = am.bkh(-420743669);
                    break;
                // Any mode not listed returns null and leaves its cache slot empty.
                default:
                    return null;
            }

            IndirectObject obj = NewObject(am.bkh(-420728396));
            if (obj == null) return null;

            DictAtom dict = obj.Atom as DictAtom;
            if (dict == null) return null;
            dict[am.bkh(-420743492)] = new NameAtom(key);

            if (obj.Version < 4)
            {
                obj.Version = 4;
            }
            return m_blend_mode_e_gState[index] = obj;
        }

        // cf Doc

        public string GetInfo(int id, string type)
        {
            return m_doc.GetInfo(id, type);
        }

        public void SetInfo(int id, string type, string info)
        {
            m_doc.SetInfo(id, type, info);
        }

        public void SetInfo(int id, string type, int info)
        {
            m_doc.SetInfo(id, type, info);
        }

        public FontObject AddFont(string fontName, LanguageType language)
        {
            // A negative id from Doc.AddFont means failure and gives null. Null is also returned
            // when the soup entry is not a FontObject.
            int id = m_doc.AddFont(fontName, language);
            return id >= 0 ? _soup[id] as FontObject : null;
        }

        public FontObject EmbedFont(string fontName, LanguageType language)
        {
            int id = m_doc.EmbedFont(fontName, language, false, true);
            return id >= 0 ? _soup[id] as FontObject : null;
        }

        /// <summary>
        /// The new object is added to the soup before the type test, so a string that does not
        /// produce a StreamObject still leaves an object in the soup while the method returns null.
        /// </summary>
        public StreamObject NewStreamObject(string value)
        {
            IndirectObject newObj = IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
            _soup.Add(newObj);
            return newObj as StreamObject;
        }

        public PixMap NewPixMap()
        {
            IndirectObject newObj = IndirectObjectFactory.Create(NIndirectObject.NewFromString(am.bkh(-420728342)), null);
            _soup.Add(newObj);
            // A direct cast is used, so a created object that is not a PixMap throws
            // InvalidCastException after it has already been added.
            return (PixMap)newObj;
        }

        public IndirectObject NewObject(string value)
        {
            IndirectObject newObj = IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
            _soup.Add(newObj);
            return newObj;
        }

        /// <summary>
        /// Follows RefAtom links until it reaches an object that is not a reference. A null entry
        /// anywhere ends with null. The counter allows at most 10 hops: chains like id→a→…→j are
        /// followed, but the 11th reference met returns null, which also ends cycles such as an
        /// object that points to itself.
        /// </summary>
        public IndirectObject ResolveObject(int id)
        {
            int i = 0;
            IndirectObject obj = _soup[id];
            while (obj != null)
            {
                RefAtom rAtom = obj.Atom as RefAtom;
                if (rAtom == null)
                {
                    return obj;
                }
                if (++i >= 11)
                {
                    return null;
                }
                obj = _soup[rAtom.ID];
            }
            return null;
        }
        #endregion
    }
}
