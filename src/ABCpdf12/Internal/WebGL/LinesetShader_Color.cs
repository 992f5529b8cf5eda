/*
 * Builds the vertex and fragment source text for the Lineset_Color shader type, whose meshes carry
 * Position and Color and no uniforms. Each method appends its lines to the caller's StringBuilder,
 * using the caller's Indent for the line prefix and line break, and returns nothing.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
	internal sealed class LinesetShader_Color : ShaderBase
	{
		/// <summary>
		/// The uniform mask is 0, so no uniforms are requested; Lineset_Test passes Position alone
		/// and drops matching parts of this text.
		/// </summary>
		public LinesetShader_Color(ShaderCreationFlags flags) : base(ShaderType.Lineset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags) { }

		public override void GetVertexShader(StringBuilder sb, Indent indent)
		{
			// Both methods here open with the same header text and a blank line.
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418903)).Append(ae.amy(1065418889)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418939)).Append(ae.amy(1065418925)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// Three declarations share one prefix and differ only in name; the block's second
			// statement joins these same three names in reverse order with one repeated joining
			// piece.
			sb.Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418983)).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(1065418973)).Append(ae.amy(1065418774)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418767)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// The same level and brace are passed to CloseBlock below, so the block closes before
			// the method ends.
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(ae.amy(1065418819)).Append(ae.amy(1065418925)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418864)).Append(ae.amy(1065418774)).Append(ae.amy(1065418854)).Append(ae.amy(1065418983)).Append(ae.amy(1065418854)).Append(ae.amy(1065418993)).Append(';').Append(indent.LineDelimiter);
			// This last statement gets no ';' from this code, unlike the others.
			sb.Append(indent.String).Append(ae.amy(1065418860)).Append(ae.amy(1065418889)).Append(ae.amy(1065419148)).Append(indent.LineDelimiter);
			sb.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append(ae.amy(1065419638)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418767)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			sb.Append(indent.String).Append(ae.amy(1065418793)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// PointsetShader_Color emits exactly this fragment text.
			sb.Append(indent.String).Append(ae.amy(1065419198)).Append(indent.LineDelimiter);
			sb.Append(indent.CloseBlock(1, '}'));
		}
	}
}
