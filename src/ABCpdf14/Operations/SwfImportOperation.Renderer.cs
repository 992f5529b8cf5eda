using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	public sealed partial class SwfImportOperation
	{
		private int root;
		private int page;
		private bool allowTransparency = true;

		/// <summary>The ID of the object the last import drew on the page.</summary>
		internal int Root
		{
			get { return this.root; }
			set { this.root = value; }
		}

		/// <summary>The ID of the page the import is for.</summary>
		internal int Page
		{
			get { return this.page; }
			set { this.page = value; }
		}

		/// <summary>Whether the imported content may keep its transparency.</summary>
		internal bool AllowTransparency
		{
			get { return this.allowTransparency; }
			set { this.allowTransparency = value; }
		}

		/// <summary>
		/// Imports exactly this frame (from one) in place of the frame the loop is on.
		/// needsPlatform is not used.
		/// </summary>
		internal void SetExactFrame(int frame, bool needsPlatform)
		{
			SwfUtils.RequestedFrame = frame;
		}

		/// <summary>
		/// An integer property of the last import by number: 26 is Root. False, and the value
		/// unchanged, for other numbers.
		/// </summary>
		internal bool GetPropertyInt(int id, ref int value)
		{
			if (id == 26)
			{
				if (SwfUtils.RenderedRoot.HasValue)
				{
					this.root = SwfUtils.RenderedRoot.Value;
					SwfUtils.RenderedRoot = null;
				}
				value = this.root;
				return true;
			}
			return false;
		}

		private partial struct MovieRenderer
		{
			/// <summary>The movie.</summary>
			internal WebAlvetor.FlashEngine.SwfMovie GetMovie()
			{
				return this.renderCore.Movie;
			}

			/// <summary>The machine the movie plays in.</summary>
			internal WebAlvetor.FlashEngine.SwfMachine GetMachine()
			{
				return this.renderCore.Machine;
			}

			/// <summary>The background colour of the frames.</summary>
			internal WebAlvetor.FlashEngine.Argb GetBackgroundColor()
			{
				return this.renderCore.BackgroundColor;
			}

			/// <summary>
			/// Plays to a frame (from one), or to the frame a handler asked for with SetExactFrame;
			/// false when the movie has no such frame.
			/// </summary>
			internal bool GoToFrame(long frameNumber)
			{
				return this.renderCore.GoToFrame(frameNumber);
			}

			/// <summary>Attaches the frame's info for a render; null detaches it.</summary>
			internal void SetInfo(ProcessingInfo info)
			{
				this.renderCore.Info = new InfoAdapter(info);
			}

			/// <summary>
			/// Renders the current frame for a document (one PDF renderer a document); the drawing's
			/// ID becomes the operation's Root at the next GetPropertyInt.
			/// </summary>
			internal IndirectObject Render(Doc doc, WebAlvetor.FlashEngine.RefRectD background, WebAlvetor.FlashEngine.RefRectD clip, int targetID, ObjectType objectType, StreamObject stream, IndirectObject target, XRect rect, XTransform transform, SwfImportOptions options, ref SwfPreRenderData preRender)
			{
				WebAlvetor.FlashEngine.SwfPdfRenderer renderer = null;
				for (int i = 0; i < this.renderers.Count; i++)
				{
					if (this.renderers.GetKey(i) == doc)
					{
						renderer = this.renderers.GetValue(i);
						break;
					}
				}
				if (renderer == null)
				{
					renderer = new WebAlvetor.FlashEngine.SwfPdfRenderer(doc);
					this.renderers.Add(doc, renderer);
				}
				return this.renderCore.Render(renderer, background, clip, targetID, objectType, stream, target, rect, transform, options, ref preRender);
			}
		}
	}
}
