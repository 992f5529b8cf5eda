/*
 * Base for morphing gradient fills: each record holds a RatioByte and a RatioColor read through
 * Interpolate, and the matrix is a SwfRatioMatrix. GradientFillStyle captures one point of the
 * morph. Its constructor interpolates the matrix once at the given ratio, copies the flags and
 * wraps the morph records in a RecordList. RecordList is a read-only view that interpolates each
 * record's ratio and color on every read, so each read returns a new SwfGradientRecord.
 * SwfLinearGradientMorphFillStyle builds such a snapshot in ToFillStyle.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WebAlvetor.FlashEngine {

    internal abstract class SwfGradientMorphFillStyle : SwfMorphFillStyle {

        // types
        [StructLayout(LayoutKind.Auto)]
        public struct Record {
            public RatioByte Ratio;
            public RatioColor Color;
        }

        protected abstract class GradientFillStyle : SwfFillStyle, ISwfGradientFillStyle {

            /// <summary>
            /// A read-only IList over the morph records at a fixed ratio; every mutating member
            /// throws NotSupportedException and IsReadOnly is true.
            /// </summary>
            internal sealed class RecordList : IList<SwfGradientRecord> {

                // fields
                public readonly ushort _ratio;
                /// <summary>
                /// This is the morph style's array itself, not a copy, so later changes to its
                /// elements show up in this view.
                /// </summary>
                public readonly Record[] _records;

                // methods
                public RecordList(ushort ratio, Record[] records) {
                    _ratio = ratio;
                    _records = records;
                }

                public int IndexOf(SwfGradientRecord record) {
                    for (int recordIndex = 0; recordIndex < _records.Length; ++recordIndex) {
                        // Matches on the interpolated ratio only and returns the first hit.
                        // Contains relies on this, so it is true for any item whose ratio equals
                        // some record's interpolated ratio, whatever its color.
                        if (_records[recordIndex].Ratio.Interpolate(_ratio) == record.Ratio) {
                            return recordIndex;
                        }
                    }
                    return -1;
                }

                public void Insert(int index, SwfGradientRecord item) {
                    throw new NotSupportedException();
                }

                public void RemoveAt(int index) {
                    throw new NotSupportedException();
                }

                /// <summary>
                /// A new record is built on each get; an out-of-range index throws from the array
                /// access.
                /// </summary>
                public SwfGradientRecord this[int index] {
                    get {
                        return new SwfGradientRecord {
                            Ratio = _records[index].Ratio.Interpolate(_ratio),
                            Color = _records[index].Color.Interpolate(_ratio),
                        };
                    }
                    set {
                        throw new NotSupportedException();
                    }
                }

                public void Add(SwfGradientRecord item) {
                    throw new NotSupportedException();
                }

                public void Clear() {
                    throw new NotSupportedException();
                }

                public bool Contains(SwfGradientRecord item) {
                    return IndexOf(item) >= 0;
                }

                public void CopyTo(SwfGradientRecord[] array, int arrayIndex) {
                    // A null array, a negative start or fewer than Count free slots after
                    // arrayIndex each throw before anything is written; for example, 3 records fit
                    // into a 4-element array only at index 0 or 1.
                    if (array == null) {
                        throw new ArgumentNullException();
                    }
                    if (arrayIndex < 0) {
                        throw new ArgumentOutOfRangeException();
                    }
                    if (arrayIndex + _records.Length > array.Length) {
                        throw new ArgumentException();
                    }
                    for (int recordIndex = 0; recordIndex < _records.Length; ++recordIndex) {
                        array[arrayIndex + recordIndex].Ratio = _records[recordIndex].Ratio.Interpolate(_ratio);
                        array[arrayIndex + recordIndex].Color = _records[recordIndex].Color.Interpolate(_ratio);
                    }
                }

                public int Count {
                    get {
                        return _records.Length;
                    }
                }

                public bool IsReadOnly {
                    get {
                        return true;
                    }
                }

                public bool Remove(SwfGradientRecord item) {
                    throw new NotSupportedException();
                }

                /// <summary>
                /// Written as an iterator, so each element is interpolated only when the
                /// enumeration reaches it.
                /// </summary>
                public IEnumerator<SwfGradientRecord> GetEnumerator() {
                    for (int recordIndex = 0; recordIndex < _records.Length; ++recordIndex) {
                        yield return new SwfGradientRecord {
                            Ratio = _records[recordIndex].Ratio.Interpolate(_ratio),
                            Color = _records[recordIndex].Color.Interpolate(_ratio),
                        };
                    }
                }

                IEnumerator IEnumerable.GetEnumerator() {
                    return GetEnumerator();
                }

            }

            // fields
            protected ushort _ratio;
            public MatrixD Matrix;
            public SwfGradientFlags GradientFlags;
            public IList<SwfGradientRecord> Records;

            // methods
            public GradientFillStyle(SwfGradientMorphFillStyle style, ushort ratio) {
                _ratio = ratio;
                // The matrix is interpolated once here, while the records are left for RecordList
                // to interpolate on demand.
                Matrix = style.Matrix.Interpolate(ratio);
                GradientFlags = style.GradientFlags;
                Records = new RecordList(ratio, style.Records);
            }

            // properties
            public override ushort Ratio {
                get {
                    return _ratio;
                }
            }

            ISwfMatrix ISwfGradientFillStyle.Matrix {
                get {
                    return Matrix;
                }
            }

            SwfGradientFlags ISwfGradientFillStyle.GradientFlags {
                get {
                    return GradientFlags;
                }
            }

            IList<SwfGradientRecord> ISwfGradientFillStyle.Records {
                get {
                    return Records;
                }
            }

        }
        // fields
        public SwfRatioMatrix Matrix;
        public SwfGradientFlags GradientFlags;
        /// <summary>
        /// RecordList's Count comes from this array's length.
        /// </summary>
        public Record[] Records;

        // methods
        protected SwfGradientMorphFillStyle() { }

    }

}
