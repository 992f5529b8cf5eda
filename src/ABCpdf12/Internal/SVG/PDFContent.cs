/*
 * Builds a PDF page content stream as text from drawing calls, and records the graphics-state and
 * pattern resources that the operators refer to by name. Each public drawing method appends one or
 * more operator lines to a shared StringBuilder. Alpha, blend-mode, soft-mask and gradient
 * requests create named ExtGState or pattern entries, which are reused where possible.
 * CreateSubContent gives a separate operator buffer but shares the resource tables and counters.
 * AddToDoc must come last: it writes every recorded resource onto the current page and stores the
 * accumulated text as the page contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf12.Internal.SVG.Elements;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
	internal sealed partial class PDFContent
	{
		#region - Fields -
		/// <summary>
		/// Counters live in their own object so a sub-content made by CreateSubContent shares the
		/// same numbering and never hands out a resource name twice.
		/// </summary>
		private readonly Counters counters = new Counters();
		/// <summary>
		/// Holds the operator text built so far. It is the only field CreateSubContent replaces, so
		/// a sub-content writes separately while sharing every resource table.
		/// </summary>
		private StringBuilder content = new StringBuilder();
		/// <summary>
		/// Keyed by alpha rounded to five decimals, so near-equal values reuse one state. Because
		/// the dictionary is sorted, AddToDoc registers these states in ascending alpha order.
		/// </summary>
		private readonly SortedDictionary<double, ExtGState> strokeAlphaStates = new SortedDictionary<double, ExtGState>();
		/// <summary>
		/// Same scheme as the stroke table, filled by SetNonStrokeAlpha and by uniform-opacity
		/// gradients painted as fills.
		/// </summary>
		private readonly SortedDictionary<double, ExtGState> fillAlphaStates = new SortedDictionary<double, ExtGState>();
		/// <summary>
		/// One state per distinct blend-mode string, matched by exact string equality.
		/// </summary>
		private readonly Dictionary<String, ExtGState> blendModeStates = new Dictionary<String, ExtGState>();
		/// <summary>
		/// A list rather than a map, because SetShading creates a new soft-mask state each time and
		/// never looks one up again.
		/// </summary>
		private readonly List<ExtGState> softMaskStates = new List<ExtGState>();
		/// <summary>
		/// Pattern resources in creation order; AddToDoc adds each one to the page unless the page
		/// already has that name.
		/// </summary>
		private readonly List<PatternResource> patterns = new List<PatternResource>();
		#endregion - Fields -

		#region - Nested Types -
		private sealed partial class ExtGState
		{
			#region - Fields -
			/// <summary>
			/// Each creating method sets only its own field here (FillAlpha, StrokeAlpha, BlendMode
			/// or SoftMask); the others stay null.
			/// </summary>
			public String Name = String.Empty;
			public String FillAlpha;
			public String StrokeAlpha;
			public String BlendMode;
			public String SoftMask;
			#endregion - Fields -
		}
		/// <summary>
		/// Name is the key used by SCN/scn in the content, and Content is the MakeShading text
		/// added verbatim as a document object.
		/// </summary>
		private sealed class PatternResource
		{
			#region - Fields -
			public String Name = String.Empty;
			public String Content = String.Empty;
			#endregion - Fields -
		}
		private sealed class Counters
		{
			#region - Fields -
			public int NextExtGStateIndex;
			/// <summary>
			/// Gradient patterns and the pattern inside soft-mask groups both draw from this
			/// counter, so each gets a distinct "_N" name.
			/// </summary>
			public int NextPatternIndex;
			#endregion - Fields -
		}
		#endregion - Nested Types -

		#region - Construction -
		/// <summary>
		/// The document is stored without a null check, so a null doc only fails once a method
		/// first reaches Doc.
		/// </summary>
		public PDFContent( Doc doc )
		{
#pragma warning disable CA1062
			this.Doc = doc;
#pragma warning restore CA1062
		}
		#endregion - Construction -

		#region - Instance Properties -
		public Doc Doc { get; }
		#endregion - Instance Properties -

		#region - Static Methods -
		/// <summary>
		/// Every number is formatted with the invariant culture, so the stream always uses '.' as
		/// the decimal separator; together with "R", the double text round-trips.
		/// </summary>
		private static IFormatProvider Invariant()
		{
			return NumberFormatInfo.InvariantInfo;
		}
		#endregion - Static Methods -

		#region - Instance Methods -
		[SuppressMessage( "Performance", "CA1822:Mark members as static" )]
		public PDFContent CreateSubContent()
		{
			// MemberwiseClone copies references, so the clone shares Doc, counters and all
			// resource collections. Resources registered through either object are emitted by
			// AddToDoc on either.
			var rv = (PDFContent)MemberwiseClone();
			rv.content = new StringBuilder();
			return rv;
		}
		/// <summary>
		/// Operands come before the operator, as content-stream syntax requires. Nothing is
		/// validated here, so callers must keep a legal order: path construction first, then one
		/// painting or clipping operator.
		/// </summary>
		public void Move( double x, double y )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} m\n", x, y );
		}
		public void Line( double x, double y )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} l\n", x, y );
		}
		public void Rect( double x, double y, double width, double height )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} re\n", x, y, width, height );
		}
		public void Bezier( double x1, double y1, double x2, double y2, double x3, double y3 )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} {4:R} {5:R} c\n", x1, y1, x2, y2, x3, y3 );
		}
		public void Close()
		{
			this.content.Append( "h\n" );
		}
		public void PaintNoOp()
		{
			this.content.Append( "n\n" );
		}
		public void Stroke()
		{
			this.content.Append( "S\n" );
		}
		public void Fill()
		{
			this.content.Append( "f\n" );
		}
		public void FillEvenOddRule()
		{
			this.content.Append( "f*\n" );
		}
		public void FillThenStroke()
		{
			this.content.Append( "B\n" );
		}
		public void FillThenStrokeEvenOddRule()
		{
			this.content.Append( "B*\n" );
		}
		/// <summary>
		/// W only marks the current path. Under PDF rules the clip takes effect at the next
		/// painting operator, typically PaintNoOp.
		/// </summary>
		public void Clip()
		{
			this.content.Append( "W\n" );
		}
		public void ClipEvenOddRule()
		{
			this.content.Append( "W*\n" );
		}
		/// <summary>
		/// SaveState and RestoreState must be balanced by the caller; nothing here tracks nesting
		/// depth.
		/// </summary>
		public void SaveState()
		{
			this.content.Append( "q\n" );
		}
		public void RestoreState()
		{
			this.content.Append( "Q\n" );
		}
		public void SetLineWidth( double lineWidth )
		{
			this.content.AppendFormat( Invariant(), "{0:R} w\n", lineWidth );
		}
		public void SetLineCap( int lineCap )
		{
			this.content.AppendFormat( Invariant(), "{0} J\n", lineCap );
		}
		/// <summary>
		/// Maps the SVG cap keywords to PDF cap codes 0 to 2. Any other string, null included,
		/// emits nothing and leaves the current cap in force.
		/// </summary>
		public void SetLineCap( String lineCap )
		{
			switch( lineCap )
			{
				case "butt": this.SetLineCap( 0 ); break;
				case "round": this.SetLineCap( 1 ); break;
				case "square": this.SetLineCap( 2 ); break;
			}
		}
		public void SetLineJoin( int lineJoin )
		{
			this.content.AppendFormat( Invariant(), "{0} j\n", lineJoin );
		}
		/// <summary>
		/// Same mapping for joins: miter 0, round 1, bevel 2. Any other string emits nothing.
		/// </summary>
		public void SetLineJoin( String lineJoin )
		{
			switch( lineJoin )
			{
				case "miter": this.SetLineJoin( 0 ); break;
				case "round": this.SetLineJoin( 1 ); break;
				case "bevel": this.SetLineJoin( 2 ); break;
			}
		}
		public void SetMiterLimit( double miterLimit )
		{
			this.content.AppendFormat( Invariant(), "{0:R} M\n", miterLimit );
		}
		/// <summary>
		/// The string is written verbatim with a zero phase, so it must already be a bracketed PDF
		/// array such as "[ 3 2 ]".
		/// </summary>
		public void LineDash( String dashArray )
		{
			this.content.Append( dashArray ).Append( " 0 d\n" );
		}
		/// <summary>
		/// Converts each dash with ToPixels and separates values by single spaces. For example,
		/// dashes 3 and 2 with offset 1 produce "[ 3 2] 1 d".
		/// </summary>
		public void LineDash( LengthAttribute[] dashes, LengthAttribute offset )
		{
			var dashArray = new StringBuilder( "[ " );
			var sum = 0.0;
			for( var pos = 0; pos < dashes.Length; pos++ )
			{
				if( pos > 0 ) dashArray.Append( ' ' );
				var dashLength = dashes[pos].ToPixels();
				dashArray.Append( dashLength.ToString( "R", Invariant() ) );
				sum += dashLength;
			}
			// An empty array, all-zero lengths or a NaN sum emit nothing, so the previous dash
			// pattern stays in effect.
			if( !(sum > 0) ) return;
			dashArray.Append( "] " );
			dashArray.Append( offset.ToPixels().ToString( "R", Invariant() ) );
			this.content.Append( dashArray.ToString() ).Append( " d\n" );
		}
		public void SetGrayStrokeColor( double g )
		{
			this.content.AppendFormat( Invariant(), "{0:R} G\n", g );
		}
		public void SetGrayNonStrokeColor( double g )
		{
			this.content.AppendFormat( Invariant(), "{0:R} g\n", g );
		}
		public void SetRGBStrokeColor( double r, double g, double b )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} RG\n", r, g, b );
		}
		public void SetRGBNonStrokeColor( double r, double g, double b )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} rg\n", r, g, b );
		}
		public void SetCMYKStrokeColor( double c, double m, double y, double k )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} K\n", c, m, y, k );
		}
		public void SetCMYKNonStrokeColor( double c, double m, double y, double k )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} k\n", c, m, y, k );
		}
		public void Transform( double a, double b, double c, double d, double e, double f )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} {4:R} {5:R} cm\n", a, b, c, d, e, f );
		}
		public void Transform( String transform )
		{
			this.content.Append( transform ).Append( " cm\n" );
		}
		/// <summary>
		/// The matrix fields are taken in order 00, 01, 10, 11, 20, 21 as the cm operands a to f,
		/// so Matrix20 and Matrix21 become the translation e and f.
		/// </summary>
		public void Transform( MatrixD transform )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} {4:R} {5:R} cm\n", transform.Matrix00, transform.Matrix01, transform.Matrix10, transform.Matrix11, transform.Matrix20, transform.Matrix21 );
		}
		/// <summary>
		/// Approximates an elliptical arc with radii width and height around (x, y) using exactly
		/// seven cubic Bezier segments, whatever the sweep. All three angles are given in degrees.
		/// </summary>
		public void Arc( double startAngle, double endAngle, double x, double y, double width, double height, double rotation, bool newPath )
		{
			const int pointCount = 22;
			const int pointsPerSegment = 3;
			rotation = rotation * Math.PI / 180.0;
			startAngle = startAngle * Math.PI / 180.0;
			endAngle = endAngle * Math.PI / 180.0;
			// For a sweep of 0 to 90 degrees, step ≈ 0.2244 rad, and handle equals 4/3·tan(step/4)
			// ≈ 0.0749. That is the usual control-arm length for a circular Bezier segment.
			var step = (endAngle - startAngle) / 7.0;
			var handle = 4.0 * (1.0 - Math.Cos( step / 2.0 )) / (3.0 * Math.Sin( step / 2.0 ));
			// There are 22 points: 8 on-curve endpoints at indices 0, 3, …, 21, plus two control
			// points between each adjacent pair.
			var xs = new double[pointCount];
			var ys = new double[pointCount];
			for( var i = 0; i < 8; i++ )
			{
				var j = i * pointsPerSegment;
				var cos = Math.Cos( i * step + startAngle );
				var sin = Math.Sin( i * step + startAngle );
				xs[j] = width * cos;
				ys[j] = height * sin;
				var dx = handle * width * sin;
				var dy = handle * height * cos;
				// Control points lie along the ellipse tangent (−w·sin, h·cos): forward after an
				// endpoint and backward before it. The guards skip the nonexistent control after
				// index 21 and before index 0.
				if( j + 1 < pointCount ) xs[j + 1] = xs[j] - dx;
				if( j + 1 < pointCount ) ys[j + 1] = ys[j] + dy;
				if( j > 0 ) xs[j - 1] = xs[j] + dx;
				if( j > 0 ) ys[j - 1] = ys[j] - dy;
			}
			var cosRotation = Math.Cos( rotation );
			var sinRotation = Math.Sin( rotation );
			for( var i = 0; i < pointCount; i++ )
			{
				// Points are built around the origin, then rotated by the rotation angle and moved
				// to the centre (x, y).
				var rotatedX = xs[i] * cosRotation - ys[i] * sinRotation + x;
				var rotatedY = xs[i] * sinRotation + ys[i] * cosRotation + y;
				xs[i] = rotatedX;
				ys[i] = rotatedY;
			}
			// When newPath is false, the first curve starts from whatever current point the path
			// already has.
			if( newPath ) this.Move( xs[0], ys[0] );
			for( var i = 0; i < 7; i++ )
			{
				var j = i * pointsPerSegment;
				this.Bezier( xs[j + 1], ys[j + 1], xs[j + 2], ys[j + 2], xs[j + 3], ys[j + 3] );
			}
		}
		/// <summary>
		/// Copies only the operator text. A sub-content from CreateSubContent has already put its
		/// resources into the shared collections.
		/// </summary>
		public void AddContent( PDFContent content )
		{
			this.content.Append( content.content.ToString() );
		}
		public void AddContent( String rawContent )
		{
			this.content.Append( rawContent );
			// A newline is added when missing, so the next operator is not joined to the last raw
			// token; empty input adds nothing.
			if( rawContent.Length > 0 && !rawContent.EndsWith( "\n", StringComparison.Ordinal ) ) this.content.Append( '\n' );
		}
		[SuppressMessage( "Style", "IDE0047:Remove unnecessary parentheses" )]
		private void AddExtGStates( IEnumerable<ExtGState> states )
		{
			foreach( var item in states )
			{
				var infoCode = "/ExtGState<</" + item.Name + "0";
				if( this.Doc.GetInfoInt( Doc.Page, infoCode ) != 0 ) continue;
				var xId = this.Doc.AddObject( item.gqc() );
				this.Doc.SetInfo( Doc.Page, infoCode, xId );
			}
		}
		[SuppressMessage( "Style", "IDE0047:Remove unnecessary parentheses" )]
		private void AddPatterns( IEnumerable<PatternResource> resources )
		{
			foreach( var item in resources )
			{
				var str = "/Pattern<</" + item.Name + "0";
				if( this.Doc.GetInfoInt( Doc.Page, str ) != 0 ) continue;
				var xId = this.Doc.AddObject( item.Content );
				this.Doc.SetInfo( Doc.Page, str, xId );
			}
		}
		private void SetTransparencyGroup()
		{
			// GC.KeepAlive keeps Doc reachable until the XUtils call on its mDoc has finished.
			XUtils.SetTransparencyGroupToDeviceRGB( this.Doc.mDoc, Doc.Page );
			GC.KeepAlive( this.Doc );
		}
		/// <summary>
		/// Call once drawing is complete. Resources are written before the contents, so every name
		/// used in the stream resolves on the page. The text then goes under /Contents of the
		/// object whose id FrameRect returns.
		/// </summary>
		public void AddToDoc()
		{
			// A page is created first when none exists, because every later step writes to
			// Doc.Page.
			if( this.Doc.PageCount == 0 ) this.Doc.Page = this.Doc.AddPage();
			this.SetTransparencyGroup();
			this.AddExtGStates( this.fillAlphaStates.Values );
			this.AddExtGStates( this.strokeAlphaStates.Values );
			this.AddExtGStates( this.blendModeStates.Values );
			this.AddExtGStates( this.softMaskStates );
			this.AddPatterns( this.patterns );
			var infoInt = this.Doc.FrameRect();
			this.Doc.SetInfo( infoInt, "/Contents", this.content.ToString() );
		}
		public void SetNonStrokeAlpha( double alpha )
		{
			// For example, 0.333333333 becomes 0.33333, and 0.3333349 maps to the same state.
			alpha = Math.Round( alpha, 5 );
			if( !this.fillAlphaStates.TryGetValue( alpha, out var state ) )
			{
				// Before any fill-alpha state exists, an alpha of 1 or above (or NaN) is skipped,
				// since the default is opaque. Once a state exists, even 1.0 gets its own state,
				// so later calls can return to full opacity.
				if( this.fillAlphaStates.Count <= 0 && !(alpha < 1.0) ) return;
				state = new ExtGState();
				state.Name = this.NextExtGStateName();
				state.FillAlpha = alpha.ToString( "R", Invariant() );
				this.fillAlphaStates.Add( alpha, state );
			}
			this.content.Append( '/' ).Append( state.Name ).Append( " gs\n" );
		}
		public void SetStrokeAlpha( double alpha )
		{
			alpha = Math.Round( alpha, 5 );
			if( !this.strokeAlphaStates.TryGetValue( alpha, out var state ) )
			{
				// Same rule as SetNonStrokeAlpha, applied to the stroke table.
				if( this.strokeAlphaStates.Count <= 0 && !(alpha < 1.0) ) return;
				state = new ExtGState();
				state.Name = this.NextExtGStateName();
				state.StrokeAlpha = alpha.ToString( "R", Invariant() );
				this.strokeAlphaStates.Add( alpha, state );
			}
			this.content.Append( '/' ).Append( state.Name ).Append( " gs\n" );
		}
		public void SetBlendMode( String blend )
		{
			if( !this.blendModeStates.TryGetValue( blend, out var state ) )
			{
				// "Normal" is skipped only until some blend state exists; after that it gets a
				// state so it can override an earlier mode.
				if( this.blendModeStates.Count <= 0 && blend == "Normal" ) return;
				state = new ExtGState { Name = this.NextExtGStateName(), BlendMode = blend };
				this.blendModeStates.Add( blend, state );
			}
			this.content.Append( '/' ).Append( state.Name ).Append( " gs\n" );
		}
		private String NextExtGStateName()
		{
			// Probes names from the counter upward and takes the first one the page lacks. With
			// counter 0 and "_0" and "_1" already on the page, it returns "_2" and stores 3.
			var num = this.counters.NextExtGStateIndex;
			while( true )
			{
				var str = "_" + num.ToString( Invariant() );
				if( this.Doc.GetInfo( Doc.Page, "/ExtGState<</" + str ) == String.Empty )
				{
					this.counters.NextExtGStateIndex = num + 1;
					return str;
				}
				num++;
			}
		}
		public void SetRenderingIntent( String intent )
		{
			// The intent name is written unchecked after a slash, e.g. "/Perceptual ri".
			this.content.Append( '/' ).Append( intent ).Append( " ri\n" );
		}
		public void DoImage( int imageID )
		{
			// Reads the image's /Parent id, then searches the page's XObject resource dictionary
			// for an entry referencing that id. If none is found, or there is no dictionary,
			// nothing is emitted. int.Parse throws when /Parent is not an integer.
			var parent = int.Parse( this.Doc.GetInfo( imageID, "/Parent" ), NumberFormatInfo.InvariantInfo );
			var info = this.Doc.GetInfo( Doc.Page, "/Resources<</XObject" );
			var nameToUse = String.Empty;
			var atom = Atoms.Atom.FromString( info ) as Atoms.DictAtom;
			if( atom != null )
			{
				foreach( var entry in atom )
				{
					var atomToCheck = entry.Value as Atoms.RefAtom;
					if( atomToCheck == null || atomToCheck.ID != parent ) continue;
					nameToUse = entry.Key;
					break;
				}
			}
			if( nameToUse != String.Empty ) this.content.Append( '/' ).Append( nameToUse ).Append( " Do\n" );
		}
		/// <summary>
		/// BeginText and EndText must bracket the text operators below; nothing enforces this.
		/// </summary>
		public void BeginText()
		{
			this.content.Append( "BT\n" );
		}
		public void EndText()
		{
			this.content.Append( "ET\n" );
		}
		public void SetTextRenderingMode( TextRenderingMode textRenderingMode )
		{
			// The "D" format writes the enum's integer value, so Invisible gives "3 Tr".
			this.content.AppendFormat( Invariant(), "{0:D} Tr\n", textRenderingMode );
		}
		public void SetCharacterSpacing( double characterSpacing )
		{
			this.content.AppendFormat( Invariant(), "{0:R} Tc\n", characterSpacing );
		}
		public void SetWordSpacing( double wordSpacing )
		{
			this.content.AppendFormat( Invariant(), "{0:R} Tw\n", wordSpacing );
		}
		public void SetHorizontalScaling( double horizontalScaling )
		{
			this.content.AppendFormat( Invariant(), "{0:R} Tz\n", horizontalScaling );
		}
		public void SetTextLeading( double textLeading )
		{
			this.content.AppendFormat( Invariant(), "{0:R} TL\n", textLeading );
		}
		public void SetTextRise( double textRise )
		{
			this.content.AppendFormat( Invariant(), "{0:R} Ts\n", textRise );
		}
		public void ShowTextString( String text )
		{
			// Backslashes are escaped first, so the ones added for parentheses are not doubled.
			// For example, a(b)\ becomes a\(b\)\\.
			this.content.AppendFormat( "({0}) Tj\n", text.Replace( "\\", "\\\\" ).Replace( "(", "\\(" ).Replace( ")", "\\)" ) );
		}
		public void SetFont( int fontId, double fontSize )
		{
			// Reuses any font-resource key already referencing fontId. Otherwise it adds "/F" plus
			// the id to the dictionary (creating one if needed) and writes it back. For example,
			// font 12 at size 10 emits "/F12 10 Tf".
			var info = this.Doc.GetInfo( Doc.Page, "/Resources<</Font" );
			var atomName = String.Empty;
			var atom = Atoms.Atom.FromString( info ) as Atoms.DictAtom;
			Atoms.RefAtom refAtom;
			if( atom != null )
			{
				foreach( var entry in atom )
				{
					refAtom = entry.Value as Atoms.RefAtom;
					if( refAtom == null || refAtom.ID != fontId ) continue;
					atomName = entry.Key;
					break;
				}
			}
			if( atomName == String.Empty )
			{
				if( atom == null ) atom = new Atoms.DictAtom();
				var atom2 = new Atoms.RefAtom();
				atom2.ID = fontId;
				atomName = "/F" + fontId.ToString( Invariant() );
				atom.Add( atomName, atom2 );
				this.Doc.SetInfo( Doc.Page, "/Resources<</Font", atom.ToString() );
			}
			this.content.AppendFormat( Invariant(), "{0} {1:R} Tf\n", atomName, fontSize );
		}
		public void SetTextMatrix( double a, double b, double c, double d, double x, double y )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} {4:R} {5:R} Tm\n", a, b, c, d, x, y );
		}
		public void NextLine()
		{
			this.content.Append( "T*\n" );
		}
		public void TextMove( double deltaX, double deltaY )
		{
			this.content.AppendFormat( Invariant(), "{0:R} {1:R} Td\n", deltaX, deltaY );
		}
		/// <summary>
		/// Returns false when no pattern is set: a single stop, an unknown gradient type, or a zero
		/// uniform opacity. color and oAlpha then let the caller paint solid. An input animated of
		/// true disables soft masks; on output it is true only when a soft mask was emitted.
		/// </summary>
		public bool SetShading( Gradient gradient, bool stroke, ref Boolean animated, out ColorAttribute color, out Double oAlpha )
		{
			PatternResource pattern;
			XRect targetBbox;
			int index;
			var sGradient = MakeShading( gradient, !animated, out var animationSource, out color, out oAlpha );
			if( sGradient == null )
			{
				animated = false;
				return false;
			}
			// The mask shading becomes an object inside an XObject group sized to the target box.
			// A new ExtGState points its SoftMask at that group, and its gs is emitted before the
			// pattern, so it governs the following paint.
			if( animationSource != null )
			{
				var shadingId = this.Doc.AddObject( animationSource );
				var prefix = "_";
				index = this.counters.NextPatternIndex;
				this.counters.NextPatternIndex = index + 1;
				var patternName = prefix + index.ToString( Invariant() );
				targetBbox = gradient.TargetBBox;
				var groupId = this.Doc.AddObject( "/Type/XObject" );
				this.Doc.SetInfo( groupId, "/BBox", targetBbox.String );
				this.Doc.SetInfo( groupId, "/Pattern<</" + patternName + "0", shadingId );
				var groupContent = String.Format( Invariant(), "{0} 0 0 Do", new Object[] { patternName, targetBbox.Left, targetBbox.Bottom, targetBbox.Width, targetBbox.Height } );
				this.Doc.SetInfo( groupId, "/Contents", groupContent );
				var item = new ExtGState();
				item.Name = this.NextExtGStateName();
				item.SoftMask = String.Format( Invariant(), "{0}", new Object[] { groupId } );
				this.softMaskStates.Add( item );
				this.content.Append( '/' ).Append( item.Name ).Append( " gs\n" );
				animated = true;
			}
			else
			{
				animated = false;
				// A positive uniform opacity selects an alpha state. Zero returns false because
				// the paint would be invisible. A negative value means no uniform opacity, so no
				// alpha state is emitted.
				if( oAlpha > 0.0 )
				{
					if( stroke )
					{
						this.SetStrokeAlpha( oAlpha );
					}
					else
					{
						this.SetNonStrokeAlpha( oAlpha );
					}
				}
				else if( oAlpha == 0 ) return false;
			}
			// Selects the Pattern colour space and then the new "_N" pattern: uppercase operators
			// for stroking, lowercase for filling.
			pattern = new PatternResource();
			var namePrefix = "_";
			index = this.counters.NextPatternIndex;
			this.counters.NextPatternIndex = index + 1;
			pattern.Name = namePrefix + index.ToString( Invariant() );
			pattern.Content = sGradient;
			this.patterns.Add( pattern );
			if( stroke )
			{
				this.content.Append( "/Pattern CS /" ).Append( pattern.Name ).Append( " SCN\n" );
			}
			else
			{
				this.content.Append( "/Pattern cs /" ).Append( pattern.Name ).Append( " scn\n" );
			}
			return true;
		}
		/// <summary>
		/// Returns a pattern body: the gradient's transform as a cm line, then a shading
		/// dictionary. The colours use a stitching function with one linear segment per rising pair
		/// of stops. maskShading is set only when masks are allowed and stop opacities differ.
		/// </summary>
		private static String MakeShading( Gradient gradient, bool allowMask, out String maskShading, out ColorAttribute color, out Double alpha )
		{
			//* pick off the simple case
			var stops = gradient.GetUpdatedStops();
			// A single stop has no gradient, so its colour and opacity go back for a solid paint.
			if( stops.Count == 1 )
			{
				color = stops[0].Color;
				alpha = stops[0].Opacity;
				maskShading = null;
				return null;
			}
			color = null;
			alpha = -1;
			maskShading = null;
			//* if the gradient has at least two stops we can try converting it
			if( stops.Count <= 1 ) return null;

			//* insert the matrix to go from the gradient back to user space
			int index;
			var sb = new StringBuilder();
			var mx = gradient.TransformMatrix;
			sb.AppendFormat( Invariant(), "{0:R} {1:R} {2:R} {3:R} {4:R} {5:R} cm\n",
				mx.Matrix00, mx.Matrix01, mx.Matrix10, mx.Matrix11, mx.Matrix20, mx.Matrix21 );
			// start marks the end of the cm line, so the mask shading can reuse the dictionary
			// text after it.
			var start = sb.Length;

			//* handle LinearGradient
			Int32 j;
			if( gradient is LinearGradient linearGradient )
			{
				sb.AppendFormat( Invariant(), "/ShadingType 2 /Coords[ {0} {1} {2} {3} ]",
					linearGradient.x1, linearGradient.y1, linearGradient.x2, linearGradient.y2 );
			}
			//* handle RadialGradient
			else if( gradient is RadialGradient radialGradient )
			{
				// Coordinates run from the focal point with radius 0 to the outer circle, in
				// type-3 order x0 y0 r0 x1 y1 r1.
				sb.AppendFormat( Invariant(), "/ShadingType 3 /Coords[ {0} {1} {2} {3} {4} {5} ]", radialGradient.fx, radialGradient.fy,
					0, radialGradient.cx, radialGradient.cy, radialGradient.r );
			}
			//* bail - unknown gradient type
			else return null;

			sb.Append( "/Domain[ 0 1 ]/Function<</FunctionType 3/Domain[ 0 1 ]/Bounds[ " );
			// Interior offsets become Bounds, skipping any that do not exceed the previous one.
			// For offsets 0, 0.5 and 1 this gives Bounds[ 0.5 ], Encode[ 0 1 0 1 ] and two
			// functions.
			for( index = 1; index < (stops.Count - 1); ++index )
			{
				if( index <= 1 ) sb.Append( stops[index].Offset.ToString( "R", Invariant() ) );
				else if( stops[index].Offset > stops[index - 1].Offset )
				{
					sb.Append( ' ' );
					sb.Append( stops[index].Offset.ToString( "R", Invariant() ) );
				}
			}
			sb.Append( "]/Encode[ " );

			//* insert a list of encode values for our functions
			for( j = 0; j < (stops.Count - 1); ++j )
			{
				if( j <= 0 ) sb.Append( "0 1" );
				else if( stops[j].Offset < stops[j + 1].Offset ) sb.Append( " 0 1" );
			}

			//* close off the array
			sb.Append( " ]/Functions[ " );

			//* generate the functions
			var length2 = sb.Length;
			// When masks are not allowed, the opacity scan is skipped, and alpha stays the last
			// stop's opacity.
			var varyingAlpha = !allowMask;
			alpha = stops[stops.Count - 1].Opacity;

			for( var h = 0; h < (stops.Count - 1); ++h )
			{
				var offset = stops[h].Offset;
				if( !(offset < stops[h + 1].Offset) ) continue;
				// A negative opacity counts as unspecified. An unset alpha adopts the first
				// specified opacity it meets, and a second different specified opacity marks the
				// gradient as varying.
				if( !varyingAlpha && stops[h].Opacity != alpha )
				{
					if( !(alpha >= 0.0) )
					{
						alpha = stops[h].Opacity;
					}
					else if( stops[h].Opacity >= 0.0 ) varyingAlpha = true;
				}
				if( h > 0 ) sb.Append( ' ' );
				var color1 = stops[h].Color;
				var color2 = stops[h + 1].Color;
				sb.AppendFormat( Invariant(),
					"<</FunctionType 2/C0[ {0:R} {1:R} {2:R} ]/C1[ {3:R} {4:R} {5:R} ]/Domain[ 0 1 ]/N 1>>",
					color1.Red, color1.Green, color1.Blue, color2.Red, color2.Green, color2.Blue );
			}

			//* close off the array
			sb.Append( "]>>/Extend[ true true ]>>" );
			var render = sb.ToString();

			//* return early if the opacity does not vary across the stops
			if( !allowMask || !varyingAlpha ) return render;

			//* build a gray shading that carries the opacities
			alpha = -1;
			// Resetting alpha to −1 tells SetShading there is no uniform opacity to apply.
			var targetBbox = gradient.TargetBBox;
			sb.Length = 0;
			sb.AppendFormat( Invariant(),
				"/ShadingType 1/Domain[0 1 0 1]/ColorSpace/DeviceGray/BBox[{0} {1} {2} {3}]/Matrix[1 0 0 1 0 1]",
				targetBbox.Left, targetBbox.Bottom, targetBbox.Left + targetBbox.Width, targetBbox.Bottom + targetBbox.Height );

			//* reuse the shading type, coordinates, domain and encode values
			sb.Append( render, start, length2 - start );

			for( index = 0; index < (stops.Count - 1); ++index )
			{
				if( !(stops[index].Offset < stops[index + 1].Offset) ) continue;
				if( index > 0 ) sb.Append( ' ' );

				var opacity = stops[index].Opacity;
				var opacity1 = stops[index + 1].Opacity;
				// Unspecified (negative) opacities become 1, i.e. fully opaque in the gray mask.
				sb.AppendFormat( Invariant(), "0 1 {0:R} {1:R}", (opacity >= 0.0 ? opacity : 1.0), (opacity1 >= 0.0 ? opacity1 : 1.0) );
			}

			maskShading = sb.ToString();
			return render;
		}
		/// <summary>
		/// Members are numbered 0 to 7 in the order of the PDF Tr operand codes, which
		/// SetTextRenderingMode writes as integers.
		/// </summary>
		public enum TextRenderingMode
		{
			FillText,
			StrokeText,
			FillThenStrokeText,
			Invisible,
			FillTextAndAddForClipping,
			StrokeTextAndAddForClipping,
			FillThenStrokeTextAndAddForClipping,
			AddForClipping
		}
		#endregion - Instance Methods -
	}
}
