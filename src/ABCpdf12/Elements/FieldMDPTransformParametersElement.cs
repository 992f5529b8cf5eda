using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// FieldMDPTransformParametersElement Class.
/// Entries:
/// Type	(Name)			
/// V		(Name)
/// Action	(Name)
/// Fields	(Fields)
/// </summary>
public class FieldMDPTransformParametersElement:TransformParametersElement
{
	/// <summary>Default constructor.</summary>
	public FieldMDPTransformParametersElement():base()
	{
	}	

	/// <summary>Special constructor.</summary>
	/// <param name="atom">Underlying atom.</param>
	/// <param name="host">Owning object container.</param>
	/// <exception cref="System.ArgumentException">Thrown if the underlying atom is the wrong type.</exception>
	public FieldMDPTransformParametersElement(Atom atom,IndirectObject host):this()
	{
		if(!Assign(atom,host)) throw new System.ArgumentException(PDFException.Localize("AtomWrongType"));
	}
	/// <summary>Special constructor.</summary>
	/// <param name="obj">Underlying indirect object.</param>
	/// <exception cref="System.ArgumentException">Thrown if the underlying atom is the wrong type.</exception>
	public FieldMDPTransformParametersElement(IndirectObject obj):this()
	{
		if(!Assign(obj)) throw new System.ArgumentException(PDFException.Localize("AtomWrongType"));
	}
	/// <summary>Special constructor.</summary>
	/// <param name="relation">Related object.</param>
	/// <param name="options">Direct or Indirect.</param>
	public FieldMDPTransformParametersElement(Element relation,CreationOptions options=CreationOptions.Default):this()
	{
		if(options==CreationOptions.Indirect) Indirect=true;
		if(options==CreationOptions.Direct) Indirect=false;
		Create(relation.Host);
	}

	/// <inheritdoc/>
	public override System.Object Clone()
	{
		return Element.Clone<FieldMDPTransformParametersElement>(this,Indirect);
	}

	internal override void GetRequiredEntries(List<String> entries)
	{
		base.GetRequiredEntries(entries);
		// Action and Fields are added on top of whatever the base parameters require.
		entries.AddRange(new String[]{"Action","Fields"});
	}

	/// <inheritdoc/>
	public override PDFVersion GetEntryVersion(String entry)
	{
		PDFVersion v=base.GetEntryVersion(entry);
		if(v!=PDFVersion.Anything) return v;
		switch(entry)
		{
			case "Type": return PDFVersion.PDF10;
			case "Action": return PDFVersion.PDF10;
			case "Fields": return PDFVersion.PDF10;
			case "V": return PDFVersion.PDF10;
		}
		return v;
	}

	/// <inheritdoc/>
	public override void Validate(Validation validation)
	{
		try
		{
			if(!validation.Start(this)) return;
			base.Validate(validation);

			ValidationContext=validation;

			validation.Start("Type");
			String @tpe=EntryType;
			// Optional
			// Check it's the correct value	
			switch(@tpe)
			{
				// Type is optional, so only a value present and different from TransformParameters
				// is reported.
				default: validation.ReportIncorrectEntryValue(@tpe); break;
				case "TransformParameters":		break;
				case null:				break;
			}
			
			validation.Start("Action");
			String action=EntryAction;
			// Required
			// Check it's one of the valid enums
			if(action==null)
			{
				// A missing Action is reported once here, and the null case below keeps it from
				// being reported a second time as an incorrect value.
				validation.ReportMissingRequiredEntry();
			}
			switch(action)
			{
				default: validation.ReportIncorrectEntryValue(action); break;
				case "All":			break;
				case "Include":		break;
				case "Exclude":		break;
				case null:			break;
			}
			
			validation.Start("Fields");
			IList<String> fields=EntryFields;
			if(fields!=null)
			{
				Int32 n=fields.Count;
				try
				{
					// The fields array shares the context only while its names are read, and the
					// finally block resets it even if reading throws.
					mEntryFields.ValidationContext=ValidationContext;
					for(Int32 i=0;i<n;++i)
					{
						String value=fields[i];
					}
				}
				finally
				{
					mEntryFields.ValidationContext=null;
				}
			}
			
			validation.Start("V");
			String v=EntryV;
			// Check it's one of the valid enums
			switch(v)
			{
				// Only the names 1.2 and 1.5 are accepted; an absent V is not reported.
				default: validation.ReportIncorrectEntryValue(v); break;
				case "1.2":				break;
				case "1.5":				break;
				case null:				break;
			}
		}
		catch(Exception e)
		{
			validation.ReportException(this,e);
		}
		finally
		{
			// The context is cleared and Finish is called even after Start declines or an
			// exception is caught.
			ValidationContext=null;
			validation.Finish(this);
		}
	}

	/// <summary>Action - One of {"All","Include","Exclude"}.</summary>
	/// <remarks>This method (in part) was programatically generated.</remarks>
	public String EntryAction
	{
		get
		{
			return GetName("Action");
		}
		set
		{
			SetName("Action",value);
		}
	}
	/// <summary>Fields - (fields).</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<String> mEntryFields;
	/// <summary>Fields - (fields).</summary>
	public IList<String> EntryFields
	{
		get
		{
			if(mEntryFields==null) mEntryFields=GetAtomicArrayElement<String>("Fields",false,AtomicTypes.Strings);
			return mEntryFields;
		}
		set
		{
			// The cached array is handed to the setter so it can update that instance in place.
			mEntryFields=SetAtomicArrayElement<String>("Fields",AtomicTypes.Strings,mEntryFields,value);
		}
	}	
	/// <summary>V - One of {"1.2","1.5"}.</summary>
	/// <remarks>This method (in part) was programatically generated.</remarks>
	public String EntryV
	{
		get
		{
			return GetName("V");
		}
		set
		{
			SetName("V",value);
		}
	}

	/// <inheritdoc/>
	public override void ClearCache()
	{
		base.ClearCache();
		// Only the Fields array is cached here; the other entries are read fresh from the
		// dictionary on each access.
		mEntryFields=null;
	}
}
}
