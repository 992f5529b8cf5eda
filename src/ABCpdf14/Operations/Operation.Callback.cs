using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations;

public abstract partial class Operation
{
   internal partial class CallbackData
   {
      /// <summary>
      /// The engine's callback before it processes an object: the parameter block is read, the
      /// ProcessingObject event is raised for the object it names, and the handler's Cancel is
      /// written back as Handled, except for source types marked non-cancellable.
      /// </summary>
      public virtual void Callback(GFunc fn, IntPtr data)
      {
         if (data == IntPtr.Zero || !this._processor.HasProcessingObjectEvent) return;
         OperationCallbackParams p = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure(data, typeof(OperationCallbackParams));
         IndirectObject obj = (p.Id != 0 && this._soup != null) ? this._soup[p.Id] : null;
         ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(obj, CreateInfo(ref p));
         this._processor.OnProcessingObject(args);
         bool cancellable = (this._nonCancellable & (1 << p.EventType)) == 0;
         p.Handled = cancellable && args.Cancel;
         SafeUtils.Marshal_StructureToPtr(p, data, true);
      }
   }
}
