/*
 * Builds shader source for the Pointset_Color type, whose meshes carry Position and Color and no
 * uniforms. Its vertex text is LinesetShader_Color's plus one statement at the start of the block,
 * and its fragment text is identical to that class's. Both methods append indented lines to the
 * caller's StringBuilder.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
	internal sealed class PointsetShader_Color : ShaderBase
	{
		/// <summary>
		/// The attribute and uniform masks match LinesetShader_Color; only the shader type passed
		/// to the base differs.
		/// </summary>
		public PointsetShader_Color(ShaderCreationFlags flags) : base(ShaderType.Pointset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags) { }

		public override void GetVertexShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// These are two two-part declarations, one more than the position-only Lineset_Test
			// writes.
			sb.Append(indent.String).Append(ae.amy(1065418903)).Append(ae.amy(1065418889)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418939)).Append(ae.amy(1065418925)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418983)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418774)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418767)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// This is the one statement Lineset_Color lacks. It is written before every other line
			// in the block.
			sb.Append(indent.String).Append(ae.amy(1065419247)).Append(indent.LineDelimiter);
			// This statement uses the second name from the first pair of declarations.
			// Lineset_Test, which has no such name, omits it.
			sb.Append(indent.String).Append(ae.amy(1065418819)).Append(ae.amy(1065418925)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418864)).Append(ae.amy(1065418774)).Append(ae.amy(1065418854)).Append(ae.amy(1065418983)).Append(ae.amy(1065418854)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418860)).Append(ae.amy(1065418889)).Append(ae.amy(1065419148)).Append(indent.LineDelimiter);
			// The level and brace match the OpenBlock call above, so the block is balanced when
			// the method returns.
			sb.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418767)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// The block holds one statement, the same one LinesetShader_Color writes.
			sb.Append(indent.String).Append(ae.amy(1065419198)).Append(indent.LineDelimiter);
			sb.Append(indent.CloseBlock(1, '}'));
		}
	}
}
