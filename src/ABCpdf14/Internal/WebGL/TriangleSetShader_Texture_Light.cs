/*
 * Generates the GLSL vertex and fragment shader source for a textured, lit triangle set by
 * appending lines to a StringBuilder at the current Indent. The UseNormalMaps creation flag is
 * tested in three places: in the constructor, to choose the mesh attributes and uniforms handed to
 * the base class, and again in each shader writer, to switch between a per-vertex normal and a
 * normal-map path. The two shader writers emit their varying declarations in the same order under
 * the same flag test. The fragment shader writes the opening of the calculateLight signature
 * itself, then relies on the inherited WriteBlinnLightingFunction to finish that signature and
 * write its body. With the light on, the output colour is the texture sample shaded by the light;
 * with it off, it is the plain texture sample.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
  internal sealed class TriangleSetShader_Texture_Light : TriangleSetShader_WithLight
  {
    /// <summary>
    /// The flags choose both sets passed to the base: with UseNormalMaps that is six attributes and
    /// two uniforms, and without it three attributes and only the diffuse texture.
    /// </summary>
    public TriangleSetShader_Texture_Light(ShaderCreationFlags flags)
      : base(ShaderType.TriangleSet_Texture_Light, GetMeshAttribute(flags), GetMeshUniforms(flags), flags)
    { }

    /// <summary>
    /// Emits, in order: the precision line, the Light struct, the attributes, the general uniforms,
    /// the varyings and then main.
    /// </summary>
    public override void GetVertexShader(StringBuilder outstr, in Indent indent)
    {
      WriteMediumPrecision(outstr, indent, forFloat: true, forInt: true);

      WriteLightSourceStruct(outstr, indent);

      // This is the same flag test as GetMeshAttribute, so the attribute set chosen in the
      // constructor and the client attribute names referenced in main below are switched together.
      bool normalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

      WriteUsedAttributes(outstr, indent);
      // Only the transforms and the light are needed here; the material is used by the fragment
      // shader alone.
      WriteGeneralUniforms(outstr, indent,
        modelMat: true,
        viewMat: true,
        projMat: true,
        normalMat: true,
        invViewMat: false,
        light: true,
        material: false);

      outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("varying    mediump vec2").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter);

      // The normal-map path declares one more varying than the plain path, five against four. The
      // fragment shader repeats the same test so that both stages declare the same list.
      if (normalMaps)
      {
        outstr.Append(indent.String).Append("varying    mediump vec2").Append(indent.LineDelimiter);
        outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }
      else
      {
        outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }

      outstr.Append(indent.String).Append("void main()").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));

      outstr.Append(indent.String).Append("vPos    = clientPos;").Append(indent.LineDelimiter);
      if (normalMaps)
      {
        outstr.Append(indent.String).Append("vNormC = clientNormalCoord;").Append(indent.LineDelimiter);
      }
      outstr.Append(indent.LineDelimiter);
      // The position is treated as a homogeneous point with w = 1 and then transformed by the
      // model-view matrix and the projection matrix.
      outstr.Append(indent.String).Append("gl_Position = pMatrix * mvMatrix * vec4(vPos, 1.0);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      // This is the normalized direction from the transformed vertex to the light position. The
      // fragment shader uses it as the light vector and, with its sign set by facing, as the eye
      // vector.
      outstr.Append(indent.String).Append("vWorldVertPos = normalize(vec3(lightPosition) - vec3(mvInvTransMatrix * vec4(vPos.xyz, 1)));").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      if (normalMaps)
      {
        // Normal, tangent and bitangent are all transformed by the upper 3x3 of the same matrix,
        // so the basis they form stays consistent.
        outstr.Append(indent.String).Append("mediump vec3 normal    = mat3(mvInvTransMatrix) * clientNormal;").Append(indent.LineDelimiter);
        outstr.Append(indent.String).Append("mediump vec3 tangent   = mat3(mvInvTransMatrix) * clientTangent;").Append(indent.LineDelimiter);
        outstr.Append(indent.String).Append("mediump vec3 bitangent = mat3(mvInvTransMatrix) * clientBitangent;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
        // This multiplies the normal by the transposed tangent-bitangent-normal basis, which
        // expresses the normal in tangent space. For an orthonormal basis the result is (0, 0, 1),
        // because the normal dotted with the tangent and the bitangent gives 0 and with itself
        // gives 1.
        outstr.Append(indent.String).Append("vNormF = TransposeMat3(mat3(tangent, bitangent, normal)) * normal;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }
      else
      {
        outstr.Append(indent.String).Append("vNorm = mat3(mvInvTransMatrix) * clientNormal;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }

      // The texture coordinate is passed through unchanged for the diffuse texture lookup.
      outstr.Append(indent.String).Append("vTexC   = clientTex;").Append(indent.LineDelimiter);

      outstr.Append(indent.CloseBlock(1, '}'));
    }

    /// <summary>
    /// Emits the precision line, both structs, the uniforms, the varyings, the calculateLight
    /// function and then main.
    /// </summary>
    public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
    {
      WriteMediumPrecision(outstr, indent, forFloat: true, forInt: true);

      WriteLightSourceStruct(outstr, indent);
      WriteMaterialStruct(outstr, indent);

      bool normalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

      WriteUsedUniforms(outstr, indent);
      // The fragment side only needs the light and the material; all of the matrices are turned
      // off.
      WriteGeneralUniforms(outstr, indent,
        modelMat: false,
        viewMat: false,
        projMat: false,
        normalMat: false,
        invViewMat: false,
        light: true,
        material: true);

      outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("varying    mediump vec2").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter);
      if (normalMaps)
      {
        outstr.Append(indent.String).Append("varying    mediump vec2").Append(indent.LineDelimiter);
        outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }
      else
      {
        outstr.Append(indent.String).Append("varying    mediump vec3").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }

      // These lines stop after the totalAmbient parameter. WriteBlinnLightingFunction, called
      // next, appends the remaining parameters, the closing parenthesis and the body, so nothing
      // may be written between the two.
      outstr.Append(indent.String).Append("void calculateLight(in      Light light,").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("                 in      Material material,").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("                 in      vec3 normalVec,").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("                 in      vec3 eyeVec,").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("                 in      vec3 lightVec,").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("                 inout   vec3 totalAmbient,").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      WriteBlinnLightingFunction(outstr, indent);

      outstr.Append(indent.String).Append("void main()").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      // The texture is sampled before the light test, and both branches use the sample.
      outstr.Append(indent.String).Append("vec4 fragColor = texture2D(diffuseTex, vTexC);").Append(indent.LineDelimiter);
      //calculate view vectors
      outstr.Append(indent.More(1)).Append("mediump vec3 eyeVec = gl_FrontFacing ? vWorldVertPos : -vWorldVertPos;");
      outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      // These accumulators start at zero and calculateLight adds into them through its inout
      // parameters.
      outstr.Append(indent.String).Append("mediump vec3 totalAmbient  = vec3(0);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump vec3 totalDiffuse  = vec3(0);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump vec3 totalSpecular = vec3(0);").Append(indent.LineDelimiter);
      outstr.Append(indent.String).Append("mediump vec3 lightVector   = vWorldVertPos;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      // Everything inside this branch runs only when the light is on; the lighting function also
      // tests isOn and returns early if it is off.
      outstr.Append(indent.String).Append("if (lightSource.isOn)").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));

      if (normalMaps)
      {
        // The normal map stores each component in the range 0 to 1, and *2-1 maps it to -1 to 1.
        // For example, 0.5 becomes 0, 1.0 becomes 1 and 0.0 becomes -1. The decoded value is then
        // added to the interpolated tangent-space normal and the sum is normalized.
        outstr.Append(indent.String).Append("mediump vec3 normalColor  = texture2D(normalMap, vNormC).xyz * 2.0 - 1.0;").Append(indent.LineDelimiter);
        outstr.Append(indent.String).Append("mediump vec3 normalVec = normalize(normalColor + vNormF);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }
      else
      {
        // Interpolating across a triangle can change the normal's length, so it is normalized
        // again here.
        outstr.Append(indent.String).Append("mediump vec3 normalVec = normalize(vNorm);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      }

      // The arguments follow the parameter order written above: light, material, normal, eye,
      // light vector and then the three accumulators.
      outstr.Append(indent.String).Append("calculateLight(lightSource,").Append(indent.LineDelimiter);
      outstr.Append(indent.More(1)).Append("material,").Append(indent.LineDelimiter);
      outstr.Append(indent.Less(1, false)).Append("normalVec,").Append(indent.LineDelimiter);
      outstr.Append(indent.More(1)).Append("eyeVec, lightVector,").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
      outstr.Append(indent.Less(1, true));
      outstr.Append(indent.String).Append("totalAmbient, totalDiffuse, totalSpecular);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

      // For a texture colour of (1, 0.5, 0, 1) with diffuse+ambient = (1, 1, 1) and no specular,
      // the result is (0.8, 0.4, 0, 0.8). The specular term has w = 0, so the alpha comes only
      // from 0.8 times the texture alpha.
      outstr.Append(indent.String).Append("gl_FragColor = (fragColor * 0.8 * vec4(totalDiffuse + totalAmbient, 1.0)) + (0.2 * vec4(totalSpecular.xyz, 0.0));").Append(indent.LineDelimiter);

      outstr.Append(indent.CloseBlock(1, '}'));
      outstr.Append(indent.String).Append("else").Append(indent.LineDelimiter);
      outstr.Append(indent.OpenBlock(1, '{'));
      // When the light is off, every fragment is drawn with the sampled texture colour.
      outstr.Append(indent.String).Append("gl_FragColor = fragColor;").Append(indent.LineDelimiter);
      outstr.Append(indent.CloseBlock(1, '}'));

      outstr.Append(indent.CloseBlock(1, '}'));
    }

    /// <summary>
    /// This is static because it is evaluated in the base constructor call, before the instance
    /// exists.
    /// </summary>
    private static MeshAttributes GetMeshAttribute(ShaderCreationFlags creationFlags)
    {
      if ((creationFlags & ShaderCreationFlags.UseNormalMaps) != 0)
        return MeshAttributes.Position | MeshAttributes.TexCoord | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord;
      else
        return MeshAttributes.Position | MeshAttributes.TexCoord | MeshAttributes.Normal;
    }

    /// <summary>
    /// Mirrors GetMeshAttribute: the normal map uniform is added only when UseNormalMaps is set.
    /// </summary>
    private static MeshUniforms GetMeshUniforms(ShaderCreationFlags creationFlags)
    {
      if ((creationFlags & ShaderCreationFlags.UseNormalMaps) != 0)
        return MeshUniforms.DiffuseTexture | MeshUniforms.NormalMap;
      else
        return MeshUniforms.DiffuseTexture;
    }
  }
}
