/*
 * Generates the GLSL source for a test shader pair that draws point sets. The vertex program reads
 * only the vertPos attribute and transforms it by the projection, view and model matrices. The
 * fragment program paints every fragment one fixed color. Both methods append to a StringBuilder
 * the caller supplies, using Indent for prefixes and line breaks. The declarations are typed in by
 * hand rather than built with the ShaderBase writers, so the names here must stay equal to
 * ShaderBase's JS_ constants.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class PointsetShader_Test : ShaderBase
    {
        /// <summary>
        /// Registers only the Position attribute and passes 0 for uniforms, so UsedMeshAttributes
        /// holds one bit and UsedMeshUniforms holds none.
        /// </summary>
        public PointsetShader_Test( ShaderCreationFlags creationFlags )
            : base( ShaderType.Pointset_Test, MeshAttributes.Position, 0, creationFlags )
        {
            
        }

        public override void GetVertexShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            //attributes
			sb.Append( indent.String ).Append("attribute vec3 vertPos").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			
			// uniforms
			sb.Append( indent.String ).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append(indent.LineDelimiter);
			
			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));
			sb.Append(indent.String).Append("highp vec4 p").Append(";").Append(indent.LineDelimiter);

			// GLSL multiplies right to left, so the model matrix acts on a vertex first, then the
			// view matrix, then the projection. Swapping the order would give a different
			// transform.
			sb.Append( indent.String ).Append("p").Append( " = " ).Append( "projectionMatrix" ).Append( " * " ).Append( "viewMatrix" ).Append( " * " ).Append( "modelMatrix" ).Append( ";" ).Append( indent.LineDelimiter );
			// The 1.0 w component makes vertPos a point rather than a direction, so the
			// translation parts of the matrices apply to it.
			sb.Append( indent.String ).Append("gl_Position").Append( " = " ).Append("p").Append( " * " ).Append( "vec4" ).Append( "(")
										.Append( "vertPos" ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			// Closes the block that OpenBlock(1,'{') opened for main, with the same step count of
			// 1, so the Indent level returns to where it started.
			sb.Append( indent.CloseBlock(1, '}') );
        }

        public override void GetFragmentShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));

			// RGBA (0, 0, 1, 1) is opaque blue, so every point draws the same color no matter what
			// the vertex data holds.
			sb.Append( indent.String ).Append("gl_FragColor = vec4( 0.0, 0.0, 1.0, 1.0 );" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }
    }
}
