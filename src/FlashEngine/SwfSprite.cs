using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A movie clip: a timeline of frames whose control tags place and remove characters on its
	/// display list and whose scripts run when their frame is shown.
	/// </summary>
	internal sealed class SwfSprite : SwfDisplayContainerObject {
		private readonly SwfSpriteSymbol symbol;
		private SwfDisplayList displayList = new SwfDisplayList();
		private int currentFrame = -1;
		private bool playing = true;
		private SwfContext lastContext;

		public SwfSprite(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfSpriteSymbol symbol) : base(placeTag, parent, actionObj) {
			this.symbol = symbol;
		}

		public SwfSpriteSymbol Symbol {
			get { return symbol; }
		}

		public SwfMovie Movie {
			get { return symbol.Movie; }
		}

		public override SwfDisplayList DisplayList {
			get { return displayList; }
		}

		/// <summary>Whether the timeline moves on at each Advance.</summary>
		public bool Playing {
			get { return playing; }
			set { playing = value; }
		}

		/// <summary>The frame shown (from 0); setting it shows that frame (its scripts are not run).</summary>
		public int CurrentFrameIndex {
			get { return currentFrame; }
			set { GoToFrame(lastContext, value, false); }
		}

		public override bool HasProperty_CurrentFrame { get { return true; } }
		public override int Property_CurrentFrame { get { return currentFrame + 1; } set { CurrentFrameIndex = value - 1; } }
		public override bool HasProperty_TotalFrames { get { return true; } }
		public override int Property_TotalFrames { get { return symbol.FrameCount; } set { } }
		public override bool HasProperty_FramesLoaded { get { return true; } }
		public override int Property_FramesLoaded { get { return symbol.FrameCount; } set { } }

		public override bool RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag) {
			return displayList.Remove(placeTag.Depth);
		}

		/// <summary>Moves on one frame when playing (back to the first after the last), running its scripts.</summary>
		public override void Advance(SwfContext context) {
			if (!playing || symbol.FrameCount <= 1)
				return;
			int next = currentFrame + 1 >= symbol.FrameCount ? 0 : currentFrame + 1;
			GoToFrame(context, next, true);
		}

		/// <summary>
		/// Shows a frame: the control tags from the current frame (or from the start when going
		/// back) up to the frame are applied to the display list; with runScripts the frame's
		/// scripts then run with this clip as target.
		/// </summary>
		public void GoToFrame(SwfContext context, int frame, bool runScripts) {
			if (context != null)
				lastContext = context;
			int frameCount = symbol.FrameCount;
			if (frame < 0)
				frame = 0;
			if (frameCount > 0 && frame >= frameCount)
				frame = frameCount - 1;
			if (frame < currentFrame) {
				displayList = new SwfDisplayList();
				currentFrame = -1;
			}
			var list = symbol.FrameControlList.ControlList;
			int index = 0, shown = 0;
			List<SwfAction> scripts = null;
			List<SwfAction> initScripts = null;
			for (; index < list.Count && shown <= frame; index++) {
				var tag = list[index];
				if (tag is SwfShowFrameTag) {
					shown++;
					continue;
				}
				if (shown <= currentFrame)
					continue;
				var init = tag as SwfDoInitActionTag;
				if (init != null) {
					// A sprite's initialisation script runs once in the movie, before the frame's scripts.
					if (Movie.MarkInitialized(init)) {
						if (initScripts == null)
							initScripts = new List<SwfAction>();
						initScripts.AddRange(init.Actions);
					}
					continue;
				}
				if (shown == frame && tag is SwfDoActionTag) {
					if (scripts == null)
						scripts = new List<SwfAction>();
					scripts.AddRange(((SwfDoActionTag)tag).Actions);
					continue;
				}
				Apply(tag);
			}
			currentFrame = frame;
			if (context == null)
				return;
			if (initScripts != null) {
				var result = context.RunActions(this, initScripts);
				if (!context.ErrorIsNullOrSilent(result))
					context.LogUnhandledException(result);
			}
			if (runScripts && scripts != null) {
				var result = context.RunActions(this, scripts);
				if (!context.ErrorIsNullOrSilent(result))
					context.LogUnhandledException(result);
			}
		}

		/// <summary>Runs the scripts of a frame (without showing it), with this clip as target.</summary>
		public SwfData RunFrameScripts(SwfContext context, int frame) {
			var list = symbol.FrameControlList.ControlList;
			var scripts = new List<SwfAction>();
			int shown = 0;
			foreach (var tag in list) {
				if (tag is SwfShowFrameTag) {
					if (++shown > frame)
						break;
					continue;
				}
				if (shown == frame && tag is SwfDoActionTag)
					scripts.AddRange(((SwfDoActionTag)tag).Actions);
			}
			return scripts.Count == 0 ? null : context.RunActions(this, scripts);
		}

		/// <summary>
		/// Puts a placement on the display list. A placed sprite definition becomes a movie clip
		/// of its own (reachable by the placement's name), which shows its first frame at once.
		/// </summary>
		private void Place(SwfPlaceObjectBaseTag tag) {
			var old = displayList[tag.Depth] as SwfPlaceObjectBaseTag;
			if (old != null)
				RemoveInstance(old);
			var spriteTag = tag.Character as SwfDefineSpriteTag;
			if (spriteTag == null || lastContext == null) {
				// A copy, so a later move changes this timeline's placement and not the movie's tag.
				displayList[tag.Depth] = tag.Clone();
				return;
			}
			var placed = tag.Clone();
			var global = lastContext.GlobalObject;
			var actionObj = new SwfData.Object(global.ConstructInfo, global.MovieClipPrototype, global.MovieClipConstructor);
			int frames = 0;
			foreach (var t in spriteTag.FrameControlList.ControlList)
				if (t is SwfShowFrameTag)
					frames++;
			var symbol = new SwfSpriteSymbol(spriteTag.Movie, spriteTag.Movie.AssetNameOf(spriteTag.CharacterId), spriteTag.FrameControlList, frames);
			// A clip of a symbol with a registered class is an instance of that class.
			var registered = symbol.GetRegisteredClass();
			if (registered != null) {
				SwfData prototype;
				if (registered.Get(lastContext, registered, "prototype", out prototype, out _) == null && prototype is SwfData.Object)
					actionObj.Prototype = (SwfData.Object)prototype;
				actionObj.Constructor = registered;
			}
			var child = NewSprite(placed, tag.Name, symbol, actionObj).Object;
			displayList[tag.Depth] = placed;
			child.GoToFrame(lastContext, 0, true);
		}

		/// <summary>Takes a placed instance's name off this clip when its placement goes.</summary>
		private void RemoveInstance(SwfPlaceObjectBaseTag old) {
			var instance = old.Character as SwfDisplayList.DisplayObjectTag;
			if (instance != null && old.Name != null)
				RemoveChild(old.Name, instance.Object);
		}

		/// <summary>Applies a placement or removal to the display list.</summary>
		private void Apply(SwfTag tag) {
			var place2 = tag as SwfPlaceObject2BaseTag;
			if (place2 != null) {
				var existing = displayList[place2.Depth] as SwfPlaceObjectBaseTag;
				if (place2.PlacementFlags.Move && existing != null && !place2.PlacementFlags.HasCharacter) {
					// A move changes what the tag gives and keeps the rest of the placement.
					if (place2.PlacementFlags.HasMatrix)
						existing.Matrix = place2.Matrix;
					if (place2.PlacementFlags.HasColorTransform)
						existing.ColorTransform = place2.ColorTransform;
					var existing2 = existing as SwfPlaceObject2BaseTag;
					if (existing2 != null && place2.PlacementFlags.HasRatio)
						existing2.Ratio = place2.Ratio;
					return;
				}
				Place(place2);
				return;
			}
			var place = tag as SwfPlaceObjectTag;
			if (place != null) {
				Place(place);
				return;
			}
			var remove = tag as SwfRemoveObjectTag;
			var remove2 = tag as SwfRemoveObject2Tag;
			if (remove == null && remove2 == null)
				return;
			ushort depth = remove != null ? remove.Depth : remove2.Depth;
			var removed = displayList[depth] as SwfPlaceObjectBaseTag;
			if (removed != null)
				RemoveInstance(removed);
			displayList.Remove(depth);
		}
	}
}
