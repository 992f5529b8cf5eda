/*
 * Wraps a native indirect object in the managed class that matches its reported type and stores
 * that type on the result. Types with no dedicated class become a StreamObject when the native
 * object is a stream, and a plain IndirectObject otherwise. Copy wraps a clone that is given no
 * soup. Transcode wraps a transcoded copy only when both IsNull and IsMinusOne are false.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	internal static class IndirectObjectFactory
	{
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx inType = inIndirectObject.TypeEx;
			// The type is read once and passed down, so the class chosen and the stored
			// mCreationType always agree.
			IndirectObject result = Create(inIndirectObject, inObjects, inType);
			result.mCreationType = inType.Type;
			return result;
		}

		private static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects, ObjectTypeEx inType)
		{
			switch (inType.Type)
			{
				case ObjectType.Catalog:
					return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages:
					return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page:
					return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation:
				{
					// Annotation.Create can return null. When it does, the annotation is wrapped
					// as a Field instead of a specific annotation class.
					Annotation result = Annotation.Create(inIndirectObject, inObjects, false);
					if (result != null)
						return result;
					return new Field(inIndirectObject,inObjects);
				}
				case ObjectType.Stream:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline:
					return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font:
					return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark:
					return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image:
					return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap:
					return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text:
					return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic:
					return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF:
					return new ViewLayer(inIndirectObject, inObjects);
				// Gecko content has no class of its own and shares the general Layer wrapper with
				// the Layer type.
				case ObjectType.Gecko:
					return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer:
					return new Layer(inIndirectObject, inObjects);
				// Grid, EPS, XRef, ObjStm, TilingPattern, StreamShading and StreamFunction get no
				// dedicated class and are all wrapped as a generic StreamObject.
				case ObjectType.Grid:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace:
					return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile:
					return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState:
					return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject:
					return new FormXObject(inIndirectObject,inObjects);
				case ObjectType.TilingPattern:
					return new StreamObject(inIndirectObject,inObjects);
				case ObjectType.StreamShading:
					return new StreamObject(inIndirectObject,inObjects);
				case ObjectType.StreamFunction:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FileSpecification:
					return new FileSpecification(inIndirectObject, inObjects);
                case ObjectType.EmbeddedFile:
                    return new EmbeddedFile(inIndirectObject, inObjects);
                case ObjectType.Metadata:
                    return new Metadata(inIndirectObject, inObjects);
                case ObjectType.D3DStream:
                    return new D3DStream(inIndirectObject, inObjects);
			}
			if (!inType.IsStreamObj)
				return new IndirectObject(inIndirectObject, inObjects);
			return new StreamObject(inIndirectObject, inObjects);
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			// Passing a null soup leaves the wrapped clone unattached to any ObjectSoup, so
			// lookups through the soup are not available on it.
			return IndirectObjectFactory.Create(inIndirectObject.Clone(), null);
		}

		internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			NIndirectObject copy = inIndirectObject.Transcode();
			if (!copy.IsNull && !copy.IsMinusOne)
				return IndirectObjectFactory.Create(copy, inObjects);
			// Callers must expect null here, because no wrapper is made for a null or minus-one
			// transcode result.
			return null;
		}
	}
}
