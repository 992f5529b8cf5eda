/*
 * Wraps a native indirect object in the managed class matching its reported object type. Create is
 * the entry point: CreateForType picks the class, then Create records the type it was built from
 * on the result. Copy and Transcode first derive a new native object and then go through the same
 * path. Transcode returns null when transcoding produces nothing usable.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	internal static class IndirectObjectFactory
	{
		/// <summary>
		/// The result's mCreationType is assigned only after its constructor has returned, so no
		/// constructor can read it.
		/// </summary>
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx typeEx = inIndirectObject.TypeEx;
			IndirectObject @object = CreateForType(inIndirectObject, inObjects, typeEx);
			@object.mCreationType = typeEx.Type;
			return @object;
		}

		/// <summary>
		/// Several distinct types share one class. Grid, EPS, XRef, ObjStm, TilingPattern,
		/// StreamShading and StreamFunction all become a plain StreamObject. Gecko and Layer both
		/// become Layer.
		/// </summary>
		private static IndirectObject CreateForType(NIndirectObject indirectObject, ObjectSoup objects, ObjectTypeEx typeEx)
		{
			switch (typeEx.Type)
			{
				case ObjectType.Catalog:
					return new Catalog(indirectObject, objects);
				case ObjectType.Pages:
					return new Pages(indirectObject, objects);
				case ObjectType.Page:
					return new Page(indirectObject, objects);
				case ObjectType.Annotation:
				{
					// Annotation.Create picks a specific annotation subclass; a null result means
					// none applied, and the object is wrapped as a Field instead.
					Annotation annotation = Annotation.Create(indirectObject, objects, frozenAnnot: false);
					if (annotation != null)
					{
						return annotation;
					}
					return new Field(indirectObject, objects);
				}
				case ObjectType.Stream:
					return new StreamObject(indirectObject, objects);
				case ObjectType.Outline:
					return new Outline(indirectObject, objects);
				case ObjectType.Font:
					return new FontObject(indirectObject, objects);
				case ObjectType.Bookmark:
					return new Bookmark(indirectObject, objects);
				case ObjectType.Image:
					return new ImageLayer(indirectObject, objects);
				case ObjectType.PixMap:
					return new PixMap(indirectObject, objects);
				case ObjectType.Text:
					return new TextLayer(indirectObject, objects);
				case ObjectType.Graphic:
					return new GraphicLayer(indirectObject, objects);
				// EMF content is wrapped as a ViewLayer rather than a Layer.
				case ObjectType.EMF:
					return new ViewLayer(indirectObject, objects);
				case ObjectType.Gecko:
					return new Layer(indirectObject, objects);
				case ObjectType.Layer:
					return new Layer(indirectObject, objects);
				case ObjectType.Grid:
					return new StreamObject(indirectObject, objects);
				case ObjectType.EPS:
					return new StreamObject(indirectObject, objects);
				case ObjectType.ColorSpace:
					return new ColorSpace(indirectObject, objects);
				case ObjectType.ICCProfile:
					return new IccProfile(indirectObject, objects);
				case ObjectType.XRef:
					return new StreamObject(indirectObject, objects);
				case ObjectType.GraphicsState:
					return new GraphicsState(indirectObject, objects);
				case ObjectType.ObjStm:
					return new StreamObject(indirectObject, objects);
				case ObjectType.FormXObject:
					return new FormXObject(indirectObject, objects);
				case ObjectType.TilingPattern:
					return new StreamObject(indirectObject, objects);
				case ObjectType.StreamShading:
					return new StreamObject(indirectObject, objects);
				case ObjectType.StreamFunction:
					return new StreamObject(indirectObject, objects);
				case ObjectType.FileSpecification:
					return new FileSpecification(indirectObject, objects);
				case ObjectType.EmbeddedFile:
					return new EmbeddedFile(indirectObject, objects);
				case ObjectType.Metadata:
					return new Metadata(indirectObject, objects);
				case ObjectType.D3DStream:
					return new D3DStream(indirectObject, objects);
				// Types not listed above still keep stream access when the native object reports
				// it is a stream.
				default:
				{
					if (!typeEx.IsStreamObj)
					{
						return new IndirectObject(indirectObject, objects);
					}
					return new StreamObject(indirectObject, objects);
				}
			}
		}

		/// <summary>
		/// The native object is cloned and wrapped with a null soup, so the copy is not attached to
		/// any ObjectSoup. Members that look objects up through the soup cannot resolve references
		/// from it.
		/// </summary>
		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			return Create(inIndirectObject.Clone(), null);
		}

		internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			NIndirectObject nIndirectObject = inIndirectObject.Transcode();
			// Both a null result and the minus-one marker mean transcoding produced no object;
			// callers must handle a null return.
			if (nIndirectObject.IsNull || nIndirectObject.IsMinusOne)
			{
				return null;
			}
			return Create(nIndirectObject, inObjects);
		}
	}
}
