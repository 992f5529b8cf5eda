/*
 * Generates the GLSL source for a test shader pair that draws triangle sets. The vertex program
 * reads only vertPos and transforms it by the projection, view and model matrices. The fragment
 * program fills every fragment with one fixed color. The declarations are typed in by hand rather
 * than built with the ShaderBase writers, so the names here must stay equal to ShaderBase's JS_
 * constants.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class TriangleSetShader_Test : ShaderBase
    {
        /// <summary>
        /// Registers only the Position attribute and passes 0 for uniforms.
        /// </summary>
        public TriangleSetShader_Test( ShaderCreationFlags creationFlags )
            : base( ShaderType.TriangleSet_Test, MeshAttributes.Position, 0, creationFlags )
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
			// p holds the combined matrix, so it is declared mat4.
			sb.Append( indent.String ).Append("highp mat4 p").Append(";").Append(indent.LineDelimiter);

			// Right-to-left order: model, then view, then projection.
			sb.Append( indent.String ).Append("p").Append( " = " ).Append( "projectionMatrix" ).Append( " * " ).Append( "viewMatrix" ).Append( " * " ).Append( "modelMatrix" ).Append( ";" ).Append( indent.LineDelimiter );
			// w = 1.0 treats vertPos as a point, so the matrix translations apply.
			sb.Append( indent.String ).Append("gl_Position").Append( " = " ).Append("p").Append( " * " ).Append( "vec4" ).Append( "(")
										.Append( "vertPos" ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }

        public override void GetFragmentShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));
			// RGBA (1, 0, 1, 1) is opaque magenta, the same for every fragment.
			sb.Append( indent.String ).Append("gl_FragColor = vec4( 1.0, 0.0, 1.0, 1.0 );" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }
    }
}
