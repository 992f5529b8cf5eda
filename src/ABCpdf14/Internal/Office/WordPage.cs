/*
 * Builds the Word section settings for one PDF page. The constructor picks a page box, converts
 * its size (swapped for 90/270 rotation and capped at 1584 per side), builds the drawing
 * transforms and pushes them back into the PageInfo. SetLayout then snaps the margins and adjusts
 * the column rectangles. Serialize, which needs Parent set first, writes them as sectPr, pgSz,
 * pgMar and cols elements.
 */
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
using System;
using System.Diagnostics;
using System.Xml;
namespace WebAlvetor.ABCpdf14.Internal.Office
{
	internal sealed class WordPage : IDisposable
	{
		public WordPage( PageInfo inPage, int inPageNo, double resScaleX, double resScaleY )
		{
			Page inObject = inPage.Page;
			iPageNo	= inPageNo;
			int rot	= inObject.Rotation;
			Debug.Assert( ( ( rot == 0 ) || ( rot == 90 ) || ( rot == 180 ) || ( rot == 270 ) ) && ( ( rot % 90 ) == 0 ) );
			// Quarter-turn rotations swap width and height everywhere below, both when sizing and
			// when writing the landscape attribute.
			iIsRot	= ( ( ( rot == 90 ) || ( rot == 270 ) ) ? true : false );
			// Compute_MediaBox must run first, since Compute_Xform reads iBadTwips and iIsRot.
			XRect mediaBox	= Compute_MediaBox( inPage, inObject );
			Compute_Xform( inPage.Matrix, mediaBox, resScaleX, resScaleY );
			// layout
			var boundBox	= XRect.FromLbwh( iBadTwips.Left, iBadTwips.Bottom, iBadTwips.Width, iBadTwips.Height );
			// SetLayout fills the margin rect later, so this crop box holds the margin rect as it
			// stands when the constructor runs.
			var cropBox	= XRect.FromLbwh( iTwipMarginsSensible.Left, iTwipMarginsSensible.Bottom, iTwipMarginsSensible.Width, iTwipMarginsSensible.Height );
			inPage.Update( iTransform, boundBox, cropBox );
		}
		public void Dispose()
		{
		}
		/// <summary>
		/// The coordinate height comes from the bleed box when present, else the media box. The
		/// returned rect is the crop box (or media box), narrowed by any trim and art boxes.
		/// </summary>
		private XRect Compute_MediaBox( PageInfo inPageInfo, Page inPage )
		{
			if ( inPage.BleedBox != null )
			{
				iCoords	= new WordCoords( inPage.BleedBox.Height );
			}
			else if ( inPage.MediaBox != null )
			{
				iCoords	= new WordCoords( inPage.MediaBox.Height );
			}
			XRect rc	= ( ( inPage.CropBox == null ) ? inPage.MediaBox : inPage.CropBox );
			if ( rc == null )
			{
				// A page with neither crop box nor media box cannot be laid out.
				throw new InvalidOperationException( $"Assertion failed: rc({rc}) != null" );
			}
			if ( inPage.TrimBox != null )
			{
				rc.Intersect( inPage.TrimBox );
			}
			if ( inPage.ArtBox != null )
			{
				rc.Intersect( inPage.ArtBox );
			}
			iBadTwips	= Compute_TwipsAndLimit( rc, inPage );
			return rc;
		}
		/// <summary>
		/// Scales by UserUnit, swaps sides for rotation and caps each side at 1584. For example,
		/// 612x792 unrotated gives 612x792, rotated gives 792x612, and 2000x3000 gives 1584x1584.
		/// An empty or missing rect yields null.
		/// </summary>
		private XRect Compute_TwipsAndLimit( XRect inRect, Page inPage )
		{
			if ( ( inRect != null ) && ( inRect.Width > 0.0 ) && ( inRect.Height > 0.0 ) )
			{
				double userUnit	= inPage.UserUnit;
				double rcW	= inRect.Width * userUnit;
				double rcH	= inRect.Height * userUnit;
				double goodW	= Math.Min( 1584, ( iIsRot ? rcH : rcW ) );
				double goodH	= Math.Min( 1584, ( iIsRot ? rcW : rcH ) );
				return XRect.FromLbwh( inRect.Left * userUnit, inRect.Bottom * userUnit, goodW, goodH );
			}
			return null;
		}
		private void Compute_Xform( XTransform inMatrix, XRect inRect, double resScaleX, double resScaleY )
		{
			iTransform	= new MatrixD( resScaleX, 0, 0, resScaleY, 0, 0 );
			// Swapping back undoes the rotation swap, so the comparison is made in the page's own
			// orientation.
			double goodW	= ( iIsRot ? iBadTwips.Height : iBadTwips.Width );
			double goodH	= ( iIsRot ? iBadTwips.Width : iBadTwips.Height );
			if ( ( inRect.Width != goodW ) || ( inRect.Height != goodH ) )
			{
				// Shrinks content to the capped size. For example, a 2000-wide page capped to 1584
				// scales x by 0.792.
				iTransform.PostScale( goodW / inRect.Width, goodH / inRect.Height );
			}
			// The external transform is captured before the page matrix is applied, so it holds
			// only resolution and size scaling.
			iExternalTransform	= iTransform.Clone();
			iTransform.PostMultiply( inMatrix.mTrans, inMatrix );
		}
		public void SetLayout( PageLayout inPageLayout )
		{
			// margins
			iColumns	= inPageLayout.ReleaseColumns();
			Compute_Margins( inPageLayout.MarginTop, inPageLayout.MarginBottom, inPageLayout.MarginLeft, inPageLayout.MarginRight );
			Compute_Columns();
		}
		private void Compute_Margins( double marginTop, double marginBottom, double marginLeft, double marginRight )
		{
			// Right and bottom margins count at half their value before snapping.
			marginRight	*= 0.5;
			marginBottom	*= 0.5;
			if ( marginTop > 18 )
			{
				// Margins above 18 round down to a multiple of 18, capped at 72. For example, 50
				// gives 36 and 200 gives 72. Margins of 18 or less leave the field unchanged.
				iTwipMarginsSensible.Top	= Math.Min( (int)( marginTop / 18 ) * 18, 72 );
			}
			if ( marginLeft > 18 )
			{
				iTwipMarginsSensible.Left	= Math.Min( (int)( marginLeft / 18 ) * 18, 72 );
			}
			if ( marginRight > 18 )
			{
				iTwipMarginsSensible.Right	= Math.Min( (int)( marginRight / 18 ) * 18, 72 );
			}
			if ( marginBottom > 18 )
			{
				iTwipMarginsSensible.Bottom	= Math.Min( (int)( marginBottom / 18 ) * 18, 72 );
			}
		}
		/// <summary>
		/// Assumes ReleaseColumns returned an array. A single column passes through both the first
		/// and last branches.
		/// </summary>
		private void Compute_Columns()
		{
			if ( iColumns.Length != 0 )
			{
				for ( int i = 0; i < iColumns.Length; i++ )
				{
					if ( i == 0 )
					{
						iColumns[ i ].Bottom	= MarginTop;
						iColumns[ i ].Left	= MarginLeft;
						if ( iColumns.Length > 1 )
						{
							// Widens a column's right edge by up to 3 while staying at least 1
							// short of the next column's left. For example, right 100 with next
							// left 102 gives 101.
							iColumns[ i ].Right	= Math.Min( iColumns[ i + 1 ].Left - 1.0, iColumns[ i ].Right + 3.0 );
						}
					}
					if ( i == ( iColumns.Length - 1 ) )
					{
						// The last column reaches the right margin.
						iColumns[ i ].Right	= ( Width - MarginRight );
						iColumns[ i ].Top	= ( Height - MarginBottom );
					}
					if ( ( i > 0 ) && ( i < ( iColumns.Length - 1 ) ) )
					{
						iColumns[ i ].Right	= Math.Min( iColumns[ i + 1 ].Left - 1.0, iColumns[ i ].Right + 3.0 );
					}
				}
			}
		}
		public void Serialize( OpenXmlFactory factory, XmlDocument inDoc )
		{
			XmlElement iSec	= factory.NewElement( inDoc, Parent, factory.NewParam( "wsp:sectPr" ) );
			// Page size uses ToTwipsU while margins and columns use ToTwips.
			XmlElement iPgSz	= factory.NewElementWithAttributes( inDoc, iSec, factory.NewParam( "w:pgSz" ), factory.NewParam( "w:w", TextUtils.MakeString( (double)WordCoords.ToTwipsU( Width ) ) ), factory.NewParam( "w:h", TextUtils.MakeString( (double)WordCoords.ToTwipsU( Height ) ) ), factory.NewParam( "w:code", TextUtils.MakeString( iPaperCode ) ) );
			if ( iIsRot )
			{
				iPgSz.SetAttributeNode( factory.NewAttribute( inDoc, "w:orient", "landscape" ) );
			}
			factory.NewElementWithAttributes( inDoc, iSec, factory.NewParam( "w:pgMar" ), factory.NewParam( "w:top", TextUtils.MakeString( (double)WordCoords.ToTwips( MarginTop ) ) ), factory.NewParam( "w:right", TextUtils.MakeString( (double)WordCoords.ToTwips( MarginRight ) ) ), factory.NewParam( "w:bottom", TextUtils.MakeString( (double)WordCoords.ToTwips( MarginBottom ) ) ), factory.NewParam( "w:left", TextUtils.MakeString( (double)WordCoords.ToTwips( MarginLeft ) ) ), factory.NewParam( "w:header", "0" ), factory.NewParam( "w:footer", "0" ), factory.NewParam( "w:gutter", "0" ) );
			Serialize_Columns( factory, iSec, inDoc );
		}
		private void Serialize_Columns( OpenXmlFactory inFactory, XmlElement inSec, XmlDocument inDoc )
		{
			// Only two or more columns are written. A single column leaves Word's default layout.
			if ( ( iColumns != null ) && ( iColumns.Length > 1 ) )
			{
				XmlElement iCols	= inFactory.NewElementWithAttributes( inDoc, inSec, inFactory.NewParam( "w:cols" ) );
				iCols.SetAttributeNode( inFactory.NewAttribute( inDoc, "w:num", TextUtils.MakeString( iColumns.Length ) ) );
				iCols.SetAttributeNode( inFactory.NewAttribute( inDoc, "w:equalWidth", "0" ) );
				for ( int i = 0; i < iColumns.Length; i++ )
				{
					XmlElement iCol	= inFactory.NewElementWithAttributes( inDoc, iCols, inFactory.NewParam( "w:col" ), inFactory.NewParam( "w:w", TextUtils.MakeString( (double)WordCoords.ToTwips( iColumns[ i ].Width ) ) ) );
					if ( i != ( iColumns.Length - 1 ) )
					{
						// Spacing is the gap to the next column, so the last column has none.
						iCol.SetAttributeNode( inFactory.NewAttribute( inDoc, "w:space", TextUtils.MakeString( (double)WordCoords.ToTwips( iColumns[ i + 1 ].Left - iColumns[ i ].Right ) ) ) );
					}
				}
			}
		}

