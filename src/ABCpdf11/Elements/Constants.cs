using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Lookup table pairing class names with the element types that wrap them.
	/// </summary>
	internal class Constants {

		/// <summary>
		/// Parallel to sClassTypes: the name at index i belongs to the type at index i. Adding,
		/// removing or reordering an entry here without the same change there shifts every later
		/// pairing.
		/// </summary>
		public static readonly string[] sClassNames = new string[]{
			am.bkh(-420749263), am.bkh(-420749275), am.bkh(-420749312), am.bkh(-420749203), am.bkh(-420749234), am.bkh(-420748885), am.bkh(-420748906), am.bkh(-420748813), am.bkh(-420748840), am.bkh(-420748858), am.bkh(-420749020), am.bkh(-420749052), am.bkh(-420748955), am.bkh(-420748985), am.bkh(-420748635), am.bkh(-420748658), am.bkh(-420748554), am.bkh(-420748580), am.bkh(-420748604), am.bkh(-420748768), am.bkh(-420748790), am.bkh(-420748687), am.bkh(-420748708), am.bkh(-420748357), am.bkh(-420748378), am.bkh(-420748411), am.bkh(-420748314), am.bkh(-420748350), am.bkh(-420748510), am.bkh(-420748543), am.bkh(-420748441), am.bkh(-420748477), am.bkh(-420748126), am.bkh(-420748157), am.bkh(-420748057), am.bkh(-420748228), am.bkh(-420748268), am.bkh(-420748183), am.bkh(-420748213), am.bkh(-420747872), am.bkh(-420747892), am.bkh(-420747796), am.bkh(-420747830), am.bkh(-420747984), am.bkh(-420748002), am.bkh(-420748028), am.bkh(-420747934), am.bkh(-420747960), am.bkh(-420747594), am.bkh(-420747620), am.bkh(-420747526), am.bkh(-420747547), am.bkh(-420747581), am.bkh(-420747729), am.bkh(-420747754), am.bkh(-420747660), am.bkh(-420747697), am.bkh(-420747354), am.bkh(-420747387), am.bkh(-420747301), am.bkh(-420747472), am.bkh(-420747506), am.bkh(-420747418), am.bkh(-420800328), am.bkh(-420800365), am.bkh(-420800267), am.bkh(-420800305), am.bkh(-420800479), am.bkh(-420800509), am.bkh(-420800406), am.bkh(-420800432), am.bkh(-420800069), am.bkh(-420800083), am.bkh(-420800120), am.bkh(-420800003), am.bkh(-420800027), am.bkh(-420800052), am.bkh(-420800216), am.bkh(-420800248), am.bkh(-420800137), am.bkh(-420800174), am.bkh(-420799810), am.bkh(-420799846), am.bkh(-420799871), am.bkh(-420799765), am.bkh(-420799788), am.bkh(-420799945), am.bkh(-420799976), am.bkh(-420799999), am.bkh(-420799895), am.bkh(-420799925), am.bkh(-420799564), am.bkh(-420799592), am.bkh(-420799613), am.bkh(-420799507), am.bkh(-420799538), am.bkh(-420799702), am.bkh(-420799715), am.bkh(-420799743), am.bkh(-420799625), am.bkh(-420799649), am.bkh(-420799301), am.bkh(-420799328), am.bkh(-420799346), am.bkh(-420799242), am.bkh(-420799276), am.bkh(-420799435), am.bkh(-420799468), am.bkh(-420799371), am.bkh(-420799416), am.bkh(-420799064), am.bkh(-420799089), am.bkh(-420799000), am.bkh(-420799031), am.bkh(-420799192), am.bkh(-420799222), am.bkh(-420799113), am.bkh(-420799146), am.bkh(-420798797), am.bkh(-420798811), am.bkh(-420798835), am.bkh(-420798743), am.bkh(-420798763), am.bkh(-420798923), am.bkh(-420798959), am.bkh(-420798861), am.bkh(-420798883), am.bkh(-420798532), am.bkh(-420798564), am.bkh(-420798478), am.bkh(-420798497), am.bkh(-420798670), am.bkh(-420798695), am.bkh(-420798598), am.bkh(-420798628), am.bkh(-420802375), am.bkh(-420802406), am.bkh(-420802428), am.bkh(-420802330), am.bkh(-420802511), am.bkh(-420802552), am.bkh(-420802455), am.bkh(-420802479), am.bkh(-420802122), am.bkh(-420802161), am.bkh(-420802076), am.bkh(-420802244), am.bkh(-420802290), am.bkh(-420802186), am.bkh(-420802224), am.bkh(-420801872), am.bkh(-420801900), am.bkh(-420801816), am.bkh(-420801846), am.bkh(-420801986), am.bkh(-420802012), am.bkh(-420801928), am.bkh(-420801946), am.bkh(-420801975), am.bkh(-420801615), am.bkh(-420801634), am.bkh(-420801657), am.bkh(-420801553), am.bkh(-420801580), am.bkh(-420801737), am.bkh(-420801776), am.bkh(-420801678), am.bkh(-420801700), am.bkh(-420801346), am.bkh(-420801381), am.bkh(-420801404), am.bkh(-420801309), am.bkh(-420801333), am.bkh(-420801486), am.bkh(-420801499), am.bkh(-420801523), am.bkh(-420801431), am.bkh(-420801463), am.bkh(-420801118), am.bkh(-420801145), am.bkh(-420801051), am.bkh(-420801081), am.bkh(-420801248), am.bkh(-420801278), am.bkh(-420801165), am.bkh(-420801186), am.bkh(-420801216), am.bkh(-420800843), am.bkh(-420800866), am.bkh(-420800889), am.bkh(-420800806), am.bkh(-420800819), am.bkh(-420800979), am.bkh(-420801020), am.bkh(-420800933), am.bkh(-420800592), am.bkh(-420800615), am.bkh(-420800516), am.bkh(-420800573), am.bkh(-420800723), am.bkh(-420800745), am.bkh(-420800649), am.bkh(-420800682), am.bkh(-420804439), am.bkh(-420804479), am.bkh(-420804376), am.bkh(-420804394), am.bkh(-420804545), am.bkh(-420804577), am.bkh(-420804486), am.bkh(-420804511), am.bkh(-420804542), am.bkh(-420804179), am.bkh(-420804215), am.bkh(-420804120), am.bkh(-420804137), am.bkh(-420804303), am.bkh(-420804336), am.bkh(-420804238), am.bkh(-420804272), am.bkh(-420803919), am.bkh(-420803958), am.bkh(-420803855), am.bkh(-420803884), am.bkh(-420804049), am.bkh(-420804095), am.bkh(-420803998), am.bkh(-420804020), am.bkh(-420803665), am.bkh(-420803695), am.bkh(-420803585), am.bkh(-420803624), am.bkh(-420803784), am.bkh(-420803813), am.bkh(-420803826), am.bkh(-420803733), am.bkh(-420803758), am.bkh(-420803399), am.bkh(-420803420), am.bkh(-420803441), am.bkh(-420803346), am.bkh(-420803372), am.bkh(-420803527), am.bkh(-420803551), am.bkh(-420803572), am.bkh(-420803468), am.bkh(-420803497), am.bkh(-420803152), am.bkh(-420803163), am.bkh(-420803185), am.bkh(-420803091), am.bkh(-420803270), am.bkh(-420803303), am.bkh(-420803201), am.bkh(-420803237), am.bkh(-420802894), am.bkh(-420802914), am.bkh(-420802817), am.bkh(-420802854), am.bkh(-420802873), am.bkh(-420803034), am.bkh(-420803072), am.bkh(-420802965), am.bkh(-420802993), am.bkh(-420802648), am.bkh(-420802686), am.bkh(-420802590), am.bkh(-420802616), am.bkh(-420802782), am.bkh(-420802815), am.bkh(-420802720), am.bkh(-420802752), am.bkh(-420806493), am.bkh(-420806507), am.bkh(-420806412), am.bkh(-420806449), am.bkh(-420806612), am.bkh(-420806634), am.bkh(-420806550), am.bkh(-420806574), am.bkh(-420806216), am.bkh(-420806236), am.bkh(-420806266), am.bkh(-420806164), am.bkh(-420806205), am.bkh(-420806376), am.bkh(-420806400), am.bkh(-420806290), am.bkh(-420806316), am.bkh(-420805976), am.bkh(-420805985), am.bkh(-420805890), am.bkh(-420805913), am.bkh(-420805949), am.bkh(-420806089), am.bkh(-420806115), am.bkh(-420806023), am.bkh(-420806048), am.bkh(-420806075), am.bkh(-420805715), am.bkh(-420805737), am.bkh(-420805642), am.bkh(-420805680), am.bkh(-420805832), am.bkh(-420805862), am.bkh(-420805883), am.bkh(-420805787), am.bkh(-420805820), am.bkh(-420805469), am.bkh(-420805502)
		};

		/// <summary>
		/// Must stay the same length and order as sClassNames. Generic tree node types are
		/// registered closed over Element, so lookups by this table give the Element-typed variant.
		/// </summary>
		public static readonly Type[] sClassTypes = new Type[]{
			typeof(StreamElement),
			typeof(LzwParametersElement),
			typeof(FlateParametersElement),
			typeof(CcittParametersElement),
			typeof(Jbig2ParametersElement),
			typeof(DctParametersElement),
			typeof(CryptParametersElement),
			typeof(FileTrailerElement),
			typeof(ObjectStreamElement),
			typeof(CrossReferenceStreamElement),
			typeof(StandardEncryptionElement),
			typeof(PublicKeyEncryptionElement),
			typeof(EncryptedPayloadElement),
			typeof(PublicKeyCryptFilterElement),
			typeof(CatalogElement),
			typeof(ExtensionsElement),
			typeof(PageTreeNodeElement),
			typeof(PageObjectElement),
			typeof(NameDictionaryElement),
			typeof(ResourceElement),
			typeof(Type0FunctionElement),
			typeof(Type2FunctionElement),
			typeof(Type3FunctionElement),
			typeof(Type4FunctionElement),
			typeof(FullFileSpecificationElement),
			typeof(EmbeddedFileSetElement),
			typeof(RelatedFileSetElement),
			typeof(EmbeddedFileStreamElement),
			typeof(EmbeddedFileParameterElement),
			typeof(MacOSFileInformationElement),
			typeof(CollectionItemElement),
			typeof(CollectionSubItemElement),
			typeof(DeveloperExtensionsElement),
			typeof(GraphicsStateParameterElement),
			typeof(CalGrayColorSpaceAttributesElement),
			typeof(CalRGBColorSpaceAttributesElement),
			typeof(LabColorSpaceAttributesElement),
			typeof(ICCProfileStreamElement),
			typeof(DeviceNColorSpaceAttributesElement),
			typeof(DeviceNProcessElement),
			typeof(DeviceNMixingHintsElement),
			typeof(Type1PatternElement),
			typeof(Type2PatternElement),
			typeof(Type1ShadingElement),
			typeof(Type2ShadingElement),
			typeof(Type3ShadingElement),
			typeof(Type4ShadingElement),
			typeof(Type5ShadingElement),
			typeof(Type6ShadingElement),
			typeof(Type7ShadingElement),
			typeof(PostScriptXObjectElement),
			typeof(ImageXObjectElement),
			typeof(AlternateImageElement),
			typeof(ReferenceElement),
			typeof(OptionalContentGroupElement),
			typeof(OptionalContentMembershipElement),
			typeof(OptionalContentPropertiesElement),
			typeof(OptionalContentConfigElement),
			typeof(OptionalContentUsageElement),
			typeof(OptionalContentUsageCreatorElement),
			typeof(OptionalContentUsageLanguageElement),
			typeof(OptionalContentUsageExportElement),
			typeof(OptionalContentUsageZoomElement),
			typeof(OptionalContentUsagePrintElement),
			typeof(OptionalContentUsageViewElement),
			typeof(OptionalContentUsageUserElement),
			typeof(OptionalContentUsagePageElement),
			typeof(UsageApplicationElement),
			typeof(Type1FontElement),
			typeof(TrueTypeFontElement),
			typeof(Type3FontElement),
			typeof(EncodingElement),
			typeof(CIDSystemInfoElement),
			typeof(CIDFontElement),
			typeof(CMapStreamElement),
			typeof(Type0FontElement),
			typeof(FontDescriptorElement),
			typeof(EmbeddedFontStreamElement),
			typeof(Type1HalftoneElement),
			typeof(Type6HalftoneElement),
			typeof(Type10HalftoneElement),
			typeof(Type16HalftoneElement),
			typeof(Type5HalftoneElement),
			typeof(SoftMaskElement),
			typeof(GroupAttributesElement),
			typeof(ViewerPreferencesElement),
			typeof(OutlineElement),
			typeof(OutlineItemElement),
			typeof(CollectionElement),
			typeof(CollectionColorsElement),
			typeof(CollectionSplitElement),
			typeof(FolderElement),
			typeof(NavigatorElement),
			typeof(CollectionSchemaElement),
			typeof(CollectionFieldElement),
			typeof(CollectionSortElement),
			typeof(PageLabelElement),
			typeof(ThreadElement),
			typeof(BeadElement),
			typeof(TransitionElement),
			typeof(NavigationNodeElement),
			typeof(BorderStyleElement),
			typeof(BorderEffectElement),
			typeof(AppearanceElement),
			typeof(ProjectionAnnotationElement),
			typeof(RichMediaAnnotationElement),
			typeof(RichMediaSettingsElement),
			typeof(RichMediaActivationElement),
			typeof(RichMediaDeactivationElement),
			typeof(RichMediaAnimationElement),
			typeof(RichMediaPresentationElement),
			typeof(RichMediaWindowElement),
			typeof(RichMediaDimensionsElement),
			typeof(RichMediaPositionElement),
			typeof(RichMediaContentElement),
			typeof(RichMediaConfigElement),
			typeof(RichMediaInstanceElement),
			typeof(RichMediaParamsElement),
			typeof(CuePointElement),
			typeof(ViewParamsElement),
			typeof(TextAnnotationElement),
			typeof(LinkAnnotationElement),
			typeof(FreeTextAnnotationElement),
			typeof(LineAnnotationElement),
			typeof(SquareAnnotationElement),
			typeof(CircleAnnotationElement),
			typeof(PolygonAnnotationElement),
			typeof(PolylineAnnotationElement),
			typeof(TextMarkupAnnotationElement),
			typeof(CaretAnnotationElement),
			typeof(RubberStampAnnotationElement),
			typeof(InkAnnotationElement),
			typeof(PopUpAnnotationElement),
			typeof(FileAttachmentAnnotationElement),
			typeof(SoundAnnotationElement),
			typeof(MovieAnnotationElement),
			typeof(ScreenAnnotationElement),
			typeof(WidgetAnnotationElement),
			typeof(PaperMetaDataGenerationParametersElement),
			typeof(AppearanceCharacteristicsElement),
			typeof(WatermarkAnnotationElement),
			typeof(FixedPrintElement),
			typeof(RedactionAnnotationElement),
			typeof(AnnotationAdditionalActionsElement),
			typeof(PageObjectAdditionalActionsElement),
			typeof(FormFieldAdditionalActionsElement),
			typeof(DocumentCatalogAdditionalActionsElement),
			typeof(GoToActionElement),
			typeof(RemoteGoToActionElement),
			typeof(EmbeddedGoToActionElement),
			typeof(DocumentPartGoToActionElement),
			typeof(RichMediaExecuteActionElement),
			typeof(RichMediaCommandElement),
			typeof(TargetElement),
			typeof(LaunchActionElement),
			typeof(WindowsLaunchParameterElement),
			typeof(ThreadActionElement),
			typeof(UriActionElement),
			typeof(CatalogUriElement),
			typeof(SoundActionElement),
			typeof(MovieActionElement),
			typeof(HideActionElement),
			typeof(NamedActionElement),
			typeof(SetOcgStateActionElement),
			typeof(RenditionActionElement),
			typeof(TransitionActionElement),
			typeof(GoTo3DViewActionElement),
			typeof(JavaScriptActionElement),
			typeof(InteractiveFormElement),
			typeof(PushbuttonFieldElement),
			typeof(CheckboxFieldElement),
			typeof(RadioFieldElement),
			typeof(TextFieldElement),
			typeof(ListFieldElement),
			typeof(ComboFieldElement),
			typeof(SignatureFieldElement),
			typeof(SignatureFieldLockElement),
			typeof(SignatureFieldSeedValueElement),
			typeof(SignatureFieldTimeStampElement),
			typeof(CertificateSeedValueElement),
			typeof(SubmitFormActionElement),
			typeof(ResetFormActionElement),
			typeof(ImportDataActionElement),
			typeof(FDFElement),
			typeof(FDFJavaScriptElement),
			typeof(FDFFieldElement),
			typeof(IconFitElement),
			typeof(FDFPageElement),
			typeof(FDFTemplateElement),
			typeof(FDFNamedPageReferenceElement),
			typeof(SignatureElement),
			typeof(SignatureReferenceElement),
			typeof(DocMDPTransformParametersElement),
			typeof(UrTransformParametersElement),
			typeof(FieldMDPTransformParametersElement),
			typeof(PermissionsElement),
			typeof(DocumentSecurityStoreElement),
			typeof(SignatureValidationRelatedInformationElement),
			typeof(LegalAttestationElement),
			typeof(ViewportElement),
			typeof(RectilinearMeasureElement),
			typeof(GeospatialMeasureElement),
			typeof(ProjectedCoordinateSystemElement),
			typeof(GeographicCoordinateSystemElement),
			typeof(PointDataElement),
			typeof(NumberFormatElement),
			typeof(RequirementElement),
			typeof(RequirementHandlerElement),
			typeof(RenditionMhBeElement),
			typeof(MediaCriteriaElement),
			typeof(MinimumBitDepthElement),
			typeof(MinimumScreenSizeElement),
			typeof(MediaRenditionElement),
			typeof(SelectorRenditionElement),
			typeof(MediaClipDataElement),
			typeof(MediaPermissionsElement),
			typeof(MediaClipDataMhBeElement),
			typeof(MediaClipSectionElement),
			typeof(MediaClipSectionMhBeElement),
			typeof(MediaPlayParametersElement),
			typeof(MediaPlayParametersMhBeElement),
			typeof(MediaDurationElement),
			typeof(MediaScreenParametersElement),
			typeof(MediaScreenParametersMhBeElement),
			typeof(FloatingWindowParametersElement),
			typeof(MediaOffsetTimeElement),
			typeof(MediaOffsetFrameElement),
			typeof(MediaOffsetMarkerElement),
			typeof(TimespanElement),
			typeof(MediaPlayersElement),
			typeof(MediaPlayerInfoElement),
			typeof(SoftwareIdentifierElement),
			typeof(SoundObjectStreamElement),
			typeof(MovieElement),
			typeof(MovieActivationElement),
			typeof(SlideshowElement),
			typeof(D3DAnnotationElement),
			typeof(D3DActivationElement),
			typeof(D3DStreamElement),
			typeof(D3DAnimationStyleElement),
			typeof(D3DReferenceElement),
			typeof(D3DViewElement),
			typeof(ProjectionElement),
			typeof(D3DBackgroundElement),
			typeof(RenderModeElement),
			typeof(D3DLightingSchemeElement),
			typeof(D3DCrossSectionElement),
			typeof(D3DNodeElement),
			typeof(D3DUnitsElement),
			typeof(D3DLinearMeasurementElement),
			typeof(D3DPerpendicularMeasurementElement),
			typeof(D3DAngularMeasurementElement),
			typeof(D3DRadialMeasurementElement),
			typeof(D3DCommentNoteElement),
			typeof(D3DAnnotationExternalDataElement),
			typeof(MetadataStreamElement),
			typeof(DocumentInformationElement),
			typeof(PagePieceDataElement),
			typeof(MarkInformationElement),
			typeof(StructureTreeRootElement),
			typeof(StructureElementElement),
			typeof(NamespaceElement),
			typeof(MarkedContentReferenceElement),
			typeof(ObjectReferenceElement),
			typeof(UserPropertiesAttributesElement),
			typeof(ArtifactAttributesElement),
			typeof(UserPropertyElement),
			typeof(StandardLayoutAttributesElement),
			typeof(WebCaptureInformationElement),
			typeof(WebCapturePageSetElement),
			typeof(WebCaptureImageSetElement),
			typeof(SourceInformationElement),
			typeof(UrlAliasElement),
			typeof(WebCaptureCommandElement),
			typeof(WebCaptureCommandSettingsElement),
			typeof(BoxColorInformationElement),
			typeof(BoxStyleElement),
			typeof(PrintersMarkAnnotationElement),
			typeof(SeparationElement),
			typeof(OutputIntentElement),
			typeof(OutputProfilesElement),
			typeof(DocumentPartRootElement),
			typeof(DocumentPartElement),
			typeof(TrapNetworkAnnotationElement),
			typeof(TrapNetworkAppearanceStreamElement),
			typeof(OpiVersionElement),
			typeof(Version13OpiElement),
			typeof(Version20OpiElement),
			typeof(LinearizationParameterElement),
			typeof(ColorElement),
			typeof(DestinationActionElement),
			typeof(DestinationElement),
			typeof(LinkAttributesElement),
			typeof(MatrixElement),
			typeof(NameTreeNodeElement<Element>),
			typeof(NumberTreeNodeElement<Element>),
			typeof(RectangleElement),
			typeof(StringFileSpecificationElement),
			typeof(TextStreamElement),
			typeof(TreeNodeElement),
			typeof(CalGrayColorSpaceElement),
			typeof(CalRGBColorSpaceElement),
			typeof(ColorSpaceElement),
			typeof(DeviceColorSpaceElement),
			typeof(DeviceNColorSpaceElement),
			typeof(ICCBasedColorSpaceElement),
			typeof(IndexedColorSpaceElement),
			typeof(LabColorSpaceElement),
			typeof(PatternColorSpaceElement),
			typeof(SeparationColorSpaceElement)
		};
	}

	/// <summary>
	/// Wraps a cross-reference stream dictionary. It gives typed, lazily cached access to its
	/// entries, reports the PDF version each entry needs, and validates the required entries.
	/// </summary>
	public class CrossReferenceStreamElement : Element {

		/// <summary>
		/// Initializes an empty element. 
		/// </summary>
		public CrossReferenceStreamElement()
			: base() {
			// Defaults to indirect. Every other constructor chains here first, so an element is
			// indirect unless a caller turns it off afterwards.
			Indirect = true;
		}

		/// <summary>
		/// Initializes the element based on existing portion of the object model. 
		/// </summary>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host)
			: this() {
			// A false result from Assign means the atom was rejected, for example because it is
			// not a dictionary. Throwing here means a constructed instance is never left unbound.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes the element based on an existing indirect object. 
		/// </summary>
		public CrossReferenceStreamElement(IndirectObject obj)
			: this() {
			// Same contract as the atom overload: construction fails rather than leaving an
			// element that is not attached to anything.
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes an empty element for the same file as relation. Element is indirect unless CreationOptions specify otherwise. 
		/// </summary>
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// CreationOptions.Default matches neither branch, so the indirect setting from the
			// base constructor stays true.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Only the relation's host is used, to place the new stream in the same file. A null
			// relation throws before anything is created.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new empty element and adds it to the host. 
		/// </summary>
		protected override void Create(IndirectObject host) {
			// The new stream object is built on the host's Soup and then bound to this element
			// through Assign.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Associates the new atom with the host. Returns false if atom does not have the correct type, or can not otherwise be used. 
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold. The base association runs first, and the atom type is
			// checked afterwards on the resulting Atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			// Keeps the clone's indirect setting equal to this element's current one.
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Adds this element's seven required keys after whatever the base class requires, so the
		/// list is the union of both.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkh(-420760090), am.bkh(-420745463), am.bkh(-420805408), am.bkh(-420754843), am.bkh(-420805409), am.bkh(-420805430), am.bkh(-420805436)});
		}

		/// <summary>
		/// Lookup order matters: base-class keys win, then keys known to the stream element, then
		/// this element's own keys. A key defined at several levels therefore reports the outermost
		/// answer.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			var streamElement = StreamElement;
			if (streamElement != null) {
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown) {
					return version;
				}
			}
			// These checks are independent ifs, not else-if, so a later match overwrites an
			// earlier one. Keys that match none of them return the Unknown left over from the base
			// lookup. Nine keys are answered here, seven of which are also in the required list.
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420745463)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805592)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805408)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420754843)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805409)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805430)) {
				version = PDFVersion.PDF11;
			}
			if (entry == am.bkh(-420805571)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805436)) {
				version = PDFVersion.PDF11;
			}
			return version;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIndex;
		/// <summary>
		/// The array wrapper is created on first read and cached until ClearCache. The false
		/// argument is passed through unchanged to GetAtomicArrayElement.
		/// </summary>
		public IList<int> EntryIndex {
			get {
				if (mEntryIndex == null) {
					mEntryIndex = (AtomicArrayElement<int>)GetAtomicArrayElement<int>(am.bkh(-420805592), false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set {
				// The setter hands over the current cached wrapper and stores whatever comes back,
				// so the cache always follows the last write.
				mEntryIndex = (AtomicArrayElement<int>)SetAtomicArrayElement<int>(am.bkh(-420805592), AtomicTypes.Numbers, mEntryIndex, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryW;
		/// <summary>
		/// Cached like EntryIndex. Validation reports it as required when absent.
		/// </summary>
		public IList<int> EntryW {
			get {
				if (mEntryW == null) {
					mEntryW = (AtomicArrayElement<int>)GetAtomicArrayElement<int>(am.bkh(-420754843), false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set {
				mEntryW = (AtomicArrayElement<int>)SetAtomicArrayElement<int>(am.bkh(-420754843), AtomicTypes.Numbers, mEntryW, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
		/// <summary>
		/// Resolved through GetElement with the flag set to true, unlike Encrypt. Validation later
		/// insists the catalog is held as an indirect object.
		/// </summary>
		public CatalogElement EntryRoot {
			get {
				if (mEntryRoot == null) {
					mEntryRoot = (CatalogElement)GetElement<CatalogElement>(am.bkh(-420805409), true, null);
				}
				return mEntryRoot;
			}
			set {
				mEntryRoot = (CatalogElement)SetElement<CatalogElement>(am.bkh(-420805409), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		/// <summary>
		/// Uses the encryption factory to choose the concrete EncryptionElement subtype from the
		/// stored atom, so the returned object can be any subclass.
		/// </summary>
		public EncryptionElement EntryEncrypt {
			get {
				if (mEntryEncrypt == null) {
					mEntryEncrypt = (EncryptionElement)GetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = (EncryptionElement)SetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;
		/// <summary>
		/// Same pattern as EntryRoot, passing true. Validation reports it if it is present but not
		/// indirect.
		/// </summary>
		public DocumentInformationElement EntryInfo {
			get {
				if (mEntryInfo == null) {
					mEntryInfo = (DocumentInformationElement)GetElement<DocumentInformationElement>(am.bkh(-420805571), true, null);
				}
				return mEntryInfo;
			}
			set {
				mEntryInfo = (DocumentInformationElement)SetElement<DocumentInformationElement>(am.bkh(-420805571), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		/// <summary>
		/// Cached string array. Validation expects exactly two items when it is present.
		/// </summary>
		public IList<string> EntryID {
			get {
				if (mEntryID == null) {
					mEntryID = (AtomicArrayElement<string>)GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set {
				mEntryID = (AtomicArrayElement<string>)SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value);
			}
		}
		/// <summary>
		/// Not cached: each read calls GetStreamElement again.
		/// </summary>
		public StreamElement StreamElement {
			get {
				return GetStreamElement();
			}
		}
		/// <summary>
		/// Read and written straight through the dictionary on every access, so ClearCache has
		/// nothing to reset for it.
		/// </summary>
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		/// <summary>
		/// Nullable: null means the entry is absent. Validation treats that as a missing required
		/// entry.
		/// </summary>
		public int? EntrySize {
			get {
				return GetNum(am.bkh(-420745463));
			}
			set {
				SetNum(am.bkh(-420745463), value);
			}
		}
		/// <summary>
		/// Optional. Null means absent, and validation performs no checks on it.
		/// </summary>
		public int? EntryPrev {
			get {
				return GetNum(am.bkh(-420805408));
			}
			set {
				SetNum(am.bkh(-420805408), value);
			}
		}
		/// <summary>
		/// Each entry is checked in its own named scope opened with Start. Problems are reported to
		/// validation rather than thrown. Any exception is caught and reported against this
		/// element.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is always paired with
				// Start, even when validation of this element is skipped.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set only after the base validation, and cleared in finally. Nested reads report
				// into this run only while it is active.
				ValidationContext = validation;

				StreamElement streamElement = StreamElement;
				if (streamElement != null) {
					streamElement.Validate(validation);
				}
				else {
					// No stream element is reported under the current scope, before any entry
					// scope is opened.
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420760090));
				var EntryType = this.EntryType;
				if (EntryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Null is excluded so that a missing type is reported once, as missing, and not
				// also as an incorrect value.
				if (EntryType != am.bkh(-420805596) && EntryType != null) {
					validation.ReportIncorrectEntryValue(EntryType);
				}

				validation.Start(am.bkh(-420745463));
				if (!EntrySize.HasValue) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420805592));
				var EntryIndex = this.EntryIndex;
				if (EntryIndex != null) {
					var indexCount = EntryIndex.Count;
					try {
						// Each item is read while the array carries this run's context. The
						// finally block clears it so later reads outside validation do not report
						// into a finished run.
						mEntryIndex.ValidationContext = ValidationContext;
						for (var i = 0; i < indexCount; i++) {
							var ea = EntryIndex[i];
						}
					}
					finally {
						mEntryIndex.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420805408));
				var EntryPrev = this.EntryPrev;

				validation.Start(am.bkh(-420754843));
				var EntryW = this.EntryW;
				// A null W is reported as missing. The item loop below runs only when W exists.
				if (EntryW == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (EntryW != null) {
					var wCount = EntryW.Count;
					try {
						mEntryW.ValidationContext = ValidationContext;
						for (var i = 0; i < wCount; i++) {
							var ea = EntryW[i];
						}
					}
					finally {
						mEntryW.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420805409));
				var EntryRoot = this.EntryRoot;
				if (EntryRoot == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (EntryRoot != null) {
					// The root catalog must be referenced indirectly. A Ref of null means it is a
					// direct object, which is reported before the catalog's own contents are
					// validated.
					if (EntryRoot.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryRoot.Validate(validation);
				}

				validation.Start(am.bkh(-420805430));
				var EntryEncrypt = this.EntryEncrypt;
				// Optional entry. When present, it is validated recursively by whatever concrete
				// encryption subtype the factory produced.
				if (EntryEncrypt != null) {
					EntryEncrypt.Validate(validation);
				}

				validation.Start(am.bkh(-420805571));
				var EntryInfo = this.EntryInfo;
				if (EntryInfo != null) {
					// Same indirect-object rule as the root catalog, but only applied when the
					// entry is present.
					if (EntryInfo.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryInfo.Validate(validation);
				}

				validation.Start(am.bkh(-420805436));
				var EntryID = this.EntryID;
				if (EntryID != null) {
					var idCount = EntryID.Count;
					// A wrong count is reported, but every item present is still read. For
					// example, three items give one report of expected 2, found 3, followed by
					// three reads.
					if (idCount != 2) {
						validation.ReportIncorrectNumberOfEntries(2, idCount);
					}
					try {
						mEntryID.ValidationContext = ValidationContext;
						for (var i = 0; i < idCount; i++) {
							var ea = EntryID[i];
						}
					}
					finally {
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				// Cleared before Finish so no context outlives this call, whether it returned
				// early, completed, or threw.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Drops every lazily built wrapper so the next property read rebuilds it from the current
		/// dictionary. Any new cached field must also be reset here, or it will go stale after the
		/// underlying atom changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}

		private static class FactoryCache {
			public static Factory CachedFactory;
		}
	}

}
