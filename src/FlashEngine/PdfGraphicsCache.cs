/*
 * Holds one shared set of content-stream operators, the two boolean values, a pattern colour-space
 * name and an empty rectangle, all built once in the constructor so callers reuse the same
 * instances instead of creating them for every emitted command. Each operator wraps the string
 * that am.bkh returns for its fixed constant, and nothing here reads or changes that text
 * afterwards. PdfGraphicsPath hands the cache to every PdfContentStream it creates, so one cache
 * can serve many paths.
 */
namespace WebAlvetor.FlashEngine
{
    internal class PdfGraphicsCache
    {
        #region init

        /// <summary>
        /// Every readonly field is assigned here and nowhere else, so a field added to the data
        /// region must also be set in this constructor or it stays null for every user of the
        /// cache.
        /// </summary>
        public PdfGraphicsCache()
        {
            TrueData = PdfBoolean.NewTrue();
            FalseData = PdfBoolean.NewFalse();

            // Each operator takes the text of its own constant; two swapped constants would make
            // the two fields emit each other's text without any error.
            Op_q = new PdfOperator(am.bkh(-420833108));
            Op_Q = new PdfOperator(am.bkh(-420792463));
            Op_cm = new PdfOperator(am.bkh(-420770784));
            Op_gs = new PdfOperator(am.bkh(-420770962));
            Op_Do = new PdfOperator(am.bkh(-420770980));

            Op_n = new PdfOperator(am.bkh(-420754539));
            Op_h = new PdfOperator(am.bkh(-420754835));
            Op_m = new PdfOperator(am.bkh(-420754923));
            Op_l = new PdfOperator(am.bkh(-420754931));
            Op_c = new PdfOperator(am.bkh(-420754939));
            Op_re = new PdfOperator(am.bkh(-420770773));
            Op_W = new PdfOperator(am.bkh(-420754843));
            Op_WAsterisk = new PdfOperator(am.bkh(-420771025));
            Op_f = new PdfOperator(am.bkh(-420754523));
            Op_fAsterisk = new PdfOperator(am.bkh(-420771015));
            Op_S = new PdfOperator(am.bkh(-420750033));
            Op_s = new PdfOperator(am.bkh(-420754531));
            Op_g = new PdfOperator(am.bkh(-420754119));
            Op_G = new PdfOperator(am.bkh(-420764192));
            Op_rg = new PdfOperator(am.bkh(-420770766));
            Op_RG = new PdfOperator(am.bkh(-420770619));
            Op_cs = new PdfOperator(am.bkh(-420770959));
            Op_CS = new PdfOperator(am.bkh(-420770952));
            Op_scn = new PdfOperator(am.bkh(-420770731));
            Op_SCN = new PdfOperator(am.bkh(-420770721));
            Op_w = new PdfOperator(am.bkh(-420780212));
            Op_M = new PdfOperator(am.bkh(-420743540));
            Op_j = new PdfOperator(am.bkh(-420833092));
            Op_J = new PdfOperator(am.bkh(-420780220));

            Op_BT = new PdfOperator(am.bkh(-420771036));
            Op_ET = new PdfOperator(am.bkh(-420771043));
            Op_Tf = new PdfOperator(am.bkh(-420770591));

            // PdfName.AtomKey and ToAtom drop the first character of this string, so the text
            // produced here must be at least one character long or turning it into an atom throws.
            PatternColorSpace = new PdfName(am.bkh(-420728427));
            // readonly fixes only the reference: this single RefRectD is shared by every caller of
            // the cache, so it is only safe to read, since RefRectD.Union changes a rectangle in
            // place.
            EmptyRect = new RefRectD();
        }

        #endregion

        #region data

        /// <summary>
        /// The two boolean values come from PdfBoolean's factory methods and are shared rather than
        /// created per use.
        /// </summary>
        public readonly PdfBoolean TrueData;
        public readonly PdfBoolean FalseData;

        public readonly PdfOperator Op_q;
        public readonly PdfOperator Op_Q;
        public readonly PdfOperator Op_cm;
        public readonly PdfOperator Op_gs;
        public readonly PdfOperator Op_Do;

        public readonly PdfOperator Op_n;
        public readonly PdfOperator Op_h;
        public readonly PdfOperator Op_m;
        public readonly PdfOperator Op_l;
        public readonly PdfOperator Op_c;
        public readonly PdfOperator Op_re;
        public readonly PdfOperator Op_W;
        public readonly PdfOperator Op_WAsterisk;
        public readonly PdfOperator Op_f;
        public readonly PdfOperator Op_fAsterisk;
        public readonly PdfOperator Op_S;
        public readonly PdfOperator Op_s;
        public readonly PdfOperator Op_g;
        public readonly PdfOperator Op_G;
        public readonly PdfOperator Op_rg;
        public readonly PdfOperator Op_RG;
        public readonly PdfOperator Op_cs;
        public readonly PdfOperator Op_CS;
        public readonly PdfOperator Op_scn;
        public readonly PdfOperator Op_SCN;
        public readonly PdfOperator Op_w;
        public readonly PdfOperator Op_M;
        public readonly PdfOperator Op_j;
        public readonly PdfOperator Op_J;

        public readonly PdfOperator Op_BT;
        public readonly PdfOperator Op_ET;
        public readonly PdfOperator Op_Tf;

        public readonly PdfName PatternColorSpace;

        public readonly RefRectD EmptyRect;
        #endregion
    }
}
