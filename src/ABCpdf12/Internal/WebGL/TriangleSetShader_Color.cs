/*
 * Generates a triangle shader that colors each vertex from its own data, with no lighting. The
 * vertex program transforms vertPos by projection, view and model, and copies vertColor into the
 * vColor varying. The fragment program outputs the interpolated vColor. vColor is declared the
 * same way in both stages because WebGL links varyings between stages by name and type; changing
 * one side alone breaks the link.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class TriangleSetShader_Color : ShaderBase
    {
        /// <summary>
        /// Registers Position|Color and no uniforms, matching the two attributes that
        /// GetVertexShader declares by hand.
        /// </summary>
        public TriangleSetShader_Color( ShaderCreationFlags creationFlags )
            : base( ShaderType.TriangleSet_Color, MeshAttributes.Position | MeshAttributes.Color, 0, creationFlags )
        {
            
        }

        public override void GetVertexShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            //attributes
			sb.Append(indent.String).Append("attribute vec3 vertPos").Append(";").Append(indent.LineDelimiter)
										.Append(indent.String).Append("attribute vec4 vertColor").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			
			// uniforms
			sb.Append( indent.String ).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append(indent.LineDelimiter);

			// varyings
			sb.Append( indent.String ).Append( "varying vec4 vColor;" ).Append( indent.LineDelimiter ).Append( indent.LineDelimiter );
			
			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));
			// p holds the combined transform matrix, so the product is computed once in each
			// vertex call.
			sb.Append(indent.String).Append("highp").Append( " " ).Append( "mat4" ).Append( " " ).Append( "p" ).Append( ";" ).Append( indent.LineDelimiter );

			// The order is right to left: model first, then view, then projection.
			sb.Append( indent.String ).Append("p").Append( " = " ).Append( "projectionMatrix" ).Append( " * " ).Append( "viewMatrix" ).Append( " * " ).Append( "modelMatrix" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append("gl_Position").Append( " = " ).Append("p").Append( " * " ).Append( "vec4" ).Append( "(")
										.Append( "vertPos" ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			// The GPU interpolates vColor across each triangle. If one vertex is red (1,0,0,1) and
			// another blue (0,0,1,1), the midpoint of the edge between them gets (0.5,0,0.5,1).
			sb.Append( indent.String ).Append("vColor = vertColor;" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }

        /// <summary>
        /// Only needs vColor, so it declares no uniforms or attributes.
        /// </summary>
        public override void GetFragmentShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// varyings
			sb.Append( indent.String ).Append( "varying vec4 vColor;" ).Append( indent.LineDelimiter ).Append( indent.LineDelimiter );

			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));

			// The interpolated alpha passes through unchanged, so transparency comes from the
			// vertex color data.
			sb.Append( indent.String ).Append("gl_FragColor = vColor;" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }
    }
}
