using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>Vertical glyph metrics.</summary>
	sealed class VerticalMetrics {
		/// <summary>The associated font.</summary>
		FontObject mFont;
		/// <summary>Default metrics.</summary>
		FontObject.VerticalMetric mDefault;
		/// <summary>Array of widths.</summary>
		List<IndirectVerticalMetric> mIndirectWidths;
		/// <summary>Construct from font.</summary>
		public VerticalMetrics(FontObject font) {
			//remember source
			mFont=font;
			//look at descendent
			font=mFont.Doc.ObjectSoup[mFont.Descendent] as FontObject;
			// Only a descendant font holds DW2 and W2; without one, mDefault stays zeroed and
			// every code takes the fallback path.
			if(font!=null) {
				//look for W2
					//format is array of variable length {c1 {w2,vx,vy}} or {c1 c2 w2 vx vy}.
					//origin displacements are used for vertical writing mode 
				ArrayAtom colAtom;
				int cnt,colL;
				Atom fAtom=font.Atom;
				//look at DW2
				if((colAtom=font.Resolve(Atom.GetItem(fAtom,"DW2")) as ArrayAtom)!=null) {
					cnt=colAtom.Count;
					// Missing DW2 entries read as 0, so [900] gives position 900 and displacement
					// 0.
					mDefault.Position.Y=cnt>0? Atom.GetInt(font.Resolve(colAtom[0])): 0;
					mDefault.Displacement.Y=cnt>1? Atom.GetInt(font.Resolve(colAtom[1])): 0;
				} else {
					//default is [880 -1000]
					mDefault.Position.Y=880;
					// Used when the descendant has no DW2 array.
					mDefault.Displacement.Y=-1000;
				}
				//check for W2
				ArrayAtom widAtom=font.Resolve(Atom.GetItem(fAtom,"W2")) as ArrayAtom;
				// An absent or empty W2 leaves mIndirectWidths null, which GetMetric checks before
				// searching.
				if((colL=widAtom==null? 0: widAtom.Count)>0) {
					mIndirectWidths=new List<IndirectVerticalMetric>();
					for(int col=0;col<colL;) {
						// A non-number where a start code is expected is skipped, and scanning
						// resumes at the next entry.
						NumAtom indAtom=font.Resolve(widAtom[col++]) as NumAtom;
						if(indAtom==null) {
							continue;
						}
					//read start
						int startVal=indAtom.Num;
						int endVal=startVal;
					//read end (or r)
						Atom midAtom=col>=colL? null: font.Resolve(widAtom[col++]);
						int pVal=0,xVal=0,yVal=0;
						indAtom=midAtom as NumAtom;
						if(indAtom!=null) {
							endVal=indAtom.Num;
							pVal=col>=colL? 0: Atom.GetInt(font.Resolve(widAtom[col++]));
							xVal=col>=colL? 0: Atom.GetInt(font.Resolve(widAtom[col++]));
							yVal=col>=colL? 0: Atom.GetInt(font.Resolve(widAtom[col++]));
						}
						else if((colAtom=midAtom as ArrayAtom)!=null) {
							cnt=colAtom.Count;
							for(int k=3;k<cnt;k+=3) {
								FontObject.VerticalMetric itemMetric=default(FontObject.VerticalMetric);
								itemMetric.Displacement.Y=Atom.GetInt(font.Resolve(colAtom[k]));
								itemMetric.Position.X=k+1>=cnt? 0: Atom.GetInt(font.Resolve(colAtom[k+1]));
								itemMetric.Position.Y=k+2>=cnt? 0: Atom.GetInt(font.Resolve(colAtom[k+2]));
								mIndirectWidths.Add(new IndirectVerticalMetric(startVal+k/3,startVal+k/3,itemMetric));
							}
							pVal=0>=cnt? 0: Atom.GetInt(font.Resolve(colAtom[0]));
							xVal=1>=cnt? 0: Atom.GetInt(font.Resolve(colAtom[1]));
							yVal=2>=cnt? 0: Atom.GetInt(font.Resolve(colAtom[2]));
						}
						FontObject.VerticalMetric metric=default(FontObject.VerticalMetric);
						metric.Displacement.X=0;
						// w2 is stored as the vertical displacement and vx,vy as the position.
						metric.Displacement.Y=pVal;
						metric.Position.X=xVal;
						metric.Position.Y=yVal;
						mIndirectWidths.Add(new IndirectVerticalMetric(startVal,endVal,metric));
					}
					// Sorting by start code is what lets GetMetric binary search; overlapping
					// ranges are kept as read.
					mIndirectWidths.Sort();
				}
			}
		}

		/// <summary>Strong typed find item method.</summary>
		/// <param name="code">Requested code.</param>
		/// <returns>Corresponding typed width.</returns>
		public FontObject.VerticalMetric GetMetric(int code) {
			//check the explicit ranges
			if(mIndirectWidths!=null) {
				IndirectVerticalMetric find=new IndirectVerticalMetric(code,code,default(FontObject.VerticalMetric));
				// Comparison uses only Start, so an exact hit means the code opens a range.
				int n=mIndirectWidths.BinarySearch(find);
				if(n>=0) {
					return mIndirectWidths[n].Metric;
				}
				else if(~n>0) {
					// On a miss, the candidate is the range with the largest start below the code;
					// ~n of 0 means the code precedes every range.
					n=~n-1;
					IndirectVerticalMetric item=mIndirectWidths[n];
					// For example ranges starting 10 and 20, code 15 lands on the range starting
					// 10 and matches only if its finish is at least 15.
					if(code>=item.Start && code<=item.Finish) {
						return mIndirectWidths[n].Metric;
					}
				}
			}
			//fall back to the default
			int defaultWidth;
			if(!mFont.NativeWidths.TryGetValue(code,out defaultWidth)) {
				defaultWidth=mFont.DefaultWidth;
			}
			FontObject.VerticalMetric metric2=mDefault;
			// Horizontal position is half the glyph width, so width 1000 gives 500; integer
			// division drops odd halves.
			metric2.Position.X=defaultWidth/2;
			return metric2;
		}

		/// <summary>Holds a range of codes with its metric.</summary>
		sealed class IndirectVerticalMetric:IComparable<IndirectVerticalMetric> {
			/// <summary>Entry start code.</summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Start;
			/// <summary>Entry finish code.</summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Finish;
			/// <summary>Entry metric.</summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FontObject.VerticalMetric Metric;
			/// <summary>Construct from members.</summary>
			public IndirectVerticalMetric(int start, int finish, FontObject.VerticalMetric metric) { Start=start; Finish=finish; Metric=metric; }
			/// <summary>Compare to other.</summary>
			public int CompareTo(IndirectVerticalMetric other) { return Start.CompareTo(other.Start); }
			/// <summary>[For debugger only.]</summary>
			public override string ToString() { return string.Format("[{0}, {1}, pX={2}, pY={3}, dX={4}, dY={5}]",Start,Finish,Metric.Position.X,Metric.Position.Y,Metric.Displacement.X,Metric.Displacement.Y); }
		}
	}
}
