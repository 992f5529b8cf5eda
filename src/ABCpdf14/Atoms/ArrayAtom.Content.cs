using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Atoms {
	public sealed partial class ArrayAtom {
		/// <summary>
		/// Parse the content of a content stream (its decompressed data) as an array of operands
		/// and operators.
		/// </summary>
		public static ArrayAtom FromContentLayer(StreamObject layer) {
			return FromContentLayers(new StreamObject[] { layer });
		}

		/// <summary>
		/// Parse the content of a content stream as an array of operands and operators; offsets
		/// gets the position of each item in the stream's data.
		/// </summary>
		public static ArrayAtom FromContentLayer(StreamObject layer, out IList<int> offsets) {
			return FromContentLayers(new StreamObject[] { layer }, out offsets);
		}

		/// <summary>
		/// Parse the content of content streams (the layers of a page, in order) as one array of
		/// operands and operators.
		/// </summary>
		public static ArrayAtom FromContentLayers(StreamObject[] layers) {
			return new ArrayAtom(NAtom.NewFromContentStreams(LayerData(layers), null));
		}

		/// <summary>
		/// Parse the content of content streams as one array; offsets gets the position of each
		/// item in the layers' data laid end to end, with one separator byte between layers.
		/// </summary>
		public static ArrayAtom FromContentLayers(StreamObject[] layers, out IList<int> offsets) {
			List<int> list = new List<int>();
			ArrayAtom result = new ArrayAtom(NAtom.NewFromContentStreams(LayerData(layers), list));
			offsets = list;
			return result;
		}

		private static IList<byte[]> LayerData(StreamObject[] layers) {
			List<byte[]> data = new List<byte[]>();
			if (layers != null) {
				foreach (StreamObject layer in layers)
					data.Add(layer == null ? new byte[0] : layer.GetData(true));
			}
			return data;
		}
	}
}
