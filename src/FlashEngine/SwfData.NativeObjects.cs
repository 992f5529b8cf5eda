/*
 * Nested classes of SwfData that give scripts their native error types, a System object holding
 * two boolean capability flags, wrappers over System.Xml documents, nodes and attribute
 * collections, and a bare TextField type. Error objects keep their message and name both in fields
 * and as non-enumerable script properties. Each script type has a prototype subclass whose
 * constructor registers getter/setter pairs and delegate methods through AddProperty, while
 * instances take their prototype and constructor from the GlobalObject. XML wrappers hold a
 * System.Xml node directly, so script reads and writes act on that node, and ParseXML loads text
 * into the document before calling a handler found on the object.
 */
namespace WebAlvetor.FlashEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using WebAlvetor.FlashEngine.Execution;

    internal abstract partial class SwfData : SwfFreeData
    {
        public abstract partial class SwfNativeError : SwfError
        {
            /// <summary>
            /// Keeps message and name in two places: in the ErrorMessage and ErrorName fields for
            /// native code, and as two properties marked DontEnum so scripts can read them but a
            /// for-in loop does not list them. Each property gets its own String wrapper built from
            /// the incoming text.
            /// </summary>
            public SwfNativeError(GlobalObject global, string message, string name) : base(global)

            {

                ErrorMessage = message;

                ErrorName = name;

                AddProperty(__("\x03wyhmcacwt", 5325173), new String(message), PropertyAttributes.DontEnum);

                AddProperty(__("\asyhmi]", 5325177), new String(name), PropertyAttributes.DontEnum);

            }
            /// <summary>
            /// Passes ErrorName and then ErrorMessage as the two format arguments, so the name
            /// comes first in the result. The script-side properties added in the constructor are
            /// not read here.
            /// </summary>
            public override string ToString()

            {

                return string.Format(__("LBFYHM]\x03Ss}", 5325176), ErrorName, ErrorMessage);

            }
        }

        /// <summary>
        /// Like the other sealed error classes below, it only fixes the name argument handed to
        /// SwfNativeError, and the caller supplies the message.
        /// </summary>
        public sealed class SwfNotImplementedError : SwfNativeError
        {

            public SwfNotImplementedError(GlobalObject global, string message) :

                base(global, message, __("YHM@UBZGM]L\x03Ss}", 5325161))

            {

            }
        }
        /// <summary>
        /// Uses the same pattern: a fixed error name with a message supplied by the caller.
        /// </summary>
        public sealed class SwfRangeError : SwfNativeError
        {

            public SwfRangeError(GlobalObject global, string message) :

                base(global, message, __("HDM]QcssyHM\x03Ss}", 5325167))

            {

            }
        }
        /// <summary>
        /// Uses the same pattern: a fixed error name with a message supplied by the caller.
        /// </summary>
        public sealed class SwfReferenceError : SwfNativeError
        {

            public SwfReferenceError(GlobalObject global, string message) :

                base(global, message, __("H]hfhvHMUsss\x03Ss}", 5325137))

            {

            }
        }
        /// <summary>
        /// Uses the same pattern: a fixed error name with a message supplied by the caller.
        /// </summary>
        public sealed class SwfRunTimeError : SwfNativeError
        {

            public SwfRunTimeError(GlobalObject global, string message) :

                base(global, message, __("IH]O`H]\x03Ss}", 5325123))

            {

            }
        }
        /// <summary>
        /// The only error class here whose message and name are both fixed, so its constructor
        /// takes just the global object.
        /// </summary>
        public sealed class SwfSilentError : SwfNativeError
        {

            public SwfSilentError(GlobalObject global) :

                base(global, __("[FRU[FQh]H", 5325170), __("\x05FS[FRfhw]H", 5325075))

            {

            }
        }
        /// <summary>
        /// Uses the same pattern: a fixed error name with a message supplied by the caller.
        /// </summary>
        public sealed class SwfSyntaxError : SwfNativeError
        {

            public SwfSyntaxError(GlobalObject global, string message) :

                base(global, message, __("S`gIHcHM\x03Ss}", 5325096))

            {

            }
        }
        /// <summary>
        /// A Function object that refuses both calls and construction, serving only as a holder for
        /// two boolean flags exposed as accessor properties and two methods that do nothing.
        /// </summary>
        public sealed class SwfSystem : Function
        {

            /// <summary>
            /// Set from the version in the constructor and changed afterwards only by
            /// CapabilitiesUseCodePageSet.
            /// </summary>
            private bool capabilitiesUseCodePage;

            /// <summary>
            /// The false initializer is always overwritten by the constructor, which sets the flag
            /// from the version.
            /// </summary>
            private bool capabilitiesUseThreadSafeCalls = false;
            /// <summary>
            /// The version decides the starting flags. At version 5 the code-page flag is true and
            /// the thread-safe flag is false. At version 6 both are false. At version 7 or above
            /// the code-page flag is false and the thread-safe flag is true.
            /// </summary>
            public SwfSystem(GlobalObject global, int version) : base(global, 0)

            {

                this.capabilitiesUseCodePage = version < 6;

                this.capabilitiesUseThreadSafeCalls = version >= 7;

                var info = global.ConstructInfo;

                var fp = global.FunctionPrototype;

                // This accessor and the next use PropertyAttributes.All. The two delegate methods
                // further down use DefaultMethod, which gives them a different attribute set from
                // the writable flags.
                AddProperty(__("RU`gIHcHM]", 5325099), new SwfMemberData.Property(

                    info, fp,

                    CapabilitiesUseCodePageGet, CapabilitiesUseCodePageSet

                ), PropertyAttributes.All);

                AddProperty(__("UI]QcHM]", 5324713), new SwfMemberData.Property(

                    info, fp,

                    CapabilitiesUseThreadSafeCallsGet, CapabilitiesUseThreadSafeCallsSet

                ), PropertyAttributes.All);

                // The last argument of DelegateFunction is the declared length. It is 1 here and 0
                // for the second method, and both methods just push undefined.
                AddProperty(__("PIGF_I`s}O", 5324725), new Function.DelegateFunction(

                    info, fp,

                    JunkThreadSafeCalls, 1

                ), PropertyAttributes.DefaultMethod);

                AddProperty(__("RU]GQyzmp", 5324750), new Function.DelegateFunction(

                    info, fp,

                    JunkCapabilitiesUseCodePage, 0

                ), PropertyAttributes.DefaultMethod);

            }
            /// <summary>
            /// Reports a length of 0, matching the arity passed to the base constructor.
            /// </summary>
            public override int Length

            {

                get

                {

                    return 0;

                }
            }
            /// <summary>
            /// Calling the object as a function never runs any code. It always returns a type error
            /// built by the context, with the same message that New uses.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)

            {

                return context.NewTypeErrorIn(true, __("Gml!h]UI`gIHcHM", 5325028));

            }
            /// <summary>
            /// Construction is refused in the same way as Call, through the variant of the error
            /// helper meant for new-expressions.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)

            {

                return context.NewTypeErrorInNew(true, __("Gml!h]UI`gIHcHM", 5325028));

            }
            /// <summary>
            /// Pushes the current flag onto the context and returns what Push returns. It takes no
            /// arguments.
            /// </summary>
            private SwfData CapabilitiesUseCodePageGet(SwfContext sc, ref CallArgs args)

            {

                return sc.Push(this.capabilitiesUseCodePage);

            }
            /// <summary>
            /// If no arguments are passed, the flag takes undefined's boolean value instead of
            /// staying as it was. If fetching argument 0 fails, PushUndefinedIfSilent turns a
            /// silent error into an undefined result and returns any other error. On success the
            /// flag becomes the argument's boolean value and the setter pushes undefined.
            /// </summary>
            private SwfData CapabilitiesUseCodePageSet(SwfContext sc, ref CallArgs args)

            {

                if (args.Length <= 0)

                {

                    this.capabilitiesUseCodePage = Undefined.Instance.ToBoolean();

                    return sc.PushUndefined();

                }

                SwfData referenceValue;

                // The error returned by args.Get is checked before referenceValue is used, because
                // the out value is only meaningful when no error was returned.
                var error = args.Get(sc, 0, out referenceValue);

                if (error != null)

                {

                    return sc.PushUndefinedIfSilent(error);

                }

                this.capabilitiesUseCodePage = referenceValue.ToBoolean();

                return sc.PushUndefined();

            }
            private SwfData CapabilitiesUseThreadSafeCallsGet(SwfContext sc, ref CallArgs args)

            {

                return sc.Push(this.capabilitiesUseThreadSafeCalls);

            }
            /// <summary>
            /// Follows the same three cases as CapabilitiesUseCodePageSet (no argument, fetch
            /// error, normal value), but writes the thread-safe flag.
            /// </summary>
            private SwfData CapabilitiesUseThreadSafeCallsSet(SwfContext sc, ref CallArgs args)

            {

                if (args.Length <= 0)

                {

                    this.capabilitiesUseThreadSafeCalls = Undefined.Instance.ToBoolean();

                    return sc.PushUndefined();

                }

                SwfData referenceValue;

                var error = args.Get(sc, 0, out referenceValue);

                if (error != null)

                {

                    return sc.PushUndefinedIfSilent(error);

                }

                this.capabilitiesUseThreadSafeCalls = referenceValue.ToBoolean();

                return sc.PushUndefined();

            }
            /// <summary>
            /// Ignores its arguments and changes no state. Like JunkThreadSafeCalls, it only pushes
            /// undefined.
            /// </summary>
            private SwfData JunkCapabilitiesUseCodePage(SwfContext sc, ref CallArgs args)

            {

                return sc.PushUndefined();

            }
            private SwfData JunkThreadSafeCalls(SwfContext sc, ref CallArgs args)

            {

                return sc.PushUndefined();

            }
        }

        /// <summary>
        /// Uses the same pattern: a fixed error name with a message supplied by the caller.
        /// </summary>
        public sealed class SwfTypeError : SwfNativeError
        {

            public SwfTypeError(GlobalObject global, string message) :

                base(global, message, __("ISU\x05ssssw]H", 5324738))

            {

            }
        }
        public partial class SwfXML : Object, ISwfXMLNode
        {
            /// <summary>
            /// The XmlDocument that script calls act on. It is also returned as this object's node
            /// through ISwfXMLNode, so the document itself is the root node. Only the protected
            /// constructor, used by the prototype, leaves it unset.
            /// </summary>
            private System.Xml.XmlDocument docCache;

            private string docString = null;

            private string docStringOriginal = null;

            /// <summary>
            /// ParseXML reads this flag and sets PreserveWhitespace to its opposite for the
            /// duration of a parse, so when the flag is true, whitespace-only text is dropped.
            /// </summary>
            private bool ignoreWhite = false;

            /// <summary>
            /// ParseXML sets this to true after every load attempt, whether or not the parse
            /// succeeded.
            /// </summary>
            private bool loadError;

            /// <summary>
            /// The size of the last parsed text in bytes, found by multiplying its character count
            /// by Marshal.SystemDefaultCharSize. It is reset to 0 when ParseXML gets no argument.
            /// </summary>
            private int loadSize = 0;

            /// <summary>
            /// The result of the last parse attempt. The handler's single boolean argument is true
            /// only when this equals LoadType.Success.
            /// </summary>
            private LoadType loadType;
            /// <summary>
            /// Builds the object without a document. Only prototype objects are built this way, and
            /// they get their members from AddProperty rather than from an XML tree.
            /// </summary>
            protected SwfXML(ConstructInfoT info, Object prototype, Function constructor) :

                base(info, prototype, constructor)

            {

            }
            /// <summary>
            /// Turns on PreserveWhitespace for the supplied document before storing it. ParseXML
            /// changes this setting only for the length of a parse and then restores it.
            /// </summary>
            public SwfXML(GlobalObject global, System.Xml.XmlDocument doc) :

                base(global.ConstructInfo, global.SwfXMLPrototype, global.SwfXMLConstructor)

            {

                doc.PreserveWhitespace = true;

                this.docCache = doc;

            }
            public SwfXML(GlobalObject global) :

                this(global, new System.Xml.XmlDocument())

            {

            }

            /// <summary>
            /// The XMLNode prototype is passed in as the object prototype, so the XML prototype
            /// chains to it and script XML documents inherit every node member.
            /// </summary>
            public static SwfXML NewSwfXMLPrototype(ConstructInfoT info, Function funcPrototype, SwfXMLNode xmlNodePrototype)

            {

                return new SwfXMLPrototype(info, funcPrototype, xmlNodePrototype);

            }
            System.Xml.XmlNode ISwfXMLNode.GetXmlNode()

            {

                return this.docCache;

            }
            /// <summary>
            /// The new modifier hides the inherited GetNativeObject so that callers receive a typed
            /// SwfXML from the generic helper.
            /// </summary>
            public static new SwfXML GetNativeObject(Object obj)

            {

                return GetNativeObject<SwfXML>(obj);

            }
            /// <summary>
            /// Parses argument 0 as XML text into docCache, records the result and size, then calls
            /// a handler looked up on this object if that handler is a Function. When
            /// ignoreUndefined is true, a missing or undefined argument returns null at once,
            /// leaving the document, state and handler untouched. Any error from reading the
            /// argument, converting it to a string, looking up the handler or running it is
            /// returned to the caller. A parse failure is not returned as an error; it only changes
            /// loadType.
            /// </summary>
            public SwfData ParseXML(SwfContext context, ref CallArgs args, bool ignoreUndefined)

            {

                SwfData error;

                SwfData referenceArg;



                // With no argument and ignoreUndefined false, nothing is parsed. The attempt still
                // counts as a general error of size 0 and still goes on to call the handler.
                if (args.Length <= 0)

                {

                    if (ignoreUndefined)

                    {

                        return null;

                    }

                    this.loadType = LoadType.GeneralError;

                    this.loadSize = 0;

                }

                else

                {

                    error = args.Get(context, 0, out referenceArg);

                    if (error != null)

                    {

                        return error;

                    }

                    // This is a reference comparison with the shared Undefined instance. Any other
                    // value, including null or an empty string, goes on to string conversion and
                    // parsing.
                    if (ignoreUndefined && referenceArg == SwfData.Undefined.Instance)

                    {

                        return null;

                    }

                    string xmlText;

                    error = referenceArg._ToString(context, out xmlText);

                    if (error != null)

                    {

                        return error;

                    }

                    // The current setting is saved so that the finally block can restore it after
                    // a successful parse and after either kind of failure.
                    bool oldPreserveWhitespace = this.docCache.PreserveWhitespace;

                    try

                    {

                        // PreserveWhitespace has to be set before LoadXml, because it controls
                        // whether whitespace-only text becomes nodes during parsing.
                        this.docCache.PreserveWhitespace = !this.ignoreWhite;

                        this.docCache.LoadXml(xmlText);

                        this.loadType = LoadType.Success;

                    }

                    catch (OutOfMemoryException)

                    {

                        // Out-of-memory failures are caught before the general catch so that they
                        // are reported as a separate load type.
                        this.loadType = LoadType.OutOfMem;

                    }

                    catch

                    {

                        this.loadType = LoadType.GeneralError;

                    }

                    finally

                    {

                        this.docCache.PreserveWhitespace = oldPreserveWhitespace;

                    }

                    // This runs after both success and failure. For example, 10 characters with a
                    // default character size of 2 give a loadSize of 20.
                    this.loadSize = xmlText.Length * Marshal.SystemDefaultCharSize;

                }

                this.loadError = true;

                Object holder;

                // Looks up the handler through the object's normal property lookup under a fixed
                // name. The holder that comes back says which object actually held the property.
                error = Get(context, this, __("YRIM\x03Ss}", 5324791), out referenceArg, out holder);

                if (error != null)

                {

                    return error;

                }

                // A missing handler, or a value that is not callable, ends the method with null
                // after the state has already been updated.
                var onLoadFunction = referenceArg as Function;

                if (onLoadFunction == null)

                {

                    return null;

                }

                // The Invocation is built from the holder's prototype, with this object as the
                // receiver. The handler gets a single boolean that is true only when the parse
                // succeeded.
                CallArgs onLoadArgs = new CallArgs(

                    new Invocation(holder.Prototype, this), new InternalArguments(new SwfData[] { Boolean.From(this.loadType == LoadType.Success) }, 0)

                );

                error = onLoadFunction.Call(context, ref onLoadArgs);

                // Returns any error other than a silent one straight away. A null or silent result
                // goes on to clear what the call left on the context.
                if (!context.ErrorIsNullOrSilent(error))

                {

                    return error;

                }

                // When the value from PopDiscard is not null, it is returned instead of the silent
                // or null error from the call.
                var exception = context.PopDiscard();

                return exception ?? error;

            }
            /// <summary>
            /// A prototype instance with no document. Its constructor attaches the XML-specific
            /// accessors and methods, and the constructor argument passed to the base is null.
            /// </summary>
            internal sealed class SwfXMLPrototype : SwfXML

            {

                public SwfXMLPrototype(ConstructInfoT info, Function functionPrototype, Object objectPrototype) :

                    base(info, objectPrototype, null)

                {

                    // Accessors that have both a getter and a setter use PropertyAttributes.All.
                    // Read-only accessors such as LoadedGet and StatusGet pass null as the setter
                    // and use DefaultMethod.
                    AddProperty(__("YHMLBHhSHM", 5324804), new SwfMemberData.Property(

                        info, functionPrototype,

                        ContentTypeHeaderGet, ContentTypeHeaderSet

                    ), PropertyAttributes.All);

                    AddProperty(__("RSHg]yh}RH\x03OIGS]H", 5324841), new SwfMemberData.Property(

                        info, functionPrototype,

                        _IgnoreWhiteGet, _IgnoreWhiteSet

                    ), PropertyAttributes.All);

                    AddProperty(__("_IGS]H", 5324830), new SwfMemberData.Property(

                        info, functionPrototype,

                        LoadedGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("H_OVLIGS]H", 5324831), new SwfMemberData.Property(

                        info, functionPrototype,

                        StatusGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("_ICIS\x03Ss}", 5324886), new SwfMemberData.Property(

                        info, functionPrototype,

                        MaxLengthGet, MaxLengthSet

                    ), PropertyAttributes.All);

                    // The number after each delegate is the declared length that scripts see. It
                    // is 1 for this method, CreateElement, GetBytesTotal and Load, and 0 for
                    // CreateTextNode and GetBytesLoaded.
                    AddProperty(__("ISUfVI]\x03Ss}", 5324873), new Function.DelegateFunction(

                        info, functionPrototype,

                        AddRequestHeader, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("JHFhhU]\x03Ss}", 5324884), new Function.DelegateFunction(

                        info, functionPrototype,

                        CreateElement, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("KHFfs]e", 5325419), new Function.DelegateFunction(

                        info, functionPrototype,

                        CreateTextNode, 0

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("SFqs\x03Ss}", 5325393), new Function.DelegateFunction(

                        info, functionPrototype,

                        GetBytesLoaded, 0

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("QEIUGS]Es}", 5325405), new Function.DelegateFunction(

                        info, functionPrototype,

                        GetBytesTotal, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("ISUV`\x0fI\x03Ss}", 5324917), new Function.DelegateFunction(

                        info, functionPrototype,

                        Load, 1

                    ), PropertyAttributes.DefaultMethod);

                }
            }
        }

        public partial class SwfXMLNode : Object, ISwfXMLNode
        {
            /// <summary>
            /// The System.Xml node that this wrapper stands for. ISwfXMLNode returns it directly,
            /// and the protected prototype constructor leaves it unset.
            /// </summary>
            private System.Xml.XmlNode xmlCache;
            /// <summary>
            /// Creates a node wrapper with no XmlNode. It is used by the prototype subclass, which
            /// has no underlying node.
            /// </summary>
            protected SwfXMLNode(ConstructInfoT info, Object prototype, Function constructor) :

                base(info, prototype, constructor)

            {

            }
            /// <summary>
            /// Takes its prototype and constructor from the global object, so every wrapped node
            /// shares one prototype and one constructor.
            /// </summary>
            public SwfXMLNode(GlobalObject global, System.Xml.XmlNode node) :

                base(global.ConstructInfo, global.SwfXMLNodePrototype, global.SwfXMLNodeConstructor)

            {

                xmlCache = node;

            }
            public static SwfXMLNode NewSwfXMLNodePrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)

            {

                return new SwfXMLNodePrototype(info, funcPrototype, objectPrototype);

            }
            System.Xml.XmlNode ISwfXMLNode.GetXmlNode()

            {

                return this.xmlCache;

            }
            /// <summary>
            /// Registers the node accessors and methods that XML documents also inherit, because
            /// the XML prototype chains to this one.
            /// </summary>
            internal sealed class SwfXMLNodePrototype : SwfXMLNode

            {

                public SwfXMLNodePrototype(ConstructInfoT info, Function functionPrototype, Object objectPrototype) :

                    base(info, objectPrototype, null)

                {

                    // Most node accessors here pass null as the setter and so are read-only. Only
                    // the XmlSourceGet/XmlSourceSet and InnerTextGet/InnerTextSet pairs can be
                    // written, and they use PropertyAttributes.All.
                    AddProperty(__("[BPh]DIGHNIK", 5324916), new SwfMemberData.Property(

                        info, functionPrototype,

                        NodeValueGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("SFK_IfgsOL]\x03Ss}", 5324485), new SwfMemberData.Property(

                        info, functionPrototype,

                        ChildNodesGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("SFIMS]G", 5324504), new SwfMemberData.Property(

                        info, functionPrototype,

                        FirstChildGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("_wS[", 5324521), new SwfMemberData.Property(

                        info, functionPrototype,

                        LastChildGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("_wLHIe", 5324535), new SwfMemberData.Property(

                        info, functionPrototype,

                        NextSiblingGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("GH}[LFwyass\x03Ss}", 5324463), new SwfMemberData.Property(

                        info, functionPrototype,

                        NodeNameGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("GH]CIFFI}[LFwyas}", 5324476), new SwfMemberData.Property(

                        info, functionPrototype,

                        NodeTypeGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("O}PfFs}", 5324498), new SwfMemberData.Property(

                        info, functionPrototype,

                        ParentNodeGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("QSPhV`qh_su", 5324593), new SwfMemberData.Property(

                        info, functionPrototype,

                        PreviousSiblingGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("\x05w]gGlGIMHhVuwhM", 5324611), new SwfMemberData.Property(

                        info, functionPrototype,

                        XmlSourceGet, XmlSourceSet

                    ), PropertyAttributes.All);

                    AddProperty(__("GHMDGHwWIFI\x03Ss}", 5324353), new SwfMemberData.Property(

                        info, functionPrototype,

                        LocalNameGet, null

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("sRHGlFY`ss\x03Ss}", 5324372), new SwfMemberData.Property(

                        info, functionPrototype,

                        InnerTextGet, InnerTextSet

                    ), PropertyAttributes.All);

                    AddProperty(__("DIGHNIKYVI]D`qh]", 5324382), new SwfMemberData.Property(

                        info, functionPrototype,

                        AttributesGet, null

                    ), PropertyAttributes.DefaultMethod);

                    // Delegate methods use DefaultMethod. Their declared lengths range from 0 up
                    // to 2, the largest being InsertBefore, which takes two nodes.
                    AddProperty(__("SFKI]sR^BZ]E", 5324569), new Function.DelegateFunction(

                        info, functionPrototype,

                        HasChildNodes, 0

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("WUHBHR`su", 5324397), new Function.DelegateFunction(

                        info, functionPrototype,

                        AppendChild, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("WUHBKE", 5324415), new Function.DelegateFunction(

                        info, functionPrototype,

                        CloneNode, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("P`su^FskB`qh]", 5324333), new Function.DelegateFunction(

                        info, functionPrototype,

                        GetNamespaceForPrefix, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("PsxV`su^FskB`qh]", 5324233), new Function.DelegateFunction(

                        info, functionPrototype,

                        GetPrefixForNamespace, 1

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("j_OtfuwKsMHMbxGQHHGgMHMVL|E", 5324272), new Function.DelegateFunction(

                        info, functionPrototype,

                        RemoveNode, 0

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("", -420717182), new Function.DelegateFunction(

                        info, functionPrototype,

                        InsertBefore, 2

                    ), PropertyAttributes.DefaultMethod);

                    AddProperty(__("", -420717071), new Function.DelegateFunction(

                        info, functionPrototype,

                        NodeToString, 0

                    ), PropertyAttributes.DefaultMethod);

                }
            }

            /// <summary>
            /// Presents an XmlNode's attributes as script properties. Reads build a new String from
            /// the current attribute value each time, and writes and deletes change the node's
            /// attribute collection directly. A lookup first tries an exact name match and then, if
            /// IdentifierComparer is not ordinal, scans for a match under that comparer. If neither
            /// finds the name, it falls back to the ordinary object members.
            /// </summary>
            internal sealed class AttributesObject : Object

            {

                /// <summary>
                /// The node whose Attributes collection backs every property here. It is assigned
                /// once in the constructor.
                /// </summary>
                private System.Xml.XmlNode node;

                public AttributesObject(GlobalObject global, System.Xml.XmlNode node) :

                    base(global)

                {

                    this.node = node;

                }

                /// <summary>
                /// Lists every attribute in collection order as a name and value pair. The values
                /// are read lazily as the sequence is enumerated, so the results reflect the node
                /// at that moment. Ordinary members from the base are not included.
                /// </summary>
                internal override IEnumerable<KeyValuePair<string, SwfMemberSource>> AllOwnProperties

                {

                    get

                    {

                        var attributes = this.node.Attributes;

                        int count = attributes.Count;

                        for (int i = 0; i < count; i++)

                        {

                            System.Xml.XmlAttribute attribute = attributes[i];

                            yield return new KeyValuePair<string, SwfMemberSource>(attribute.Name, new SwfMemberSource(this, new String(attribute.Value)));

                        }

                    }

                }

                /// <summary>
                /// Returns attribute names first, then base keys whose names do not match an
                /// attribute under IdentifierComparer. For example, with attributes a and B, base
                /// keys b and c, and a case-insensitive comparer, the result is a, B, c. With no
                /// attributes, the base keys are returned unchanged.
                /// </summary>
                internal override IEnumerable<string> AllOwnEnumerableKeys

                {

                    get

                    {

                        if (this.node.Attributes.Count <= 0)

                        {

                            return base.AllOwnEnumerableKeys;

                        }

                        var keys = new List<string>(this.node.Attributes.Count);

                        foreach (System.Xml.XmlAttribute attribute in this.node.Attributes)

                        {

                            keys.Add(attribute.Name);

                        }

                        IEqualityComparer<string> comparer = IdentifierComparer;

                        foreach (string key in base.AllOwnEnumerableKeys)

                        {

                            // Each check scans the whole list, so the cost grows with the number
                            // of attributes times the number of base keys.
                            if (!keys.Exists(existing => comparer.Equals(existing, key)))

                            {

                                keys.Add(key);

                            }

                        }

                        return keys;

                    }

                }

                /// <summary>
                /// Checks only for an exact name match through the collection's indexer. It does
                /// not perform the comparer scan that TryGet, Get and GetMember use.
                /// </summary>
                public override bool HasOwnProperty(string name)

                {

                    return this.node.Attributes[name] != null;

                }

                public override bool CanEnumerateOwn(string name)

                {

                    return HasOwnProperty(name);

                }

                /// <summary>
                /// Returns null with found set to true and the value as a new String when an
                /// attribute matches. If the owner is not an AttributesObject, for example an
                /// object that only inherits from this one, the base lookup handles the call and
                /// the node is never read.
                /// </summary>
                public override SwfData TryGet(SwfContext context, Object owner, string name, out bool found, out SwfData value)

                {

                    var attributesObject = owner as AttributesObject;

                    if (attributesObject == null)

                    {

                        return base.TryGet(context, owner, name, out found, out value);

                    }

                    System.Xml.XmlAttribute attribute = attributesObject.node.Attributes[name];

                    if (attribute == null)

                    {

                        IEqualityComparer<string> comparer = attributesObject.IdentifierComparer;

                        // With an ordinal comparer the exact lookup above has already covered
                        // every possible match, so scanning would add nothing and the base lookup
                        // is used at once.
                        if (comparer == StringComparer.Ordinal)

                        {

                            return base.TryGet(context, owner, name, out found, out value);

                        }

                        foreach (System.Xml.XmlAttribute candidate in attributesObject.node.Attributes)

                        {

                            if (comparer.Equals(candidate.Name, name))

                            {

                                attribute = candidate;

                                break;

                            }

                        }

                        if (attribute == null)

                        {

                            return base.TryGet(context, owner, name, out found, out value);

                        }

                    }

                    found = true;

                    value = new String(attribute.Value);

                    return null;

                }

                /// <summary>
                /// Follows the same match order as TryGet. The holder is reported as this
                /// AttributesObject, and the start argument is used only on the base fallback
                /// paths.
                /// </summary>
                public override SwfData Get(SwfContext context, Object owner, string name, Object start, out SwfData value, out Object holder)

                {

                    var attributesObject = owner as AttributesObject;

                    if (attributesObject == null)

                    {

                        return base.Get(context, owner, name, start, out value, out holder);

                    }

                    System.Xml.XmlAttribute attribute = attributesObject.node.Attributes[name];

                    if (attribute == null)

                    {

                        IEqualityComparer<string> comparer = attributesObject.IdentifierComparer;

                        if (comparer == StringComparer.Ordinal)

                        {

                            return base.Get(context, owner, name, start, out value, out holder);

                        }

                        foreach (System.Xml.XmlAttribute candidate in attributesObject.node.Attributes)

                        {

                            if (comparer.Equals(candidate.Name, name))

                            {

                                attribute = candidate;

                                break;

                            }

                        }

                        if (attribute == null)

                        {

                            return base.Get(context, owner, name, start, out value, out holder);

                        }

                    }

                    value = new String(attribute.Value);

                    holder = this;

                    return null;

                }

                /// <summary>
                /// Follows the same match order again, but returns the matched attribute's text as
                /// a new String for the member, with foundOwner set to the owner and holder set to
                /// this.
                /// </summary>
                internal override SwfMemberData GetMember(Object owner, string name, out Object foundOwner, out Object holder)

                {

                    var attributesObject = owner as AttributesObject;

                    if (attributesObject == null)

                    {

                        return base.GetMember(owner, name, out foundOwner, out holder);

                    }

                    System.Xml.XmlAttribute attribute = attributesObject.node.Attributes[name];

                    if (attribute == null)

                    {

                        IEqualityComparer<string> comparer = attributesObject.IdentifierComparer;

                        if (comparer == StringComparer.Ordinal)

                        {

                            return base.GetMember(owner, name, out foundOwner, out holder);

                        }

                        foreach (System.Xml.XmlAttribute candidate in attributesObject.node.Attributes)

                        {

                            if (comparer.Equals(candidate.Name, name))

                            {

                                attribute = candidate;

                                break;

                            }

                        }

                        if (attribute == null)

                        {

                            return base.GetMember(owner, name, out foundOwner, out holder);

                        }

                    }

                    foundOwner = owner;

                    holder = this;

                    return new String(attribute.Value);

                }

                /// <summary>
                /// Sends local-variable definitions to the Put overload that takes only a name and
                /// a value, instead of defining a separate slot, so they too can reach the
                /// attribute collection.
                /// </summary>
                public override SwfData DefineLocalVariable(SwfContext context, string name, SwfData value)

                {

                    return Put(context, name, value);

                }

                /// <summary>
                /// The hash is ignored, and all lookup goes by name through the overload below.
                /// </summary>
                public override SwfData Put(SwfContext context, uint hash, string name, Object owner, SwfData value)

                {

                    return Put(context, name, owner, value);

                }

                /// <summary>
                /// Converts the value to text first, so a failed conversion returns its error
                /// before the node is changed. An exact match, or a match found under a non-ordinal
                /// comparer, has its value overwritten. Otherwise a new attribute with that exact
                /// name is created through the node's OwnerDocument and added to the end of the
                /// collection. No value is ever stored on the object itself.
                /// </summary>
                public override SwfData Put(SwfContext context, string name, Object owner, SwfData value)

                {

                    string text;

                    SwfData error = value._ToString(context, out text);

                    if (error != null)

                    {

                        return error;

                    }

                    System.Xml.XmlAttribute attribute = this.node.Attributes[name];

                    if (attribute != null)

                    {

                        attribute.Value = text;

                        return null;

                    }

                    IEqualityComparer<string> comparer = IdentifierComparer;

                    if (comparer != StringComparer.Ordinal)

                    {

                        foreach (System.Xml.XmlAttribute candidate in this.node.Attributes)

                        {

                            if (comparer.Equals(candidate.Name, name))

                            {

                                attribute = candidate;

                                break;

                            }

                        }

                        if (attribute != null)

                        {

                            attribute.Value = text;

                            return null;

                        }

                    }

                    attribute = this.node.OwnerDocument.CreateAttribute(name);

                    attribute.Value = text;

                    this.node.Attributes.Append(attribute);

                    return null;

                }

                /// <summary>
                /// Checks attributes by exact name first, then the ordinary lookup provided by the
                /// base.
                /// </summary>
                public override bool HasProperty(string name)

                {

                    return HasOwnProperty(name) || base.HasProperty(name);

                }

                /// <summary>
                /// Removes a matching attribute and returns true. The exact match comes first, then
                /// the comparer scan when IdentifierComparer is not ordinal. Only when no attribute
                /// matches is the delete passed to the base, which decides the result for ordinary
                /// members.
                /// </summary>
                public override bool Delete(string name)

                {

                    System.Xml.XmlAttribute attribute = this.node.Attributes[name];

                    if (attribute != null)

                    {

                        this.node.Attributes.Remove(attribute);

                        return true;

                    }

                    IEqualityComparer<string> comparer = IdentifierComparer;

                    if (comparer == StringComparer.Ordinal)

                    {

                        return base.Delete(name);

                    }

                    foreach (System.Xml.XmlAttribute candidate in this.node.Attributes)

                    {

                        if (comparer.Equals(candidate.Name, name))

                        {

                            attribute = candidate;

                            break;

                        }

                    }

                    if (attribute == null)

                    {

                        return base.Delete(name);

                    }

                    this.node.Attributes.Remove(attribute);

                    return true;

                }

            }
        }
        public partial class TextField : Object
        {
            /// <summary>
            /// Used only by the prototype subclass. It takes the prototype and constructor
            /// explicitly instead of reading them from a GlobalObject.
            /// </summary>
            protected TextField(ConstructInfoT info, Object prototype, Function constructor) :

                base(info, prototype, constructor)

            {

            }
            /// <summary>
            /// Has no state of its own. Each instance just takes its prototype and constructor from
            /// the global object.
            /// </summary>
            public TextField(GlobalObject global) :

                base(global.ConstructInfo, global.TextFieldPrototype, global.TextFieldConstructor)

            {

            }

            public static TextField NewTextFieldPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)

            {

                return new TextFieldPrototype(info, funcPrototype, objectPrototype);

            }
            /// <summary>
            /// Hides the inherited GetNativeObject so that callers get a typed TextField from the
            /// generic helper.
            /// </summary>
            public static new TextField GetNativeObject(Object obj)

            {

                return GetNativeObject<TextField>(obj);

            }
        }
    }
}
