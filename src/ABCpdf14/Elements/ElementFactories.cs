using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Factories that pick the element type for an atom from its contents, for entries that can
	/// hold more than one kind of object. A factory returns null where it finds no better type;
	/// the caller then makes the type it asked for (see <see cref="Element.FromAtom{T}"/>).
	/// </summary>
	internal static class ElementFactories
	{
		private static readonly Dictionary<string, string> sAnnotations = Map(
			"Text", "TextAnnotationElement", "Link", "LinkAnnotationElement", "FreeText", "FreeTextAnnotationElement",
			"Line", "LineAnnotationElement", "Square", "SquareAnnotationElement", "Circle", "CircleAnnotationElement",
			"Polygon", "PolygonAnnotationElement", "PolyLine", "PolylineAnnotationElement", "Highlight", "TextMarkupAnnotationElement",
			"Underline", "TextMarkupAnnotationElement", "Squiggly", "TextMarkupAnnotationElement", "StrikeOut", "TextMarkupAnnotationElement",
			"Stamp", "RubberStampAnnotationElement", "Caret", "CaretAnnotationElement", "Ink", "InkAnnotationElement",
			"Popup", "PopUpAnnotationElement", "FileAttachment", "FileAttachmentAnnotationElement", "Sound", "SoundAnnotationElement",
			"Movie", "MovieAnnotationElement", "Widget", "WidgetAnnotationElement", "Screen", "ScreenAnnotationElement",
			"PrinterMark", "PrintersMarkAnnotationElement", "TrapNet", "TrapNetworkAnnotationElement", "Watermark", "WatermarkAnnotationElement",
			"3D", "D3DAnnotationElement", "Redact", "RedactionAnnotationElement", "Projection", "ProjectionAnnotationElement",
			"RichMedia", "RichMediaAnnotationElement");

		private static readonly Dictionary<string, string> sActions = Map(
			"GoTo", "GoToActionElement", "GoToR", "RemoteGoToActionElement", "GoToE", "EmbeddedGoToActionElement",
			"GoToDp", "DocumentPartGoToActionElement", "Launch", "LaunchActionElement", "Thread", "ThreadActionElement",
			"URI", "UriActionElement", "Sound", "SoundActionElement", "Movie", "MovieActionElement", "Hide", "HideActionElement",
			"Named", "NamedActionElement", "SubmitForm", "SubmitFormActionElement", "ResetForm", "ResetFormActionElement",
			"ImportData", "ImportDataActionElement", "SetOCGState", "SetOcgStateActionElement", "Rendition", "RenditionActionElement",
			"Trans", "TransitionActionElement", "GoTo3DView", "GoTo3DViewActionElement", "JavaScript", "JavaScriptActionElement",
			"RichMediaExecute", "RichMediaExecuteActionElement");

		private static readonly Dictionary<string, string> sFonts = Map(
			"Type0", "Type0FontElement", "Type1", "Type1FontElement", "MMType1", "Type1FontElement", "TrueType", "TrueTypeFontElement",
			"Type3", "Type3FontElement", "CIDFontType0", "CIDFontElement", "CIDFontType2", "CIDFontElement");

		private static readonly Dictionary<string, string> sXObjects = Map(
			"Image", "ImageXObjectElement", "Form", "FormXObjectElement", "PS", "PostScriptXObjectElement");

		private static readonly Dictionary<string, string> sTypes = Map(
			"Catalog", "CatalogElement", "Page", "PageObjectElement", "Pages", "PageTreeNodeElement",
			"FontDescriptor", "FontDescriptorElement", "ExtGState", "GraphicsStateParameterElement", "Filespec", "FullFileSpecificationElement",
			"Border", "BorderStyleElement", "OCG", "OptionalContentGroupElement", "OCMD", "OptionalContentMembershipElement",
			"StructElem", "StructureElementElement", "StructTreeRoot", "StructureTreeRootElement", "MCR", "MarkedContentReferenceElement",
			"OBJR", "ObjectReferenceElement", "Outlines", "OutlineElement", "Metadata", "MetadataStreamElement", "Thread", "ThreadElement",
			"Bead", "BeadElement", "Sig", "SignatureElement", "Encoding", "EncodingElement", "Mask", "SoftMaskElement",
			"Group", "GroupAttributesElement", "OutputIntent", "OutputIntentElement", "EmbeddedFile", "EmbeddedFileStreamElement",
			"Collection", "CollectionElement", "Navigator", "NavigatorElement", "Folder", "FolderElement", "Measure", "MeasureElement",
			"Viewport", "ViewportElement", "Pattern", "PatternElement", "Halftone", "HalftoneElement", "XRef", "CrossReferenceStreamElement",
			"ObjStm", "ObjectStreamElement", "Rendition", "RenditionElement", "MediaClip", "MediaClipElement", "3DView", "D3DViewElement",
			"Namespace", "NamespaceElement", "Requirement", "RequirementElement", "DPart", "DocumentPartElement", "DPartRoot", "DocumentPartRootElement");

		/// <summary>
		/// Picks the element type from the Type, Subtype and S entries of a dictionary or stream.
		/// </summary>
		public static readonly Element.Factory AutodetectFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			string type = NameOf(dict, host, "Type");
			string subtype = NameOf(dict, host, "Subtype");
			string s = NameOf(dict, host, "S");
			string name;
			if (type == "Annot" || (type == null && subtype != null && sAnnotations.ContainsKey(subtype)))
				return sAnnotations.TryGetValue(subtype ?? "", out name) ? Make(name, atom, host) : Make("AnnotationElement", atom, host);
			if (type == "Action" || (type == null && s != null && sActions.ContainsKey(s)))
				return sActions.TryGetValue(s ?? "", out name) ? Make(name, atom, host) : Make("ActionElement", atom, host);
			if (type == "Font" && subtype != null && sFonts.TryGetValue(subtype, out name)) return Make(name, atom, host);
			if (type == "XObject" && subtype != null && sXObjects.TryGetValue(subtype, out name)) return Make(name, atom, host);
			if (type != null && sTypes.TryGetValue(type, out name)) return Make(name, atom, host);
			if (type == null && NameOf(dict, host, "FT") != null) return FieldElementFromAtom(atom, host, context);
			return null;
		};

		/// <summary>
		/// A file specification: a string, or a dictionary.
		/// </summary>
		public static readonly Element.Factory FileSpecificationFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			Atom resolved = Resolve(atom, host);
			if (resolved is StringAtom) return Make("StringFileSpecificationElement", atom, host);
			if (resolved is DictAtom) return Make("FullFileSpecificationElement", atom, host);
			return null;
		};

		/// <summary>
		/// A colour space: a device name, or an array led by the family name.
		/// </summary>
		public static readonly Element.Factory ColorSpaceFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			Atom resolved = Resolve(atom, host);
			string family = null;
			if (resolved is NameAtom) family = ((NameAtom)resolved).Text;
			else if (resolved is ArrayAtom && ((ArrayAtom)resolved).Count > 0) family = NameOf(((ArrayAtom)resolved)[0], host);
			switch (family)
			{
				case "DeviceGray": case "DeviceRGB": case "DeviceCMYK": case "G": case "RGB": case "CMYK": return Make("DeviceColorSpaceElement", atom, host);
				case "Pattern": return Make("PatternColorSpaceElement", atom, host);
				case "ICCBased": return Make("ICCBasedColorSpaceElement", atom, host);
				case "Indexed": case "I": return Make("IndexedColorSpaceElement", atom, host);
				case "Separation": return Make("SeparationColorSpaceElement", atom, host);
				case "DeviceN": return Make("DeviceNColorSpaceElement", atom, host);
				case "Lab": return Make("LabColorSpaceElement", atom, host);
				case "CalGray": return Make("CalGrayColorSpaceElement", atom, host);
				case "CalRGB": return Make("CalRGBColorSpaceElement", atom, host);
			}
			return null;
		};

		/// <summary>
		/// A form field, by its field type and flags.
		/// </summary>
		public static readonly Element.Factory FieldElementFromAtom = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			NumAtom flagsAtom = Resolve(dict["Ff"], host) as NumAtom;
			int flags = flagsAtom == null ? 0 : flagsAtom.Num;
			switch (NameOf(dict, host, "FT"))
			{
				case "Btn":
					if ((flags & (int)Field.FieldFlags.Pushbutton) != 0) return Make("PushbuttonFieldElement", atom, host);
					if ((flags & (int)Field.FieldFlags.Radio) != 0) return Make("RadioFieldElement", atom, host);
					return Make("CheckboxFieldElement", atom, host);
				case "Tx": return Make("TextFieldElement", atom, host);
				case "Ch": return Make((flags & (int)Field.FieldFlags.Combo) != 0 ? "ComboFieldElement" : "ListFieldElement", atom, host);
				case "Sig": return Make("SignatureFieldElement", atom, host);
			}
			return Make("FieldElement", atom, host);
		};

		/// <summary>
		/// A measure dictionary, by its subtype.
		/// </summary>
		public static readonly Element.Factory MeasureElementFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			switch (NameOf(dict, host, "Subtype"))
			{
				case "GEO": return Make("GeospatialMeasureElement", atom, host);
				case "RL": return Make("RectilinearMeasureElement", atom, host);
			}
			return Make("MeasureElement", atom, host);
		};

		/// <summary>
		/// An item of a related file array: a file name string, or an embedded file stream.
		/// </summary>
		public static readonly Element.Factory RelatedFileSetFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			Atom resolved = Resolve(atom, host);
			if (resolved is DictAtom) return Make("EmbeddedFileStreamElement", atom, host);
			return null;
		};

		/// <summary>
		/// A structure attribute object, by its owner.
		/// </summary>
		public static readonly Element.Factory AttributesElementFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			switch (NameOf(dict, host, "O"))
			{
				case "Layout": return Make("StandardLayoutAttributesElement", atom, host);
				case "UserProperties": return Make("UserPropertiesAttributesElement", atom, host);
				case "Artifact": return Make("ArtifactAttributesElement", atom, host);
			}
			return Make("AttributesElement", atom, host);
		};

		/// <summary>
		/// An encryption dictionary, by its security handler.
		/// </summary>
		public static readonly Element.Factory EncryptionElementFromAtom = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			if (NameOf(dict, host, "Filter") == "Standard") return Make("StandardEncryptionElement", atom, host);
			if (dict.Contains("Recipients")) return Make("PublicKeyEncryptionElement", atom, host);
			return Make("EncryptionElement", atom, host);
		};

		/// <summary>
		/// A named destination: an array, or a dictionary holding one.
		/// </summary>
		public static readonly Element.Factory NamedDestinationFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			if (Resolve(atom, host) is ArrayAtom) return Make("DestinationElement", atom, host);
			return null;
		};

		/// <summary>
		/// The target of a destination: a page, or a page number.
		/// </summary>
		public static readonly Element.Factory DestinationTargetFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			if (atom is RefAtom && Resolve(atom, host) is DictAtom) return Make("PageObjectElement", atom, host);
			return null;
		};

		/// <summary>
		/// The lookup table of an indexed colour space: a string, or a stream.
		/// </summary>
		public static readonly Element.Factory IndexedColorSpaceLookupFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			if (Resolve(atom, host) is DictAtom) return Make("StreamElement", atom, host);
			return null;
		};

		/// <summary>
		/// A kid of a page tree node: a page or another node.
		/// </summary>
		public static readonly Element.Factory PageOrPageNodeFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			switch (NameOf(dict, host, "Type"))
			{
				case "Page": return Make("PageObjectElement", atom, host);
				case "Pages": return Make("PageTreeNodeElement", atom, host);
			}
			return null;
		};

		/// <summary>
		/// Private data of an application: any object.
		/// </summary>
		public static readonly Element.Factory PrivateObjectFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			return null;
		};

		/// <summary>
		/// A kid of a structure element: a marked content reference, an object reference or
		/// another structure element.
		/// </summary>
		public static readonly Element.Factory StructureElementKidFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			DictAtom dict = Resolve(atom, host) as DictAtom;
			if (dict == null) return null;
			switch (NameOf(dict, host, "Type"))
			{
				case "MCR": return Make("MarkedContentReferenceElement", atom, host);
				case "OBJR": return Make("ObjectReferenceElement", atom, host);
			}
			return Make("StructureElementElement", atom, host);
		};

		/// <summary>
		/// A value of the parent tree: a structure element, or an array of them.
		/// </summary>
		public static readonly Element.Factory StructureElementParentTreeFactory = delegate (Atom atom, IndirectObject host, object context)
		{
			if (Resolve(atom, host) is DictAtom) return Make("StructureElementElement", atom, host);
			return null;
		};

		private static Dictionary<string, string> Map(params string[] pairs)
		{
			Dictionary<string, string> map = new Dictionary<string, string>();
			for (int i = 0; i + 1 < pairs.Length; i += 2) map[pairs[i]] = pairs[i + 1];
			return map;
		}

		private static Atom Resolve(Atom atom, IndirectObject host)
		{
			return atom == null || host == null ? null : host.Resolve(atom);
		}

		private static string NameOf(Atom atom, IndirectObject host)
		{
			NameAtom name = Resolve(atom, host) as NameAtom;
			return name == null ? null : name.Text;
		}

		private static string NameOf(DictAtom dict, IndirectObject host, string key)
		{
			return dict.Contains(key) ? NameOf(dict[key], host) : null;
		}

		/// <summary>
		/// Makes the element type of the given name in this namespace for the atom, or returns
		/// null when there is no such type or the atom does not fit it.
		/// </summary>
		private static Element Make(string typeName, Atom atom, IndirectObject host)
		{
			Type type = typeof(Element).Assembly.GetType(typeof(Element).Namespace + "." + typeName, false);
			if (type == null || !typeof(Element).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericTypeDefinition) return null;
			try
			{
				Element element = (Element)Activator.CreateInstance(type, true);
				return element.Assign(atom, host) ? element : null;
			}
			catch (MissingMethodException) { return null; }
		}
	}
}
