/*
 * Builds WebGL GLSL source text for a family of shader classes, each fixed at construction to a
 * ShaderType, a set of mesh attribute bits and a set of texture sampler bits. The static lookups
 * turn one flag bit into a GLSL name, a GLSL type, a texture unit or a mesh data field name. The
 * protected Write helpers walk the stored flags and append matching declarations to the caller's
 * StringBuilder. Subclasses implement GetVertexShader and GetFragmentShader and may call these
 * helpers. All output goes through one Indent, whose String prefix and LineDelimiter shape every
 * line.
 */
using System.Text;
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.WebGL;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    internal abstract partial class ShaderBase
    {
        [Flags]
        public enum ShaderCreationFlags
        {
            None = 0,
            UseNormalMaps = 1 << 0,
        }

        /// <summary>
        /// Each member is a single bit, so a shader's attribute set is a bitwise OR, for example
        /// Position | Color == 3; the lookups below expect one bit at a time.
        /// </summary>
        [Flags]
        public enum MeshAttributes
        {
            Position = 1 << 0,
            Color = 1 << 1,
            TexCoord = 1 << 2,
            Normal = 1 << 3,
            Tangent = 1 << 4,
            Bitangent = 1 << 5,
            NormalMapCoord = 1 << 6,
        }

        /// <summary>
        /// Texture samplers a shader reads, one bit each; there is no zero member, so a shader with
        /// no samplers passes a literal 0, as the line and point shaders do.
        /// </summary>
        [Flags]
        public enum MeshUniforms
        {
            DiffuseTexture = 1 << 0,
            NormalMap = 1 << 1,
        }

        /// <summary>
        /// Each member's name becomes Name and the base of the generated shader names, so renaming
        /// a member renames those shaders.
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
            TriangleSet_Texture_Light,
        }

        public enum LightTypes
        {
            Directional,
            Point,
            Spot,
        }

        public const string VERTEX_SHADER_POSTFIX = "_VertexShader";
        public const string FRAGMENT_SHADER_POSTFIX = "_FragmentShader";


        /// <summary>
        /// Attribute names as they appear in the generated GLSL; the line and point shaders spell
        /// vertPos and vertColor literally, so both places must change together.
        /// </summary>
        public const string JS_ATTRIBUTE_VERTEX_POSITION = "vertPos";
        public const string JS_ATTRIBUTE_VERTEX_COLOR = "vertColor";
        public const string JS_ATTRIBUTE_VERTEX_TEXCOORD = "vertTexCoord";
        public const string JS_ATTRIBUTE_VERTEX_NORMAL = "vertNormal";
        public const string JS_ATTRIBUTE_VERTEX_TANGENT = "vertTangent";
        public const string JS_ATTRIBUTE_VERTEX_BITANGENT = "vertBitangent";
        public const string JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD = "vertNormalMapCoord";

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
        public const string JS_UNIFORM_LIGHT_SPECULAR = "specular";

        public const string JS_UNIFORM_MATERIAL_INSTANCE = "material";
        public const string JS_UNIFORM_MATERIAL_SPECULAR = "specular";
        public const string JS_UNIFORM_MATERIAL_OPACITY = "opacity";
        public const string JS_UNIFORM_MATERIAL_SHININESS = "shininess";
        public const string JS_UNIFORM_MATERIAL_DOUBLESIDED = "doublesided";


        /// <summary>
        /// Works for exactly one bit: a combined value such as Position | Color (3) matches no case
        /// and yields string.Empty, as does any undefined value.
        /// </summary>
        public static string GetAttributeName(MeshAttributes meshAttr) {
            string str = string.Empty;
            switch (meshAttr) {
                case MeshAttributes.Position: str = JS_ATTRIBUTE_VERTEX_POSITION; break;
                case MeshAttributes.Color: str = JS_ATTRIBUTE_VERTEX_COLOR; break;
                case MeshAttributes.TexCoord: str = JS_ATTRIBUTE_VERTEX_TEXCOORD; break;
                case MeshAttributes.Normal: str = JS_ATTRIBUTE_VERTEX_NORMAL; break;
                case MeshAttributes.Tangent: str = JS_ATTRIBUTE_VERTEX_TANGENT; break;
                case MeshAttributes.Bitangent: str = JS_ATTRIBUTE_VERTEX_BITANGENT; break;
                case MeshAttributes.NormalMapCoord: str = JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD; break;
            }
            return str;
        }


        /// <summary>
        /// Position, Normal, Tangent and Bitangent map to JS_VEC4, Color to JS_VEC3, and both
        /// coordinate sets to JS_VEC2; a value that is not a single bit gives string.Empty.
        /// </summary>
        public static string GetAttributeGLSLType(MeshAttributes meshAttr) {
            string str = string.Empty;
            switch (meshAttr) {
                case MeshAttributes.Position: str = JS_VEC4; break;
                case MeshAttributes.Color: str = JS_VEC3; break;
                case MeshAttributes.TexCoord: str = JS_VEC2; break;
                case MeshAttributes.Normal: str = JS_VEC4; break;
                case MeshAttributes.Tangent: str = JS_VEC4; break;
                case MeshAttributes.Bitangent: str = JS_VEC4; break;
                case MeshAttributes.NormalMapCoord: str = JS_VEC2; break;
            }
            return str;
        }


        public static string GetUniformGLSLType(MeshUniforms meshUni) {
            string str = string.Empty;
            switch (meshUni) {
                case MeshUniforms.DiffuseTexture:
                case MeshUniforms.NormalMap:
                    str = JS_SAMPLER_2D;
                    break;
            }
            return str;
        }


        public static string GetUniformName(MeshUniforms meshUni) {
            string str = string.Empty;
            switch (meshUni) {
                case MeshUniforms.DiffuseTexture: str = JS_UNIFORM_TEXTURE_SAMPLER_2D; break;
                case MeshUniforms.NormalMap: str = JS_UNIFORM_NORMAL_SAMPLER; break;
            }
            return str;
        }


        /// <summary>
        /// Diffuse texture goes to unit 0 and normal map to unit 1; GetTextureUnitIndex keeps the
        /// same pairing, and the two must change together because they describe the same unit.
        /// </summary>
        public static string GetTextureUnit(MeshUniforms meshUni) {
            string str = string.Empty;
            switch (meshUni) {
                case MeshUniforms.DiffuseTexture: str = JS_TEXTURE_UNIT_0; break;
                case MeshUniforms.NormalMap: str = JS_TEXTURE_UNIT_1; break;
            }
            return str;
        }


        public static string GetTextureUnitIndex(MeshUniforms meshUni) {
            string str = string.Empty;
            switch (meshUni) {
                case MeshUniforms.DiffuseTexture: str = JS_TEXTURE_UNIT_0_INDEX; break;
                case MeshUniforms.NormalMap: str = JS_TEXTURE_UNIT_1_INDEX; break;
            }
            return str;
        }


        /// <summary>
        /// Gives the JSONUtils field name under which the mesh data holds each texture, so a caller
        /// can go from a sampler bit to the data that feeds it.
        /// </summary>
        public static string GetMeshTextureField(MeshUniforms meshUni) {
            string str = string.Empty;
            switch (meshUni) {
                case MeshUniforms.DiffuseTexture: str = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture); break;
                case MeshUniforms.NormalMap: str = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap); break;
            }
            return str;
        }


        /// <summary>
        /// Type.ToString() yields the enum member name, so Lineset_Color gives Name "Lineset_Color"
        /// and VertexShaderName "Lineset_Color_VertexShader".
        /// </summary>
        public string Name { get { return Type.ToString(); } }
        public string VertexShaderName { get { return Name + VERTEX_SHADER_POSTFIX; } }
        public string FragmentShaderName { get { return Name + FRAGMENT_SHADER_POSTFIX; } }

        /// <summary>
        /// Each override appends a complete GLSL program for one stage to outstr; Indent is passed
        /// read-only by reference.
        /// </summary>
        public abstract void GetVertexShader(StringBuilder outstr, in Indent indent);
        public abstract void GetFragmentShader(StringBuilder outstr, in Indent indent);


        public MeshAttributes UsedMeshAttributes { get; private set; }
        public MeshUniforms UsedMeshUniforms { get; private set; }
        public ShaderType Type { get; private set; }
        protected ShaderCreationFlags CreationFlags { get; private set; }


        protected ShaderBase(ShaderType type, MeshAttributes meshAttr, MeshUniforms meshUniforms, ShaderCreationFlags createFlags = ShaderCreationFlags.None) {
            Type = type;
            UsedMeshAttributes = meshAttr;
            UsedMeshUniforms = meshUniforms;
            CreationFlags = createFlags;
        }


        /// <summary>
        /// Writes one line per requested precision and then one LineDelimiter; with both flags
        /// false, only that delimiter is written.
        /// </summary>
        protected void WriteMediumPrecision(StringBuilder outstr, in Indent indent, bool forFloat, bool forInt) {
            if (forFloat) {
                outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter);
            }
            if (forInt) {
                outstr.Append(indent.String).Append(JS_INTEGER_PRECISION).Append(indent.LineDelimiter);
            }
            outstr.Append(indent.LineDelimiter);
        }


        /// <summary>
        /// Enum.GetValues returns members in ascending value order, so declarations always come out
        /// as Position, Color, TexCoord and onward, whatever order the bits were combined in.
        /// Position | Color writes the vertPos line and then the vertColor line. The trailing
        /// delimiter is written even when no bit is set.
        /// </summary>
        protected void WriteUsedAttributes(StringBuilder outstr, in Indent indent) {
            foreach (MeshAttributes meshAttr in Enum.GetValues(typeof(MeshAttributes))) {
                if ((UsedMeshAttributes & meshAttr) != 0) {
                    string name = ShaderBase.GetAttributeName(meshAttr);
                    string GLSLtype = ShaderBase.GetAttributeGLSLType(meshAttr);
                    outstr.Append(indent.String).Append(JS_ATTRIBUTE).Append(GLSLtype).Append(' ').Append(name).Append(';').Append(indent.LineDelimiter);
                }
            }
            outstr.Append(indent.LineDelimiter);
        }


        /// <summary>
        /// Walks the flags the same way as WriteUsedAttributes, but writes the trailing delimiter
        /// only if a sampler was declared, so a shader built with 0 uniforms adds nothing.
        /// </summary>
        protected void WriteUsedUniforms(StringBuilder outstr, in Indent indent) {
            bool foundUni = false;
            foreach (MeshUniforms meshUni in Enum.GetValues(typeof(MeshUniforms))) {
                if ((UsedMeshUniforms & meshUni) != 0) {
                    string name = ShaderBase.GetUniformName(meshUni);
                    string GLSLtype = ShaderBase.GetUniformGLSLType(meshUni);
                    outstr.Append(indent.String).Append(JS_UNIFORM).Append(GLSLtype).Append(' ').Append(name).Append(';').Append(indent.LineDelimiter);
                    foundUni = true;
                }
            }
            if (foundUni) {
                outstr.Append(indent.LineDelimiter);
            }
        }


        /// <summary>
        /// Each flag adds one line in a fixed order: model, view, projection, normal (mat3, the
        /// only 3x3 one), inverse view, light, material. GLSL needs the Light and Material struct
        /// types defined earlier in the same source, or the shader will not compile. A
        /// LineDelimiter always closes the block.
        /// </summary>
        protected void WriteGeneralUniforms(StringBuilder outstr, in Indent indent, bool modelMat, bool viewMat, bool projMat, bool normalMat, bool invViewMat, bool light, bool material) {
            if (modelMat) {
                outstr.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            }
            if (viewMat) {
                outstr.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);
            }
            if (projMat) {
                outstr.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(';').Append(indent.LineDelimiter);
            }
            if (normalMat) {
                outstr.Append(indent.String).Append("uniform mat3 ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(';').Append(indent.LineDelimiter);
            }
            if (invViewMat) {
                outstr.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_INVERSE_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);
            }
            if (light) {
                outstr.Append(indent.String).Append("uniform Light ").Append(JS_UNIFORM_LIGHT_INSTANCE).Append(';').Append(indent.LineDelimiter);
            }
            if (material) {
                outstr.Append(indent.String).Append("uniform Material ").Append(JS_UNIFORM_MATERIAL_INSTANCE).Append(';').Append(indent.LineDelimiter);
            }
            outstr.Append(indent.LineDelimiter);
        }
    }
}
