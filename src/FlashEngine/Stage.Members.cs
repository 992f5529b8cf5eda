using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public sealed partial class Stage
	{
		/// <summary>The scale mode (Stage.scaleMode).</summary>
		ScaleMode scaleMode;
		/// <summary>The alignment flag (Stage.align).</summary>
		bool align;
		/// <summary>The listener objects added with Stage.addListener.</summary>
		List<Object> listeners;

		readonly SwfMovie movie;

		/// <summary>The Stage object of a movie, with scaleMode, align and its listener methods.</summary>
		public Stage(GlobalObject global, SwfMovie movie) : base(global, 0)
		{
			this.movie = movie;
			var info = global.ConstructInfo;
			var fp = global.FunctionPrototype;
			AddProperty("scaleMode", new SwfMemberData.Property(info, fp, __GetScaleMode, __SetScaleMode), PropertyAttributes.DefaultMethod);
			AddProperty("align", new SwfMemberData.Property(info, fp, __GetAlign, __SetAlign), PropertyAttributes.DefaultMethod);
			AddProperty("addListener", new Function.DelegateFunction(info, fp, __AddListener, 1), PropertyAttributes.DefaultMethod);
			AddProperty("removeListener", new Function.DelegateFunction(info, fp, __RemoveListener, 1), PropertyAttributes.DefaultMethod);
		}
	}
}
