using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What a timeline shows: the placements by depth, drawn from the lowest depth up.
	/// </summary>
	internal sealed class SwfDisplayList {
		private readonly SortedList<ushort, ISwfDisplayTag> tags = new SortedList<ushort, ISwfDisplayTag>();

		public SwfDisplayList() { }

		/// <summary>The entries, lowest depth first.</summary>
		public IEnumerable<ISwfDisplayTag> DisplayTags {
			get { return tags.Values; }
		}

		/// <summary>The entry at a depth, or null.</summary>
		public ISwfDisplayTag this[ushort depth] {
			get {
				ISwfDisplayTag tag;
				return tags.TryGetValue(depth, out tag) ? tag : null;
			}
			set {
				if (value == null)
					tags.Remove(depth);
				else
					tags[depth] = value;
			}
		}

		/// <summary>Removes the entry at a depth; false when there is none.</summary>
		public bool Remove(ushort depth) {
			return tags.Remove(depth);
		}

		/// <summary>A placed character that became a display object (sprite, button, text field).</summary>
		public abstract class DisplayObjectTag : SwfDefinitionTag {
			private readonly SwfDisplayObject displayObject;

			protected DisplayObjectTag(ushort characterId, SwfDisplayObject displayObject) {
				CharacterId = characterId;
				this.displayObject = displayObject;
			}

			public SwfDisplayObject Object {
				get { return displayObject; }
			}
		}

		public sealed class SpriteTag : DisplayObjectTag {
			public SpriteTag(ushort characterId, SwfSprite sprite) : base(characterId, sprite) { }

			public new SwfSprite Object {
				get { return (SwfSprite)base.Object; }
			}

			public override SwfTagType TagType {
				get { return SwfTagType.DefineSprite; }
			}
		}

		public sealed class ButtonTag : DisplayObjectTag {
			public ButtonTag(ushort characterId, SwfButton button) : base(characterId, button) { }

			public new SwfButton Object {
				get { return (SwfButton)base.Object; }
			}

			public override SwfTagType TagType {
				get { return SwfTagType.DefineButton2; }
			}
		}

		public sealed class EditTextTag : DisplayObjectTag {
			public EditTextTag(ushort characterId, SwfEditText editText) : base(characterId, editText) { }

			public new SwfEditText Object {
				get { return (SwfEditText)base.Object; }
			}

			public override SwfTagType TagType {
				get { return SwfTagType.DefineEditText; }
			}
		}

		/// <summary>
		/// Several placements at one depth: the PlaceObject tags stacked there, and the
		/// PlaceObject2 tag on top of them.
		/// </summary>
		public sealed class PlaceMultiObjectTag : ISwfDisplayTag {
			public SwfPlaceObject2BaseTag TopPlaceObject2;
			public readonly List<SwfPlaceObjectTag> PlaceObjectList = new List<SwfPlaceObjectTag>();

			private IEnumerable<ISwfDisplayTag> All {
				get {
					foreach (var tag in PlaceObjectList)
						yield return tag;
					if (TopPlaceObject2 != null)
						yield return TopPlaceObject2;
				}
			}

			public RefRectD GetBounds(SwfContext context, MatrixD matrix) {
				RefRectD result = null;
				foreach (var tag in All) {
					var rect = tag.GetBounds(context, matrix);
					if (rect == null)
						continue;
					if (result == null)
						result = rect;
					else
						result.Union(rect);
				}
				return result;
			}

			public bool HitTest(SwfContext context, double x, double y) {
				foreach (var tag in All)
					if (tag.HitTest(context, x, y))
						return true;
				return false;
			}

			public bool HitTest(SwfContext context, RefRectD rect) {
				foreach (var tag in All)
					if (tag.HitTest(context, rect))
						return true;
				return false;
			}
		}
	}
}
