/*
 * Builds shader source for the Lineset_Test type, whose meshes carry only Position. Its text
 * follows LinesetShader_Color with some lines left out, and it ends the fragment block with a
 * different statement.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
	internal sealed class LinesetShader_Test : ShaderBase
	{
		public LinesetShader_Test(ShaderCreationFlags flags) : base(ShaderType.Lineset_Test, MeshAttributes.Position, (MeshUniforms)0, flags) { }

		public override void GetVertexShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// Only one two-part declaration appears here, against two in the Color shaders. That
			// matches the single Position attribute passed to the base.
			sb.Append(indent.String).Append(ae.amy(1065418903)).Append(ae.amy(1065418889)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418983)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418774)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// Compared with LinesetShader_Color, the separate line that follows the three
			// shared-prefix declarations is omitted here.
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// The first statement in the block joins the three names declared above in reverse
			// order, as the Color shaders do.
			sb.Append(indent.String).Append(ae.amy(1065418864)).Append(ae.amy(1065418774)).Append(ae.amy(1065418854)).Append(ae.amy(1065418983)).Append(ae.amy(1065418854)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418860)).Append(ae.amy(1065418889)).Append(ae.amy(1065419148)).Append(indent.LineDelimiter);
			sb.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// This fragment text has no line before its block.
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// This block's single statement is the only fragment line that differs from the Color
			// shaders.
			sb.Append(indent.String).Append(ae.amy(1065419230)).Append(indent.LineDelimiter);
			sb.Append(indent.CloseBlock(1, '}'));
		}
	}
}
