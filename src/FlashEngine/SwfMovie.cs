using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A SWF movie read from a stream: its header (version, frame size, rate and count), its
	/// character definitions by id, its main timeline (the control tags of each frame) and the
	/// names it exports.
	/// </summary>
	internal sealed partial class SwfMovie {
		private readonly byte version;
		private readonly VersionDependency versionDependency;
		private SwfHeader header;
		private readonly Dictionary<ushort, SwfDefinitionTag> definitions = new Dictionary<ushort, SwfDefinitionTag>();
		private readonly Dictionary<string, ushort> exports = new Dictionary<string, ushort>(StringComparer.Ordinal);
		private readonly Dictionary<string, SwfData.Function> classes = new Dictionary<string, SwfData.Function>(StringComparer.Ordinal);
		private readonly List<KeyValuePair<string, SwfGoToLabelAction>> labelRequests = new List<KeyValuePair<string, SwfGoToLabelAction>>();
		private readonly SwfUniqueTags uniqueTags = new SwfUniqueTags();
		private SwfFrameControlList frameControlList;
		private Argb backgroundColor;

		/// <summary>A movie of a version with nothing in it (the scripts' rules only).</summary>
		public SwfMovie(byte version) {
			this.version = version;
			versionDependency = new VersionDependency(version);
			header.Version = version;
			frameControlList = new SwfFrameControlList();
		}

		private SwfMovie(SwfHeader header) : this(header.Version) {
			this.header = header;
		}

		/// <summary>
		/// Reads a movie ("FWS", or "CWS" with a zlib-compressed body); url is where it came from.
		/// Gives null and the error text for data that is not a movie or that ends early.
		/// </summary>
		public static SwfMovie FromStream(Stream stream, string url, out string error) {
			error = null;
			try {
				var header = new SwfHeader();
				using (var headerReader = new SwfTagReader(new BitStream(stream))) {
					error = headerReader.ReadHeader(ref header);
					headerReader.BaseStream.BaseStream = null; // the caller's stream stays open
				}
				if (error != null)
					return null;
				Stream body = stream;
				if (header.Compressed) {
					var compressed = new MemoryStream();
					stream.CopyTo(compressed);
					int length = (int)Math.Max(0, (long)header.MovieLength - 8);
					var data = new ZlibData(compressed.ToArray()).Decompress(ref length);
					body = new MemoryStream(data, 0, length);
				}
				var movie = new SwfMovie(header);
				movie.url = url;
				error = movie.ReadBody(body);
				return error == null ? movie : null;
			}
			catch (InvalidDataException e) {
				error = e.Message;
				return null;
			}
		}

		/// <summary>Reads a movie from a file (see FromStream).</summary>
		public static SwfMovie FromFile(string path, out string error) {
			using (var stream = File.OpenRead(path))
				return FromStream(stream, new Uri(Path.GetFullPath(path)).AbsoluteUri, out error);
		}

		private string url;

		/// <summary>Where the movie came from.</summary>
		public string Url {
			get { return url; }
		}

		private string ReadBody(Stream body) {
			using (var reader = new SwfTagReader(new BitStream(body))) {
				reader.Version = version;
				reader.OldEncoding = Encoding.Default;
				reader.Movie = this;
				reader.MapDefinition = GetDefinition;
				reader.ReadControlTagList = ReadControlTagList;
				reader.RequestResolveFrameLabel = (label, action) => labelRequests.Add(new KeyValuePair<string, SwfGoToLabelAction>(label, action));
				int byteCount = 0;
				var error = reader.ReadMovieHeader(ref header, ref byteCount);
				if (error != null)
					return error;
				header.Version = version;
				int frameCount = header.FrameCount;
				error = ReadTags(reader, ref frameControlList, ref frameCount, uint.MaxValue, true);
				reader.BaseStream.BaseStream = null;
				if (error != null)
					return error;
			}
			foreach (var request in labelRequests) {
				int index;
				request.Value.FrameIndex = frameControlList.FrameLabelIndexDictionary.TryGetValue(request.Key, out index) ? index : -1;
			}
			return null;
		}

		private SwfTagReader currentReader;

		private string ReadControlTagList(ref SwfFrameControlList outV, ref int frameCount, uint bodyLength) {
			return ReadTags(currentReader, ref outV, ref frameCount, bodyLength, false);
		}

		/// <summary>
		/// Reads tags up to the End tag: definitions go to the movie, control tags (and a ShowFrame
		/// after each frame) to the list, labels to the label index.
		/// </summary>
		private string ReadTags(SwfTagReader reader, ref SwfFrameControlList outV, ref int frameCount, uint bodyLength, bool main) {
			var previous = currentReader;
			currentReader = reader;
			try {
				if (outV == null)
					outV = new SwfFrameControlList();
				int frame = 0;
				while (true) {
					// A movie may end without its End tag, but not inside a tag.
					var stream = reader.BaseStream.BaseStream;
					if (main && stream.CanSeek && stream.Position >= stream.Length)
						break;
					SwfTag tag = null;
					var error = reader.ReadTag(ref tag);
					if (error != null)
						return error;
					if (tag == null || tag is SwfEndTag)
						break;
					var definition = tag as SwfDefinitionTag;
					if (definition != null) {
						definitions[definition.CharacterId] = definition;
						continue;
					}
					var tables = tag as SwfJpegTablesTag;
					if (tables != null) {
						uniqueTags.JpegTablesTag = tables;
						continue;
					}
					var export = tag as SwfExportAssetsTag;
					if (export != null) {
						foreach (var asset in export.Assets)
							exports[asset.Name] = asset.CharacterId;
						continue;
					}
					var background = tag as SwfSetBackgroundColorTag;
					if (background != null) {
						backgroundColor = background.Color;
						continue;
					}
					var label = tag as SwfFrameLabelTag;
					if (label != null) {
						outV.FrameLabelIndexDictionary[label.Label] = frame;
						outV.ControlList.Add(tag);
						continue;
					}
					outV.ControlList.Add(tag);
					if (tag is SwfShowFrameTag)
						frame++;
				}
				frameCount = frame;
				return null;
			}
			finally {
				currentReader = previous;
			}
		}

		/// <summary>The SWF version of the movie (its header).</summary>
		public byte Version {
			get { return version; }
		}

		/// <summary>The script rules of the movie's version.</summary>
		public VersionDependency VersionDependency {
			get { return versionDependency; }
		}

		/// <summary>The number of frames of the main timeline, as the header gives it.</summary>
		public int FrameCount {
			get { return header.FrameCount; }
		}

		/// <summary>The frame rate in frames a second.</summary>
		public UFixed16 FrameRate {
			get { return header.FrameRate; }
		}

		/// <summary>The frame size, in twips.</summary>
		public RectI FrameBounds {
			get { return header.FrameBounds; }
		}

		public Argb BackgroundColor {
			get { return backgroundColor; }
		}

		/// <summary>The tags a movie holds at most once (the JPEG tables).</summary>
		public SwfUniqueTags UniqueTags {
			get { return uniqueTags; }
		}

		/// <summary>The definition with a character id, or null.</summary>
		public SwfDefinitionTag GetDefinition(ushort characterId) {
			SwfDefinitionTag tag;
			return definitions.TryGetValue(characterId, out tag) ? tag : null;
		}

		/// <summary>The name a character is exported under, or null.</summary>
		public string AssetNameOf(ushort characterId) {
			foreach (var export in exports)
				if (export.Value == characterId)
					return export.Key;
			return null;
		}

		private readonly HashSet<SwfDoInitActionTag> initialized = new HashSet<SwfDoInitActionTag>();

		/// <summary>Notes that a sprite's initialisation script has run; false when it had already.</summary>
		internal bool MarkInitialized(SwfDoInitActionTag tag) {
			return initialized.Add(tag);
		}

		/// <summary>The class registered for an exported symbol (Object.registerClass), or null.</summary>
		public SwfData.Function MapClass(string assetName) {
			SwfData.Function function;
			return classes.TryGetValue(assetName, out function) ? function : null;
		}

		/// <summary>Registers the class of an exported symbol (Object.registerClass).</summary>
		public void RegisterClass(string assetName, SwfData.Function function) {
			if (function == null)
				classes.Remove(assetName);
			else
				classes[assetName] = function;
		}

		/// <summary>
		/// The display-list entry a placement made, when it is in force: the placement itself
		/// while it is still in its container's display list; null once it was replaced or removed.
		/// </summary>
		public static ISwfDisplayTag ToDisplayObjectTag(SwfContext context, SwfDisplaySpriteActions actions) {
			var place = actions.DisplayTag as SwfPlaceObjectBaseTag;
			if (place == null)
				return actions.DisplayTag;
			var target = context.Target;
			if (target == null)
				return actions.DisplayTag;
			var current = target.DisplayList[place.Depth];
			return current == actions.DisplayTag ? current : null;
		}

		/// <summary>
		/// Makes the root clip (_level0) of the movie and shows its first frame, running the
		/// frame's scripts in the context.
		/// </summary>
		public SwfSprite Start(SwfContext context) {
			var global = context.GlobalObject;
			var actionObj = new SwfData.Object(global.ConstructInfo, global.MovieClipPrototype, global.MovieClipConstructor);
			var root = new SwfSprite(null, null, actionObj, new SwfSpriteSymbol(this, null, frameControlList, FrameCount));
			context.RootSprite = root;
			context.Target = root;
			root.GoToFrame(context, 0, true);
			return root;
		}
	}
}
