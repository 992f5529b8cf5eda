/*
 * These tests check XRect parsing of its four-number string, and that a bad string throws while
 * leaving the rect as it was. They also check that an XTransform mapped and then inverted brings
 * points back.
 */
using System;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class ValuesTests
	{
		[Fact]
		public void RectStringGivesItsSize()
		{
			// The sides are left, bottom, right and top, so the width is 110 - 10 = 100 and the
			// height is 220 - 20 = 200.
			XRect rect = new XRect { String = "10 20 110 220" };
			Assert.Equal(100, rect.Width);
			Assert.Equal(200, rect.Height);
			Assert.Equal("10 20 110 220", rect.String);
		}

		[Fact]
		public void BadRectStringIsRefusedAndLeavesTheRect()
		{
			XRect rect = new XRect { String = "10 20 110 220" };
			Exception e = Assert.ThrowsAny<Exception>(() => rect.String = "10 20 wide");
			Assert.Contains("10 20 wide", e.Message);
			Assert.IsType<FormatException>(e.InnerException);
			Assert.Equal("10 20 110 220", rect.String);
			Assert.ThrowsAny<Exception>(() => new XRect("1 2 3"));
		}

		[Fact]
		public void InvertedTransformMapsPointsBack()
		{
			// This matrix maps (x, y) to (2x + 10, 3y + 20), so the corner (1, 1) becomes (12,
			// 23).
			XTransform t = new XTransform("2 0 0 3 10 20");
			XPoint[] p = t.TransformPoints(new XRect { String = "0 0 1 1" }.GetCorners());
			Assert.Equal("10 20 12 23", XRect.FromPoints(p).String);
			t.Invert();
			Assert.Equal("0 0 1 1", XRect.FromPoints(t.TransformPoints(p)).String);
		}
	}
}
