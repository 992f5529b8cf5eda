using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class FileSpecification
	{
		/// <summary>
		/// The name of the file: the last part of Uri, URL-decoded; null when there is no path.
		/// </summary>
		internal string Name
		{
			get
			{
				string uri = Uri;
				if (uri == null)
					return null;
				int slash = uri.LastIndexOfAny(new char[] { '/', '\\' });
				return HttpUtils.UrlDecode(slash >= 0 ? uri.Substring(slash + 1) : uri);
			}
		}
	}
}
