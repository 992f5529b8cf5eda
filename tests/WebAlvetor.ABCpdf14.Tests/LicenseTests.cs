/*
 * Checks that the license manager returns null for text that is not a license and rejects a null
 * license.
 */
using WebAlvetor.TaskGarden.Product;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class LicenseTests
	{
		[Fact]
		public void LicenseManagerRejectsAStringThatIsNoLicence()
		{
			Assert.Null(LicenseManager.Instance.ReadLicenseString("not a licence"));
			Assert.False(LicenseManager.Instance.Validate(null));
		}
	}
}
