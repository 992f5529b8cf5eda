/*
 * Wraps an ink annotation dictionary and exposes its InkList, BS, IT and Path entries as typed
 * properties on top of the markup annotation base. The getters build entry wrappers lazily and
 * keep them in protected fields until a setter replaces them or ClearCache drops them. Validate
 * runs the base checks first, then checks Subtype and InkList, then recurses into each nested
 * element. Every failure goes to the shared Validation object.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class InkAnnotationElement : MarkupAnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryInkList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryPath;
		
		public InkAnnotationElement() : base()
		{
			// Ink annotations default to indirect objects. The relation constructor can still
			// switch this through its options.
			Indirect = true;
			
		}

		public InkAnnotationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(CR.binErrorAtom);
		}
		
		public InkAnnotationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(CR.binErrorObj);
		}
		
		public InkAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves the Indirect value from the parameterless constructor
			// untouched, so only the two explicit options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		#region	clone and validate

		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<InkAnnotationElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"Subtype", "InkList"});
		}


		public override PDFVersion GetEntryVersion(string entry)
		 {
		 	// If the base class already dates a key, its version is used. Only keys it reports as
		 	// None fall through to the local table, and a key unknown to both still returns None.
		 	// For example, "Path" falls through and yields PDF20.
		 	PDFVersion version = base.GetEntryVersion(entry);
		 	if (version != PDFVersion.None) return version;

			if (entry == "Subtype") { version = PDFVersion.PDF10; }
			else if (entry == "InkList") { version = PDFVersion.PDF10; }
			else if (entry == "BS") { version = PDFVersion.PDF10; }
			else if (entry == "IT") { version = PDFVersion.PDF16; }
			else if (entry == "Path") { version = PDFVersion.PDF20; }
			
			return version;
		}
		
		
		#region Validate

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element the method returns at once, but the finally block
				// still clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region required entries

				validation.Start("Subtype");
				{
					string value = EntrySubtype;
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null && value != "Ink") validation.ReportIncorrectEntryValue(value);
				}
				validation.Start("InkList");
				{
					ArrayElement<Element> value = EntryInkList;
					if (value == null) validation.ReportMissingRequiredEntry();
				}
				#endregion
				
				{ ArrayElement<Element> value = EntryInkList; if (value != null) { int ct = value.Count; try { mEntryInkList.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { Element value2 = value[i]; if (value2 != null) { value2.Validate(validation); } } } finally { mEntryInkList.ValidationContext = null; } } }
				{ validation.Start("BS"); BorderStyleElement value = EntryBS; if (value != null) { value.Validate(validation); } }
				{ validation.Start("IT"); string value = EntryIT; }
				{ validation.Start("Path"); ArrayElement<Element> value = EntryPath; if (value != null) { int ct = value.Count; try { mEntryPath.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { Element value2 = value[i]; if (value2 != null) { value2.Validate(validation); } } } finally { mEntryPath.ValidationContext = null; } } }
			}
			catch (Exception exception)
			{
				// Any exception from a getter or a nested Validate call lands here. The remaining
				// entries in the try block are skipped, and the problem is reported against this
				// annotation instead of being thrown.
				validation.ReportException(this, exception);
			}
			finally
			{
				// This is cleared in finally so the element holds no reference to the Validation
				// after the call, whether validation finished, returned early or threw.
				ValidationContext = null;
				validation.Finish(this);
			}
			
		}

		#endregion
		
		#endregion
		#region	properties
		
		/// <summary>
		/// The first read builds the array wrapper and caches it, and later reads return the same
		/// instance. If GetArrayElement yields null, the field stays empty and the next read tries
		/// again.
		/// </summary>
		public ArrayElement<Element> EntryInkList
		{
			get
			{
				if (mEntryInkList == null)
					mEntryInkList = GetArrayElement<Element>("InkList", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryInkList;
			}
			set
			{
				mEntryInkList = SetArrayElement<Element>("InkList", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
					mEntryBS = GetElement<BorderStyleElement>("BS", false, (Factory)null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>("BS", false, (Factory)null, value);
			}
		}
		/// <summary>
		/// Unlike the other entries, IT is not cached. Each read and write goes straight to the
		/// dictionary as a name value.
		/// </summary>
		public override string EntryIT
		{
			get
			{
				return GetName("IT");
			}
			set
			{
				SetName("IT", value);
			}
		}
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null)
					mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryPath;
			}
			set
			{
				mEntryPath = SetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		#endregion
		#region misc
		
		/// <summary>
		/// Drops the cached wrappers after the base cache is cleared, so the next property reads
		/// rebuild them from the current dictionary contents.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryInkList = null;
			mEntryBS = null;
			mEntryPath = null;
		}
		#endregion
	}
}
