using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
#if !SILVERLIGHT
using System.Windows;
using System.Windows.Media;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
	/// <summary>
	/// A color space is represented by either a name or an array (see "Color Spaces" on page  
	/// ) that identifies a color space. This section defines the color 
	/// states for a content stream. Initially, both the stroking and nonstroking color spaces are Type Type T
	/// </summary>
public partial class ColorSpaceElement : Element 
	{
		/// <exclude/>
		public ColorSpaceElement() { }
		
		/// <exclude/>
		public ColorSpaceElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public ColorSpaceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
		
		/// <exclude/>
		public WebAlvetor.ABCpdf14.Objects.ColorSpaceType ColorSpace {
			get {
				return ColorSpaceElement.GetColorSpaceType(Host, Atom);
			}
		}
		
		/// <exclude/>
		internal static WebAlvetor.ABCpdf14.Objects.ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom) {
			atom = host.Resolve(atom);
			if (atom is ArrayAtom) return ColorSpaceElement.GetColorSpaceType(host, (ArrayAtom)atom);
			if (atom is NameAtom) return ColorSpaceElement.GetColorSpaceType(host, (NameAtom)atom);
			return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.None;
		}
		
		/// <exclude/>
		internal static WebAlvetor.ABCpdf14.Objects.ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array) {
			string name = NameAtom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null);
			if (!string.IsNullOrEmpty(name)) {
				switch(name.Length) {
					case 7: if (name == am.bkh(-420758880)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.CalGray;
						if (name == am.bkh(-420758900)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Pattern;
						if (name == am.bkh(-420758786)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceN;
						if (name == am.bkh(-420758894)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Indexed;
						break;
					case 8: if (name == am.bkh(-420758811)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.ICCBased;
						break;
					case 3: if (name == am.bkh(-420758828)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Lab;
						break;
					case 10: switch(name[6]) {
							case 't': if (name == am.bkh(-420758846)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Separation;
								break;
							case 'G': if (name == am.bkh(-420758989)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceGray;
								break;
							case 'C': if (name == am.bkh(-420759024)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceCMYK;
								break;
						}
						break;
					case 9: if (name == am.bkh(-420759008)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceRGB;
						break;
					case 6: if (name == am.bkh(-420758808)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.CalRGB;
						break;
				}
			}
			return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.None;
		}
		
		/// <exclude/>
		internal static WebAlvetor.ABCpdf14.Objects.ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom) {
			string name = NameAtom.GetName(atom);
			if (!string.IsNullOrEmpty(name)) {
				if (name==am.bkh(-420758989)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceGray;
				if (name==am.bkh(-420759008)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceRGB;
				if (name==am.bkh(-420759024)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceCMYK;
				if (name==am.bkh(-420758900)) return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Pattern;
			}
			return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.None;
		}
	}
}
