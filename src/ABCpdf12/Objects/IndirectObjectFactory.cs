/*
 * Wraps a native indirect object in the managed class that matches its reported type, and records
 * the type it was created as. The public Create reads the type once, dispatches through the
 * private switch, then stamps mCreationType on the result. Copy and Transcode first derive a new
 * native object, by cloning or transcoding, then build its wrapper through the same Create path.
 */
using WebAlvetor.ABCpdf14.Internal;
#pragma warning disable

namespace WebAlvetor.ABCpdf12.Objects
{
	static class IndirectObjectFactory
	{
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx type = inIndirectObject.TypeEx;
			// The single ObjectTypeEx read here drives both the dispatch and the recorded creation
			// type, so the two always agree.
			IndirectObject iTemp = Create(inIndirectObject, inObjects, type);
			iTemp.mCreationType = type.Type;
			return iTemp;
		}

		static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects, ObjectTypeEx type)
		{
			switch (type.Type)
			{
				case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page: return new Page(inIndirectObject, inObjects);
				// Annotations go through the Annotation.Create factory instead of a constructor.
				case ObjectType.Annotation: return Annotation.Create(inIndirectObject, inObjects);
				case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
				// Gecko and Layer both get the plain Layer wrapper.
				case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
				// Grid, EPS, XRef, ObjStm, tiling patterns, stream shadings and stream functions
				// have no class of their own and get the generic StreamObject.
				case ObjectType.Grid: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace: return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile: return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState: return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject: return new FormXObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FileSpecification: return new FileSpecification(inIndirectObject, inObjects);
				case ObjectType.EmbeddedFile: return new EmbeddedFile(inIndirectObject, inObjects);
				case ObjectType.Metadata: return new Metadata(inIndirectObject, inObjects);
				case ObjectType.D3DStream: return new D3DStream(inIndirectObject, inObjects);
			}
			// Any type not listed above falls back here: stream objects become StreamObject,
			// everything else the base IndirectObject.
			if (!type.IsStreamObj) return new IndirectObject(inIndirectObject, inObjects);
			return new StreamObject(inIndirectObject, inObjects);
		}

        internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			// The clone is wrapped with a null ObjectSoup, so the copy belongs to no soup.
			return Create(inIndirectObject.Clone(), null);
		}

        internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			NIndirectObject obj = inIndirectObject.Transcode();
			// A transcode result that is null or minus-one is never wrapped; callers get null
			// instead.
			if (obj.IsNull || obj.IsMinusOne) return null;
			return Create(obj, inObjects);
		}
	}
}
