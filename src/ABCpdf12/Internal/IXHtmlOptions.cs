/*
 * Declares the COM-visible contract for the settings of an HTML-to-PDF conversion. Its properties
 * cover how a page is fetched: logon, headers, user agent, timeouts, retries and the page cache.
 * They also cover how the page is rendered, such as browser width, engine, media, scripting and
 * repaint waits, and what stays live in the PDF, such as links, forms, movies, tags and fonts. A
 * few methods act on the cache and on links, or read back results for a given id. Because the
 * interface is dual, clients can bind by name through IDispatch or directly through the vtable, so
 * the order of members is part of its binary layout.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// COM clients bind to this GUID and, through the vtable, to the position of each member.
	/// Changing the GUID, or inserting, removing or reordering members, breaks clients built
	/// against the current layout, so any new member goes at the end.
	/// </summary>
	[Guid("A83D6928-0161-4EB8-9A50-8D1C1B7EFD47")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXHtmlOptions interface.")]
	[Category("Component")]
	public interface IXHtmlOptions
	{
		/// <summary>
		/// Read-only and placed first in every interface in this document. A client holding any one
		/// of these objects can reach the factory without a separate entry point.
		/// </summary>
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// Width is in pixels, but the int type sets no range; zero or a negative value is not
		/// rejected by the contract itself.
		/// </summary>
		[Category("Settings")] int BrowserWidth { [Description("The width of the virtual browser in pixels.")] get; [Description("The width of the virtual browser in pixels.")] set; }
		[Category("Settings")] string LogonName { [Description("A user name to be used for authentication.")] get; [Description("A user name to be used for authentication.")] set; }
		/// <summary>
		/// The password is readable back through the getter as well as settable, so any client
		/// holding this interface can read it.
		/// </summary>
		[Category("Settings")] string LogonPassword { [Description("A password to be used for authentication.")] get; [Description("A password to be used for authentication.")] set; }
		[Category("Settings")] bool AddLinks { [Description("Whether hyperlinks should be live.")] get; [Description("Whether hyperlinks should be live.")] set; }
		[Category("Settings")] bool AddForms { [Description("Whether form fields should be live.")] get; [Description("Whether form fields should be live.")] set; }
		[Category("Settings")] bool AddMovies { [Description("Whether movies and other active content should be live.")] get; [Description("Whether movies and other active content should be live.")] set; }
		/// <summary>
		/// These are the tag locations that GetTagIDs and GetTagRects read back later.
		/// </summary>
		[Category("Settings")] bool AddTags { [Description("Whether the location of certain tags should be noted.")] get; [Description("Whether the location of certain tags should be noted.")] set; }
		[Category("Settings")] bool TargetLinks { [Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")] get; [Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")] set; }
		[Category("Settings")] bool MakeFieldNamesUnique { [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")] get; [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")] set; }
		[Category("Settings")] bool FontSubstitute { [Description("Whether font substitution should be used to reduce file size.")] get; [Description("Whether font substitution should be used to reduce file size.")] set; }
		/// <summary>
		/// By their descriptions the font options build on each other. FontSubset concerns fonts
		/// that FontEmbed has chosen to embed, and FontProtection limits which fonts may be
		/// embedded at all.
		/// </summary>
		[Category("Settings")] bool FontEmbed { [Description("Whether fonts should be embedded rather than referenced.")] get; [Description("Whether fonts should be embedded rather than referenced.")] set; }
		[Category("Settings")] bool FontSubset { [Description("Whether embedded fonts should be subset.")] get; [Description("Whether embedded fonts should be subset.")] set; }
		[Category("Settings")] bool FontProtection { [Description("Whether fonts with restricted licensing should be protected from embedding.")] get; [Description("Whether fonts with restricted licensing should be protected from embedding.")] set; }
		[Category("Settings")] int ImageQuality { [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")] get; [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")] set; }
		/// <summary>
		/// The descriptions tie the next three settings together. A fetch that takes longer than
		/// Timeout makes the page unavailable, and a page with fewer than ContentCount items is
		/// invalid. Either outcome is what RetryCount counts retries for.
		/// </summary>
		[Category("Settings")] int Timeout { [Description("The maximum amount of time allowed for obtaining a page (ms).")] get; [Description("The maximum amount of time allowed for obtaining a page (ms).")] set; }
		[Category("Settings")] int ContentCount { [Description("The minimum number of content items required for a page to be valid.")] get; [Description("The minimum number of content items required for a page to be valid.")] set; }
		[Category("Settings")] int RetryCount { [Description("The number of times a page should be retried if unavailable or invalid.")] get; [Description("The number of times a page should be retried if unavailable or invalid.")] set; }
		[Category("Settings")] bool Paged { [Description("Whether content should be rendered in multipaged format.")] get; [Description("Whether content should be rendered in multipaged format.")] set; }
		[Category("Settings")] bool HideBackground { [Description("Whether content should be rendered in multipaged format.")] get; [Description("Whether content should be rendered in multipaged format.")] set; }
		/// <summary>
		/// Held as one string, so several headers have to be packed into this single value.
		/// </summary>
		[Category("Settings")] string HttpAdditionalHeaders { [Description("Additional HTTP headers to send in the request.")] get; [Description("Additional HTTP headers to send in the request.")] set; }
		[Category("Settings")] string UserAgent { [Description("The user-agent string.")] get; [Description("The user-agent string.")] set; }
		/// <summary>
		/// The value the script returns is read back through GetScriptReturn.
		/// </summary>
		[Category("Settings")] string OnLoadScript { [Description("A script to be run after the page is loaded.")] get; [Description("A script to be run after the page is loaded.")] set; }
		/// <summary>
		/// Like Engine, Media, PageLoadMethod, TransferModule and UseTheme, this choice crosses COM
		/// as a plain int. The type system lets any integer through, and the meaning of each value
		/// is not defined here.
		/// </summary>
		[Category("Settings")] int RequestMethod { [Description("The request method for URL.")] get; [Description("The request method for URL.")] set; }
		[Category("Settings")] bool NoCookie { [Description("Whether to disable automatic cookies.")] get; [Description("Whether to disable automatic cookies.")] set; }
		[Category("Settings")] bool ReloadPage { [Description("Whether to reload page.")] get; [Description("Whether to reload page.")] set; }
		[Category("Settings")] int Engine { [Description("The HTML engine to use.")] get; [Description("The HTML engine to use.")] set; }
		[Category("Settings")] int Media { [Description("The set of CSS style sheets to use while rendering the HTML page.")] get; [Description("The set of CSS style sheets to use while rendering the HTML page.")] set; }
		/// <summary>
		/// Paired with DeactivateWebBrowser below, which describes a further step on the hosted
		/// control.
		/// </summary>
		[Category("Settings")] bool HostWebBrowser { [Description("Whether to host a WebBrowser control.")] get; [Description("Whether to host a WebBrowser control.")] set; }
		[Category("Settings")] bool DeactivateWebBrowser { [Description("Whether to deactivate the WebBrowser.")] get; [Description("Whether to deactivate the WebBrowser.")] set; }
		[Category("Settings")] int PageLoadMethod { [Description("The method for loading URI/HTML.")] get; [Description("The method for loading URI/HTML.")] set; }
		[Category("Settings")] int TransferModule { [Description("The module for obtaining URI/HTML data.")] get; [Description("The module for obtaining URI/HTML data.")] set; }
		[Category("Settings")] bool UseScript { [Description("Whether to enable JavaScript.")] get; [Description("Whether to enable JavaScript.")] set; }
		[Category("Settings")] bool UseActiveX { [Description("Whether to enable ActiveX.")] get; [Description("Whether to enable ActiveX.")] set; }
		[Category("Settings")] bool UseJava { [Description("Whether to enable Java.")] get; [Description("Whether to enable Java.")] set; }
		[Category("Settings")] bool UseVideo { [Description("Whether to enable Video.")] get; [Description("Whether to enable Video.")] set; }
		[Category("Settings")] bool UseResync { [Description("Whether to resynchronize page.")] get; [Description("Whether to resynchronize page.")] set; }
		/// <summary>
		/// Unlike the other Use switches, this one is about proxy servers re-requesting content
		/// rather than about a feature of the page.
		/// </summary>
		[Category("Settings")] bool UseNoCache { [Description("Whether any proxy servers should re-request items of content.")] get; [Description("Whether any proxy servers should re-request items of content.")] set; }
		[Category("Settings")] int UseTheme { [Description("Whether to use theme or not.")] get; [Description("Whether to use theme or not.")] set; }
		/// <summary>
		/// PageCacheExpiry and PageCacheSize below bound the cache in time and in count.
		/// PageCacheClear and PageCachePurge empty it fully or in part.
		/// </summary>
		[Category("Settings")] bool PageCacheEnabled { [Description("Whether the page cache should be searched first.")] get; [Description("Whether the page cache should be searched first.")] set; }
		[Category("Settings")] int PageCacheExpiry { [Description("The length of time that pages can be held in the cache (ms).")] get; [Description("The length of time that pages can be held in the cache (ms).")] set; }
		[Category("Settings")] int PageCacheSize { [Description("The number of pages that can be held in the cache.")] get; [Description("The number of pages that can be held in the cache.")] set; }
		/// <summary>
		/// No unit is stated for this size, unlike BrowserWidth.
		/// </summary>
		[Category("Settings")] int MaxAtomicImageSize { [Description("The maximum size at which an image may be regarded as atomic.")] get; [Description("The maximum size at which an image may be regarded as atomic.")] set; }
		[Category("Settings")] bool DoMarkup { [Description("Whether HTML pages are marked up before conversion to PDF.")] get; [Description("Whether HTML pages are marked up before conversion to PDF.")] set; }
		[Category("Settings")] bool AdjustLayout { [Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")] get; [Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")] set; }
		[Category("Settings")] bool AutoTruncate { [Description("Whether to automatically clip redundant content at the end of the page.")] get; [Description("Whether to automatically clip redundant content at the end of the page.")] set; }
		/// <summary>
		/// Removes every cached page regardless of age. PageCachePurge removes only pages past
		/// their expiry.
		/// </summary>
		[Description("Clear all items from the page cache.")]
		[Category("Operation")] void PageCacheClear();
		[Description("Clear all expired items from the page cache.")]
		[Category("Operation")] void PageCachePurge();
		[Description("Convert external links to internal links wherever possible.")]
		[Category("Operation")] void LinkPages();
		/// <summary>
		/// The return type object marshals as a VARIANT, so a COM client receives the array inside
		/// it and has to cast it. The same applies to GetTagRects.
		/// </summary>
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		[Category("Operation")] object GetTagIDs(int id);
		[Description("Gets an array of the locations of tagged visible items.")]
		[Category("Operation")] object GetTagRects(int id);
		/// <summary>
		/// Takes the same kind of int id as the tag queries and returns the result of OnLoadScript
		/// as a string.
		/// </summary>
		[Description("Retrieves the client side onload script return value.")]
		[Category("Operation")] string GetScriptReturn(int id);
		/// <summary>
		/// RepaintTimeout below caps the total wait while this delay is being applied. Both values
		/// are in milliseconds.
		/// </summary>
		[Category("Settings")] int RepaintDelay { [Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")] get; [Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")] set; }
		[Category("Settings")] int RepaintTimeout { [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")] get; [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")] set; }
	}
}