		public double MarginLeft
		{
			get
			{
				return iTwipMarginsSensible.Left;
			}
		}
		public double MarginRight
		{
			get
			{
				return iTwipMarginsSensible.Right;
			}
		}
		public double MarginTop
		{
			get
			{
				return iTwipMarginsSensible.Top;
			}
		}
		public double MarginBottom
		{
			get
			{
				return iTwipMarginsSensible.Bottom;
			}
		}
		/// <summary>
		/// Width and Height are the capped size after the rotation swap.
		/// </summary>
		public double Width
		{
			get
			{
				return iBadTwips.Width;
			}
		}
		public double Height
		{
			get
			{
				return iBadTwips.Height;
			}
		}
		public WordCoords Coords
		{
			get
			{
				return iCoords;
			}
		}
		public XmlElement Parent
		{
			get
			{
				return iParent;
			}
			set
			{
				iParent	= value;
			}
		}
		public MatrixD Transform
		{
			get
			{
				return iTransform;
			}
		}
		public MatrixD ExternalTransform
		{
			get
			{
				return iExternalTransform;
			}
		}
		public XRect[] Columns
		{
			get
			{
				return iColumns;
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int iPageNo;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int iPaperCode	= 1;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool iIsRot;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XmlElement iParent;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private WordCoords iCoords	= new WordCoords();
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XRect iBadTwips	= new XRect();
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XRect iTwipMarginsSensible	= new XRect();
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private MatrixD iTransform;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private MatrixD iExternalTransform;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XRect[] iColumns;
	}
}
