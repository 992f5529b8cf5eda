/*
 * Generates the vertex and fragment GLSL for line sets in two variants. The colored variant copies
 * each vertex's color into a varying that the fragment stage writes out. The test variant ignores
 * color and paints every fragment white. Both place vertices by multiplying vertPos by the
 * projection, view and model matrices. Every declaration is written as literal text rather than
 * through the base Write helpers, so these names must agree with the ShaderBase constants used to
 * bind data.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    // Viewport Color
    internal sealed class LinesetShader_Color : ShaderBase {
        /// <summary>
        /// Declares only Position and Color, with 0 for MeshUniforms, so no sampler is involved;
        /// the flags are stored, but neither stage's text depends on them.
        /// </summary>
        public LinesetShader_Color(ShaderCreationFlags flags) :
            base(ShaderType.Lineset_Color, MeshAttributes.Position | MeshAttributes.Color, 0, flags) { }

        /// <summary>
        /// Declarations are hand-written here, so vertPos, vertColor and the three matrix names
        /// must match JS_ATTRIBUTE_VERTEX_POSITION, JS_ATTRIBUTE_VERTEX_COLOR and the matrix
        /// uniform constants.
        /// </summary>
        public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertColor").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            // GLSL links this varying only if the fragment shader declares the same name and type,
            // which GetFragmentShader below does.
            outstr.Append(indent.String).Append("varying vec4 vertexColor_Viewport;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            // OpenBlock and CloseBlock take the same depth and matching brace characters, which
            // keeps the braces around main balanced.
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("vertexColor_Viewport = ").Append("vertColor").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("mat4 modelViewProjection = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            // GLSL multiplies a column vector from the right, so the model matrix acts first, then
            // view, then projection.
            outstr.Append(indent.String).Append("gl_Position = projectionMatrix * viewMatrix * modelMatrix * ").Append("vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec4 vertexColor_Viewport;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            // Along a line, GLSL interpolates the varying between the two end colors before it
            // reaches this assignment.
            outstr.Append(indent.String).Append("gl_FragColor = ").Append("vertexColor_Viewport").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }
    }

    // Test
    internal sealed class LinesetShader_Test : ShaderBase {
        /// <summary>
        /// Position only, with no samplers; the fragment stage reads nothing from the vertices and
        /// writes opaque white, so the result depends only on geometry.
        /// </summary>
        public LinesetShader_Test(ShaderCreationFlags flags) :
            base(ShaderType.Lineset_Test, MeshAttributes.Position, 0, flags) { }

        public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertPos").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("mat4 modelViewProjection = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("gl_Position = projectionMatrix * viewMatrix * modelMatrix * ").Append("vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("gl_FragColor = vec4(1.0, 1.0, 1.0, 1.0)").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }
    }
}
