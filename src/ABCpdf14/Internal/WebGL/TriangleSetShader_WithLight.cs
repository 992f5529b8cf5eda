/*
 * Provides shared GLSL snippets for lit triangle-set shaders: a Light struct, a Material struct, a
 * 3x3 transpose function and the lighting function. Each writer appends text at the caller's
 * current Indent. WriteBlinnLightingFunction writes only the last parameter line and the body, so
 * a caller must first emit the start of the signature using the parameter names the body reads:
 * light, material, normalVec, eyeVec, lightVec and totalAmbient.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
  internal abstract class TriangleSetShader_WithLight : ShaderBase
  {
    /// <summary>
    /// Passes the shader type, attributes, uniforms and flags straight through to ShaderBase.
    /// </summary>
    protected TriangleSetShader_WithLight(ShaderType type, MeshAttributes meshAttr, MeshUniforms meshUniforms, ShaderCreationFlags flags)
      : base(type, meshAttr, meshUniforms, flags)
    { }

    /// <summary>
    /// The lighting function reads isOn and the three strength fields from this struct. The closing
    /// brace is followed by ';' because a GLSL struct declaration must end with one.
    /// </summary>
    protected void WriteLightSourceStruct(StringBuilder outstr, in Indent indent)
    {
      outstr.Append(indent.String).Append("struct Light").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      outstr.Append(indent.String).Append("mediump bool  isOn;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float ambientStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float diffuseStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float specularStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float shininess;").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
    }

    /// <summary>
    /// The lighting function uses shininess as the specular exponent and multiplies each strength
    /// by the matching field of Light.
    /// </summary>
    protected void WriteMaterialStruct(StringBuilder outstr, in Indent indent)
    {
      outstr.Append(indent.String).Append("struct Material").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      outstr.Append(indent.String).Append("mediump float shininess;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float ambientStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float diffuseStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float specularStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
    }

    /// <summary>
    /// GLSL ES 1.00 has no built-in transpose. This copies the matrix, which keeps the diagonal,
    /// and then swaps the six off-diagonal elements; for example, mat[1][0] moves to [0][1].
    /// </summary>
    protected void WriteTransposeFunction(StringBuilder outstr, in Indent indent)
    {
      outstr.Append(indent.String).Append("mat3 TransposeMat3(const mat3 mat)").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      outstr.Append(indent.String).Append("mat3 transposedMat = mat;").Append(indent.LineDelimiter);
      outstr.Append(indent.More(3)).Append("transposedMat[0][1] = mat[1][0];").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("transposedMat[0][2] = mat[2][0];").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("transposedMat[1][0] = mat[0][1];").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("transposedMat[1][2] = mat[2][1];").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("transposedMat[2][0] = mat[0][2];").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("transposedMat[2][1] = mat[1][2];").Append(indent.LineDelimiter);
      outstr.Append(indent.Less(3, true));
      outstr.Append(indent.String).Append("return transposedMat;").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(2, '}'));
    }

    protected void WriteBlinnLightingFunction(StringBuilder outstr, in Indent indent)
    {
      outstr.Append(indent.String).Append("                 inout   vec3 totalDiffuse, inout vec3 totalSpecular)").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      // H is the half vector between the eye and light directions, and it is used for the Blinn
      // specular term.
      outstr.Append(indent.String).Append("mediump vec3 H = normalize(eyeVec + lightVec);").Append(indent.LineDelimiter);
      // Lambert term clamped at zero: a light perpendicular to the normal gives 0, and a light
      // behind the surface gives a negative dot product that becomes 0.
      outstr.Append(indent.String).Append("mediump float diffuse = max(0.0, dot(normalVec, lightVec));").Append(indent.LineDelimiter);
      // Returning early leaves all three accumulators unchanged.
      outstr.Append(indent.String).Append("if (light.isOn == false)").Append(indent.LineDelimiter);
      outstr.Append(indent.More(1)).Append("return;");
      outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      outstr.Append(indent.String).Append("mediump float spec = pow(max(dot(normalVec, H), 0.0), material.shininess);").Append(indent.LineDelimiter);
      // Each coefficient is the material strength times the light strength; for example, a
      // material strength of 0.5 with a light strength of 0.8 gives 0.4.
      outstr.Append(indent.String).Append("mediump float ambientK  = material.ambientStrength * light.ambientStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float diffuseK  = material.diffuseStrength * light.diffuseStrength;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float specularK = material.specularStrength * light.specularStrength;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      // The light colour is fixed at white, so only the coefficients scale these contributions.
      outstr.Append(indent.String).Append("totalAmbient  += ambientK * vec3(1.0, 1.0, 1.0);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("totalDiffuse  += diffuseK * diffuse * vec3(1.0, 1.0, 1.0);").Append(indent.LineDelimiter);
      // With zero shininess this block is skipped, and the function adds no specular at all.
      outstr.Append(indent.String).Append("if (material.shininess > 0.0 && light.isOn)").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      outstr.Append(indent.String).Append("mediump float NdotL = dot(normalVec, lightVec);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump vec3  R = reflect(-lightVec, normalVec);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float RdotE = max(dot(R, eyeVec), 0.0);").Append(indent.LineDelimiter);
      // Zeroes the specular term when the light is behind the surface (NdotL ≤ 0).
      outstr.Append(indent.String).Append("mediump float facing = NdotL > 0.0 ? 1.0 : 0.0;").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump float phong = pow(RdotE, material.shininess);").Append(indent.LineDelimiter);
      // Takes the larger of the Blinn and Phong terms. For example, with N·H = 0.9, R·E = 0.8 and
      // shininess 2, Blinn gives 0.81 and Phong gives 0.64, so spec is 0.81.
      outstr.Append(indent.String).Append("spec = facing * max(spec, phong);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("totalSpecular += specularK * spec * vec3(1.0, 1.0, 1.0);").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(2, '}'));
      outstr.Append(indent.String).Append("return;").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(2, '}'));
    }
  }
}
