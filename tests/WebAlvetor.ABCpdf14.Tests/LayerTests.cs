using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Drawing at a layer: layer 1 is the top of the page, LayerCount + 1 lies beneath all
	/// existing content (the way Page.Transform wraps a page's content in q ... Q).
	/// </summary>
	public class LayerTests
	{
		[Fact]
		public void DrawingBeneathExistingContentGoesFirstInThePage()
		{
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				Assert.Equal(0, doc.LayerCount);
				doc.Color.String = "255 0 0";
				int top = doc.FillRect();
				doc.Color.String = "0 0 255";
				int second = doc.FillRect();
				Assert.Equal(2, doc.LayerCount);
				doc.Layer = doc.LayerCount + 1;
				int bottom = doc.FillRect();
				Assert.Equal(3, doc.LayerCount);
				Assert.Equal(bottom.ToString(), doc.GetInfo(doc.Page, "Contents[0]:Ref"));
				Assert.Equal(top.ToString(), doc.GetInfo(doc.Page, "Contents[1]:Ref"));
				Assert.Equal(second.ToString(), doc.GetInfo(doc.Page, "Contents[2]:Ref"));
				doc.Layer = 2;
				int middle = doc.FillRect();
				Assert.Equal(middle.ToString(), doc.GetInfo(doc.Page, "Contents[2]:Ref"));
				Assert.Equal(second.ToString(), doc.GetInfo(doc.Page, "Contents[3]:Ref"));
			}
		}
	}
}
