using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Push: puts values on the stack (constants, or the content of a register). A value of an
	/// unknown type pushes undefined.
	/// </summary>
	internal abstract class SwfPushAction : SwfAction {
		protected SwfPushAction() { }

		public override SwfActionType ActionType {
			get { return SwfActionType.Push; }
		}

		protected static SwfData PushValue(SwfContext context, SwfFreeData value) {
			var register = value as SwfFreeData.Register;
			if (register != null) {
				SwfData content;
				return context.GetRegister(register.RegisterIndex, out content) ?? context.Push(content);
			}
			return context.Push(value as SwfData ?? SwfData.Undefined.Instance);
		}

		/// <summary>One value.</summary>
		public sealed class One : SwfPushAction {
			public SwfFreeData Value;

			public One() { }

			public override string ToString() {
				return "[Push " + Value + "]";
			}

			public override SwfData Execute(SwfContext context) {
				return PushValue(context, Value);
			}
		}

		/// <summary>Several values, pushed in order.</summary>
		public sealed class Many : SwfPushAction {
			public List<SwfFreeData> ValueList;

			public Many() { }

			public override string ToString() {
				return "[Push " + ValueList.Count + " values]";
			}

			public override SwfData Execute(SwfContext context) {
				foreach (var value in ValueList) {
					var error = PushValue(context, value);
					if (error != null)
						return error;
				}
				return null;
			}
		}

		/// <summary>One value of an unknown type.</summary>
		public sealed class UnknownOne : SwfPushAction {
			public SwfFreeData.Unknown Data;

			public UnknownOne() { }

			public override string ToString() {
				return "[Push unknown]";
			}

			public override SwfData Execute(SwfContext context) {
				return context.PushUndefined();
			}
		}

		/// <summary>Values the last of which is of an unknown type.</summary>
		public sealed class UnknownMany : SwfPushAction {
			public List<SwfFreeData> DataList;

			public UnknownMany() { }

			public override string ToString() {
				return "[Push " + DataList.Count + " values]";
			}

			public override SwfData Execute(SwfContext context) {
				foreach (var value in DataList) {
					var error = PushValue(context, value);
					if (error != null)
						return error;
				}
				return null;
			}
		}
	}
}
