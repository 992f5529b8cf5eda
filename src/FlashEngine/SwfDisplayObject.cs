using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Something placed on the display list (a movie clip, button or text field) as the script
	/// sees it: its placement, its parent, its script object and the display properties scripts
	/// read and write (_x, _y, _xscale, _alpha, ...). Kinds that lack a property say so through
	/// its HasProperty_ member.
	/// </summary>
	internal abstract class SwfDisplayObject {
		protected SwfPlaceObjectBaseTag _placeTag;
		protected SwfDisplayObject _parent;
		protected SwfData.Object _actionObj;

		private double x, y, rotation;
		private double xScale = 100.0, yScale = 100.0, alpha = 100.0;
		private bool visible = true;
		private string name, target, url, dropTarget, quality = "HIGH";
		private int highQuality = 1;

		protected SwfDisplayObject(SwfPlaceObjectBaseTag placeTag, SwfDisplayObject parent, SwfData.Object actionObj) {
			_placeTag = placeTag;
			_parent = parent;
			_actionObj = actionObj;
			if (actionObj != null)
				actionObj.DisplayObject = this;
			if (placeTag != null) {
				name = placeTag.Name;
				x = placeTag.Matrix.TranslateX / 20.0;
				y = placeTag.Matrix.TranslateY / 20.0;
			}
		}

		/// <summary>The placement this object was made from.</summary>
		public SwfPlaceObjectBaseTag PlaceTag {
			get { return _placeTag; }
		}

		/// <summary>The container this object is placed in; null for the root.</summary>
		public SwfDisplayObject Parent {
			get { return _parent; }
		}

		/// <summary>The script object that stands for this display object.</summary>
		public SwfData.Object ActionObject {
			get { return _actionObj; }
		}

		/// <summary>The bounds under a matrix (null: no extent).</summary>
		public abstract RefRectD GetBounds(SwfContext context, MatrixD matrix);

		public abstract bool HitTest(SwfContext context, double x, double y);

		public abstract bool HitTest(SwfContext context, RefRectD rect);

		/// <summary>Moves the object on by one frame; objects without frames do nothing.</summary>
		public virtual void Advance(SwfContext context) {
		}

		public virtual double Property_X { get { return x; } set { x = value; } }
		public virtual double Property_Y { get { return y; } set { y = value; } }
		public virtual double Property_XScale { get { return xScale; } set { xScale = value; } }
		public virtual double Property_YScale { get { return yScale; } set { yScale = value; } }
		public virtual double Property_Alpha { get { return alpha; } set { alpha = value; } }
		public virtual bool Property_Visible { get { return visible; } set { visible = value; } }
		public virtual double Property_Rotation { get { return rotation; } set { rotation = value; } }
		public virtual string Property_Name { get { return name ?? string.Empty; } set { name = value; } }
		public virtual string Property_Target { get { return target ?? "/" + Property_Name; } set { target = value; } }
		public virtual string Property_Url { get { return url ?? string.Empty; } set { url = value; } }
		public virtual string Property_DropTarget { get { return dropTarget ?? string.Empty; } set { dropTarget = value; } }
		public virtual int Property_HighQuality { get { return highQuality; } set { highQuality = value; } }
		public virtual string Property_Quality { get { return quality; } set { quality = value; } }

		public virtual bool HasProperty_CurrentFrame { get { return false; } }
		public virtual int Property_CurrentFrame { get { return 0; } set { } }
		public virtual bool HasProperty_TotalFrames { get { return false; } }
		public virtual int Property_TotalFrames { get { return 0; } set { } }
		public virtual bool HasProperty_FramesLoaded { get { return false; } }
		public virtual int Property_FramesLoaded { get { return 0; } set { } }

		public virtual bool HasProperty_FocusRect { get { return false; } }
		public virtual bool Property_FocusRect { get { return false; } set { } }
		public virtual bool HasProperty_SoundBufTime { get { return false; } }
		public virtual double Property_SoundBufTime { get { return 0.0; } set { } }
		public virtual bool HasProperty_BlendMode { get { return false; } }
		public virtual string Property_BlendMode { get { return null; } set { } }
		public virtual bool HasProperty_Filters { get { return false; } }
		public virtual bool SupportsProperty_Filters { get { return false; } }
		public virtual ISwfFilter[] Property_Filters { get { return null; } set { } }

		/// <summary>The width in pixels: the width of the bounds in the parent's space.</summary>
		public virtual SwfData GetProperty_Width(SwfContext context, out double value) {
			var bounds = GetBounds(context, null);
			value = bounds == null ? 0.0 : bounds.Width / 20.0 * xScale / 100.0;
			return null;
		}

		public virtual SwfData GetProperty_Height(SwfContext context, out double value) {
			var bounds = GetBounds(context, null);
			value = bounds == null ? 0.0 : bounds.Height / 20.0 * yScale / 100.0;
			return null;
		}

		/// <summary>Sets the width by changing the horizontal scale; an empty object cannot be sized.</summary>
		public virtual SwfData SetProperty_Width(SwfContext context, double value) {
			var bounds = GetBounds(context, null);
			if (bounds != null && bounds.Width > 0)
				xScale = value * 20.0 / bounds.Width * 100.0;
			return null;
		}

		public virtual SwfData SetProperty_Height(SwfContext context, double value) {
			var bounds = GetBounds(context, null);
			if (bounds != null && bounds.Height > 0)
				yScale = value * 20.0 / bounds.Height * 100.0;
			return null;
		}
	}
}
