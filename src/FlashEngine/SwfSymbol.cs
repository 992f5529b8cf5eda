/*
 * Base for symbols that keep their owning movie and an optional asset name; GetRegisteredClass
 * resolves the name through the movie and returns null when there is no name.
 */
namespace WebAlvetor.FlashEngine {
	#region SwfSymbol
	internal abstract class SwfSymbol {

		protected SwfMovie _movie;
		protected string _assetName;

		public SwfSymbol(SwfMovie movie, string assetName) {
			_movie = movie;
			_assetName = assetName;
		}

		public SwfMovie Movie {
			get {
				return _movie;
			}
		}

		public string AssetName {
			get {
				return _assetName;
			}
		}

		public SwfData.Function GetRegisteredClass() {
			if (_assetName != null) {
				return _movie.MapClass(_assetName);
			}
			return null;
		}
	}
	#endregion
}
