namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// How an exported path is stroked: its line ends, joins and miter limit.
	/// </summary>
	internal sealed class StrokeInfo
	{
		public PathObject.LineCapType LineCap;
		public PathObject.LineJoinType LineJoin;
		public double MiterLimit = 10;
	}
}
