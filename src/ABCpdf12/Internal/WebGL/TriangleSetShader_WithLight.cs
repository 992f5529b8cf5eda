/*
 * Abstract base for lit triangle-set shaders that supplies GLSL text shared by the derived
 * generators: LightSource and Material struct declarations, a 3x3 transpose function and a
 * Blinn-style lighting function. Each helper appends at the current indent and balances its own
 * OpenBlock and CloseBlock calls, so callers can chain them in any order. The lighting function's
 * body refers to u_lightSource, u_material, lightSource and eyeCoordSurface by name, so a caller
 * must declare all of them before appending it. The constructor only forwards its arguments to
 * ShaderBase.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal abstract class TriangleSetShader_WithLight : ShaderBase
    {
        protected TriangleSetShader_WithLight(ShaderType type, MeshAttributes attributes, MeshUniforms uniforms, ShaderCreationFlags creationFlags) : base(
            type, 
            attributes, 
            uniforms, 
            creationFlags)
        {
        }

        /// <summary>
        /// Renaming a field here also requires updating the derived fragment shader, which assigns
        /// position, direction, spotCutoff, spotExponent and attenuation of a variable of this
        /// type.
        /// </summary>
        protected void WriteLightSourceStruct(StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append("struct LightSource").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("vec4 position;").Append(indent.LineDelimiter).Append(indent.String).Append("vec4 direction;").Append(indent.LineDelimiter).Append(indent.String).Append("float spotCutoff;").Append(indent.LineDelimiter).Append(indent.String).Append("float spotExponent;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 attenuation;").Append(indent.LineDelimiter).Append(indent.String).Append("vec4 diffuse;").Append(indent.LineDelimiter).Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
        }

        /// <summary>
        /// The lighting function reads diffuse and shininess from u_material, and the derived
        /// fragment shader reads ambient and specular, so these field names are part of that
        /// contract.
        /// </summary>
        protected void WriteMaterialStruct(StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append("struct Material").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("vec4 diffuse;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 ambient;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 specular;").Append(indent.LineDelimiter).Append(indent.String).Append("float shininess;").Append(indent.LineDelimiter).Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
        }

        /// <summary>
        /// GLSL ES 1.0 has no built-in transpose. The mat3 constructor fills columns first, so the
        /// first three arguments mat[0][0], mat[1][0] and mat[2][0] form the result's first column,
        /// which is the input's first row.
        /// </summary>
        protected void WriteTransposeFunction(StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append("mat3 transpose(mat3 mat)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("return mat3(").Append(indent.LineDelimiter).Append(indent.More(3)).Append("mat[0][0], mat[1][0], mat[2][0], mat[0][1], mat[1][1], mat[2][1], ").Append(indent.LineDelimiter).Append(indent.String).Append("mat[0][2], mat[1][2], mat[2][2]);").Append(indent.LineDelimiter).Append(indent.Less(3, true)).Append(indent.CloseBlock(2, '}'));
        }

        /// <summary>
        /// A position with w equal to 0.0 marks a directional light, and the light's direction
        /// replaces the argument. The attenuation factor is the reciprocal of attenuation.x, so x =
        /// 2.0 gives 0.5. NdotL and NdotHV are clamped at zero.
        /// </summary>
        protected void WriteBlinnLightingFunction(StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append("vec3 calculateBlinnLighting(vec3 normalDirection, vec3 lightDirection)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("vec3 color = vec3(0.0);").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 viewDirection = -normalize(eyeCoordSurface).xyz;").Append(indent.LineDelimiter).Append(indent.String).Append("if (u_lightSource.position.w == 0.0)").Append(indent.LineDelimiter).Append(indent.More(1)).Append("lightDirection = u_lightSource.direction.xyz;").Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("vec3 halfVector = normalize(lightDirection + viewDirection);").Append(indent.LineDelimiter).Append(indent.String).Append("lightDirection = normalize(lightDirection);").Append(indent.LineDelimiter).Append(indent.String).Append("normalDirection = normalize(normalDirection);").Append(indent.LineDelimiter).Append(indent.String).Append("float attenuation = 1.0 / u_lightSource.attenuation.x;").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("float NdotL = max(dot(normalize(normalDirection), lightDirection), 0.0);").Append(indent.LineDelimiter).Append(indent.String).Append("float NdotHV = max(dot(normalDirection, halfVector), 0.0);").Append(indent.LineDelimiter);

            // Surfaces facing away from the light get vec3(0.0). Otherwise the color is diffuse *
            // NdotL plus shininess * NdotHV^shininess, then scaled by attenuation and the spot
            // falloff. step() zeroes the result outside the cutoff: spotEffect 0.9 with cutoff
            // 0.95 gives 0.
            sb.Append(indent.String).Append("if (NdotL > 0.0)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("color += u_material.diffuse.rgb;").Append(indent.LineDelimiter).Append(indent.String).Append("color *= NdotL;").Append(indent.LineDelimiter).Append(indent.String).Append("color += vec3(u_material.shininess * pow(NdotHV, u_material.shininess));").Append(indent.LineDelimiter).Append(indent.String).Append("color *= attenuation;").Append(indent.LineDelimiter).Append(indent.String).Append("float spotEffect = dot(normalize(lightSource.direction.xyz), -lightDirection);").Append(indent.LineDelimiter).Append(indent.String).Append("color *= pow(max(spotEffect, 0.0), u_lightSource.spotExponent);").Append(indent.LineDelimiter).Append(indent.String).Append("color *= step(u_lightSource.spotCutoff, spotEffect);").Append(indent.LineDelimiter).Append(indent.CloseBlock(2, '}')).Append(indent.String).Append("return color;").Append(indent.LineDelimiter).Append(indent.CloseBlock(2, '}'));
        }
    }
}
