#pragma warning disable 1591
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;
using __ = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// An <see cref="Objects.Annotation"/> such as a text note or hyperlink.
	/// </summary>
	/// <since>6.0</since>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject, IEquatable<Annotation>
	{
		internal Annotation(__.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			SetAnnotationElement(new Elements.AnnotationElement(this));
		}

		internal Annotation(Doc doc, string type) : base("" + type + "")
		{
			// The current page of the document must be a Page object, otherwise construction
			// throws.
			if (!(doc.ObjectSoup[doc.Page] is Page))
				throw new Exception("");
			// The annotation is added to the soup before Page is set, because the Page getter and
			// setter resolve pages through the soup.
			doc.ObjectSoup.Add(this);
			Page = doc.ObjectSoup[doc.Page] as Page;
			SetAnnotationElement(new Elements.AnnotationElement(this));
		}

		/// <summary>
		/// Create an <see cref="Annotation"/> of the appropriate type for this indirect object.
		/// </summary>
		internal static Annotation Create(__.NIndirectObject inIndirectObject, ObjectSoup objects, bool alwaysCreate)
		{
			Annotation objValue = null;
			string strType = inIndirectObject.GetInfo(__.ObjectInfo.Subtype, null);

			// Underline, Highlight, StrikeOut and Squiggly all map to TextMarkupAnnotation.
			switch (strType)
			{
				case "Widget":
					objValue = new WidgetAnnotation(inIndirectObject, objects);
					break;
				case "PolyLine":
					objValue = new PolylineAnnotation(inIndirectObject, objects);
					break;
				case "Polygon":
					objValue = new PolygonAnnotation(inIndirectObject, objects);
					break;
				case "Stamp":
					objValue = new StampAnnotation(inIndirectObject, objects);
					break;
				case "Line":
					objValue = new LineAnnotation(inIndirectObject, objects);
					break;
				case "Square":
					objValue = new SquareAnnotation(inIndirectObject, objects);
					break;
				case "Circle":
					objValue = new CircleAnnotation(inIndirectObject, objects);
					break;
				case "Screen":
					objValue = new ScreenAnnotation(inIndirectObject, objects);
					break;
				case "FileAttachment":
					objValue = new FileAttachmentAnnotation(inIndirectObject, objects);
					break;
				case "Popup":
					objValue = new PopupAnnotation(inIndirectObject, objects);
					break;
				case "Text":
					objValue = new TextAnnotation(inIndirectObject, objects);
					break;
				case "Underline":
					objValue = new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case "Highlight":
					objValue = new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case "StrikeOut":
					objValue = new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case "Squiggly":
					objValue = new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case "RichMedia":
					objValue = new RichMediaAnnotation(inIndirectObject, objects);
					break;
				case "3D":
					objValue = new D3DAnnotation(inIndirectObject, objects);
					break;
				case "FreeText":
					objValue = new FreeTextAnnotation(inIndirectObject, objects);
					break;
				case "Ink":
					objValue = new InkAnnotation(inIndirectObject, objects);
					break;
				case "Link":
					objValue = new LinkAnnotation(inIndirectObject, objects);
					break;
				default:
					// subtype not understood.. create a plain annotation if it has a rectangle
					if (alwaysCreate || !string.IsNullOrEmpty(inIndirectObject.GetInfo("Rect", null)))
						objValue = new Annotation(inIndirectObject, objects);
					break;
			}
			// This can be null for an unknown subtype with no Rect when alwaysCreate is false, so
			// callers must check for null.
			return objValue;
		}

		#region public Annotation AnnotationElement
		/// <summary>
		/// Gets the annotation element.
		/// </summary>
		/// <value>The annotation element.</value>
		public Elements.AnnotationElement AnnotationElement
		{
			get { return mAnnotationElement; }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Elements.AnnotationElement mAnnotationElement;

		private void SetAnnotationElement(Elements.AnnotationElement a)
		{
			mAnnotationElement = a;
		}
		#endregion

		#region public Annotation Color
		/// <summary>
		/// Gets or sets the color of this annotation
		/// </summary>
		/// <value>The color of the annotation.</value>
		[System.ComponentModel.Category("Identification")]
		[System.ComponentModel.Description("The color of the annotation.")]
		public XColor Color
		{
			set
			{
				// Only the colour components are stored in C. This property can be set but not
				// read.
				AnnotationElement.EntryC = value.Components;
			}
		}
		#endregion


		#region public FormXObject NormalAppearance

		/// <summary>
		/// Gets or sets the appearance stream for the normal mode of 
		/// this annotation. This is the default appearance.
		/// </summary>
		/// <value>The appearance stream.</value>
		/// <since>7.0.4.0</since>
		public FormXObject NormalAppearance
		{
			get
			{
				return GetAppearance("N", null);
			}
			set
			{
				SetAppearance("N", null, value);
			}
		}

		/// <summary>
		/// Get an appearance stream for this annotation.  If <paramref name="state"/>
		/// is specified, the appearance for the corresponding annotation state is returned.
		/// If <paramref name="name"/> is specified, the corresponding appearance is
		/// returned from the appearance subdictionary for the specified state.
		/// </summary>
		/// <param name="state">The specific state.</param>
		/// <param name="name">The specific name.</param>
		/// <returns>The appearance stream.</returns>
		public FormXObject GetAppearance(string state, string name)
		{
			if (state == null) return null;
			// A null state returns null. With no name, the state's own entry is returned, and it
			// is null unless that entry resolves to a FormXObject.
			Atom objNative = Atom.GetItem(Resolve(Atom.GetItem(Atom, "AP")), state);
			if (objNative == null) return null;
			if (name != null) objNative = Atom.GetItem(Resolve(objNative), name);
			return ResolveObj(objNative) as FormXObject;
		}

		/// <summary>
		/// Get all appearance streams for this annotation. 
		/// </summary>
		/// <returns>All the appearances streams.</returns>
		/// <since>9.0.3.3</since>
		public List<FormXObject> GetAppearances()
		{
			List<FormXObject> col = new List<FormXObject>();
			// Each AP entry is either a stream or a subdictionary of named state streams. Only one
			// level of nesting is searched, and entries that are neither are skipped. With no AP
			// dictionary the list is empty.
			DictAtom objDictNative = Resolve(Atom.GetItem(Atom, "AP")) as DictAtom;
			if (objDictNative != null)
			{
				foreach (var objKVP in objDictNative)
				{
					var objForm = ResolveObj(objKVP.Value) as FormXObject;
					if (objForm != null)
					{
						col.Add(objForm);
					}
					else
					{
						var objDictNative2 = Resolve(objKVP.Value) as DictAtom;
						if (objDictNative2 != null)
						{
							foreach (var objKVP2 in objDictNative2)
							{
								objForm = ResolveObj(objKVP2.Value) as FormXObject;
								if (objForm != null)
									col.Add(objForm);
							}
						}
					}
				}
			}
			return col;
		}

		/// <summary>
		/// Set an appearance stream for this annotation.  If <paramref name="state"/>
		/// is specified, the appearance for the corresponding annotation state is set.
		/// If <paramref name="name"/> is specified, the appearance is added under the
		/// specified name in the appearance subdictionary for the specified state.
		/// </summary>
		/// <param name="state">The specific state.</param>
		/// <param name="name">The specific name.</param>
		/// <param name="form">The appearance stream.</param>
		public void SetAppearance(string state, string name, FormXObject form)
		{
			// AP is created if it is missing, so even a call that removes something leaves an AP
			// dictionary behind.
			DictAtom objDictApS = Resolve(Atom.GetItem(Atom, "AP")) as DictAtom;
			if (objDictApS == null)
			{
				objDictApS = new DictAtom();
				Atom.SetItem(Atom, "AP", objDictApS);
			}
			if (name != null)
			{
				// With a name given, the state subdictionary is created if absent, even when form
				// is null and the call only removes.
				DictAtom objDict = Resolve(Atom.GetItem(objDictApS, state)) as DictAtom;
				if (objDict == null)
				{
					objDict = new DictAtom();
					Atom.SetItem(objDictApS, state, objDict);
				}
				// A null form removes the entry instead of storing a null reference.
				if (form == null)
				{
					Atom.RemoveItem(objDict, name);
				}
				else
				{
					Atom.SetItem(objDict, name, new RefAtom(form));
				}
			}
			else
			{
				if (form == null)
				{
					Atom.RemoveItem(objDictApS, state);
				}
				else
				{
					Atom.SetItem(objDictApS, state, new RefAtom(form));
				}
			}
		}
		#endregion

		#region protected EmbeddedFileStreamElement CreateEmbeddedFile
		/// <summary>
		/// Open a byte stream containing a file, and encapsulate it
		/// in an EmbeddedFileStreamElement object.
		/// </summary>
		/// <param name="fileInfo">The FileInfo object</param>
		/// <since>6.0</since>
		private protected EmbeddedFileStreamElement CreateEmbeddedFile(System.IO.FileInfo fileInfo)
		{
			string fullName = fileInfo.FullName;
			// Set up a stream containing the file contents
			StreamObject objStreamFile = new StreamObject(Soup, fullName);
			// First compress the file (if it's worth it)
			if (objStreamFile.Length > 64)
				objStreamFile.CompressFlate();
			// Now create the EmbeddedFileStreamElement
			EmbeddedFileStreamElement objEFSE =
				new EmbeddedFileStreamElement(objStreamFile)
				{
					EntryType = "EmbeddedFile",
					EntrySubtype = GetMimeType(fullName)
				};
			objEFSE.EntryParams = new EmbeddedFileParameterElement(objEFSE, CreationOptions.Default);
			// The size recorded is the length of the file on disk, not the length of the
			// compressed stream.
			objEFSE.EntryParams.EntrySize = (int)fileInfo.Length;
			objEFSE.EntryParams.EntryModDate = StringAtom.DateToString(fileInfo.LastWriteTimeUtc);
			objEFSE.EntryParams.EntryCreationDate = StringAtom.DateToString(fileInfo.CreationTimeUtc);
			return objEFSE;
		}
		/// <summary>
		/// Create an EmbeddedFileStreamElement object from a byte stream containing
		/// a file, given its type and its modification and creation times.
		/// </summary>
		/// <param name="fileStream">The file's contents</param>
		/// <param name="subtype">A valid EmbeddedFile type (ending ".pdf", ".doc" etc)</param>
		/// <param name="modTime">File modification time</param>
		/// <param name="creationTime">File creation time</param>
		/// <since>6.0</since>
		private protected EmbeddedFileStreamElement CreateEmbeddedFile(byte[] fileStream, string subtype, DateTime modTime, DateTime creationTime)
		{
			// Set up a stream containing the file contents
			StreamObject objStreamFile = new StreamObject(Soup, fileStream);
			// First compress the file (if it's worth it)
			if (objStreamFile.Length > 64)
				objStreamFile.CompressFlate();
			// Now create the EmbeddedFileStreamElement
			EmbeddedFileStreamElement objEFSE =
				new EmbeddedFileStreamElement(objStreamFile)
				{
					EntryType = "EmbeddedFile",
					EntrySubtype = GetMimeType(subtype)
				};
			objEFSE.EntryParams = new EmbeddedFileParameterElement(objEFSE, CreationOptions.Default);
			// The size recorded is the length of the uncompressed input array.
			objEFSE.EntryParams.EntrySize = fileStream.Length;
			objEFSE.EntryParams.EntryModDate = StringAtom.DateToString(modTime);
			objEFSE.EntryParams.EntryCreationDate = StringAtom.DateToString(creationTime);
			return objEFSE;
		}
		#endregion

		#region protected string GetMimeType(string)
		/// <summary>
		/// Infer a MIME type subtype (type/subtype) from an string file name,
		/// using the file extension. Only a limited number of file extensions
		/// are recognized.
		/// </summary>
		/// <param name="fileName">The file name</param>
		private protected static string GetMimeType(string fileName)
		{
			return GetMimeType(fileName, fileName.Length);
		}

		/// <summary>
		/// Infer a MIME type subtype (type/subtype) from an string file name,
		/// using the file extension. Only a limited number of file extensions
		/// are recognized.
		/// </summary>
		/// <param name="fileName">The file name</param>
		/// <param name="strLen">The length of the string in memory</param>
		private protected static string GetMimeType(string fileName, int strLen)
		{
			// Only the last four characters are compared, case-insensitively. For example,
			// "report.PDF" has length 10, so the offset is 6 and the result is "application/pdf".
			// Four-letter extensions such as ".docx" are not matched and give null. strLen is
			// treated as the end of the name, so it must not exceed fileName.Length.
			if (strLen < 4) return null;

			int listOffset = strLen - 4;

			// Try a few extensions
			if (string.Compare(fileName, listOffset, ".pdf", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
				return "application/pdf";
			else if (string.Compare(fileName, listOffset, ".doc", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
				return "application/msword";
			else if (string.Compare(fileName, listOffset, ".xls", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
				return "application/xls";
			else if (string.Compare(fileName, listOffset, ".ppt", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
				return "application/ppt";
			else if (string.Compare(fileName, listOffset, ".xps", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
				return "application/vnd.ms-xpsdocument";
			// We don't recognize the type
			return null;
		}
		#endregion

		#region (XRect) GetBoundingRect(double[], double)
		/// <summary>
		/// Get the bounding rectangle of a list of PDF coordinate pairs, outset by the given amount.
		/// </summary>
		/// <param name="coords">PDF list of coordinates.</param>
		/// <param name="inset">The amount by which to outset the rectangle.</param>
		private protected static XRect GetBoundingRect(double[] coords, double inset)
		{
			XRect pdfRect = GetBoundingRect(coords);
			// Insetting by a negative amount grows the rectangle. An outset of 2 turns 10,5,30,20
			// into 8,3,32,22.
			pdfRect.Inset(-inset, -inset);
			return pdfRect;
		}

		/// <summary>
		/// Get the bounding rectangle of a list of PDF coordinate pairs.
		/// </summary>
		/// <param name="coords">PDF list of coordinates.</param>
		private protected static XRect GetBoundingRect(double[] coords)
		{
			// The sentinels let the first coordinate replace every edge. An empty array leaves
			// Left above Right and Bottom above Top, which is an inverted rectangle.
			XRect pdfRect = new XRect();
			pdfRect.Left = double.MaxValue;
			pdfRect.Right = double.MinValue;
			pdfRect.Top = double.MinValue;
			pdfRect.Bottom = double.MaxValue;

			// Even indices are x values and odd indices are y values. For example, {10, 20, 30, 5}
			// gives Left 10, Right 30, Bottom 5 and Top 20.
			for (int i = 0; i < coords.Length; i++)
			{
				if (i % 2 == 0)
				{
					pdfRect.Left = Math.Min(pdfRect.Left, coords[i]); pdfRect.Right = Math.Max(pdfRect.Right, coords[i]);
				}
				else
				{
					pdfRect.Bottom = Math.Min(pdfRect.Bottom, coords[i]); pdfRect.Top = Math.Max(pdfRect.Top, coords[i]);
				}
			}

			return pdfRect;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Test whether the two <see cref="Annotation"/> objects
		/// are the same.
		/// </summary>
		/// <param name="other">The other <see cref="Annotation"/> object to check.</param>
		/// <returns>True if same, false otherwise.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// Gets the sub-type of Annotation.
		/// </summary>
		/// <value>The sub-type of Annotation.</value>
		/// <since>6.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The sub-type of Annotation.")]
		public string SubType
		{
			// KeepAlive keeps this wrapper reachable until the native call returns, so
			// finalization cannot release the underlying object in the middle of the call.
			get { return __.XUtils.KeepAlive(this, mIndirectObject.get_PropString(__.ObjectMethod.SubType, 0)); }
		}
		/// <summary>
		/// Gets the visible text of the annotation.
		/// </summary>
		/// <value>The visible text of the annotation.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The visible text of the annotation.")]
		public string Contents
		{
			get { return __.XUtils.KeepAlive(this, mIndirectObject.get_PropString(__.ObjectMethod.Contents, 0)); }
		}
		/// <summary>
		/// Gets the full name of any form field associated with this annotation.
		/// </summary>
		/// <value>The full name of any form field associated with this annotation.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get { return __.XUtils.KeepAlive(this, mIndirectObject.get_PropString(__.ObjectMethod.FullName, 0)); }
		}
		/// <summary>
		/// Gets the field type of any form field associated with this annotation.
		/// </summary>
		/// <value>The field type of any form field associated with this annotation.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType
		{
			get { return __.XUtils.KeepAlive(this, Field.GetFieldType(mIndirectObject)); }
		}
		/// <summary>
		/// Gets or sets the value of any form field associated with this annotation.
		/// </summary>
		/// <value>The value of any form field associated with this annotation.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get { return __.XUtils.KeepAlive(this, mIndirectObject.get_PropString(__.ObjectMethod.FieldValue, 0)); }
			set { mIndirectObject.set_PropString(__.ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Gets or sets the rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		/// <value>The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.</value>
		/// <since>9.1.3.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation
		{
			get 
			{
				return GetInfoInt(__.ObjectInfo.Rotation);
			}
			set
			{
				// Any multiple of 90 is accepted, including 0 and negative values. The value is
				// written under the MK prefix but read back from Rotation.
				if (value % 90 != 0) throw new ArgumentException(__.ErrorFormat.Get(121));
				SetInfoInt(__.ObjectInfo.MK + __.ObjectInfo.Rotation, value);
			}
		}

		/// <summary>
		/// Gets or sets the background color of the field. 
		/// </summary>
		/// <value>Returns null if undefined.</value>
		/// <since>14.1.0.1</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The background color of the field. ")]
		public XColor FieldBackgroundColor
		{
			get { return GetFieldColor("BG", ref mFieldBackgroundColor, XColor.OnChangedHandler_ModifyBG); }
			set { SetFieldColor("BG", ref mFieldBackgroundColor, value); }
		}
		/// <summary>
		/// Gets or sets Border color.
		/// </summary>
		/// <value>Returns null if undefined.</value>
		/// <since>14.1.0.1</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The border color of the field. ")]
		public XColor FieldBorderColor
		{
			get { return GetFieldColor("BC", ref mFieldBorderColor, XColor.OnChangedHandler_ModifyBC); }
			set { SetFieldColor("BC", ref mFieldBorderColor, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor;

		private void SetFieldColor(string name, ref XColor cached, XColor color)
		{
			// remove change handler if necessary
			if (cached != null && !ReferenceEquals(color, cached))
			{
				cached.SetOnChangeHandler(null, null);
				cached = null;
			}

			// set color
			switch ((color != null) ? color.ColorSpace : XColor.XColorSpace.None)
			{
				case XColor.XColorSpace.None:
					// store an empty array, which GetFieldColor reads back as null
					SetInfo(name, "[]");
					break;

				case XColor.XColorSpace.Gray:
				case XColor.XColorSpace.Rgb:
				case XColor.XColorSpace.Cmyk:
					SetInfo(name, color.ToArrayAtom().ToString());
					break;

				default:
					throw new ArgumentException(__.ErrorFormat.Get(67));
			}
		}

		private XColor GetFieldColor(string name, ref XColor cached, XColor.OnChangedHandler handler)
		{
			// cache color
			if (cached == null)
			{
				ArrayAtom objArray = Atom.FromString(GetInfo(name)) as ArrayAtom;
				if (objArray == null || objArray.Count <= 0)
					return null;
				cached = XColor.FromArrayAtom(objArray);

				// set change handler if necessary
				if (handler != null)
					cached.SetOnChangeHandler(handler, this);
			}
			return cached;
		}

		/// <summary>
		/// Gets or sets the border styles - eg a dashed border.
		/// </summary>
		/// <value>The border styles - eg a dashed border.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The background color of the field. ")]
		public ArrayAtom Border
		{
			get { return Resolve(Atom.GetItem(Atom, "Border")) as ArrayAtom; }
			// Assigning null removes the Border entry instead of storing an empty one.
			set { if (value == null) Atom.RemoveItem(Atom, "Border"); else Atom.SetItem(Atom, "Border", value); }
		}

		/// <summary>
		/// Gets the possible values for any form field associated with this annotation.
		/// </summary>
		/// <value>The possible values for any form field associated with this annotation.</value>
		/// <since>ABCpdf9.0.3.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			string strOpt = mIndirectObject.get_PropString(__.ObjectMethod.FieldOptions, 0); GC.KeepAlive(this);
			// The native result is one string that is split on OptionDelim and unescaped.
			return __.Utilities.UnescapeStringToStringArray(strOpt, __.ObjectInfo.OptionDelim);
		}
		/// <summary>
		/// Gets or sets the <see cref="Objects.Page"/> on which this
		/// annotation is located.
		/// </summary>
		/// <value>The <see cref="Objects.Page"/> on which this
		/// annotation is located.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get
			{
				// This is null when there is no object soup or when the stored page ID does not
				// resolve to a Page.
				return mObjects == null ? null : mObjects[__.XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(__.ObjectMethod.Page, 0))] as Page;
			}
			set
			{
				Page pageOld = Page;
				// Assigning the page the annotation already has does nothing, so the same
				// annotation is never added twice to one page's Annots array.
				if (!object.Equals(value, pageOld))
				{
					// cull existing page pointer
					ArrayAtom objNative;
					if (pageOld != null)
					{
						objNative = Resolve(Atom.GetItem(pageOld.Atom, "Annots")) as ArrayAtom;
						if (objNative != null)
						{
							RefAtom newRefAtom = new RefAtom(this);
							while (objNative.Remove(newRefAtom)) ;
						}
					}
					// update page pointer
					Atom.SetItem(Atom, "P", new RefAtom(value));
					// add new page pointer
					if (value != null)
					{
						objNative = Resolve(Atom.GetItem(value.Atom, "Annots")) as ArrayAtom;
						if (objNative == null)
							objNative = Atom.SetItem(value.Atom, "Annots", new ArrayAtom()) as ArrayAtom;
						objNative.Add(new RefAtom(this));
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the rectangle which defines the position and area of
		/// the annotation on the page.
		/// </summary>
		/// <value>The rectangle which defines the position and area of
		/// the annotation on the page.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				if (mRect == null)
					mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
				// Without a document, a separate parsed copy is returned, so changes to it are not
				// written back.
				if (Doc == null)
					return new XRect(__.XUtils.KeepAlive(this, mIndirectObject.get_PropString(__.ObjectMethod.Rect, 0)));
				return mRect.UpdateXRectFromDoc();
			}
			set
			{
				if (value == null)
					throw new NullReferenceException();
				// Reading Rect first makes sure mRect exists and is tied to this annotation's Rect
				// entry before the new value is pushed into the document.
				var objRect = Rect;
				mRect.UpdateDocFromXRect(value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XRect mRect;

		/// <summary>
		/// The default text direction.
		/// </summary>
		/// <value>The default text direction.</value>
		/// <since>ABCpdf9.0.3.4</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection
		{
			get { return (XTextStyle.DirectionType)__.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(__.ObjectMethod.TextDirection, 0)); }
			set { mIndirectObject.set_PropInt32(__.ObjectMethod.TextDirection, 0, (Int32)value); GC.KeepAlive(this); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		/// <since>ABCpdf8.0.2.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			// An empty or null result means the update succeeded. Any other text is the error
			// message and is thrown.
			string strError = mIndirectObject.get_PropString(__.ObjectMethod.UpdateAppearance, 0); GC.KeepAlive(this);
			if (!string.IsNullOrEmpty(strError))
				throw WebAlvetor.ABCpdf14.PDFException.Create(__.ExternalErrorFormat.Format(125) + strError);
		}

		/// <summary>
		/// Stamp this Annotation into the page.
		/// </summary>
		/// <since>ABCpdf9.0.4.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Stamp this Annotation into the page.")]
		public void Stamp()
		{
			// Stamp, Detach and Delete must run in this order. After this call the annotation's ID
			// no longer exists in the document, so the object should not be used again.
			mIndirectObject.get_PropInt32(__.ObjectMethod.Stamp, 0);
			mIndirectObject.get_PropInt32(__.ObjectMethod.Detach, 0);
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Prepare document for drawing at the Annotation location.
		/// </summary>
		/// <since>ABCpdf9.0.4.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus()
		{
			// Returns false and leaves the document unchanged when there is no document or no
			// page.
			if (Doc == null || Page == null)
				return false;
			Doc.Page = Page.ID;
			// The rectangle is copied as a string, so later changes to the document rect do not
			// move the annotation.
			Doc.Rect.String = Rect.String;
			return true;
		}
		/// <summary>
		/// The Annotation Flags.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("AnnotationFlags Enumeration.")]
		[Flags]
		public enum AnnotationFlags
		{
			Invisible = 1,
			Hidden = 2,
			Print = 4,
			NoZoom = 8,
			NoRotate = 16,
			NoView = 32,
			ReadOnly = 64,
			Locked = 128,
			ToggleNoView = 256,
			LockedContents = 512,
		}

		/// <summary>
		/// Gets or sets the Annotation Flags entry.
		/// </summary>
		/// <value>The Annotation Flags entry.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags
		{
			get { return (AnnotationFlags)GetInfoInt(__.ObjectInfo.FfAnnot); }
			// Flags are stored as a decimal number. For example, Print | ReadOnly is stored as
			// "68".
			set { SetInfo(__.ObjectInfo.FfAnnot, ((int)value).ToString()); }
		}

		/// <summary>
		/// Make an Array of Annotations
		/// </summary>
		/// <param name="inIDs">Array of page IDs to examine</param>
		/// <param name="inObjects">Database to look for the array</param>
		/// <returns>Array of Annotations</returns>
		/// <since>6.0</since>
		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Annotation>(inIDs, inObjects);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Dispose of the Annotation
		/// </summary>
		/// <param name="disposing">Whether to dispose freeing memory</param>
		/// <since>6.0</since>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// mRect is disposed before the base class releases the indirect object it is
			// synchronised with.
			if (mRect != null) { mRect.Dispose(); mRect = null; }
			base.Dispose(disposing);
		}
		#endregion
	}
}
