#if NETCOREAPP3_1
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL {
   internal sealed class TriangleSetShader_Color_Light : TriangleSetShader_WithLight {

      public TriangleSetShader_Color_Light(ShaderCreationFlags flags)
         : base(ShaderType.TriangleSet_Color_Light, GetAttributes(flags), GetUniforms(flags), flags) {
      }

      public override void GetVertexShader(StringBuilder outstr, in Indent indent) {
         WriteMediumPrecision(outstr, in indent, true, true);
         WriteLightSourceStruct(outstr, in indent);

         bool hasNormalMapping = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

         WriteUsedAttributes(outstr, in indent);
         WriteGeneralUniforms(outstr, in indent, true, true, true, true, false, true, false);

         outstr.Append(indent.String).Append(DefaultPrecisionHigh).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(DefaultPrecisionMedium).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(DefaultPrecisionLow).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append(OUT).Append(" highp vec3 vWorldPosition;").Append(indent.LineDelimiter);
         if (hasNormalMapping) {
            outstr.Append(indent.String).Append(OUT).Append(" highp mat3 vTBN;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append(OUT).Append(" highp vec2 vTexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         } else {
            outstr.Append(indent.String).Append(OUT).Append(" highp vec3 vNormal;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         }

         outstr.Append(indent.String).Append("void main (void)").Append(indent.LineDelimiter);

         outstr.Append(indent.OpenBlock(1, '{'));
         outstr.Append(indent.String).Append("highp vec3 tNormal = normalize(Normal);").Append(indent.LineDelimiter);
         if (hasNormalMapping) {
            outstr.Append(indent.String).Append("highp vec3 tTangent = normalize(Tangent);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("highp vec3 tBitangent = normalize(Bitangent);").Append(indent.LineDelimiter);
         }
         outstr.Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("highp mat3 wn = mat3(Inverse[0].xyz, Inverse[1].xyz, Inverse[2].xyz);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("vWorldPosition = (Position * Inverse).zyx;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         if (hasNormalMapping) {
            outstr.Append(indent.String).Append("highp vec3 normal = normalize(wn * tNormal);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("highp vec3 tangent = normalize(wn * tTangent);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("highp vec3 bitangent = normalize(wn * tBitangent);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            outstr.Append(indent.String).Append("vTBN = mat3(tangent, bitangent, normal);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vTexCoord = NormalMapCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         } else {
            outstr.Append(indent.String).Append("vNormal = normalize(tNormal * wn);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         }

         outstr.Append(indent.String).Append("gl_Position = Transform * Position;").Append(indent.LineDelimiter);
         outstr.Append(indent.CloseBlock(1, '}'));
      }

      public override void GetFragmentShader(StringBuilder outstr, in Indent indent) {
         WriteMediumPrecision(outstr, in indent, true, true);
         WriteLightSourceStruct(outstr, in indent);
         WriteMaterialStruct(outstr, in indent);
         bool hasNormalMapping = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

         WriteUsedUniforms(outstr, in indent);
         WriteGeneralUniforms(outstr, in indent, false, false, false, false, false, true, true);

         outstr.Append(indent.String).Append(DefaultPrecisionHigh).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(DefaultPrecisionMedium).Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append(DefaultPrecisionLow).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append(OUT).Append(" highp vec3 vWorldPosition;").Append(indent.LineDelimiter);
         if (hasNormalMapping) {
            outstr.Append(indent.String).Append(OUT).Append(" highp mat3 vTBN;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append(OUT).Append(" highp vec2 vTexCoord;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         } else {
            outstr.Append(indent.String).Append(OUT).Append(" highp vec3 vNormal;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         }

         outstr.Append(indent.String).Append("highp vec4 CameraD;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("highp vec4 AmbientC;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("highp vec4 DiffuseC;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("highp vec4 SpecularC;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("highp float SpecularShine;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("highp vec4 IlluminationId;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         WriteBlinnLightingFunction(outstr, in indent);

         outstr.Append(indent.String).Append("void main (void)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

         outstr.Append(indent.String).Append("//if (type == 0)").Append(indent.LineDelimiter);
         outstr.Append(indent.More(1)).Append("//CameraD = normalize(Lights[i].Direction - u_goemetry.xyz); // normal camera at 0,0,0 in cameara space");
         outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("for (int i = 0; i < MaxLights; ++i)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

         outstr.Append(indent.String).Append("SpecularC = IlluminationId.z * Lights[i].SpecularColor;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("DiffuseC = Lights[i].DiffuseColor;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("AmbientC = Lights[i].AmbientColor * IlluminationId.y;").Append(indent.LineDelimiter);
         outstr.Append(indent.String).Append("SpecularShine = Lights[i].LightInf0.x * IlluminationId.w;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         if (hasNormalMapping) { // adjust normal from texture
            outstr.Append(indent.String).Append("highp vec3 Normal = vTBN * normalize(2.0 * nmIntensity * texture2D(NormalMap, vTexCoord).xyz - 1.0);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("Normal = normalize(Normal);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         } else {
            outstr.Append(indent.String).Append("highp vec3 Normal = normalize(vNormal);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         }

         outstr.Append(indent.String).Append("if (Lights[i].Position.w == 0.0)").Append(indent.LineDelimiter);
         outstr.Append(indent.More(1)).Append("CameraD = normalize(Lights[i].Position);").Append(indent.LineDelimiter);
         outstr.Append(indent.Less(1, false)).Append("else").Append(indent.LineDelimiter);
         outstr.Append(indent.More(1)).Append("CameraD = normalize(Lights[i].Position - vec4(vWorldPosition, 1.0));").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
         outstr.Append(indent.Less(1, true));

         outstr.Append(indent.String).Append("BlinnLight(Lights[i], Normal, SpecularShine, CameraD, ref AmbientC, ref DiffuseC, ref SpecularC);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

         outstr.Append(indent.String).Append("IlluminationColor += AmbientC + DiffuseC + SpecularC;").Append(indent.LineDelimiter);
         outstr.Append(indent.CloseBlock(1, '}'));

         outstr.Append(indent.OpenBlock(1, '{'));
         outstr.Append(indent.String).Append("gl_FragColor = IlluminationColor * MaterialC;").Append(indent.LineDelimiter);
         outstr.Append(indent.CloseBlock(1, '}'));

         outstr.Append(indent.CloseBlock(1, '}'));
      }

      private static MeshAttributes GetAttributes(ShaderCreationFlags flags) {
         if ((flags & ShaderCreationFlags.UseNormalMaps) != 0) {
            return MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord;
         }
         return MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal;
      }

      private static MeshUniforms GetUniforms(ShaderCreationFlags flags) {
         if ((flags & ShaderCreationFlags.UseNormalMaps) != 0) {
            return MeshUniforms.NormalMap;
         }
         return MeshUniforms.None;
      }
   }
}
#endif
