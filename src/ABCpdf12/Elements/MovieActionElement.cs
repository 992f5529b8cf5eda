/*
 * Extends ActionElement with a required name S, an optional annotation reference, an optional text
 * string and an optional operation name. Binding is left to the inherited Assign, which is not
 * overridden here, and only the annotation wrapper is cached. Validate requires S to equal one
 * accepted name. It checks that any annotation is held by reference before validating it, and it
 * restricts the operation to four accepted names or absence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class MovieActionElement : ActionElement {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MovieAnnotationElement mEntryAnnotation;

		#region Public constructors

		public MovieActionElement(	) {
		}

		public MovieActionElement(Atom atom, IndirectObject host) : this()	{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public MovieActionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public interface

		public override object Clone() {
			return Clone<MovieActionElement>(this, Indirect);
		}

		#endregion

		#region Fixups

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the key read by EntryS is added; the other three keys tested in GetEntryVersion
			// are optional.
			entries.AddRange(new string[] {
				am.bkh(-420750033),
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			if (entry == am.bkh(-420750033)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420798200)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420746848)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420798087)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try	{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420750033));
				string s = EntryS;
				if (s == null) validation.ReportMissingRequiredEntry();
				// A null S has just been reported as missing, so the null test avoids a second
				// report for the same absence.
				if (s != am.bkh(-420743951) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420798200));
				MovieAnnotationElement y = EntryAnnotation;
				if (y != null) {
					// An annotation with no Ref is reported as not an indirect object, but its
					// contents are still validated.
					if (y.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					y.Validate(validation);
				}
				validation.Start(am.bkh(-420746848));
				// T is read without checks, but a failing read still reaches ReportException.
				string t = EntryT;
				validation.Start(am.bkh(-420798087));
				string operation = EntryOperation;
				// An absent operation passes; any name other than the four accepted ones is
				// reported once with its value.
				if (operation != am.bkh(-420798103) && operation != am.bkh(-420798108) && operation != am.bkh(-420798125) && operation != am.bkh(-420798129) && operation != null) validation.ReportIncorrectEntryValue(operation);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Safe attribute accessors

		//this method will clear any cached containers so they can be lazily reloaded if required
		public override void ClearCache(	) {
			base.ClearCache();
			// Clearing the cached annotation makes the next EntryAnnotation read fetch it again.
			mEntryAnnotation = null;
		}

		// Annotation(optional) The movie annotation for which the movie is to be played.
		public MovieAnnotationElement EntryAnnotation {
			get {
				// The annotation is cached after the first non-null read. A null result is not
				// cached, so an absent entry is looked up again on each read.
				if (mEntryAnnotation == null) mEntryAnnotation = GetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null);
				return mEntryAnnotation;
			}
			set { mEntryAnnotation = SetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null, value); }
		}

		// T(optional) A text string annotation that can be used to identify the movie.
		public string EntryT {
			get { return GetString(am.bkh(-420746848)); }
			set { SetString(am.bkh(-420746848), value); }
		}

		// Operation(optional) The operation to perform: 
		// Play Play the movie. This entry can be omitted.
		// Stop Stop the movie.
		// Pause Pause the movie.
		// Resume Resume playing a paused movie.
		public string EntryOperation {
			get { return GetName(am.bkh(-420798087)); }
			set { SetName(am.bkh(-420798087), value); }
		}

		#endregion
	}
}
