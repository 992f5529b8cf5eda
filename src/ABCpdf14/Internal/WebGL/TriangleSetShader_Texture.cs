#if NETCOREAPP3_1
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL {
   internal sealed class TriangleSetShader_Texture : ShaderBase {

      public TriangleSetShader_Texture(ShaderCreationFlags flags)
         : base(ShaderType.TriangleSet_Texture, MeshAttributes.Position | MeshAttributes.TexCoord, MeshUniforms.DiffuseTexture, flags) {
      }

      public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
         outstr.Append(indent.String).Append(DefaultPrecisionHigh).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append(IN).Append(" highp vec4 Position;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(IN).Append(" highp vec2 TexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append(OUT).Append(" lowp vec4 vColor;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(OUT).Append(" highp vec3 vPosition;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(OUT).Append(" highp float fDepth;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append(OUT).Append(" highp vec2 vTexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("void main (void)").Append(indent.LineDelimiter);
         outstr.Append(indent.OpenBlock(1, '{'));
         outstr.Append(indent.String).Append("vTexCoord = TexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("vPosition = (Transform * vec4(Position.xyz,1)).xyz;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("fDepth = Position.w;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("gl_Position = Transform * vec4(Position.xyz,1);").Append(indent.LineDelimiter);
         outstr.Append(indent.CloseBlock(1, '}'));
      }

      public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
         outstr.Append(indent.String).Append(DefaultPrecisionHigh).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("uniform highp sampler2D DiffuseTexture;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(OUT).Append(" highp vec2 vTexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("void main (void)").Append(indent.LineDelimiter);
         outstr.Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("gl_FragColor = texture2D(DiffuseTexture, vTexCoord);").Append(indent.LineDelimiter);
         outstr.Append(indent.CloseBlock(1, '}'));
      }
   }
}
#endif
