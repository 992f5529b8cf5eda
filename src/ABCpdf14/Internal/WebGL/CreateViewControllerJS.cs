/*
 * Generates a JavaScript shim as text and writes it to a file in the given folder.
 * WriteViewControllerScript fills one StringBuilder through Generate, which appends two JavaScript
 * classes in turn. The first is an input-state record. The second is a controller that creates a
 * canvas, starts WebGL on it, listens for browser events and passes input snapshots to a .NET-side
 * object. Each private helper appends one JavaScript method, reading its indentation from the
 * shared Indent passed by `in`. In the generated script, nearly every handler ends in
 * writeToInputData, which copies the input state to viewController.inputData and then clears the
 * one-shot fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL {
	/// <summary>
	/// Holds no state; every helper appends to the StringBuilder it is given, so output depends
	/// only on the call order inside Generate.
	/// </summary>
	static internal class CreateViewControllerJS {

		///<summary>
		///Write view controller script to folder on disk
		///</summary>
		public static bool WriteViewControllerScript(string targetFolder) {
			// Null or empty folders return false without touching the disk. Any other failure,
			// such as a missing directory or an I/O error from File.WriteAllText, is thrown to the
			// caller rather than turned into false.
			if (targetFolder == null || targetFolder.Length == 0) return false;

			// The script always gets the fixed name from Filename, so a second call for the same
			// folder targets the same file.
			string path = System.IO.Path.Combine(targetFolder, Filename);

			// Starts from Indent.Default so the emitted classes begin at the outer indentation
			// level.
			Indent tabs = Indent.Default;
			StringBuilder script = new StringBuilder();
			// The whole script is built in memory before anything is written, so the file is only
			// created once generation has finished.
			Generate(script, tabs);
			// WriteAllText creates the file or replaces an existing one completely.
			File.WriteAllText(path, script.ToString());
			return true;
		}

		#region private methods

		///<summary>
		///File name
		///</summary>
		static public string Filename { get { return "ABCpdfJSViewControllerWASMShim.js"; } }
		/// <summary>
		/// JSViewControllerInputs is emitted before JSViewController, whose constructor creates a
		/// JSViewControllerInputs instance.
		/// </summary>
		static private void Generate(StringBuilder sb, in Indent tabs) {
			GenerateInputsClass(sb, tabs);
			GenerateJSViewControllerClass(sb, tabs);
		}

		/// <summary>
		/// The fields are class fields, so each instance carries them as own properties.
		/// writeToInputData relies on this, because Object.assign copies own properties only.
		/// reset() clears just the one-shot values: magnification, scroll, keyCode and charCode. It
		/// leaves mouseDown, the mouse position and the held-key flags alone, so held state
		/// survives from one send to the next.
		/// </summary>
		static private void GenerateInputsClass(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("class JSViewControllerInputs").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("mouseDown = 0;")
				.Append(tabs.String).Append("mouseX = 0;")
				.Append(tabs.String).Append("mouseY = 0;")
				.Append(tabs.String).Append("magnification = 0;")
				.Append(tabs.String).Append("scrollX = 0;")
				.Append(tabs.String).Append("scrollY = 0;")
				.Append(tabs.String).Append("keyLeft = 0;")
				.Append(tabs.String).Append("keyRight = 0;")
				.Append(tabs.String).Append("keyUp = 0;")
				.Append(tabs.String).Append("keyDown = 0;")
				.Append(tabs.String).Append("keyPageUp = 0;")
				.Append(tabs.String).Append("keyPageDown = 0;")
				.Append(tabs.String).Append("keyShift = 0;")
				.Append(tabs.String).Append("keyControl = 0;")
				.Append(tabs.String).Append("keyCode = 0;")
				.Append(tabs.String).Append("charCode = 0;")
				.Append(tabs.String).Append("reset()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("Object.assign(this, {")
				.Append(tabs.More(1)).Append("magnification: 0,")
				.Append(tabs.String).Append("scrollX: 0,")
				.Append(tabs.String).Append("scrollY: 0,")
				.Append(tabs.String).Append("keyCode: 0,")
				.Append(tabs.String).Append("charCode: 0")
				.Append(tabs.Less(1, false)).Append("});")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.CloseBlock(1, '}'));
		}

		/// <summary>
		/// Emits the controller class: the constructor, then setupEventHooks, then all event and
		/// setup methods, then the context-menu and tab-key handlers. Method order inside a
		/// JavaScript class body does not change behaviour, so this sequence only affects the
		/// layout of the file.
		/// </summary>
		static private void GenerateJSViewControllerClass(StringBuilder sb, in Indent tabs) {
			// Separates the controller class from the inputs class emitted just before it.
			sb.Append('\n');
			// The constructor stores the .NET-side object. Later methods read graphicsSurface, gl,
			// viewController, audioContext, buildablePDFDocument and appLoaded from it. The touch,
			// throttle and pointer fields start empty or false, so the first events take the plain
			// paths.
			sb.Append(tabs.String).Append("class JSViewController").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("// Creates the controller for the .NET view controller.")
				.Append(tabs.String).Append("constructor(viewControllerDotNet)")
				.Append(tabs.More(1)).Append("{ this.viewControllerDotNet = viewControllerDotNet; this.inputs = new JSViewControllerInputs(); this.lastTouch = null; this.lastTouchOffsetSide = 0; this.lastTouchOffsetVert = 0; this.offsetTouchEvent = false; this.lastX = 0; this.lastY = 0; this.throttleMouse = false; this.mouseGlobalPos = null; }")
				.Append(tabs.Less(1, true));
			// setupEventHooks is only emitted here; in the script it runs from setup(), after the
			// canvas and WebGL are ready.
			setupEventHooks(sb, tabs);
			EventHandlers(sb, tabs);
			// onRightClick and cancelTabKey are written inline here. cancelTabKey returns true at
			// once for any key other than 9, so only that key loses its default action.
			sb.Append(tabs.String).Append("// Suppress the browser context menu.")
				.Append(tabs.String).Append("onRightClick(e)")
				.Append(tabs.String).Append("{ e.preventDefault(); return false; }")
				.Append(tabs.String).Append("// Keep the tab key from moving the focus away.")
				.Append(tabs.String).Append("cancelTabKey(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("const key = e.which || e.keyCode;")
				.Append(tabs.String).Append("if (key !== 9)")
				.Append(tabs.More(1)).Append("return true;")
				.Append(tabs.Less(1, false)).Append("e.preventDefault();")
				.Append(tabs.String).Append("return false;")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.CloseBlock(1, '}'));
		}

		/// <summary>
		/// Emits setupEventHooks, which binds each handler to the controller with bind(this) so
		/// `this` inside the handlers is the controller, not the event target. Most listeners go on
		/// the document, while focus, blur, page show/hide, resize and the tab-key filter go on
		/// window. The wheel listener is registered with passive: false, because mouseWheel calls
		/// preventDefault and a passive listener could not cancel the scroll. Two keydown listeners
		/// are registered: the window one only handles tab, and the document one feeds the input
		/// state.
		/// </summary>
		static private void setupEventHooks(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("setupEventHooks() {")
				.Append(tabs.String).Append("window.document.addEventListener(\"visibilitychange\",this.visibilityChanged.bind(this)); ")
				.Append(tabs.String).Append("window.addEventListener(\"focus\",this.visibilityChanged.bind(this)); ")
				.Append(tabs.String).Append("window.addEventListener(\"blur\",this.visibilityChanged.bind(this)); ")
				.Append(tabs.String).Append("window.addEventListener(\"pageshow\",this.visibilityChanged.bind(this)); ")
				.Append(tabs.String).Append("window.addEventListener(\"pagehide\",this.visibilityChanged.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"load\",this.appLoaded.bind(this)); ")
				.Append(tabs.String).Append("window.addEventListener(\"resize\", this.onResize.bind(this), false); ")
				.Append(tabs.String).Append("window.addEventListener(\"keydown\",this.cancelTabKey.bind(this),false); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"touchstart\",this.touchStarted.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"touchmove\",this.touchMoved.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"touchend\",this.touchEnded.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"touchcancel\",this.touchEnded.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"mousedown\",this.mouseDown.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"mousemove\",this.mouseMove.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"mouseup\",this.mouseUp.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"wheel\",this.mouseWheel.bind(this), { passive: false }); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"pointerup\",this.pointerUp.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"keypress\",this.keyPressed.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"keydown\",this.keyDown.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"keyup\",this.keyUp.bind(this)); ")
				.Append(tabs.String).Append("window.document.addEventListener(\"contextmenu\", this.onRightClick.bind(this)); ")
				.Append(tabs.String).Append("}");
		}

		/// <summary>
		/// Only the order of appended text depends on this sequence. getCanvasMousePos and
		/// disableMouseThrottling come from touchHandlers, and the constructor, setupEventHooks,
		/// onRightClick and cancelTabKey are emitted by the callers around this one.
		/// </summary>
		static private void EventHandlers(StringBuilder sb, in Indent tabs) {
			touchHandlers(sb, tabs);
			keyPressed(sb, tabs);
			mouseMove(sb, tabs);
			writeToInputData(sb, tabs);
			visibilityChanged(sb, tabs);
			keyDown(sb, tabs);
			keyUp(sb, tabs);
			mouseDown(sb, tabs);
			processKeyCode(sb, tabs);
			mouseWheel(sb, tabs);
			mouseUp(sb, tabs);
			touchMoved(sb, tabs);
			appLoaded(sb, tabs);
			loadImage(sb, tabs);
			setupGraphicsSurface(sb, tabs);
			onResize(sb, tabs);
			setup(sb, tabs);
			setupInputFields(sb, tabs);
			pointerUp(sb, tabs);
		}

		/// <summary>
		/// Emits the touch handlers plus two helpers used elsewhere.
		/// </summary>
		static private void touchHandlers(StringBuilder sb, in Indent tabs) {
			// touchStarted records the first touch and sets mouseDown, then reuses touchMoved to
			// compute the position and send it, so a tap reports a press at the touched point.
			sb.Append(tabs.String).Append("// Touch started.").Append(tabs.String).Append("touchStarted(e)").Append(tabs.OpenBlock(1, '{')).Append(tabs.String).Append("this.lastTouch = e.touches[0]; ").Append(tabs.String).Append("this.inputs.mouseDown = 1; this.touchMoved(e); ").Append(tabs.CloseBlock(2, '}'));
			// touchEnded clears lastTouch and mouseDown but keeps mouseGlobalPos, so the release
			// is reported at the last touched point. It also handles touchcancel.
			sb.Append(tabs.String).Append("// Touch ended.").Append(tabs.String).Append("touchEnded(e)").Append(tabs.CreateSimpleBlock("this.lastTouch = null; this.inputs.mouseDown = 0; this.writeToInputData(); ", 2, '{', '}'));
			// getCanvasMousePos only reads clientX and clientY, so it accepts events, Touch
			// objects or a plain object with those two fields. For example, clientX 250 with the
			// canvas left edge at 50 gives x 200.
			sb.Append(tabs.String).Append("// Position of an event relative to the graphics surface.").Append(tabs.String).Append("getCanvasMousePos(e)").Append(tabs.OpenBlock(1, '{')).Append(tabs.String).Append("const rect = this.viewControllerDotNet.graphicsSurface.getBoundingClientRect();").Append(tabs.More(6)).Append("const x = e.clientX - rect.left;").Append(tabs.String).Append("const y = e.clientY - rect.top;").Append(tabs.More(2)).Append("return { x: x, y: y };").Append(tabs.Less(8, true)).Append(tabs.CloseBlock(2, '}'));
			// disableMouseThrottling is the timer callback that mouseWheel schedules to reopen the
			// wheel after 100 ms.
			sb.Append(tabs.String).Append("// Allow the mouse wheel again.").Append(tabs.String).Append("disableMouseThrottling()").Append(tabs.OpenBlock(1, '{')).Append(tabs.String).Append("this.throttleMouse = false;").Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// keyCode and charCode set here are cleared by inputs.reset() right after writeToInputData
		/// sends them, so one keypress shows up in exactly one snapshot.
		/// </summary>
		static private void keyPressed(StringBuilder sb, in Indent tabs) {
			// The default action is cancelled for the space key (32), and charCode is recorded
			// only for other keys. keyCode, shift and control are recorded for every key that
			// reaches this point. Ctrl and meta combinations are left to the browser.
			sb.Append(tabs.String).Append("// Arrow and space keys must not scroll the page.").Append(tabs.String).Append("keyPressed(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (e.ctrlKey || e.metaKey)").Append(tabs.More(1)).Append("return;").Append(tabs.Less(1, true))
				.Append(tabs.String).Append("if (e.keyCode === 32)").Append(tabs.More(1)).Append("e.preventDefault(); ")
				.Append(tabs.Less(1, false)).Append("else").Append(tabs.More(1)).Append("this.inputs.charCode = e.charCode;").Append(tabs.Less(1, true))
				.Append(tabs.String).Append("this.inputs.keyCode = e.keyCode;")
				.Append(tabs.String).Append("this.inputs.keyShift = e.shiftKey ? 1 : 0;")
				.Append(tabs.String).Append("this.inputs.keyControl = e.ctrlKey ? 1 : 0;")
				.Append(tabs.String).Append("this.writeToInputData();")
				.Append(tabs.String).Append("return false;")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// While a touch is active (lastTouch set), mouse moves are ignored so they cannot fight
		/// the touch position. mouseDown, mouseUp and pointerUp clear lastTouch, which restores
		/// mouse tracking.
		/// </summary>
		static private void mouseMove(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Track the pointer position.").Append(tabs.String).Append("mouseMove(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (this.lastTouch)").Append(tabs.More(1)).Append("return;").Append(tabs.Less(1, true))
				.Append(tabs.String).Append("this.mouseGlobalPos = this.getCanvasMousePos(e);")
				.Append(tabs.String).Append("this.lastX = this.mouseGlobalPos.x; this.lastY = this.mouseGlobalPos.y;")
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Emits writeToInputData, the single point where input reaches .NET. Without a
		/// viewController it does nothing. The pointer position is copied into inputs before the
		/// background check, so it stays current even while hidden. In the background nothing is
		/// sent and nothing is reset, so pending one-shot values wait until a send happens. The
		/// snapshot is a shallow copy made before reset(), so clearing the live inputs does not
		/// change the object handed over.
		/// </summary>
		static private void writeToInputData(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Pass the input state over to .NET.").Append(tabs.String).Append("writeToInputData()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("const inputs = this.inputs;")
				.Append(tabs.String).Append("const pos = this.mouseGlobalPos;")
				.Append(tabs.String).Append("const controller = this.viewControllerDotNet.viewController;")
				.Append(tabs.String).Append("if (!controller)").Append(tabs.CreateSimpleBlock("return;", 1, '{', '}'))
				.Append(tabs.String).Append("if (pos)").Append(tabs.CreateSimpleBlock("inputs.mouseX = pos.x; inputs.mouseY = pos.y;", 1, '{', '}'))
				.Append(tabs.String).Append("if (controller.appInBackground)").Append(tabs.CreateSimpleBlock("return;", 1, '{', '}'))
				.Append(tabs.String).Append("if (inputs.mouseDown)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.lastX = inputs.mouseX;")
				.Append(tabs.String).Append("this.lastY = inputs.mouseY;")
				.Append(tabs.CloseBlock(2, '}'))
				.Append(tabs.String).Append("controller.inputData = Object.assign({}, inputs);")
				.Append(tabs.String).Append("inputs.reset();")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Runs for visibility, focus, blur and page show/hide events, but it always reads
		/// document.hidden. A blur while the page stays visible therefore leaves appInBackground
		/// false and resumes audio. The flag it sets is what makes writeToInputData stop sending.
		/// </summary>
		static private void visibilityChanged(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Pause sound while the page is hidden.").Append(tabs.String).Append("visibilityChanged()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.viewControllerDotNet.viewController.appInBackground = window.document.hidden;")
				.Append(tabs.String).Append("if (window.document.hidden)").Append(tabs.More(1)).Append("this.viewControllerDotNet.audioContext.suspend(); ")
				.Append(tabs.Less(1, false)).Append("else").Append(tabs.More(1)).Append("this.viewControllerDotNet.audioContext.resume(); ").Append(tabs.Less(1, true))
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Codes 16 and 17 only set the held flags and send nothing, so the change reaches .NET
		/// with the next event. Meta combinations are cancelled and not recorded. Only codes 38 and
		/// 40 have their default action cancelled, which stops vertical page scrolling. Left and
		/// right keep their defaults.
		/// </summary>
		static private void keyDown(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Key pressed down.").Append(tabs.String).Append("keyDown(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (e.keyCode === 16)").Append(tabs.More(1)).Append("this.inputs.keyShift = 1;")
				.Append(tabs.Less(1, false)).Append("else if (e.keyCode === 17)").Append(tabs.More(1)).Append("this.inputs.keyControl = 1;")
				.Append(tabs.Less(1, false)).Append("else if (e.metaKey)").Append(tabs.More(1)).Append("e.preventDefault(); ")
				.Append(tabs.Less(1, false)).Append("else").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (e.keyCode === 38 || e.keyCode === 40) e.preventDefault();")
				.Append(tabs.String).Append("this.processKeyCode(e.keyCode,1);")
				.Append(tabs.String).Append("this.writeToInputData();")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Mirrors keyDown: 16 and 17 clear the held flags without sending, and meta combinations
		/// are ignored. Codes 91 and 93 and repeat events skip processKeyCode, so they never clear
		/// a navigation flag.
		/// </summary>
		static private void keyUp(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Key released.").Append(tabs.String).Append("keyUp(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (e.keyCode === 16)").Append(tabs.More(1)).Append("this.inputs.keyShift = 0;")
				.Append(tabs.Less(1, false)).Append("else if (e.keyCode === 17)").Append(tabs.More(1)).Append("this.inputs.keyControl = 0;")
				.Append(tabs.Less(1, false)).Append("else if (e.metaKey)").Append(tabs.More(1)).Append("return;")
				.Append(tabs.Less(1, false)).Append("else if (e.keyCode !== 91").Append(tabs.More(2)).Append("&& e.keyCode !== 93")
				.Append(tabs.String).Append("&& !e.repeat)").Append(tabs.Less(2, true))
				.Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.processKeyCode(e.keyCode,0);")
				.Append(tabs.String).Append("this.writeToInputData();")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Clearing lastTouch first lets mouseMove track again after a touch session. The position
		/// is taken before mouseDown is set, so writeToInputData also copies it into lastX/lastY.
		/// </summary>
		static private void mouseDown(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Mouse button pressed.").Append(tabs.String).Append("mouseDown(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.lastTouch = null; ")
				.Append(tabs.String).Append("this.mouseGlobalPos = this.getCanvasMousePos(e);")
				.Append(tabs.String).Append("this.inputs.mouseDown = 1; ")
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Keys outside the six listed codes change nothing. Passing 1 from keyDown and 0 from
		/// keyUp makes each flag 1 exactly while its key is held.
		/// </summary>
		static private void processKeyCode(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Map the navigation keys onto the input state.").Append(tabs.String).Append("processKeyCode(keyCode, value)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (keyCode === 37)").Append(tabs.More(1)).Append("this.inputs.keyLeft = value;")
				.Append(tabs.Less(1, false)).Append("else if (keyCode === 39)").Append(tabs.More(1)).Append("this.inputs.keyRight = value;")
				.Append(tabs.Less(1, false)).Append("else if (keyCode === 38)").Append(tabs.More(1)).Append("this.inputs.keyUp = value;")
				.Append(tabs.Less(1, false)).Append("else if (keyCode === 40)").Append(tabs.More(1)).Append("this.inputs.keyDown = value;")
				.Append(tabs.Less(1, false)).Append("else if (keyCode === 33)").Append(tabs.More(1)).Append("this.inputs.keyPageUp = value;")
				.Append(tabs.Less(1, false)).Append("else if (keyCode === 34)").Append(tabs.More(1)).Append("this.inputs.keyPageDown = value;")
				.Append(tabs.Less(1, true))
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// preventDefault runs before the throttle check, so the page never scrolls even for wheel
		/// events that are dropped. After one accepted event, further events are ignored for 100
		/// ms. With ctrl or meta, deltaY is clamped to plus or minus 1.5 and divided by 1.5. For
		/// example, deltaY 100 becomes 1, and -0.75 becomes -0.5. Without them, the clamped value
		/// is sent unscaled, to scrollX when shift is held and to scrollY otherwise.
		/// </summary>
		static private void mouseWheel(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Mouse wheel zooms with ctrl or meta, otherwise scrolls.").Append(tabs.String).Append("mouseWheel(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("e.preventDefault(); ")
				.Append(tabs.String).Append("if (this.throttleMouse) return;")
				.Append(tabs.String).Append("if (e.ctrlKey|| e.metaKey)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.inputs.magnification =e.deltaY; ")
				.Append(tabs.String).Append("this.inputs.magnification = Math.min(1.5,this.inputs.magnification);")
				.Append(tabs.String).Append("this.inputs.magnification = Math.max(-1.5,this.inputs.magnification)/1.5; ")
				.Append(tabs.CloseBlock(2, '}'))
				.Append(tabs.String).Append("else").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("const delta = Math.max(-1.5, Math.min(1.5, e.deltaY));")
				.Append(tabs.String).Append("this.inputs.scrollX = e.shiftKey ? delta : 0;")
				.Append(tabs.String).Append("this.inputs.scrollY = e.shiftKey ? 0 : delta;")
				.Append(tabs.CloseBlock(2, '}'))
				.Append(tabs.String).Append("setTimeout(this.disableMouseThrottling.bind(this),100); ")
				.Append(tabs.String).Append("this.throttleMouse =true;")
				.Append(tabs.String).Append("this.mouseGlobalPos = this.getCanvasMousePos(e);")
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Same steps as mouseDown with mouseDown 0. Because writeToInputData copies the position
		/// into lastX/lastY only while mouseDown is set, those fields keep the last pressed
		/// position.
		/// </summary>
		static private void mouseUp(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Mouse button released.").Append(tabs.String).Append("mouseUp(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.lastTouch = null; ")
				.Append(tabs.String).Append("this.mouseGlobalPos = this.getCanvasMousePos(e);")
				.Append(tabs.String).Append("this.inputs.mouseDown = 0; ")
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Only the first touch counts. When offsetTouchEvent is true, lastTouchOffsetSide and
		/// lastTouchOffsetVert are added to the client coordinates before conversion. If the event
		/// holds no touches, the stored lastTouch is used, and if there is none, the position is
		/// cleared so writeToInputData leaves mouseX and mouseY unchanged.
		/// </summary>
		static private void touchMoved(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Touch moved, optionally offset so the finger does not hide the point.").Append(tabs.String).Append("touchMoved(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (e.touches.length > 0)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (this.offsetTouchEvent)").Append(tabs.More(1)).Append("this.mouseGlobalPos = this.getCanvasMousePos({ clientX: e.touches[0].clientX + this.lastTouchOffsetSide, clientY: e.touches[0].clientY + this.lastTouchOffsetVert });")
				.Append(tabs.Less(1, false)).Append("else").Append(tabs.More(1)).Append("this.mouseGlobalPos = this.getCanvasMousePos(e.touches[0]);").Append(tabs.Less(1, true))
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.String).Append("else").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("if (this.lastTouch)").Append(tabs.More(1)).Append("this.mouseGlobalPos = this.getCanvasMousePos(this.lastTouch);")
				.Append(tabs.Less(1, false)).Append("else").Append(tabs.More(1)).Append("this.mouseGlobalPos = null;").Append(tabs.Less(1, true))
				.Append(tabs.CloseBlock(2, '}'))
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Creates a wrapper div holding a canvas with id appHTML5Area. setup() looks the canvas up
		/// by that same id, so the two strings must stay identical. The inline style sizes the
		/// canvas to its container, and setupGraphicsSurface and onResize then copy those client
		/// sizes into the drawing buffer.
		/// </summary>
		static private void appLoaded(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Create the view area once the page has loaded.").Append(tabs.String).Append("appLoaded()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("console.log('App Loaded');")
				.Append(tabs.String).Append("var d = document.createElement(\"div\");")
				.Append(tabs.String).Append("d.innerHTML = '<canvas tabindex=\"0\" left=\"0\" top=\"0\" style=\"width: 100%; height: 100%;\" id=\"appHTML5Area\"></canvas>';")
				.Append(tabs.String).Append("document.body.appendChild(d);")
				.Append(tabs.String).Append("console.log('Canvas Created');")
				.Append(tabs.String).Append("let graphicsSurface =document.getElementById('appHTML5Area');")
				.Append(tabs.String).Append("if (graphicsSurface)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.setup();")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.String).Append("else").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("console.log('Canvas Missing');")
				.Append(tabs.String).Append("alert('Unable to create the view area.');")
				.Append(tabs.CloseBlock(1, '}'))
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Scales the whole image into the full canvas using the 2D context, ignoring the image's
		/// aspect ratio.
		/// </summary>
		static private void loadImage(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Draw an image over the whole surface.").Append(tabs.String).Append("loadImage(image)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("const canvas = this.viewControllerDotNet.graphicsSurface; ")
				.Append(tabs.String).Append("const context = canvas.getContext('2d'); ")
				.Append(tabs.String).Append("context.clearRect(0, 0, canvas.width, canvas.height); ")
				.Append(tabs.String).Append("context.drawImage(image, 0, 0, image.width, image.height, 0, 0, canvas.width, canvas.height); ")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// The surface is stored on viewControllerDotNet first, because getCanvasMousePos,
		/// onResize, setupInputFields and loadImage all read it from there. The drawing buffer is
		/// set to the element's client size before the context is created. If WebGL is unavailable,
		/// the user sees an alert, gl stays unset and the method returns early, but setup still
		/// continues. The closing onResize call returns at once, because the sizes were just made
		/// equal.
		/// </summary>
		static private void setupGraphicsSurface(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Prepare webgl on the surface.").Append(tabs.String).Append("setupGraphicsSurface(graphicsSurface)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.viewControllerDotNet.graphicsSurface = graphicsSurface;")
				.Append(tabs.String).Append("graphicsSurface.width =graphicsSurface.clientWidth; ")
				.Append(tabs.String).Append("graphicsSurface.height =graphicsSurface.clientHeight; ")
				.Append(tabs.String).Append("const gl = graphicsSurface.getContext('webgl', { desynchronized: true });")
				.Append(tabs.String).Append("if (!gl) { alert('Unable to start webgl, your browser may not be supported.'); return; }")
				.Append(tabs.String).Append("this.viewControllerDotNet.gl = gl;")
				.Append(tabs.String).Append("gl.viewport(0, 0, graphicsSurface.width, graphicsSurface.height);")
				.Append(tabs.String).Append("gl.scissor(0, 0, graphicsSurface.width, graphicsSurface.height);")
				.Append(tabs.String).Append("gl.clearColor(0.75, 0.85, 0.8, 1.0);")
				.Append(tabs.String).Append("gl.clearDepth(1.0);")
				.Append(tabs.String).Append("gl.enable(gl.DEPTH_TEST);")
				.Append(tabs.String).Append("gl.depthFunc(gl.LEQUAL);")
				.Append(tabs.String).Append("gl.blendFunc(gl.SRC_ALPHA, gl.ONE);")
				.Append(tabs.String).Append("gl.enable(gl.BLEND);")
				.Append(tabs.String).Append("gl.enable(gl.SCISSOR_TEST);")
				.Append(tabs.String).Append("gl.clear(gl.COLOR_BUFFER_BIT | gl.DEPTH_BUFFER_BIT);")
				.Append(tabs.String).Append("this.viewControllerDotNet.buildablePDFDocument.resizeDoc(graphicsSurface.width, graphicsSurface.height); ")
				.Append(tabs.String).Append("graphicsSurface.focus();")
				.Append(tabs.String).Append("this.onResize();")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Returns unless the element size differs from the drawing buffer, so repeated resize
		/// events with no real change cost nothing. Changing the buffer size clears the canvas, so
		/// the document is resized and redrawn. The pointer and touch state are then dropped and a
		/// reset snapshot is sent, so stale coordinates from the old layout are not reused.
		/// </summary>
		static private void onResize(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Keep the surface the size of its element.").Append(tabs.String).Append("onResize()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("let graphicsSurface = this.viewControllerDotNet.graphicsSurface;")
				.Append(tabs.String).Append("if (!graphicsSurface) return;")
				.Append(tabs.String).Append("if (graphicsSurface.height == graphicsSurface.clientHeight && graphicsSurface.width == graphicsSurface.clientWidth) return;")
				.Append(tabs.String).Append("graphicsSurface.width =graphicsSurface.clientWidth; ")
				.Append(tabs.String).Append("graphicsSurface.height =graphicsSurface.clientHeight; ")
				.Append(tabs.String).Append("const gl = this.viewControllerDotNet.gl;")
				.Append(tabs.String).Append("if (gl) gl.viewport(0, 0, graphicsSurface.width, graphicsSurface.height);")
				.Append(tabs.String).Append("if (gl) gl.scissor(0, 0, graphicsSurface.width, graphicsSurface.height);")
				.Append(tabs.String).Append("this.viewControllerDotNet.buildablePDFDocument.resizeDoc(graphicsSurface.width, graphicsSurface.height); ")
				.Append(tabs.String).Append("this.viewControllerDotNet.viewController.draw(); ")
				.Append(tabs.String).Append("this.mouseGlobalPos = null;")
				.Append(tabs.String).Append("this.lastTouch = null;")
				.Append(tabs.String).Append("this.inputs.reset();")
				.Append(tabs.String).Append("this.writeToInputData();")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// The order matters. The surface must be registered before setupInputFields reads it, and
		/// hooks are added only once the surface and gl exist. An initial reset snapshot is sent
		/// before .NET is told, through its appLoaded, that the view is ready.
		/// </summary>
		static private void setup(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Connect the surface, the inputs and the events.").Append(tabs.String).Append("setup()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("let graphicsSurface =document.getElementById('appHTML5Area');")
				.Append(tabs.String).Append("if (!graphicsSurface) return;")
				.Append(tabs.String).Append("this.setupGraphicsSurface(graphicsSurface);")
				.Append(tabs.String).Append("this.setupInputFields();")
				.Append(tabs.String).Append("this.setupEventHooks();")
				.Append(tabs.String).Append("this.inputs.reset();")
				.Append(tabs.String).Append("this.writeToInputData();")
				.Append(tabs.String).Append("this.viewControllerDotNet.appLoaded();")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// tabindex 0 makes the canvas focusable so it receives keyboard events. The outline style
		/// hides the focus ring browsers draw around focused elements.
		/// </summary>
		static private void setupInputFields(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Let the surface take the keyboard focus.").Append(tabs.String).Append("setupInputFields()").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("const graphicsSurface = this.viewControllerDotNet.graphicsSurface;")
				.Append(tabs.String).Append("graphicsSurface.setAttribute('tabindex', '0');")
				.Append(tabs.String).Append("graphicsSurface.style.outline = 'none';")
				.Append(tabs.String).Append("graphicsSurface.focus();")
				.Append(tabs.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Does the same work as mouseUp for pointer events, and also clears the pressed state when
		/// the release arrives as a pointer event.
		/// </summary>
		static private void pointerUp(StringBuilder sb, in Indent tabs) {
			sb.Append(tabs.String).Append("// Pointer released.").Append(tabs.String).Append("pointerUp(e)").Append(tabs.OpenBlock(1, '{'))
				.Append(tabs.String).Append("this.inputs.mouseDown = 0; ")
				.Append(tabs.String).Append("this.lastTouch = null; ")
				.Append(tabs.String).Append("this.mouseGlobalPos = this.getCanvasMousePos(e);")
				.Append(tabs.String).Append("this.writeToInputData(); ")
				.Append(tabs.CloseBlock(2, '}'));
		}
		#endregion

	}
}
