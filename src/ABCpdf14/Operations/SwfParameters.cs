/*
 * Holds optional stage settings and Flash variables, then copies them onto a SWF machine when
 * ApplyTo is called. Each stage setting is nullable, and the variables may be null, so that
 * ApplyTo can tell which ones the caller set. Anything left unset is not written, and the machine
 * keeps its own value. The properties only store and return values; all checks happen in ApplyTo.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using System.Drawing;
using System.Collections.Concurrent;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    /// Parameters for initializing the SWF machine.
    /// </summary>
    [
    Category("Settings"),
    Description("Parameters for initializing the SWF machine.")
    ]
    public sealed class SwfParameters
    {
        /// <summary>
        /// Null means no width is sent to the machine. A set value is still sent only if it passes
        /// the range test in ApplyTo.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private double? stageWidth;
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private double? stageHeight;
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private ContentAlign? stageAlign;
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private ContentScaleMode? stageScaleMode;
        /// <summary>
        /// Stored as given, with no copy made here. Null means no variables are applied.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private IEnumerable<KeyValuePair<string, object>> flashVars;

        /// <summary>
        /// The stage width in twips when the scale mode is NoScale.
        /// </summary>
        [
        Category("Settings"),
        Description("The stage width in twips when the scale mode is NoScale.")
        ]
        public double? StageWidth
        {
            get
            {
                return this.stageWidth;
            }

            // No range check here: any value, including zero or a negative one, is stored and only
            // tested in ApplyTo.
            set
            {
                this.stageWidth = value;
            }
        }

        /// <summary>
        /// The stage height in twips when the scale mode is NoScale.
        /// </summary>
        [
        Category("Settings"),
        Description("The stage height in twips when the scale mode is NoScale.")
        ]
        public double? StageHeight
        {
            get
            {
                return this.stageHeight;
            }

            set
            {
                this.stageHeight = value;
            }
        }

        /// <summary>
        /// The stage alignment.
        /// </summary>
        [
        Category("Settings"),
        Description("The stage alignment.")
        ]
        public ContentAlign? StageAlign
        {
            get
            {
                return this.stageAlign;
            }

            set
            {
                this.stageAlign = value;
            }
        }

        /// <summary>
        /// The stage scale mode.
        /// </summary>
        [
        Category("Settings"),
        Description("The stage scale mode.")
        ]
        public ContentScaleMode? StageScaleMode
        {
            get
            {
                return this.stageScaleMode;
            }

            set
            {
                this.stageScaleMode = value;
            }
        }

        /// <summary>
        /// The Flash variables.
        /// </summary>
        [
        Category("Settings"),
        Description("The Flash variables.")
        ]
        public IEnumerable<KeyValuePair<string, object>> FlashVars
        {
            get
            {
                return this.flashVars;
            }

            set
            {
                this.flashVars = value;
            }
        }

        /// <summary>
        /// Writes each setting only when it is set, in the order width, height, alignment, scale
        /// mode, variables. Call it after the properties are filled in, because later changes to
        /// this object do not reach the machine.
        /// </summary>
        internal void ApplyTo(WebAlvetor.FlashEngine.SwfMachine machine)
        {
            double value;
            // One out variable serves both width and height. The height test overwrites it, so
            // each value is used only inside its own branch.
            if (WebAlvetor.ABCpdf14.Internal.SwfUtils.TryGetWithinPositiveInt32(this.stageWidth, out value))
            {
                // Reached only when SwfUtils.TryGetWithinPositiveInt32 accepts the width.
                // Otherwise the machine's width is left unchanged.
                machine.SetStageNoScaleWidth(value);
            }
            if (WebAlvetor.ABCpdf14.Internal.SwfUtils.TryGetWithinPositiveInt32(this.stageHeight, out value))
            {
                machine.SetStageNoScaleHeight(value);
            }
            if (this.stageAlign.HasValue)
            {
                // The cast maps by underlying number, not by name, so ContentAlign and StageAlign
                // must keep the same numeric values for matching members.
                machine.StageAlign = (WebAlvetor.FlashEngine.SwfData.StageAlign)this.stageAlign.Value;
            }
            if (this.stageScaleMode.HasValue)
            {
                // As with alignment, ContentScaleMode and ScaleMode must keep the same numeric
                // values for matching members.
                machine.ScaleMode = (WebAlvetor.FlashEngine.SwfData.ScaleMode)this.stageScaleMode.Value;
            }
            if (this.flashVars != null)
            {
                // Only a non-null collection is passed on. An empty one is still handed to
                // ApplyFlashVars.
                WebAlvetor.ABCpdf14.Internal.SwfUtils.ApplyFlashVars(machine, this.flashVars);
            }
        }
    }
}
