/*
 * Base class for generators that write the GLSL source of a WebGL vertex and fragment shader pair.
 * It holds flag enums for the mesh inputs a shader reads, and name constants that the generated
 * source declares and the JavaScript side binds to by name. Static lookups map one enum value to
 * its GLSL name, its type or its texture unit. The constructor fixes the shader's type,
 * attributes, uniforms and creation flags once. The protected writers then use those sets, so a
 * subclass declares exactly the inputs it registered.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// A subclass passes its ShaderType and input sets to the constructor and must implement both
    /// source generators.
    /// </summary>
    internal abstract class ShaderBase
    {
        #region Nested Data

        /// <summary>
        /// Tested with &amp; in subclasses. UseNormalMaps switches the lit shader to its normal-map
        /// variant.
        /// </summary>
        [Flags]
        public enum ShaderCreationFlags
        {
            None = 0,
            UseNormalMaps = (1 << 0),
        }

        /// <summary>
        /// There is no zero member. Constructors pass a literal 0 to mean that no mesh uniforms are
        /// used.
        /// </summary>
        [Flags]
        public enum MeshUniforms
        {
            DiffuseTexture = (1 << 0),
            NormalMap = (1 << 1),
        }

        /// <summary>
        /// Each member is one bit, so a shader's inputs combine with |. WriteUsedAttributes visits
        /// them in ascending value order: Position first, NormalMapCoord last.
        /// </summary>
        [Flags]
        public enum MeshAttributes
        {
            Position = (1 << 0),
            Color = (1 << 1),
            TexCoord = (1 << 2),
            Normal = (1 << 3),
            Tangent = (1 << 4),
            Bitangent = (1 << 5),
            NormalMapCoord = (1 << 6),
        }

        public enum LightTypes
        {
            Directional,
            Point,
            Spot,
        }

        /// <summary>
        /// Type.ToString() gives Name, so renaming a member also renames the generated shader
        /// identifiers.
        /// </summary>
        public enum ShaderType
        {
            Invalid,
            Pointset_Test,
            Pointset_Color,
            Lineset_Test,
            Lineset_Color,
            TriangleSet_Test,
            TriangleSet_Color,
            TriangleSet_Texture,
            TriangleSet_Color_Light,
            TriangleSet_Texture_Light
        }
        
        #endregion

        #region Static Data

        /// <summary>
        /// Appended to Name to form one identifier for each stage.
        /// </summary>
        public const string VERTEX_SHADER_POSTFIX = "_VertexShader";
        public const string FRAGMENT_SHADER_POSTFIX = "_FragmentShader";

        // Attributes
        public const string JS_ATTRIBUTE_VERTEX_POSITION = "vertPos";
        public const string JS_ATTRIBUTE_VERTEX_COLOR = "vertColor";
        public const string JS_ATTRIBUTE_VERTEX_TEXCOORD = "vertTexCoord";
        public const string JS_ATTRIBUTE_VERTEX_NORMAL = "vertNormal";
        public const string JS_ATTRIBUTE_VERTEX_TANGENT = "vertTangent";
        public const string JS_ATTRIBUTE_VERTEX_BITANGENT = "vertBitangent";
        public const string JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD = "vertNormalMapCoord";

        // Uniforms
        public const string JS_UNIFORM_TEXTURE_SAMPLER_2D = "texSampler2D";
        public const string JS_UNIFORM_NORMAL_SAMPLER = "normalSampler";
        public const string JS_UNIFORM_MODEL_MATRIX = "modelMatrix";
        public const string JS_UNIFORM_VIEW_MATRIX = "viewMatrix";
        public const string JS_UNIFORM_INVERSE_VIEW_MATRIX = "inverseViewMatrix";
        public const string JS_UNIFORM_PROJECTION_MATRIX = "projectionMatrix";
        public const string JS_UNIFORM_NORMAL_MATRIX = "normalMatrix";
        public const string JS_UNIFORM_LIGHT_INSTANCE = "light";
        public const string JS_UNIFORM_LIGHT_FLAGS = "flags";
        public const string JS_UNIFORM_LIGHT_POSITION = "position";
        public const string JS_UNIFORM_LIGHT_AMBIENT = "ambient";
        public const string JS_UNIFORM_LIGHT_DIFFUSE = "diffuse";
        /// <summary>
        /// This holds the same text as JS_UNIFORM_MATERIAL_SPECULAR. Each is a field of a different
        /// struct uniform, reached as light.specular and material.specular.
        /// </summary>
        public const string JS_UNIFORM_LIGHT_SPECULAR = "specular";
        public const string JS_UNIFORM_MATERIAL_INSTANCE = "material";
        public const string JS_UNIFORM_MATERIAL_SPECULAR = "specular";
        public const string JS_UNIFORM_MATERIAL_OPACITY = "opacity";
        public const string JS_UNIFORM_MATERIAL_SHININESS = "shininess";
        public const string JS_UNIFORM_MATERIAL_DOUBLESIDED = "doublesided";

        #endregion
        
        /// <summary>
        /// Only a value with a single bit matches a case. A combined value such as Position|Color,
        /// or any other value, falls through to StdString.NullString.
        /// </summary>
        public static string GetAttributeName( MeshAttributes attribute )
        {
			string strResult = StdString.NullString;
            switch (attribute)
            {
                case MeshAttributes.Position:
                    strResult = JS_ATTRIBUTE_VERTEX_POSITION;
                    break;

                case MeshAttributes.Color:
                    strResult = JS_ATTRIBUTE_VERTEX_COLOR;
                    break;

                case MeshAttributes.TexCoord:
                    strResult = JS_ATTRIBUTE_VERTEX_TEXCOORD;
                    break;

                case MeshAttributes.Normal:
                    strResult = JS_ATTRIBUTE_VERTEX_NORMAL;
                    break;

                case MeshAttributes.Tangent:
                    strResult = JS_ATTRIBUTE_VERTEX_TANGENT;
                    break;

                case MeshAttributes.Bitangent:
                    strResult = JS_ATTRIBUTE_VERTEX_BITANGENT;
                    break;

                case MeshAttributes.NormalMapCoord:
                    strResult = JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD;
                    break;
            }
            return strResult;
        }

		/// <summary>
		/// Positions, normals, tangents and bitangents are vec3. Color is vec4 (RGBA). Both kinds
		/// of texture coordinates are vec2. Any other value returns StdString.NullString.
		/// </summary>
		public static string GetAttributeGLSLType( MeshAttributes attribute )
		{
			string strResult = StdString.NullString;
			switch (attribute)
			{
				case MeshAttributes.Position:
					strResult = "vec3";
					break;

				case MeshAttributes.Color:
					strResult = "vec4";
					break;

				case MeshAttributes.TexCoord:
					strResult = "vec2";
					break;

				case MeshAttributes.Normal:
					strResult = "vec3";
					break;

				case MeshAttributes.Tangent:
					strResult = "vec3";
					break;

				case MeshAttributes.Bitangent:
					strResult = "vec3";
					break;

				case MeshAttributes.NormalMapCoord:
					strResult = "vec2";
					break;
			}
			return strResult;
		}

		/// <summary>
		/// Both known uniforms are texture samplers, so they share the sampler2D type. Any other
		/// value, including a combination of both bits, gets StdString.NullString.
		/// </summary>
		public static string GetUniformGLSLType( MeshUniforms uniform )
		{
			string strResult = StdString.NullString;
			if (uniform == MeshUniforms.DiffuseTexture ||
				uniform == MeshUniforms.NormalMap)
				strResult = "sampler2D";

			return strResult;
		}

        public static string GetUniformName( MeshUniforms uniform )
        {
			string strResult = StdString.NullString;
            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    strResult = JS_UNIFORM_TEXTURE_SAMPLER_2D;
                    break;

                case MeshUniforms.NormalMap:
                    strResult = JS_UNIFORM_NORMAL_SAMPLER;
                    break;
            }
            return strResult;
        }

        /// <summary>
        /// Must agree with GetTextureUnitIndex: the diffuse texture uses unit 0 and the normal map
        /// uses unit 1. Both methods return strings, not GL enum values.
        /// </summary>
        public static string GetTextureUnit( MeshUniforms uniform )
        {
			string strResult = StdString.NullString;
            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    strResult = "GL_TEXTURE0";
                    break;

                case MeshUniforms.NormalMap:
                    strResult = "GL_TEXTURE1";
                    break;
            }
            return strResult;
        }

		/// <summary>
		/// Returns the unit number as text, "0" or "1", matching the suffix that GetTextureUnit
		/// returns for the same uniform.
		/// </summary>
		public static string GetTextureUnitIndex( MeshUniforms uniform )
		{
			string strResult = StdString.NullString;
			switch (uniform)
			{
				case MeshUniforms.DiffuseTexture:
					strResult = "0";
					break;

				case MeshUniforms.NormalMap:
					strResult = "1";
					break;
			}
			return strResult;
		}

		/// <summary>
		/// Maps the uniform to the field name that JSONUtils reports for the matching texture data.
		/// Any other value returns StdString.NullString.
		/// </summary>
		public static string GetMeshTextureField( MeshUniforms uniform )
		{
			string strResult = StdString.NullString;
			switch (uniform)
			{
				case MeshUniforms.DiffuseTexture:
					strResult = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture);
					break;

				case MeshUniforms.NormalMap:
					strResult = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap);
					break;
			}
			return strResult;
		}

		/// <summary>
		/// Derived from Type on each read. For Pointset_Test the stage names become
		/// "Pointset_Test_VertexShader" and "Pointset_Test_FragmentShader".
		/// </summary>
		public string Name { get { return Type.ToString(); } }

		public string VertexShaderName { get { return Name + VERTEX_SHADER_POSTFIX; } }
		public string FragmentShaderName { get { return Name + FRAGMENT_SHADER_POSTFIX; } }

		/// <summary>
		/// The setters are private, so these four values are set only in the constructor and stay
		/// fixed for the instance's lifetime.
		/// </summary>
		public MeshAttributes UsedMeshAttributes { get; private set; }
		public MeshUniforms UsedMeshUniforms { get; private set; }
		public ShaderType Type { get; private set; }
		protected ShaderCreationFlags CreationFlags { get; private set; }


		/// <summary>
		/// flags defaults to None, which gives the plain variant of any shader that checks
		/// UseNormalMaps.
		/// </summary>
		protected ShaderBase( ShaderType type, MeshAttributes attributes, MeshUniforms uniforms, ShaderCreationFlags flags = ShaderCreationFlags.None )
		{
			Type = type;
			UsedMeshAttributes = attributes;
			UsedMeshUniforms = uniforms;
			CreationFlags = flags;
		}

        /// <summary>
        /// Implementations append a complete program to sb. They do not clear it first, so the
        /// caller owns the builder's contents.
        /// </summary>
        public abstract void GetVertexShader( StringBuilder sb, Indent indent );
        public abstract void GetFragmentShader( StringBuilder sb, Indent indent );


		/// <summary>
		/// Appends one precision line for each true argument, then always one blank line. With both
		/// arguments false it writes only the blank line.
		/// </summary>
		protected void WriteMediumPrecision( StringBuilder sb, Indent indent, bool bFloats, bool bMatrices )
		{
			//precision Declaration
			if (bFloats)
			{
				sb.Append( indent.String ).Append( "precision mediump float;" ).Append( indent.LineDelimiter );
			}
			if( bMatrices )
			{
				sb.Append( indent.String ).Append( "precision mediump float;" ).Append( indent.LineDelimiter );
			}
			sb.Append( indent.LineDelimiter );
		}
        
        /// <summary>
        /// Each set bit gives one line of the form "attribute &lt;type&gt; &lt;name&gt;;". For
        /// Position|Color that is "attribute vec3 vertPos;" followed by "attribute vec4
        /// vertColor;".
        /// </summary>
        protected void WriteUsedAttributes( StringBuilder sb, Indent indent )
		{
            //attributes
            foreach (MeshAttributes attribute in Enum.GetValues( typeof( MeshAttributes ) ))
            {
                if ((UsedMeshAttributes & attribute) != 0 )
                {
                    string strName = GetAttributeName( attribute );
					string strType = GetAttributeGLSLType( attribute );

                    sb.Append( indent.String ).Append( "attribute " ).Append( strType ).Append( " " ).Append( strName ).Append( ";" ).Append( indent.LineDelimiter );
                }
            }
            // The blank line is written even when no attribute bit is set.
            sb.Append( indent.LineDelimiter );
		}

		/// <summary>
		/// Unlike WriteUsedAttributes, this writes the trailing blank line only when at least one
		/// uniform was declared. A shader registered with 0 therefore gets no output here.
		/// </summary>
		protected void WriteUsedUniforms( StringBuilder sb, Indent indent )
		{
			bool bWroteAnything = false;
			//uniforms
			foreach (MeshUniforms uniform in Enum.GetValues( typeof( MeshUniforms ) ))
			{
				// A bit test, so a combined UsedMeshUniforms value declares each of its samplers
				// on its own line.
				if ((UsedMeshUniforms & uniform) != 0)
				{
					string strName = GetUniformName( uniform );
					string strType = GetUniformGLSLType( uniform );

					sb.Append( indent.String ).Append( "uniform " ).Append( strType ).Append( " " ).Append( strName ).Append( ";" ).Append( indent.LineDelimiter );
					bWroteAnything = true;
				}
			}

			if (bWroteAnything)
				sb.Append( indent.LineDelimiter );
		}

		/// <summary>
		/// write a set of general uniforms that are used for lighting in 3D viewers
		/// </summary>
		protected void WriteGeneralUniforms( StringBuilder sb, Indent indent, bool modelMatrix, bool viewMatrix, bool projectionMatirx, bool normalMatrix, bool material, bool light, bool inverseViewMatrix )
		{
			// Each true flag adds one line in a fixed order: model, view, projection, normal,
			// material, light, inverse view. Material and directionalLight are struct type names,
			// so GLSL needs those structs declared earlier in the same source.
			if (modelMatrix)
			{
				sb.Append( indent.String ).Append( "uniform mat4 " ).Append( JS_UNIFORM_MODEL_MATRIX ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (viewMatrix)
			{
				sb.Append( indent.String ).Append( "uniform mat4 " ).Append( JS_UNIFORM_VIEW_MATRIX ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (projectionMatirx)
			{
				sb.Append( indent.String ).Append( "uniform mat4 " ).Append( JS_UNIFORM_PROJECTION_MATRIX ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (normalMatrix)
			{
				// normalMatrix is declared mat3 because it is multiplied with 3-component normals.
				sb.Append( indent.String ).Append( "uniform mat3 " ).Append( JS_UNIFORM_NORMAL_MATRIX ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (material)
			{
				sb.Append( indent.String ).Append( "uniform Material " ).Append( JS_UNIFORM_MATERIAL_INSTANCE ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (light)
			{
				sb.Append( indent.String ).Append( "uniform directionalLight" ).Append( " " ).Append( JS_UNIFORM_LIGHT_INSTANCE ).Append( ";" ).Append( indent.LineDelimiter );
			}
			if (inverseViewMatrix)
			{
				sb.Append( indent.String ).Append( "uniform mat4" ).Append( " " ).Append( JS_UNIFORM_INVERSE_VIEW_MATRIX ).Append( ";" ).Append( indent.LineDelimiter );
			}

			// The blank line is always written, even if every flag is false.
			sb.Append( indent.LineDelimiter );
		}
	}
}
