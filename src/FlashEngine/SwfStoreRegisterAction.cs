/*
 * Runs StoreRegister, writing the stack's top value into the register numbered by RegisterIndex.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Copies the top value into a register, leaving it on the stack.</summary>
	internal sealed class SwfStoreRegisterAction : SwfAction {
		public byte RegisterIndex;

		public SwfStoreRegisterAction() { }

		public override string ToString() {
			return "[StoreRegister]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StoreRegister; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value;
			// Peek, not Pop, keeps the value on the stack; if Peek fails, its error returns before
			// the register is touched.
			return context.Peek(out value) ?? context.SetRegister(RegisterIndex, value);
		}
	}
}
