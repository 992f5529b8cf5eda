/*
 * Generates a lit triangle shader that colors each vertex from its data, in two variants chosen by
 * the UseNormalMaps creation flag: per-vertex normals, or a normal map read through a tangent
 * basis. The constructor derives the attribute and uniform sets from the same flag, and both
 * generators test it again. That keeps the attributes declared by WriteUsedAttributes, the
 * varyings and the main bodies consistent. The vertex stage works in view space; the fragment
 * stage builds an eye direction and a normal, then emits a blinnLighting call and sums the color
 * terms.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal sealed class TriangleSetShader_Color_Light : TriangleSetShader_WithLight
    {
        /// <summary>
        /// GetMeshAttributes and GetMeshUniforms are static, so they can run inside the
        /// base-constructor call before the instance exists.
        /// </summary>
        public TriangleSetShader_Color_Light( ShaderCreationFlags creationFlags )
            : base( ShaderType.TriangleSet_Color_Light, GetMeshAttributes( creationFlags ), GetMeshUniforms( creationFlags ), creationFlags )
        {
            
        }

        public override void GetVertexShader( StringBuilder sb, Indent indent )
        {
			WriteMediumPrecision(sb, indent, true, true);
			// WriteGeneralUniforms below emits "uniform directionalLight light;", and GLSL
			// requires that struct type to be declared earlier in the source.
			WriteLightSourceStruct( sb, indent );
			bool bUseNormalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

			//attributes
			WriteUsedAttributes( sb, indent );
			// The arguments in order: model, view, projection and normal matrices, no material,
			// the light, and no inverse view matrix.
			WriteGeneralUniforms( sb, indent, true, true, true, true, false, true, false );

			// varyings
			sb.Append( indent.String ).Append( "varying vec4 vColor;" ).Append( indent.LineDelimiter );
			// vPos is in view space. The projection is applied to it separately when gl_Position
			// is set.
			sb.Append( indent.String ).Append( "varying vec4 vPos;" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "varying vec3 vLightDirection;" ).Append( indent.LineDelimiter );
			// The fragment stage repeats this same branch, so each variant declares the same
			// varyings on both sides.
			if (bUseNormalMaps)
			{
				sb.Append( indent.String ).Append( "varying vec2 vNormalMapCoord;" ).Append( indent.LineDelimiter );
				sb.Append( indent.String ).Append( "varying mat3 vTbn;" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}
			else
			{
				sb.Append( indent.String ).Append( "varying vec3 uNormal;" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}

			// main
			sb.Append( indent.String ).Append( "void main()" ).Append( indent.LineDelimiter ).Append( indent.OpenBlock(1, '{') );
			sb.Append( indent.String ).Append( "vColor" ).Append( " = " ).Append( "vertColor" ).Append( ";" ).Append( indent.LineDelimiter );
			if (bUseNormalMaps)
			{
				sb.Append( indent.String ).Append( "vNormalMapCoord" ).Append( " = " ).Append( "vertNormalMapCoord" ).Append( ";" ).Append( indent.LineDelimiter );
			}
			sb.Append( indent.LineDelimiter );

			sb.Append( indent.String ).Append( "vPos" ).Append( " = " ).Append( "viewMatrix" ).Append( " * " ).Append( "modelMatrix" ).Append( " * " ).Append( "vec4" ).Append( "(" ).Append( "vertPos" ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			// mat3(viewMatrix) keeps only the rotation part of the view matrix. light.position is
			// therefore turned as a direction, not moved as a point, and then normalized.
			sb.Append( indent.String ).Append( "vLightDirection" ).Append( " = " ).Append( "normalize(mat3(" ).Append( "viewMatrix" ).Append( ") * " ).Append( "light" ).Append( "." ).Append( JS_UNIFORM_LIGHT_POSITION ).Append( ");" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			if (bUseNormalMaps)
			{
				// Each basis vector goes through normalMatrix and then the view rotation, so n, t
				// and b end up in the same view space as vPos.
				sb.Append( indent.String ).Append( "vec3 n = normalize(mat3(" ).Append( "viewMatrix" ).Append( ") * " ).Append( "normalMatrix" ).Append( " * " ).Append( "vertNormal" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.String ).Append( "vec3 t = normalize(mat3(" ).Append( "viewMatrix" ).Append( ") * " ).Append( "normalMatrix" ).Append( " * " ).Append( "vertTangent" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.String ).Append( "vec3 b = normalize(mat3(" ).Append( "viewMatrix" ).Append( ") * " ).Append( "normalMatrix" ).Append( " * " ).Append( "vertBitangent" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );

				// mat3(t, b, n) stores t, b and n as columns, so vTbn * v maps a tangent-space
				// vector into view space. For example, (0,0,1) maps to n.
				sb.Append( indent.String ).Append( "vTbn = mat3(t, b, n);" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}
			else
			{
				sb.Append( indent.String ).Append( "uNormal = normalize(mat3(" ).Append( "viewMatrix" ).Append( ") * " ).Append( "normalMatrix" ).Append( " * " ).Append( "vertNormal" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}

			// Because vPos is view*model*position, this equals projection*view*model*position, the
			// same result as in the unlit shaders.
			sb.Append( indent.String ).Append( "gl_Position" ).Append( " = " ).Append( "projectionMatrix" ).Append( " * " ).Append( "vPos" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
        }

        public override void GetFragmentShader( StringBuilder sb, Indent indent )
        {
			WriteMediumPrecision(sb, indent, true, true);
			WriteLightSourceStruct( sb, indent );
			// The material struct is written only in this stage, where the blinnLighting call
			// reads material fields.
			WriteMaterialStruct( sb, indent );

			bool bUseNormalMaps = (CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0;

			//uniforms
			WriteUsedUniforms( sb, indent );
			// Only the light and inverseViewMatrix are declared here; the fragment stage receives
			// no model, view or projection matrices.
			WriteGeneralUniforms(sb, indent, false, false, false, false, false, true, true);

			// varyings
			sb.Append( indent.String ).Append( "varying vec4 vColor;" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "varying vec4 vPos;" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "varying vec3 vLightDirection;" ).Append( indent.LineDelimiter );
			if (bUseNormalMaps)
			{
				sb.Append( indent.String ).Append( "varying vec2 vNormalMapCoord;" ).Append( indent.LineDelimiter );
				sb.Append( indent.String ).Append( "varying mat3 vTbn;" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}
			else
			{
				sb.Append( indent.String ).Append( "varying vec3 uNormal;" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}

			// globals
			sb.Append( indent.String ).Append( "vec3" ).Append( " " ).Append( "nei" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec3" ).Append( " " ).Append( "eyePosition" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec3" ).Append( " " ).Append( "eyeDirection" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec4" ).Append( " " ).Append( "vFinalColor" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec3" ).Append( " " ).Append( "ambient31" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec3" ).Append( " " ).Append( "diffuseColor31" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			// helpers
			WriteBlinnLightingFunction( sb, indent );

			// main				
			sb.Append( indent.String ).Append( "void main()" ).Append( indent.LineDelimiter ).Append( indent.OpenBlock(1, '{') );

			// The expression is split across two output lines; the second line holds vPos.xyz and
			// the closing semicolon.
			sb.Append(indent.String).Append("eyePosition").Append( " = ").Append("inverseViewMatrix").Append(".")
										.Append( JS_UNIFORM_LIGHT_POSITION ).Append( " -" ).Append( indent.LineDelimiter );
			sb.Append(indent.More(1)).Append("vPos.xyz;").Append(indent.Less(1, true));
			sb.Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			sb.Append( indent.String ).Append( "eyeDirection" ).Append( " = " ).Append( "eyePosition" ).Append( ";" ).Append( indent.LineDelimiter );
			// Flips the z component. For example, eyePosition (1,2,3) becomes (1,2,-3) before the
			// normalize below.
			sb.Append( indent.String ).Append( "eyeDirection" ).Append( "." ).Append( "z" ).Append( " " ).Append( "*=" ).Append( " " ).Append( "-1.0" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "vec4 eyeOrigin = vec4(" ).Append( "inverseViewMatrix" ).Append( "." ).Append( JS_UNIFORM_LIGHT_POSITION ).Append( ", " ).Append( "1.0" ).Append( ")" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "eyeDirection = normalize(eyeDirection + eyeOrigin.xyz - " ).Append( "inverseViewMatrix" ).Append( "." ).Append( "position)" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			// Lighting runs only when light.flags is nonzero. Otherwise the else written after
			// this block outputs the raw vColor.
			sb.Append( indent.String ).Append( "if (" ).Append( "light" ).Append( "." ).Append( JS_UNIFORM_LIGHT_FLAGS ).Append( " != 0)" ).Append( indent.LineDelimiter ).Append( indent.OpenBlock(1, '{') );
			if (bUseNormalMaps)
			{
				// A texel channel lies in [0,1], and *2-1 maps it to [-1,1]. A texel of
				// (0.5,0.5,1.0) becomes (0,0,1), which vTbn then maps to the surface normal n.
				sb.Append( indent.String ).Append( "nei" ).Append( " = " ).Append( "texture2D" ).Append( "(" ).Append( JS_UNIFORM_NORMAL_SAMPLER ).Append( ", " ).Append( "vNormalMapCoord" )
																						   .Append( ").").Append( "xyz" ).Append( " * 2.0 - 1.0;" ).Append( indent.LineDelimiter );
				sb.Append( indent.String ).Append( "nei" ).Append( " = " ).Append( "normalize" ).Append( "(" ).Append( "vTbn" ).Append( " * " ).Append( "nei" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}
			else
			{
				//use normal
				sb.Append( indent.String ).Append( "nei" ).Append( " = " ).Append( "normalize" ).Append( "(" ).Append( "uNormal" ).Append( ");" ).Append( indent.LineDelimiter );
				sb.Append( indent.LineDelimiter );
			}

			// The two calls differ only in their first argument: 1.0 for front-facing fragments
			// and -1.0 for back-facing ones.
			sb.Append( indent.String ).Append( "if (gl_FrontFacing)" ).Append( indent.LineDelimiter );
			sb.Append( indent.More(1) ).Append( "blinnLighting(1.0, eyeDirection, nei, light.diffuse, light.specular, material.specular, material.shininess, material.doublesided, 1.0, 1.0, 1.0, vColor.xyz);" ).Append( indent.LineDelimiter );
			sb.Append( indent.Less(1, false) ).Append( "else" ).Append( indent.LineDelimiter );
			sb.Append( indent.More(1) ).Append( "blinnLighting(-1.0, eyeDirection, nei, light.diffuse, light.specular, material.specular, material.shininess, material.doublesided, 1.0, 1.0, 1.0, vColor.xyz);" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );

			// The RGB is the vertex color plus ambient31 and diffuseColor31. The alpha comes from
			// material.opacity, so vColor's own alpha is dropped on this path.
			sb.Append( indent.Less(1, true) ).Append( indent.String ).Append( "vFinalColor" ).Append( " = " ).Append( "vec4" ).Append( "(vColor.xyz" ).Append( " + " ).Append( "ambient31" ).Append( " + " ).Append( "diffuseColor31" ).Append( ", " ).Append( "material" ).Append( ".")
                .Append( "opacity" ).Append(")").Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.LineDelimiter );
			sb.Append( indent.String ).Append( "gl_FragColor" ).Append( " = " ).Append( "vFinalColor" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );

			sb.Append( indent.String ).Append( "else" ).Append( indent.LineDelimiter ).Append( indent.OpenBlock(1, '{') );
			sb.Append( indent.String ).Append( "gl_FragColor" ).Append( " = " ).Append( "vColor" ).Append( ";" ).Append( indent.LineDelimiter );
			sb.Append( indent.CloseBlock(1, '}') );
			sb.Append( indent.CloseBlock(1, '}') );
        }

		/// <summary>
		/// For example, None gives Position|Color|Normal, while UseNormalMaps adds Tangent,
		/// Bitangent and NormalMapCoord, the inputs the tangent basis and map lookup read.
		/// </summary>
		private static MeshAttributes GetMeshAttributes( ShaderCreationFlags flags )
		{
			if( (flags & ShaderCreationFlags.UseNormalMaps) != 0)
			{
				return MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord;
			}
			else
				return MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal;
		}

		/// <summary>
		/// The normal-map variant needs the normalSampler uniform. The plain variant returns 0, so
		/// WriteUsedUniforms declares nothing.
		/// </summary>
		private static MeshUniforms GetMeshUniforms( ShaderCreationFlags flags )
		{
			if ((flags & ShaderCreationFlags.UseNormalMaps) != 0)
			{
				return MeshUniforms.NormalMap;
			}
			else
			    return 0;
		}
	}
}
