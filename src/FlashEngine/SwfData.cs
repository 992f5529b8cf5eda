/*
 * Builds the global object that script code runs against and keeps the shared prototypes and
 * constructors that other runtime code reads from it. The constructor first creates every built-in
 * prototype, wiring the circular Object/Function link by hand. It then creates the constructors
 * from those prototypes and registers them, along with namespace objects, constants and native
 * functions, as preset properties. The error factories all follow one version-dependent rule: with
 * exception support they return a real error object, and without it they leave undefined on the
 * stack and hand back a non-null value so the caller stops. Native methods receive the execution
 * context and arguments, push their result on the context, and use a null return for success and a
 * non-null return for a failure to pass up.
 */
namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData : SwfFreeData
	{
		/// <summary>
		/// This is the ECMAScript global object, which is the this pointer to most SWF code.
		/// </summary>
		public sealed partial class GlobalObject : Object
		{
			/// <summary>
			/// Taken from the movie in the constructor; it decides the identifier comparer, how
			/// undefined converts to string and number, and whether the error factories build real
			/// error objects.
			/// </summary>
			VersionDependency versionDependency;

			/// <summary>
			/// Returned by the error factories when exceptions are unsupported, so callers still
			/// get a non-null value that signals failure without a thrown script error.
			/// </summary>
			public readonly SwfSilentError SilentError;
			/// <summary>
			/// Each prototype is created once in the constructor and shared by the matching
			/// constructor function and by all instances created later.
			/// </summary>
			public readonly Object ObjectPrototype;
			public readonly Function FunctionPrototype;
			public readonly Array ArrayPrototype;
			public readonly BooleanObject BooleanPrototype;
			public readonly NumberObject NumberPrototype;
			public readonly StringObject StringPrototype;
			public readonly Date DatePrototype;
			public readonly SwfError SwfErrorPrototype;
			public readonly MovieClip MovieClipPrototype;
			public readonly Button ButtonPrototype;
			public readonly TextField_StyleSheet TextField_StyleSheetPrototype;
			public readonly TextField TextFieldPrototype;
			public readonly SwfColor SwfColorPrototype;
			public readonly TextFormat TextFormatPrototype;
			public readonly SwfXMLNode SwfXMLNodePrototype;
			public readonly SwfXML SwfXMLPrototype;
			public readonly Flash_Geom_Point Flash_Geom_PointPrototype;
			public readonly Flash_Geom_Rectangle Flash_Geom_RectanglePrototype;
			public readonly Flash_Geom_Matrix Flash_Geom_MatrixPrototype;
			public readonly Flash_Geom_ColorTransform Flash_Geom_ColorTransformPrototype;
			public readonly Flash_Filters_BitmapFilter Flash_Filters_BitmapFilterPrototype;
			public readonly Flash_Filters_BlurFilter Flash_Filters_BlurFilterPrototype;
			public readonly Flash_Filters_DropShadowFilter Flash_Filters_DropShadowFilterPrototype;
			public readonly Flash_Filters_GlowFilter Flash_Filters_GlowFilterPrototype;
			public readonly Flash_Filters_BevelFilter Flash_Filters_BevelFilterPrototype;
			public readonly Flash_Display_BitmapData Flash_Display_BitmapDataPrototype;

			/// <summary>
			/// Each constructor is stored as a field and, except the style sheet constructor, also
			/// registered under its script name on this object or on one of the flash namespace
			/// objects.
			/// </summary>
			public readonly Function ObjectConstructor;
			public readonly Function FunctionConstructor;
			public readonly Function ArrayConstructor;
			public readonly Function BooleanConstructor;
			public readonly Function NumberConstructor;
			public readonly Function StringConstructor;
			public readonly Function DateConstructor;
			public readonly Function SwfErrorConstructor;
			public readonly Function MovieClipConstructor;
			public readonly Function ButtonConstructor;
			public readonly Function TextField_StyleSheetConstructor;
			public readonly Function TextFieldConstructor;
			public readonly Function SwfColorConstructor;
			public readonly Function TextFormatConstructor;
			public readonly Function SwfXMLNodeConstructor;
			public readonly Function SwfXMLConstructor;
			/// <summary>
			/// Unlike the other constructor fields, this is a Stage object built from this global
			/// and the movie.
			/// </summary>
			public readonly Stage StageConstructor;
			public readonly Function Flash_Geom_PointConstructor;
			public readonly Function Flash_Geom_RectangleConstructor;
			public readonly Function Flash_Geom_MatrixConstructor;
			public readonly Function Flash_Geom_ColorTransformConstructor;
			public readonly Function Flash_Filters_BitmapFilterContructor;
			public readonly Function Flash_Filters_BlurFilterConstructor;
			public readonly Function Flash_Filters_DropShadowFilterConstructor;
			public readonly Function Flash_Filters_GlowFilterConstructor;
			public readonly Function Flash_Filters_BevelFilterConstructor;
			public readonly Function Flash_Display_BitmapDataConstructor;

			/// <summary>
			/// Creates an instance.
			/// </summary>
			/// <param name="movie">The movie that is creating this.</param>
			public GlobalObject(SwfMovie movie)
			:
			base(new ConstructInfoT(movie.VersionDependency.IdentifierComparer))
			{
				// Must be assigned before ConstructInfo is read on the next lines, because that
				// property builds its result from this field.
				versionDependency = movie.VersionDependency;

				// Created first so that later code can fall back on it while the rest of
				// construction is still running.
				SilentError = new SwfSilentError(this);

				// Read once into a local because the property returns a new instance on every
				// access.
				var constructInfo = ConstructInfo;

				// the constructors are required to set the prototypes, but we have to do it manually here because the prototypes are set in one direction. For example, the Function constructor prototype is set to the Function constructor as part of the function constructor. However, the Object constructor requires the Function constructor.
				ObjectPrototype = Object.NewObjectPrototype(constructInfo);
				// The Function prototype takes the new Object prototype as its own prototype, and
				// only then can the Object prototype receive the Function prototype it needs for
				// its methods, closing the cycle in three steps.
				FunctionPrototype = Function.NewFunctionPrototype(constructInfo, ObjectPrototype);
				ObjectPrototype.InitializeObjectPrototype(constructInfo, FunctionPrototype);

				// Every later prototype needs both FunctionPrototype and its parent prototype, so
				// these lines can only run after the three above.
				ArrayPrototype = Array.NewArrayPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				BooleanPrototype = BooleanObject.NewBooleanPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				NumberPrototype = NumberObject.NewNumberPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				StringPrototype = StringObject.NewStringPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				DatePrototype = Date.NewDatePrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				SwfErrorPrototype = SwfError.NewSwfErrorPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				MovieClipPrototype = MovieClip.NewMovieClipPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				ButtonPrototype = Button.NewButtonPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				TextField_StyleSheetPrototype = TextField_StyleSheet.NewStyleSheetPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				TextFieldPrototype = TextField.NewTextFieldPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				SwfColorPrototype = SwfColor.NewSwfColorPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				TextFormatPrototype = TextFormat.NewTextFormatPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				SwfXMLNodePrototype = SwfXMLNode.NewSwfXMLNodePrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				// The XML prototype inherits from the XMLNode prototype rather than Object, so the
				// XMLNode prototype must be created first.
				SwfXMLPrototype = SwfXML.NewSwfXMLPrototype(constructInfo, FunctionPrototype, SwfXMLNodePrototype);
				Flash_Geom_PointPrototype = Flash_Geom_Point.NewPointPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				Flash_Geom_RectanglePrototype = Flash_Geom_Rectangle.NewRectanglePrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				Flash_Geom_MatrixPrototype = Flash_Geom_Matrix.NewMatrixPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				Flash_Geom_ColorTransformPrototype = Flash_Geom_ColorTransform.NewColorTransformPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				Flash_Filters_BitmapFilterPrototype = Flash_Filters_BitmapFilter.NewBitmapFilterPrototype(constructInfo, FunctionPrototype, ObjectPrototype);
				// The four concrete filter prototypes inherit from the BitmapFilter prototype
				// created just above, so that line must stay ahead of these.
				Flash_Filters_BlurFilterPrototype = Flash_Filters_BlurFilter.NewBlurFilterPrototype(constructInfo, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_DropShadowFilterPrototype = Flash_Filters_DropShadowFilter.NewDropShadowFilterPrototype(constructInfo, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_GlowFilterPrototype = Flash_Filters_GlowFilter.NewGlowFilterPrototype(constructInfo, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_BevelFilterPrototype = Flash_Filters_BevelFilter.NewBevelFilterPrototype(constructInfo, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Display_BitmapDataPrototype = Flash_Display_BitmapData.NewBitmapDataPrototype(constructInfo, FunctionPrototype, ObjectPrototype);

				// Constructors are built only after all prototypes exist, since each one receives
				// its prototype, and every constructor gets FunctionPrototype as its own
				// prototype.
				AddProperty("Function", FunctionConstructor = new FunctionConstructorFunction(constructInfo, FunctionPrototype), PropertyAttributes.Preset);
				AddProperty("Object", ObjectConstructor = new ObjectConstructorFunction(constructInfo, FunctionPrototype, ObjectPrototype), PropertyAttributes.Preset);

				AddProperty("Array", ArrayConstructor = new ArrayConstructorFunction(constructInfo, FunctionPrototype, ArrayPrototype), PropertyAttributes.Preset);
				AddProperty("Boolean", BooleanConstructor = new BooleanConstructorFunction(constructInfo, FunctionPrototype, BooleanPrototype), PropertyAttributes.Preset);
				AddProperty("Number", NumberConstructor = new NumberConstructorFunction(constructInfo, FunctionPrototype, NumberPrototype), PropertyAttributes.Preset);
				AddProperty("String", StringConstructor = new StringConstructorFunction(constructInfo, FunctionPrototype, StringPrototype), PropertyAttributes.Preset);
				AddProperty("Date", DateConstructor = new DateConstructorFunction(constructInfo, FunctionPrototype, DatePrototype), PropertyAttributes.Preset);
				AddProperty("Error", SwfErrorConstructor = new ErrorConstructorFunction(constructInfo, FunctionPrototype, SwfErrorPrototype), PropertyAttributes.Preset);
				AddProperty("MovieClip", MovieClipConstructor = new MovieClipConstructorFunction(constructInfo, FunctionPrototype, MovieClipPrototype), PropertyAttributes.Preset);
				AddProperty("Button", ButtonConstructor = new ButtonConstructorFunction(constructInfo, FunctionPrototype, ButtonPrototype), PropertyAttributes.Preset);
				// Not exposed as a global; it is built before the TextField constructor because
				// that constructor takes it as an argument.
				TextField_StyleSheetConstructor = new StyleSheetConstructorFunction(constructInfo, FunctionPrototype, TextField_StyleSheetPrototype);
				AddProperty("TextField", TextFieldConstructor = new TextFieldConstructorFunction(constructInfo, FunctionPrototype, TextFieldPrototype, TextField_StyleSheetConstructor), PropertyAttributes.Preset);
				AddProperty("Color", SwfColorConstructor = new ColorConstructorFunction(constructInfo, FunctionPrototype, SwfColorPrototype), PropertyAttributes.Preset);
				AddProperty("TextFormat", TextFormatConstructor = new TextFormatConstructorFunction(constructInfo, FunctionPrototype, TextFormatPrototype), PropertyAttributes.Preset);
				AddProperty("XMLNode", SwfXMLNodeConstructor = new XMLNodeConstructorFunction(constructInfo, FunctionPrototype, SwfXMLNodePrototype), PropertyAttributes.Preset);
				AddProperty("XML", SwfXMLConstructor = new XMLConstructorFunction(constructInfo, FunctionPrototype, SwfXMLPrototype), PropertyAttributes.Preset);
				// Math, Stage and System are objects built from this global rather than
				// constructor functions, and Stage and System also draw on the movie.
				AddProperty("Math", new SwfMath(this), PropertyAttributes.Preset);
				AddProperty("Stage", StageConstructor = new Stage(this, movie), PropertyAttributes.Preset);
				AddProperty("System", new SwfSystem(this, movie.Version), PropertyAttributes.Preset);

				// Plain objects form the flash.geom, flash.filters and flash.display namespaces,
				// so scripts reach these constructors by dotted paths, for example
				// flash.geom.Point.
				var flash = new Object(this);
				AddProperty("flash", flash, PropertyAttributes.Preset);

				var geom = new Object(this);
				flash.AddProperty("geom", geom, PropertyAttributes.Preset);
				geom.AddProperty("Point", Flash_Geom_PointConstructor = new PointConstructorFunction(constructInfo, FunctionPrototype, Flash_Geom_PointPrototype), PropertyAttributes.Preset);
				geom.AddProperty("Rectangle", Flash_Geom_RectangleConstructor = new RectangleConstructorFunction(constructInfo, FunctionPrototype, Flash_Geom_RectanglePrototype), PropertyAttributes.Preset);
				geom.AddProperty("Matrix", Flash_Geom_MatrixConstructor = new MatrixConstructorFunction(constructInfo, FunctionPrototype, Flash_Geom_MatrixPrototype), PropertyAttributes.Preset);
				geom.AddProperty("ColorTransform", Flash_Geom_ColorTransformConstructor = new ColorTransformConstructorFunction(constructInfo, FunctionPrototype, Flash_Geom_ColorTransformPrototype), PropertyAttributes.Preset);

				var filters = new Object(this);
				flash.AddProperty("filters", filters, PropertyAttributes.Preset);

				filters.AddProperty("BitmapFilter", Flash_Filters_BitmapFilterContructor = new BitmapFilterConstructorFunction(constructInfo, FunctionPrototype, Flash_Filters_BitmapFilterPrototype), PropertyAttributes.Preset);
				filters.AddProperty("BlurFilter", Flash_Filters_BlurFilterConstructor = new BlurFilterConstructorFunction(constructInfo, FunctionPrototype, Flash_Filters_BlurFilterPrototype), PropertyAttributes.Preset);
				filters.AddProperty("DropShadowFilter", Flash_Filters_DropShadowFilterConstructor = new DropShadowFilterConstructorFunction(constructInfo, FunctionPrototype, Flash_Filters_DropShadowFilterPrototype), PropertyAttributes.Preset);
				filters.AddProperty("GlowFilter", Flash_Filters_GlowFilterConstructor = new GlowFilterConstructorFunction(constructInfo, FunctionPrototype, Flash_Filters_GlowFilterPrototype), PropertyAttributes.Preset);
				filters.AddProperty("BevelFilter", Flash_Filters_BevelFilterConstructor = new BevelFilterConstructorFunction(constructInfo, FunctionPrototype, Flash_Filters_BevelFilterPrototype), PropertyAttributes.Preset);

				var display = new Object(this);
				flash.AddProperty("display", display, PropertyAttributes.Preset);

				display.AddProperty("BitmapData", Flash_Display_BitmapDataConstructor = new BitmapDataConstructorFunction(constructInfo, FunctionPrototype, Flash_Display_BitmapDataPrototype), PropertyAttributes.Preset);

				// Points the window name back at this object, so script reading that global gets
				// the global object itself.
				AddProperty(WindowName, this, PropertyAttributes.Preset);

				// The value constants are stored as ordinary preset properties, so scripts read
				// them through the same lookup as any other global.
				AddProperty(NaNName, Double.NaN, PropertyAttributes.Preset);
				AddProperty(InfinityName, Double.PositiveInfinity, PropertyAttributes.Preset);
				AddProperty(NegativeInfinityName, Double.NegativeInfinity, PropertyAttributes.Preset);
				AddProperty(UndefinedName, Undefined.Instance, PropertyAttributes.Preset);
				AddProperty(FalseName, Boolean.From(false), PropertyAttributes.Preset);
				AddProperty(TrueName, Boolean.From(true), PropertyAttributes.Preset);
				AddProperty(NullName, Null.Instance, PropertyAttributes.Preset);
				// The level name comes from the version-dependent string table instead of a
				// literal.
				AddProperty("_level0", new String(SwfStringHelper.StringFromId(versionDependency, SwfStringIndex.Level0)), PropertyAttributes.Preset);
				AddProperty("addProperty", new SwfMemberData.Property(constructInfo, FunctionPrototype, addProperty, null), PropertyAttributes.Preset);
				AddProperty("escape", new Function.DelegateFunction(constructInfo, FunctionPrototype, escape, 0), PropertyAttributes.Preset);
				AddProperty("ASsetpropFlags", new Function.DelegateFunction(constructInfo, FunctionPrototype, ASsetpropFlagsMethod, 4), PropertyAttributes.Preset);
				AddProperty("getVersion", new Function.DelegateFunction(constructInfo, FunctionPrototype, getVersion, 0), PropertyAttributes.Preset);
				AddProperty("isNaN", new Function.DelegateFunction(constructInfo, FunctionPrototype, isNaNMethod, 1), PropertyAttributes.Preset);
				AddProperty("isFinite", new Function.DelegateFunction(constructInfo, FunctionPrototype, isFinite, 1), PropertyAttributes.Preset);
				AddProperty("parseInt", new Function.DelegateFunction(constructInfo, FunctionPrototype, parseInt, 3), PropertyAttributes.Preset);
				AddProperty("parseFloat", new Function.DelegateFunction(constructInfo, FunctionPrototype, parseFloat, 3), PropertyAttributes.Preset);
				AddProperty("trace", new Function.DelegateFunction(constructInfo, FunctionPrototype, trace, 0), PropertyAttributes.Preset);
				AddProperty("fscommand", new Function.DelegateFunction(constructInfo, FunctionPrototype, fscommand, 0), PropertyAttributes.Preset);
				AddProperty("clearInterval", new Function.DelegateFunction(constructInfo, FunctionPrototype, clearInterval, 1), PropertyAttributes.Preset);
				AddProperty("clearTimeout", new Function.DelegateFunction(constructInfo, FunctionPrototype, clearTimeout, 1), PropertyAttributes.Preset);
				AddProperty("", new Function.DelegateFunction(constructInfo, FunctionPrototype, additionalGlobal1, 2), PropertyAttributes.Preset);
				AddProperty("", new Function.DelegateFunction(constructInfo, FunctionPrototype, additionalGlobal2, 1), PropertyAttributes.Preset);
				AddProperty("", new Function.DelegateFunction(constructInfo, FunctionPrototype, additionalGlobal3, 1), PropertyAttributes.Preset);
				AddProperty("", new Function.DelegateFunction(constructInfo, FunctionPrototype, additionalGlobal4, 1), PropertyAttributes.Preset);
			}

			/// <summary>
			/// Returns a new ConstructInfoT on every access, each built from the version's
			/// identifier comparer; callers that need it several times should keep one copy, as the
			/// constructor does.
			/// </summary>
			public ConstructInfoT ConstructInfo
			{
				get
				{
					return new ConstructInfoT(versionDependency.IdentifierComparer);
				}
			}

			/// <summary>
			/// The text that undefined converts to under the movie's version.
			/// </summary>
			public string UndefinedString
			{
				get
				{
					return versionDependency.UndefinedString;
				}
			}

			/// <summary>
			/// The number that undefined converts to under the movie's version.
			/// </summary>
			public double UndefinedDouble
			{
				get
				{
					return versionDependency.UndefinedDouble;
				}
			}

			/// <summary>
			/// The factories from here to NewRunTimeError share one rule: with exception support
			/// they return a new error object carrying the message; without it, a null context
			/// yields SilentError, and otherwise undefined is pushed.
			/// </summary>
			public SwfData NewSyntaxError(Execution.SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfSyntaxError(this, message);
				}

				if (context == null)
				{
					return SilentError;
				}

				// PushUndefined's own failure value is passed up when it has one, and SilentError
				// is returned otherwise, so the caller always gets a non-null value and stops even
				// though nothing is thrown.
				return context.PushUndefined() ?? SilentError;
			}

			public SwfData NewTypeError(Execution.SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfTypeError(this, message);
				}

				if (context == null)
				{
					return SilentError;
				}

				return context.PushUndefined() ?? SilentError;
			}

			public SwfData NewRangeError(Execution.SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfRangeError(this, message);
				}

				if (context == null)
				{
					return SilentError;
				}

				return context.PushUndefined() ?? SilentError;
			}

			public SwfData NewReferenceError(Execution.SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfReferenceError(this, message);
				}

				if (context == null)
				{
					return SilentError;
				}

				return context.PushUndefined() ?? SilentError;
			}

			/// <summary>
			/// Uses the action's type name as the message, so the error names the unsupported
			/// action.
			/// </summary>
			public SwfData NewNotImplementedError(Execution.SwfContext context, SwfAction action)
			{
				return CreateNotImplementedError(context, action.ActionType.ToString());
			}

			/// <summary>
			/// Applies the same version rule as the other factories, but takes a name instead of a
			/// message.
			/// </summary>
			SwfData CreateNotImplementedError(Execution.SwfContext context, string name)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfNotImplementedError(this, name);
				}

				if (context == null)
				{
					return SilentError;
				}

				return context.PushUndefined() ?? SilentError;
			}

			public SwfData NewRunTimeError(Execution.SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
				{
					return new SwfRunTimeError(this, message);
				}

				if (context == null)
				{
					return SilentError;
				}

				return context.PushUndefined() ?? SilentError;
			}

			/// <summary>
			/// Pushes the root sprite's action object, or undefined when the context has no root
			/// sprite or that sprite has no action object.
			/// </summary>
			SwfData addProperty(Execution.SwfContext context, ref CallArgs args)
			{
				var root = context.RootSprite;

				var obj = root == null ? null : root.ActionObject;
				if (obj == null)
				{
					return context.PushUndefined();
				}

				return context.Push(obj);
			}

			SwfData escape(Execution.SwfContext context, ref CallArgs args)
			{
				return context.Push(String.Version);
			}

			/// <summary>
			/// Changes attribute flags on named properties of an object; it pushes undefined in
			/// every path and returns only failures raised while reading or converting arguments.
			/// </summary>
			SwfData ASsetpropFlagsMethod(Execution.SwfContext context, ref CallArgs args)
			{
				// Fewer than three arguments is not an error; the call just pushes undefined and
				// changes nothing.
				var length = args.Length;
				if (length < 3)
				{
					return context.PushUndefined();
				}

				SwfData result, data;
				if ((result = args.Get(context, 0, out data)) != null)
				{
					return context.PushUndefinedIfSilent(result);
				}

				// A target that is not an Object is ignored silently, without raising an error.
				if (!(data is Object obj))
				{
					return context.PushUndefined();
				}

				int flags = 0;

				if ((result = args.Get(context, 1, out data)) != null)
				{
					return context.PushUndefinedIfSilent(result);
				}

				// Stays null when the second argument is null, in which case
				// SetOwnPropertyAttributes receives a null list instead of names.
				string[] propertyNameList = null;

				// Any other value is converted to a string and split into names.
				if (data != Null.Instance)
				{
					if ((result = data._ToString(context, out var list)) != null)
					{
						return context.PushUndefinedIfSilent(result);
					}

					// The split does not trim, so "a,b" gives the names a and b, but "a, b" gives
					// a and " b" with a leading space.
					propertyNameList = list.Split(',');
				}

				// ToInt32 runs only when Get succeeded, because ?? evaluates the right side only
				// when the left side is null; either failure ends the call.
				if ((result = args.Get(context, 2, out data) ?? data.ToInt32(context, out flags)) != null)
				{
					return context.PushUndefinedIfSilent(result);
				}

				// Bits 1, 2 and 4 of the third argument add DontEnum, DontDelete and ReadOnly; for
				// example, flags 5 adds DontEnum and ReadOnly, and higher bits are ignored.
				PropertyAttributes addAttributes = 0;
				if ((flags & 1) != 0)
				{
					addAttributes = PropertyAttributes.DontEnum;
				}

				if ((flags & 2) != 0)
				{
					addAttributes |= PropertyAttributes.DontDelete;
				}

				if ((flags & 4) != 0)
				{
					addAttributes |= PropertyAttributes.ReadOnly;
				}

				PropertyAttributes removeAttributes = 0;
				// With no fourth argument, removeAttributes stays zero, so the call only adds
				// attributes.
				if (length > 3)
				{
					if ((result = args.Get(context, 3, out data) ?? data.ToInt32(context, out flags)) != null)
					{
						return context.PushUndefinedIfSilent(result);
					}

					// Starts from Fixed and clears one attribute per set bit, using the same bit
					// meanings as above; for example, a fourth argument of 1 leaves Fixed without
					// DontEnum, and 0 leaves all of Fixed. The flags variable is reused here, so
					// the third argument's value is overwritten.
					removeAttributes = PropertyAttributes.Fixed;
					if ((flags & 1) != 0)
					{
						removeAttributes &= ~PropertyAttributes.DontEnum;
					}

					if ((flags & 2) != 0)
					{
						removeAttributes &= ~PropertyAttributes.DontDelete;
					}

					if ((flags & 4) != 0)
					{
						removeAttributes &= ~PropertyAttributes.ReadOnly;
					}
				}

				// Both masks are applied in one call, after all arguments were read, so a failure
				// while reading any argument leaves the object unchanged.
				obj.SetOwnPropertyAttributes(propertyNameList, addAttributes, removeAttributes);

				return context.PushUndefined();
			}

			SwfData getVersion(Execution.SwfContext context, ref CallArgs args)
			{
				return context.PushUndefined();
			}

			SwfData isNaNMethod(Execution.SwfContext context, ref CallArgs args)
			{
				return ASremoveTimer(false, context, ref args);
			}

			SwfData isFinite(Execution.SwfContext context, ref CallArgs args)
			{
				return ASremoveTimer(true, context, ref args);
			}

			SwfData parseInt(Execution.SwfContext context, ref CallArgs args)
			{
				return ASparseNumber(false, context, ref args);
			}

			SwfData parseFloat(Execution.SwfContext context, ref CallArgs args)
			{
				return ASparseNumber(true, context, ref args);
			}

			/// <summary>
			/// Reads the first argument as an integer timer id and asks the machine to remove that
			/// timer, passing timerFlag through unchanged.
			/// </summary>
			SwfData ASremoveTimer(bool timerFlag, Execution.SwfContext context, ref CallArgs args)
			{
				// With no arguments, nothing is removed and undefined is pushed.
				if (0 >= args.Length)
				{
					return context.PushUndefined();
				}

				int timerId = 0;

				SwfData data;
				// As in ASsetpropFlagsMethod, the integer conversion runs only if fetching the
				// argument succeeded; a value that converts to 0 still reaches RemoveTimer as id
				// 0.
				var result = args.Get(context, 0, out data) ?? data.ToInt32(context, out timerId);
				if (result != null)
				{
					return context.PushUndefinedIfSilent(result);
				}

				// Pushes undefined after the removal, so the script sees no result whether or not
				// a timer with that id existed.
				context.Machine.RemoveTimer(timerId, timerFlag);
				return context.PushUndefined();
			}
		}
	}
}
