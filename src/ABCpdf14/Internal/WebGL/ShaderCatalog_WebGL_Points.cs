/*
 * Generates the vertex and fragment GLSL for point sets in two variants. The colored variant
 * passes each vertex's color through a varying to the fragment stage. The test variant ends with
 * opaque white fragments. Both compute gl_Position as projectionMatrix * viewMatrix * modelMatrix
 * * vertPos. All declarations are literal text rather than base-class helper output, so the names
 * must stay in step with the ShaderBase constants that callers use for binding.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    // Viewport Color
    internal sealed class PointsetShader_Color : ShaderBase {
        /// <summary>
        /// Declares only Position and Color, with 0 for MeshUniforms, so no texture sampler is
        /// used; the flags are stored, but the emitted text never reads them.
        /// </summary>
        public PointsetShader_Color(ShaderCreationFlags flags) :
            base(ShaderType.Pointset_Color, MeshAttributes.Position | MeshAttributes.Color, 0, flags) { }

        /// <summary>
        /// Written line by line instead of through WriteUsedAttributes and WriteGeneralUniforms, so
        /// a renamed ShaderBase constant must also be changed in this literal text.
        /// </summary>
        public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertColor").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            // The varying name and type here must match the declaration in GetFragmentShader, or
            // GLSL will not link the two stages.
            outstr.Append(indent.String).Append("varying vec4 vertexColor_Viewport;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            // Each OpenBlock has a matching CloseBlock with the same depth, so the braces around
            // main stay balanced.
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("vertexColor_Viewport = vec4(1.0, 0.0, 0.0, 1.0);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vertexColor_Viewport = ").Append("vertColor").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("mat4 modelViewProjection = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            // Because GLSL multiplies column vectors from the right, the model transform is
            // applied first and the projection last.
            outstr.Append(indent.String).Append("gl_Position = projectionMatrix * viewMatrix * modelMatrix * ").Append("vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec4 vertexColor_Viewport;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            // A point has one vertex, so each of its fragments gets that vertex's color unchanged.
            outstr.Append(indent.String).Append("gl_FragColor = ").Append("vertexColor_Viewport").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }
    }

    // Test
    internal sealed class PointsetShader_Test : ShaderBase {
        /// <summary>
        /// Position only and no samplers; the fragment stage paints every point opaque white,
        /// whatever the per-vertex data.
        /// </summary>
        public PointsetShader_Test(ShaderCreationFlags flags) :
            base(ShaderType.Pointset_Test, MeshAttributes.Position, 0, flags) { }

        public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("attribute vec4 vertPos").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("vec4 vertexColor_Viewport = vec4(1.0, 0.0, 0.0, 1.0);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("mat4 modelViewProjection = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("gl_Position = projectionMatrix * viewMatrix * modelMatrix * ").Append("vertPos").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }

        /// <summary>
        /// No varying is declared here, so this stage takes nothing from the vertex shader.
        /// </summary>
        public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
            outstr.Append(indent.String).Append(JS_FLOAT_PRECISION).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("gl_FragColor = vec4(1.0, 1.0, 1.0, 1.0)").Append(";").Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(1, '}'));
        }
    }
}
