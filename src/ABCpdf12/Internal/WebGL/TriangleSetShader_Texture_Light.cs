/*
 * Builds the GLSL vertex and fragment shader source for a textured, lit triangle set by appending
 * text to a StringBuilder, with layout driven by the shared Indent object. The UseNormalMaps
 * creation flag is tested in the attribute and uniform helpers and again in each generator, so the
 * declared attributes, uniforms and varyings stay in step with what each main() body references.
 * The vertex shader writes varyings that the fragment shader declares under the same names, and
 * GLSL links them by name and type. The struct declarations and the Blinn lighting function come
 * from the base class helpers.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class TriangleSetShader_Texture_Light : TriangleSetShader_WithLight
    {
        /// <summary>
        /// The attribute and uniform masks are computed by static helpers because a constructor
        /// initializer cannot reference the instance being built.
        /// </summary>
        public TriangleSetShader_Texture_Light(ShaderCreationFlags creationFlags) : base(
            ShaderType.TriangleSet_Texture_Light, 
            _GetAttributes(creationFlags),
            _GetUniforms(creationFlags),
            creationFlags)
        {
        }

        public override void GetVertexShader(StringBuilder sb, Indent indent)
        {
            WriteMediumPrecision(sb, indent, true, true);
            WriteLightSourceStruct(sb, indent);

            // Same bit that _GetAttributes tests, so tangent and bitangent are only referenced in
            // main() when they were declared as attributes.
            bool useNormalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

            WriteUsedAttributes(sb, indent);
            WriteGeneralUniforms(sb, indent, true, true, true, true, false, true, false);

            // These names must match the fragment shader's varying declarations exactly, or the
            // program fails to link.
            sb.Append(indent.String).Append("varying vec2 v_texCoord;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec4 v_position;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 v_normal;").Append(indent.LineDelimiter);

            // With normal maps, the tangent basis is passed as varyings as well. The eye-space
            // surface direction is passed in both cases.
            if (useNormalMaps)
            {
                sb.Append(indent.String).Append("varying vec3 v_tangent;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 v_bitangent;").Append(indent.LineDelimiter);
            }
            sb.Append(indent.String).Append("varying vec3 v_eyeCoordSurface;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            // OpenBlock here is paired with the CloseBlock at the end of main(), so the body's
            // indentation returns to the outer level afterwards.
            sb.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("v_texCoord = texCoord;").Append(indent.LineDelimiter);
            
            if (useNormalMaps)
            {
                // v_position is assigned only in the normal-map variant.
                sb.Append(indent.String).Append("v_position = ciProjection * u_modelViewMatrix * position;").Append(indent.LineDelimiter);
            }

            // GLSL matrices are indexed [column][row], and the mat3 constructor fills column by
            // column, so this copies the upper-left 3x3 block of the model-view matrix unchanged
            // and drops its translation column.
            sb.Append(indent.LineDelimiter).Append(indent.String).Append("vec4 eyeCoordSurface = u_modelViewMatrix * position;").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("mat3 normalMatrix = mat3(").Append("u_modelViewMatrix[0][0], u_modelViewMatrix[0][1], u_modelViewMatrix[0][2], ").Append("u_modelViewMatrix[1][0], u_modelViewMatrix[1][1], u_modelViewMatrix[1][2], ").Append("u_modelViewMatrix[2][0], u_modelViewMatrix[2][1], u_modelViewMatrix[2][2]").Append(");").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            
            // The transformed normal is normalized because the model-view block may scale it.
            sb.Append(indent.String).Append("v_normal = normalize(normalMatrix * normal);").Append(indent.LineDelimiter);
            if (useNormalMaps)
            {
                sb.Append(indent.String).Append("v_tangent = normalize(normalMatrix * tangent);").Append(indent.LineDelimiter).Append(indent.String).Append("v_bitangent = normalize(normalMatrix * bitangent);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            // Eye space has the viewer at the origin, so this is the unit direction from the eye
            // to the vertex.
            sb.Append(indent.String).Append("v_eyeCoordSurface = normalize(eyeCoordSurface.xyz);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            // Reuses the eye-space position, giving the same result as ciProjection *
            // u_modelViewMatrix * position without a second multiply.
            sb.Append(indent.String).Append("gl_Position = ").Append("ciProjection * ").Append("eyeCoordSurface;").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(StringBuilder sb, Indent indent)
        {
            WriteMediumPrecision(sb, indent, true, true);
            WriteLightSourceStruct(sb, indent);
            WriteMaterialStruct(sb, indent);

            bool useNormalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

            WriteUsedUniforms(sb, indent);
            WriteGeneralUniforms(sb, indent, false, false, false, false, false, true, true);

            sb.Append(indent.String).Append("varying vec2 v_texCoord;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec4 v_position;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 v_normal;").Append(indent.LineDelimiter);
            
            // In the normal-map variant, the tangent basis varyings are declared and
            // v_eyeCoordSurface is not; otherwise only v_eyeCoordSurface is added.
            if (useNormalMaps)
            {
                sb.Append(indent.String).Append("varying vec3 v_tangent;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 v_bitangent;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                sb.Append(indent.String).Append("varying vec3 v_eyeCoordSurface;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // These are file-scope globals because calculateBlinnLighting reads eyeCoordSurface
            // and lightSource by name, and GLSL needs them declared before that function's text.
            sb.Append(indent.String).Append("LightSource lightSource;").Append(indent.LineDelimiter).Append(indent.String).Append("Material material;").Append(indent.LineDelimiter).Append(indent.String).Append("vec4 eyeCoordSurface;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 normalDirection;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 lightDirection;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 viewDirection;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            WriteBlinnLightingFunction(sb, indent);

            // Fills the global lightSource from the uniform; the lighting function takes the spot
            // axis from lightSource.direction.
            sb.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("lightSource.position = u_lightSource.position;").Append(indent.LineDelimiter).Append(indent.String).Append("lightSource.direction = u_lightSource.direction;").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("lightSource.spotCutoff = u_lightSource.spotCutoff;").Append(indent.LineDelimiter).Append(indent.String).Append("lightSource.spotExponent = u_lightSource.spotExponent;").Append(indent.LineDelimiter).Append(indent.String).Append("lightSource.attenuation = u_lightSource.attenuation.y;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            
            if (useNormalMaps)
            {
                // The three vectors become the matrix columns, so the product is tangent * x +
                // bitangent * y + normal * z; for example, (1, 0, 0) maps to v_tangent.
                sb.Append(indent.String).Append("mat3 worldToTangentMatrix = mat3(v_tangent, v_bitangent, v_normal);").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 l = worldToTangentMatrix * eyeCoordSurface.xyz;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                sb.Append(indent.String).Append("vec3 l = v_eyeCoordSurface;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // The lighting call runs, but the output color is only the diffuse texture sampled at
            // v_texCoord.
            sb.Append(indent.String).Append("vec3 ambientColor = u_sceneAmbientColor * u_material.ambient;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 specularColor = u_material.specular * u_lightSource.specular;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 diffuseColor = u_material.diffuse.rgb;").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("calculateBlinnLighting(v_normal, l);").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("gl_FragColor = texture2D(diffuseTexture, v_texCoord);").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}'));
        }

        /// <summary>
        /// The normal-map variant declares six attributes, including both tangent vectors and a
        /// second coordinate set; the plain variant needs only position, texture coordinate and
        /// normal.
        /// </summary>
        private static MeshAttributes _GetAttributes(ShaderCreationFlags creationFlags)
        {
            if ((creationFlags & ShaderCreationFlags.UseNormalMaps) != 0)
                return
                    MeshAttributes.Position | 
                    MeshAttributes.TexCoord | 
                    MeshAttributes.Normal |
                    MeshAttributes.Tangent | 
                    MeshAttributes.Bitangent |
                    MeshAttributes.NormalMapCoord;
            
            return 
                MeshAttributes.Position | 
                MeshAttributes.TexCoord | 
                MeshAttributes.Normal;
        }

        /// <summary>
        /// The normal map sampler is added only in the normal-map variant; the diffuse texture is
        /// always present.
        /// </summary>
        private static MeshUniforms _GetUniforms(ShaderCreationFlags creationFlags)
        {
            if ((creationFlags & ShaderCreationFlags.UseNormalMaps) != 0)
                return MeshUniforms.DiffuseTexture | MeshUniforms.NormalMap;
            return MeshUniforms.DiffuseTexture;
        }
    }
}
