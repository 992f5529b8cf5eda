using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !SILVERLIGHT
using System.Windows;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
public partial class ColorElement : Element 
	{
		
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] 
		private AtomicArrayElement<double> _components;
		
		/// <exclude/>
		public ColorElement() { }
		
		/// <exclude/>
		public ColorElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public ColorElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		/// <exclude/>
		protected override void Create(IndirectObject host) {
			Assign(new ArrayAtom(), host);
		}
		
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && (Atom is ArrayAtom);
		}
		
		/// <exclude/>
		public IList<double> Components {
			get {
				if (_components == null) {
					_components = new AtomicArrayElement<double>(Atom, Host);
					if (_components != null) {
						_components.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return _components;
			}
			set {
				if (_components == null) { var _dummy_components = Components; }
				if (_components == null) { return; }
				_components.Clear();
				if (value != null) {
					foreach (double item in value) {
						_components.Add(item);
					}
				}
			}
		}
		
		/// <exclude/>
		public XColor GetColor() {
			var _dummy_Components = Components;
			XColor color = new XColor();
			color.ColorSpace = ColorOperatorType.ColorSpace;
			color.Components.Clear();
			foreach (double item in Components) {
				color.Components.Add(item);
			}
			return color;
		}
		
		/// <exclude/>
		public XColor SetColor(XColor color) {
			Components = color.Components;
			return color;
		}
	}
}
