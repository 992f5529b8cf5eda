/*
 * Wraps a double that becomes a NumAtom, and formats numbers for content-stream text. The static
 * ToString uses the invariant culture, replaces NaN and infinities with one fixed string from
 * am.bkh, and prints values within 0.0000005 of their truncated integer as that integer. All other
 * values are printed with at most six decimals.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfNumber : PdfData
    {

        #region members

        private double m_value;

        #endregion

        #region private
        #endregion

        #region creation

        public PdfNumber(double number)
        {
            m_value = number;
        }

        #endregion

        #region properties

        public double Value => m_value;
        #endregion

        #region methods

        public override Atom ToAtom()
        {
            return new NumAtom(m_value);
        }

        public override string ToString()
        {
            return ToString(m_value);
        }

        public static string ToString(double v)
        {

            if (Double.IsNaN(v) || Double.IsInfinity(v)) return am.bkh(-420764545);
            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            // if this is an integer it'll get a bit faster
            double v2 = Math.Truncate(v);
            if ((v - v2) < 0.0000005 && (v - v2) > -0.0000005)
            {
                return v2.ToString("0", nfi);
            }
            else
            {
                // "0.######" rounds to six places and leaves out trailing zeros; for example,
                // 0.1234567 gives "0.123457" and 1.0000006 gives "1.000001".
                string sValue = v.ToString("0.######", nfi);
                // Zeros are trimmed only when a separator is present, so an integer result such as
                // "10" is not cut down to "1".
                if (sValue.Contains(nfi.NumberDecimalSeparator)) sValue = sValue.TrimEnd('0');
                // remove trailing point
                string ds = nfi.NumberDecimalSeparator;
                if (sValue.EndsWith(ds, StringComparison.Ordinal))
                {
                    return sValue.Substring(0, sValue.Length - ds.Length);
                }
                else
                {
                    return sValue;
                }
            }
        }

        #endregion

    }
}
