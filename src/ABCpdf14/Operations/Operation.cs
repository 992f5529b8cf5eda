using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// A base class for common functionality.
/// </summary>
[Category("Component"), Description("An Operation to be performed on an IndirectObject.")]
public abstract partial class Operation : IDisposable
{
   /// <summary>
   /// Initializes a new Operation.
   /// </summary>
   protected Operation() {
   }

   /// <summary>
   /// Occurs before an IndirectObject is operated on. The EventArgs Tag
   /// property is passed to the ObjectProcessed event.
   /// </summary>
   [Category("Settings"), Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
   public event ProcessingObjectEventHandler ProcessingObject;

   /// <summary>
   /// Occurs after an IndirectObject is operated on. The EventArgs Tag
   /// property is passed from the ObjectProcessing event.
   /// </summary>
   [Category("Settings"), Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
   public event ProcessedObjectEventHandler ProcessedObject;

   /// <summary>
   /// Lets callers skip building event arguments when nobody is subscribed.
   /// </summary>
   internal bool HasProcessingObjectEvent { get { return(this.ProcessingObject != null); } }
   internal void OnProcessingObject(ProcessingObjectEventArgs e) {
      e.Operation = this;
      if(this.ProcessingObject != null) {
         // Exceptions thrown by event handlers are swallowed, so a failing handler cannot stop the
         // operation, and any later handlers in the same delegate chain are skipped.
         try { this.ProcessingObject(this, e); }
         catch {}
      }
   }

   internal bool HasProcessedObjectEvent { get { return(this.ProcessedObject != null); } }
   internal void OnProcessedObject(ProcessedObjectEventArgs e) {
      e.Operation = this;
      if(this.ProcessedObject != null) {
         try { this.ProcessedObject(this, e); }
         catch {}
      }
   }

   /// <summary>
   /// Dispose of the Operation.
   /// </summary>
   /// <remarks>
   /// Since Operation implements IDisposable you should call this function when the object
   /// is no longer needed. Operations temporarily hold on to native memory and this is not
   /// freed until GC happens. This can cause performance issues. Disposing of the object 
   /// signals immediate cleanup and restores performance. 
   /// </remarks>
   [Category("Settings"), Description("Dispose of the Operation.")]
	public void Dispose()
	{
		Dispose(true);
   }

   /// <summary>
   /// Dispose of the Operation.
   /// </summary>
   /// <param name="disposing">True if disposal was requested.</param>
   [Category("Settings"), Description("Dispose of the Operation.")]
   protected virtual void Dispose(bool disposing)
   {
      // Keeps this instance reachable until disposal has run, so it cannot be finalized while
      // Dispose is still in progress.
      GC.KeepAlive(this);
      // Finalization is suppressed only for an explicit Dispose call, not when called with false.
      if (disposing) GC.SuppressFinalize(this);
   }

   internal partial class CallbackData
   {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Operation _processor;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected ObjectSoup _soup;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _nonCancellable;

      public CallbackData(Operation processor)
      {
         this._processor = processor;
         this._soup = null;
         this._nonCancellable = 0;
      }

      public CallbackData(Operation processor, ObjectSoup soup)
      {
         this._processor = processor;
         this._soup = soup;
         this._nonCancellable = 0;
      }
      
      public void SetNonCancellable(ProcessingSourceType sourceType)
      {
         // Each source type sets its own bit, so calling this again for the same type has no
         // further effect. Type values must stay below 32 to fit in the int.
         this._nonCancellable |= (1 << (int)sourceType);
      }

      public void SetSoup(ObjectSoup soup)
      {
         this._soup = soup;
      }

      /// <summary>
      /// Holds the operation and soup reachable until this point, for use after native callbacks
      /// that refer to them.
      /// </summary>
      public void KeepAlive()
      {
         GC.KeepAlive(this._processor);
         GC.KeepAlive(this._soup);
      }

      protected static ProcessingInfo CreateInfo(ref OperationCallbackParams p)
      {
         ProcessingInfo ret = new ProcessingInfo((ProcessingSourceType)p.EventType);
         p.CopyToInfo(ret);
         return ret;
      }
   }
}
