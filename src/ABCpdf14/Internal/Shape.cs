/*
 * Holds two small types: margins with an all-zero test, and materials that pair either a diffuse
 * color or a diffuse texture index with alpha, shininess, specular color, a normal-map index and a
 * double-sided flag. Each Material builds a descriptive Name from its fields at construction.
 * MaterialManager uses that Name as identity: adding a material whose Name already exists returns
 * the existing index instead of appending. No member removes materials, so the manager's indices
 * stay valid.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal class Margins
    {
        public double Left,Right,Top,Bottom;
        public Margins()
        {}
        public Margins(double left,double right,double top,double bottom)
        {
            Left=left;
            Right=right;
            Top=top;
            Bottom=bottom;
        }
        /// <summary>
        /// True only when PDFLimits.IsZero holds for all four sides; the parameterless constructor
        /// leaves each side at 0.
        /// </summary>
        public bool AreZero
        {
            get{return PDFLimits.IsZero(Left)&&PDFLimits.IsZero(Right)&&PDFLimits.IsZero(Top)&&PDFLimits.IsZero(Bottom);}
        }
    }
    internal sealed class Material
    {
        public readonly string Name;
        public readonly VertexColor Color; //can be null
        public readonly int DiffuseTextureIndex;
        public readonly int NormalMapIndex;
        public readonly double Alpha;
        public readonly double Shininess;
        public readonly bool Doublesided;
        public readonly VertexColor SpecularColor;

        /// <summary>
        /// Color-based material: DiffuseTextureIndex is set to -1, so the name builder takes the
        /// color branch.
        /// </summary>
        public Material(
            VertexColor matColor,
            int normalMapIdx,
            MaterialInfo matInfo,
            bool doublesided
        )
        {
            this.Color=matColor;
            this.DiffuseTextureIndex=-1;
            this.NormalMapIndex=normalMapIdx;
            this.Alpha=GetSanitizedAlpha(matInfo.Alpha);
            this.Shininess=matInfo.Shininess;
            this.Doublesided=doublesided;
            this.SpecularColor=new VertexColor(matInfo.SpecularColor);

            // Must run after every other field is set, since the name is built from them.
            this.Name=this.ToString();
        }

        /// <summary>
        /// Texture-based material: Color is null, so a negative texture index leaves neither
        /// diffuse source. The name builder then throws GraphicsException and construction fails.
        /// </summary>
        public Material(
            int diffuseTextIndex,
            int normalMapIdx,
            MaterialInfo matInfo,
            bool doublesided
        )
        {
            this.Color=null;
            this.DiffuseTextureIndex=diffuseTextIndex;
            this.NormalMapIndex=normalMapIdx;
            this.Alpha=GetSanitizedAlpha(matInfo.Alpha);
            this.Shininess=matInfo.Shininess;
            this.Doublesided=doublesided;
            this.SpecularColor=new VertexColor(matInfo.SpecularColor);

            this.Name=this.ToString();
        }

        /// <summary>
        /// Values at or below 0 or above 1 become 1.0: 0 gives 1.0, 1.5 gives 1.0, and 0.4 stays
        /// 0.4. NaN fails both comparisons and passes through unchanged.
        /// </summary>
        double GetSanitizedAlpha(double val)
        {
            if(val<=0.0d||val>1.0d) return 1.0d;
            return val;
        }

        /// <summary>
        /// Private and not an override of object.ToString, so this text is reachable only through
        /// Name. Each channel is scaled by 255, truncated to a byte and printed as two hex digits.
        /// For instance, a 0.8 gray color with the manager's defaults gives
        /// color:cccccc,alpha:ff,normal:none,shine:1e+03,specular:cccccc.
        /// </summary>
        string ToString()
        {
            string name=string.Empty;
            if(this.Color!=null)
            {
                byte bR=(byte)(this.Color.R*255.0d);
                byte bG=(byte)(this.Color.G*255.0d);
                byte bB=(byte)(this.Color.B*255.0d);
                name+="color:"+bR.ToString("x2")+bG.ToString("x2")+bB.ToString("x2");
            }
            else if(this.DiffuseTextureIndex>=0)
            {
                name+="texture:"+this.DiffuseTextureIndex;
            }
            else
            {
                throw new GraphicsException("no diffuse color or texture defined");
            }
            byte bA=(byte)(this.Alpha*255.0d);
            name+=",alpha:"+bA.ToString("x2");
            name+=",normal:"+(this.NormalMapIndex<0?"none":this.NormalMapIndex.ToString());
            name+=",shine:"+this.Shininess.ToString("g2");
            if(this.SpecularColor!=null)
            {
                byte bR=(byte)(this.SpecularColor.R*255.0d);
                byte bG=(byte)(this.SpecularColor.G*255.0d);
                byte bB=(byte)(this.SpecularColor.B*255.0d);
                name+=",specular:"+bR.ToString("x2")+bG.ToString("x2")+bB.ToString("x2");
            }
            return name;
        }
    }

    internal struct MaterialInfo
    {
        public double Alpha;
        public double Shininess;
        public VertexColor SpecularColor;

        public MaterialInfo(
            double alpha,
            double shininess,
            VertexColor specular
        )
        {
            this.Alpha=alpha;
            this.Shininess=shininess;
            this.SpecularColor=specular;
        }

        /// <summary>
        /// Copies field by field; SpecularColor is a reference, so both structs share the same
        /// VertexColor object.
        /// </summary>
        public MaterialInfo(MaterialInfo other)
        {
            this.Alpha=other.Alpha;
            this.Shininess=other.Shininess;
            this.SpecularColor=other.SpecularColor;
        }
    }

    internal sealed class MaterialManager
    {
        List<Material> m_materials;

        MaterialInfo m_materialInfo;

        public MaterialManager()
        {
            m_materials=new List<Material>();
            m_materialInfo=new MaterialInfo(1.0d,1000.0d,new VertexColor(0.8d,0.8d,0.8,1.0d));
        }

        /// <summary>
        /// Hands out a copy of the defaults, so callers can change Alpha or Shininess on it without
        /// altering the manager's own; the SpecularColor object is still shared.
        /// </summary>
        public MaterialInfo GetMaterialInfo()
        {
            return new MaterialInfo(m_materialInfo);
        }

        /// <summary>
        /// Builds the material only to get its Name, then reuses the index of a material with that
        /// Name or appends the new one at index Count. Adding an identical material twice returns
        /// the same index.
        /// </summary>
        public int AddColorMaterial(VertexColor color,int normalMapIdx,MaterialInfo matInfo,bool doublesided)
        {
            var newMaterial=new Material(color,normalMapIdx,matInfo,doublesided);
            var idx=this.GetMaterialIndex(newMaterial.Name);
            if(idx==-1)
            {
                idx=m_materials.Count;
                m_materials.Add(newMaterial);
            }
            return idx;
        }

        public int AddTextureMaterial(int textureIndex,int normalMapIdx,MaterialInfo matInfo,bool doublesided)
        {
            var newMaterial=new Material(textureIndex,normalMapIdx,matInfo,doublesided);
            var idx=this.GetMaterialIndex(newMaterial.Name);
            if(idx==-1)
            {
                idx=m_materials.Count;
                m_materials.Add(newMaterial);
            }
            return idx;
        }

        /// <summary>
        /// Out-of-range indices, including -1 from GetMaterialIndex, give null instead of throwing.
        /// </summary>
        public Material GetMaterialByIndex(int index)
        {
            if(index<0||index>=m_materials.Count) return null;
            return m_materials[index];
        }

        /// <summary>
        /// Linear search using ordinal string equality; returns -1 when absent.
        /// </summary>
        public int GetMaterialIndex(string name)
        {
            for(int i=0;i<m_materials.Count;++i)
            {
                if(m_materials[i].Name==name) return i;
            }
            return -1;
        }

        /// <summary>
        /// Same result as GetMaterialIndex(name) != -1.
        /// </summary>
        public bool HasMaterial(string name)
        {
            foreach(var mat in m_materials)
            {
                if(mat.Name==name) return true;
            }
            return false;
        }

        public int NumMaterials
        {
            get{return m_materials.Count;}
        }
    }
}
