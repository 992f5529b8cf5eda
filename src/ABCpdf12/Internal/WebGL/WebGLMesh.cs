/*
 * Tree node for a mesh that refers to its geometry, material and shader by integer index rather
 * than by object. It holds a list of child meshes that grows through AddChild, which skips null.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
	internal sealed class WebGLMesh
	{
		public WebGLMesh(int geometryIndex, int materialIndex, int shaderIndex)
		{
			this.GeometryIndex = geometryIndex;
			this.MaterialIndex = materialIndex;
			this.ShaderIndex = shaderIndex;
			this.Children = new List<WebGLMesh>();
		}

		public void AddChild(WebGLMesh child)
		{
			if (child != null)
			{
				this.Children.Add(child);
			}
		}
		public int GeometryIndex { get; private set; }
		public int MaterialIndex { get; private set; }
		public int ShaderIndex { get; private set; }
		public List<WebGLMesh> Children { get; private set; }
	}
}
