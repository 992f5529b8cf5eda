/*
 * Generates a triangle shader that colors surfaces from a texture, with no lighting. The vertex
 * program transforms vertPos by projection, view and model, and passes vertTexCoord on through the
 * vTexCoord varying. The fragment program samples the texSampler2D uniform at the interpolated
 * coordinate. vTexCoord must be declared the same way in both stages because WebGL links varyings
 * by name and type.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class TriangleSetShader_Texture : ShaderBase
    {
        /// <summary>
        /// Registers the DiffuseTexture uniform, which GetTextureUnit and GetTextureUnitIndex map
        /// to texture unit 0.
        /// </summary>
        public TriangleSetShader_Texture( ShaderCreationFlags creationFlags )
			: base( ShaderType.TriangleSet_Texture, MeshAttributes.Position | MeshAttributes.TexCoord, MeshUniforms.DiffuseTexture, creationFlags )
        {
            
        }

        public override void GetVertexShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            //attributes
			sb.Append(indent.String).Append("attribute vec3 vertPos").Append(";").Append(indent.LineDelimiter)
										.Append(indent.String).Append("attribute vec2 vertTexCoord").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			
			// uniforms
			sb.Append( indent.String ).Append("uniform mat4 modelMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 viewMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append( indent.String ).Append("uniform mat4 projectionMatrix").Append(";").Append(indent.LineDelimiter)
					  .Append(indent.LineDelimiter);

			// varyings
			sb.Append( indent.String ).Append( "varying vec2 vTexCoord;" ).Append( indent.LineDelimiter ).Append( indent.LineDelimiter );
			
			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));
			// The coordinate is copied unchanged. The GPU interpolates it across each triangle, so
			// every fragment samples its own point of the texture.
			sb.Append( indent.String ).Append("vTexCoord").Append(" = ").Append("vertTexCoord").Append(";").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// Declares and assigns the combined matrix in one statement: model first, then view,
			// then projection.
			sb.Append( indent.String ).Append("mat4 p").Append( " = " ).Append( "projectionMatrix" ).Append( " * " ).Append( "viewMatrix" ).Append( " * " ).Append( "modelMatrix" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append("gl_Position").Append( " = " ).Append("p").Append( " * " ).Append( "vec4" ).Append( "(")
										.Append( "vertPos" ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }

        public override void GetFragmentShader( StringBuilder sb, Indent indent )
        {
            //precision Declaration
            sb.Append(indent.String).Append("precision highp float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			//uniforms
			sb.Append( indent.String ).Append( "uniform sampler2D " ).Append( JS_UNIFORM_TEXTURE_SAMPLER_2D ).Append( ";" ).Append( indent.LineDelimiter ).Append( indent.LineDelimiter );

			// varyings
			sb.Append( indent.String ).Append( "varying vec2 vTexCoord;" ).Append( indent.LineDelimiter ).Append( indent.LineDelimiter );

			// main				
			sb.Append( indent.String ).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1,'{'));

			// The texel is written as the output color, alpha included, so any transparency comes
			// from the texture.
			sb.Append( indent.String ).Append("gl_FragColor = texture2D(" ).Append( JS_UNIFORM_TEXTURE_SAMPLER_2D ).Append(", ").Append("vTexCoord" ).Append( ");" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }
    }
}
