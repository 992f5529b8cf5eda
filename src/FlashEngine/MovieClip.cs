using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class MovieClip: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class MovieClip : Object
	{
		protected MovieClip(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static MovieClip NewMovieClipPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			var prototype = new MovieClip(info, objectPrototype, null);
			// The display properties (_x, _y, _alpha, ...) are accessors on the prototype.
			DisplayProperties.AddMovieClipPropertiesTo(info, funcPrototype, prototype);
			return prototype;
		}

		public override string Class => "MovieClip";
	}
}
