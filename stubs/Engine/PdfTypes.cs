// Stand-in for the native engine (see README, "Stand-ins"): tells the kind of an indirect object
// (ObjectType) from its /Type and /Subtype entries and whether it carries a stream.
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Classifies engine objects (managed stand-in).</summary>
	internal static class PdfTypes
	{
		public static ObjectType TypeOf(PdfObject obj)
		{
			if (obj == null) return ObjectType.None;
			string type, subtype;
			AtomOps.TryGetName(AtomOps.DictGet(obj.Atom, "Type"), out type);
			AtomOps.TryGetName(AtomOps.DictGet(obj.Atom, "Subtype"), out subtype);
			switch (type)
			{
				case "Catalog": return ObjectType.Catalog;
				case "Pages": return ObjectType.Pages;
				case "Page": return ObjectType.Page;
				case "Annot": return ObjectType.Annotation;
				case "Outlines": return ObjectType.Outline;
				case "Font": return ObjectType.Font;
				case "FontDescriptor": return ObjectType.FontDesc;
				case "ExtGState": return ObjectType.GraphicsState;
				case "ObjStm": return ObjectType.ObjStm;
				case "XRef": return ObjectType.XRef;
				case "Metadata": return ObjectType.Metadata;
				case "EmbeddedFile": return ObjectType.EmbeddedFile;
				case "Filespec": return ObjectType.FileSpecification;
			}
			if (obj.IsStream)
			{
				if (subtype == "Image") return ObjectType.PixMap;
				if (subtype == "Form") return ObjectType.FormXObject;
				if (AtomOps.IsNumber(AtomOps.DictGet(obj.Atom, "PatternType"))) return ObjectType.TilingPattern;
				if (AtomOps.IsNumber(AtomOps.DictGet(obj.Atom, "ShadingType"))) return ObjectType.StreamShading;
				if (AtomOps.IsNumber(AtomOps.DictGet(obj.Atom, "FunctionType"))) return ObjectType.StreamFunction;
				return ObjectType.Stream;
			}
			// An outline item has a /Title; the document information dictionary may have one too,
			// but it has none of the outline links and has its own entries.
			if (type == null && subtype == null && AtomOps.IsDict(obj.Atom) && !AtomOps.IsNull(AtomOps.DictGet(obj.Atom, "Title")))
			{
				bool info = false;
				foreach (string key in new[] { "Author", "Creator", "Producer", "CreationDate", "ModDate", "Subject", "Keywords" })
					if (!AtomOps.IsNull(AtomOps.DictGet(obj.Atom, key))) info = true;
				if (!info) return ObjectType.Bookmark;
			}
			return ObjectType.Object;
		}
	}
}
