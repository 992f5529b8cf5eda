using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	using System;
	using System.IO;
	using System.Security.Permissions;
	using System.Text;
	using System.Xml;

	/// <summary>
	/// Holds at most one shader per ShaderType; a shader's index in the list is the value meshes
	/// store as ShaderIndex.
	/// </summary>
	internal sealed class WebGLShaderManager
	{
		private List<ShaderBase> Shaders { get; set; }

		public WebGLShaderManager()
		{
			this.Shaders = new List<ShaderBase>();
		}

		/// <summary>
		/// Returns the existing index when this type was already created, so flags passed on a
		/// later call are ignored for that type.
		/// </summary>
		public int GetCreateShaderForType(ShaderBase.ShaderType type, ShaderBase.ShaderCreationFlags flags = ShaderBase.ShaderCreationFlags.None)
		{
			int retVal = GetShaderIndexForType(type);
			if (retVal != -1)
			{
				return retVal;
			}

			ShaderBase newShader = null;
			switch (type)
			{
				case ShaderBase.ShaderType.Pointset_Test:
					newShader = new PointsetShader_Test(flags);
					break;
				case ShaderBase.ShaderType.Pointset_Color:
					newShader = new PointsetShader_Color(flags);
					break;

				case ShaderBase.ShaderType.Lineset_Test:
					newShader = new LinesetShader_Test(flags);
					break;
				case ShaderBase.ShaderType.Lineset_Color:
					newShader = new LinesetShader_Color(flags);
					break;

#if NETCOREAPP3_1
				case ShaderBase.ShaderType.TriangleSet_Test:
					newShader = new TriangleSetShader_Test(flags);
					break;
				case ShaderBase.ShaderType.TriangleSet_Color:
					newShader = new TriangleSetShader_Color(flags);
					break;
				case ShaderBase.ShaderType.TriangleSet_Texture:
					newShader = new TriangleSetShader_Texture(flags);
					break;
				case ShaderBase.ShaderType.TriangleSet_Color_Light:
					newShader = new TriangleSetShader_Color_Light(flags);
					break;
#endif
				case ShaderBase.ShaderType.TriangleSet_Texture_Light:
					newShader = new TriangleSetShader_Texture_Light(flags);
					break;

				default:
					throw new GraphicsException("Invalid shader type specified.");
			}

			// Indices are list positions and nothing is ever removed, so an index returned earlier
			// stays valid.
			retVal = this.Shaders.Count;
			this.Shaders.Add(newShader);
			return retVal;
		}

		public void WriteEmbeddedShaders(XmlWriter writer)
		{
			foreach (ShaderBase shader in this.Shaders)
			{
				WriteVertexShader(writer, shader);
				WriteFragmentShader(writer, shader);
			}
		}

		/// <summary>
		/// Emits an object of the form { "shaders": { name: { "vertex": ..., "fragment": ... }, ...
		/// } }; the shader sources are appended inside JSON string quotes as produced by the shader
		/// itself.
		/// </summary>
		public void GetShadersAsJSON(StringBuilder sb)
		{
			const int jsonIndent = 4;
			Indent indentOuter = new Indent(jsonIndent, "");
			Indent indentInner = new Indent(jsonIndent, "		");
			sb.Append(indentOuter.LineDelimiter).Append(indentOuter.OpenBlock(1, '{')).Append(indentOuter.String)
				.Append("\"shaders\": ").Append(indentOuter.LineDelimiter).Append(indentOuter.OpenBlock(1, '{'));
			for (int i = 0; i < this.Shaders.Count; i++)
			{
				ShaderBase shader = this.Shaders[i];
				sb.Append(indentOuter.String).Append('\"').Append(shader.Name).Append("\": ").Append(indentOuter.LineDelimiter)
					.Append(indentOuter.OpenBlock(1, '{'));

				sb.Append(indentOuter.String).Append("\"vertex\": \"");
				shader.GetVertexShader(sb, indentInner);
				sb.Append("\",").Append(indentOuter.LineDelimiter);

				sb.Append(indentOuter.String).Append("\"fragment\": \"");
				shader.GetFragmentShader(sb, indentInner);
				sb.Append('"').Append(indentOuter.LineDelimiter);

				// A comma only between entries keeps the JSON valid; the last entry also closes
				// with a different indent level.
				if (i < this.Shaders.Count - 1)
				{
					sb.Append(indentOuter.CloseBlock(0, '}')).Append(',').Append(indentOuter.LineDelimiter);
				}
				else
				{
					sb.Append(indentOuter.CloseBlock(1, '}'));
				}
			}
			sb.Append(indentOuter.CloseBlock(1, '}')).Append(indentOuter.CloseBlock(1, '}'));
		}

		/// <summary>
		/// Writes the shader JSON to a .js file assigning it to varlabel, then emits a script tag
		/// pointing at it through relpath.
		/// </summary>
		public void WriteExternalShaders(XmlWriter writer, string filename, string varlabel, string directory, string relpath)
		{
			StringBuilder shaderJSON = new StringBuilder();
			GetShadersAsJSON(shaderJSON);

			// File name is derived from filename, so two exports with the same filename in one
			// directory overwrite each other.
			string jsonfileout = "A12_WebGL_EmbeddedShaders_" + filename + ".js";
			using (StreamWriter jsonout = new StreamWriter(Path.Combine(directory, jsonfileout)))
			{
				string jsonout_contents = "var " + varlabel + " = " + shaderJSON.ToString() + ";";
				jsonout.Write(jsonout_contents);
				jsonout.Close();
			}

			string jsonfilerel = Path.Combine(relpath, jsonfileout);
			writer.WriteStartElement(WebGLExportConstants.XML_SCRIPT);
			writer.WriteAttributeString(WebGLExportConstants.XML_SCRIPT_TYPE, WebGLExportConstants.XML_SCRIPT_TYPE_TEXTJS);
			writer.WriteAttributeString(WebGLExportConstants.XML_HTML_SOURCE, jsonfilerel);
			writer.WriteFullEndElement();
		}

		/// <summary>
		/// The all flag selects the embedded loader (reading script tags) instead of the loader
		/// that reads the external JSON variable.
		/// </summary>
		public void AddAllShaderHelperFunctions(StringBuilder sb, Indent indent, bool all)
		{
			AddShaderHelperFunction_createShader(sb, indent, all);
			AddShaderHelperFunction_switchShader(sb, indent);
			AddShaderHelperFunction_glRender(sb, indent);
			AddShaderHelperFunction_createAttributesAndUniforms(sb, indent);
		}

		public ShaderBase GetShader(int index)
		{
			// Valid range is 0 to Count-1; anything else throws instead of returning null.
			if (index < 0 || index >= this.Shaders.Count)
			{
				throw new GraphicsException("Attempt to access a shader outside of valid range.");
			}
			return Shaders[index];
		}

		/// <summary>
		/// Reads the sources from script elements whose ids are the shader name plus _vs and _fs,
		/// matching the ids written by WriteVertexShader and WriteFragmentShader.
		/// </summary>
		private void AddShaderHelperFunction_createEmbedded(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append("function createEmbeddedShader(shaderName, index)").Append(indent.OpenBlock(1, '{')).Append(indent.String)
				.Append("var vertSrcScript = document.getElementById(shaderName + \"_vs\"), fragSrcScript = document.getElementById(shaderName + \"_fs\");").Append(indent.String)
				.Append("var shaderStr = [").Append(indent.More(1)).Append("vertSrcScript.text").Append(indent.Less(1, false))
				.Append(",").Append(indent.More(1)).Append("fragSrcScript.text").Append(indent.Less(1, true)).Append(indent.String)
				.Append("];").Append(indent.String)
				.Append("createShaderInternal(index, shaderStr, true);")
				.Append(indent.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Defines the same function name as the embedded variant so callers need not know which
		/// was emitted; it reads from the externalShaders variable and returns quietly when the
		/// name is missing.
		/// </summary>
		private void AddShaderHelperFunction_createExternal(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append("function createEmbeddedShader(shaderName, index)").Append(indent.OpenBlock(1, '{')).Append(indent.String)
				.Append("var shaderSource =").Append(indent.More(1)).Append("externalShaders.shaders[shaderName];").Append(indent.Less(1, true)).Append(indent.String)
				.Append("if (shaderSource === undefined) return;").Append(indent.String)
				.Append("var vertSrc = shaderSource.vertex;").Append(indent.String)
				.Append("var fragSrc = shaderSource.fragment;").Append(indent.String)
				.Append("var shaderStr = [").Append(indent.More(1)).Append("vertSrc").Append(indent.Less(1, false))
				.Append(",").Append(indent.More(1)).Append("fragSrc").Append(indent.Less(1, true)).Append(indent.String)
				.Append("]; createShaderInternal(index, shaderStr, false);")
				.Append(indent.CloseBlock(2, '}'));
		}

		private void AddShaderHelperFunction_createShader(StringBuilder sb, Indent indent, bool embedded)
		{
			if (embedded)
			{
				AddShaderHelperFunction_createEmbedded(sb, indent);
				return;
			}
			AddShaderHelperFunction_createExternal(sb, indent);
		}

		/// <summary>
		/// Skips the GL call when the requested program is already active; a shader without a
		/// program resets activeShader to -1 so a later call retries.
		/// </summary>
		private void AddShaderHelperFunction_switchShader(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append("function switchShader(shaderIndex)").Append(indent.OpenBlock(1, '{'))
				.Append(indent.String).Append("if (shaderControl.activeShader === shaderIndex) return;")
				.Append(indent.String).Append("var shader = shaderControl.shaderStructs[shaderIndex];")
				.Append(indent.String).Append("shaderControl.activeShader = shaderIndex;")
				.Append(indent.String).Append("shaderControl.activeAttribLocations = shader.activeAttribLocations;")
				.Append(indent.String).Append("if (shader.glProgram === null)").Append(indent.OpenBlock(1, '{'))
				.Append(indent.String).Append("shaderControl.activeShader = -1;")
				.Append(indent.String).Append("shaderControl.activeAttribLocations = [];")
				.Append(indent.String).Append("gl.useProgram(null);")
				.Append(indent.String).Append("return;").Append(indent.CloseBlock(2, '}'))
				.Append(indent.String).Append("gl.useProgram(shader.glProgram);")
				.Append(indent.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Meshes without a drawType are skipped; geometry without an index count is drawn with
		/// drawArrays, otherwise with 16-bit indexed drawElements.
		/// </summary>
		private void AddShaderHelperFunction_glRender(StringBuilder sb, Indent indent)
		{
			sb.Append(indent.String).Append("function renderHelper(index)").Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var mesh = sceneMeshes.meshes[index];")
				.Append(indent.String).Append("var geometry = sceneGeometries.meshGeometries[mesh.GeometryIndex];")
				.Append(indent.String).Append("if (geometry.drawType === undefined)").Append(indent.CreateSimpleBlock("return;", 1, '{', '}'));
			sb.Append(indent.String).Append("switchShader(mesh.ShaderIndex);")
				.Append(indent.String).Append("var shader = shaderControl.shaderStructs[mesh.ShaderIndex];")
				.Append(indent.String).Append("gl.uniformMatrix4fv(shader.positionLocations[THIS_SHADER_GPU], false, scene.cameras[scene.activeCamera].getProjectionArray());")
				.Append(indent.String).Append("createAttributesAndUniforms(index);");
			sb.Append(indent.String).Append("if (geometry.indexCount === undefined)").Append(indent.OpenBlock(1, '{'))
				.Append(indent.String).Append("gl.drawArrays(geometry.drawType, 0, geometry.vertexCount);")
				.Append(indent.String).Append("gl.useProgram(null);")
				.Append(indent.String).Append("shaderControl.activeShader = -1;")
				.Append(indent.String).Append("return;").Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("gl.drawElements(geometry.drawType, geometry.indexCount, gl.UNSIGNED_SHORT, 0);");
			sb.Append(indent.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Generates a function that uploads every attribute and uniform whose location is not -1
		/// for the given mesh's shader.
		/// </summary>
		private void AddShaderHelperFunction_createAttributesAndUniforms(StringBuilder sb, Indent indent)
		{
			const string helper = "uploadGeometryHelper_";
			const string uniformArgs = "(materialData, shader.activeUniformLocations[";
			const string callEnd = "]);";
			const string groupEnd = "]);\n";
			const string material = "material";
			const string light = "light";

			sb.Append(indent.String).Append("function createAttributesAndUniforms(meshIndex)").Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var meshGeomUploadFunctions = function()").Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var mesh = sceneMeshes.meshes[meshIndex];");
			sb.Append(indent.String).Append("var geometry = sceneGeometries.meshGeometries[mesh.GeometryIndex];")
				.Append(indent.String).Append("var materialData = sceneMaterials.meshMaterials[mesh.MaterialIndex];")
				.Append(indent.String).Append("var shader = shaderControl.shaderStructs[mesh.ShaderIndex];")
				.Append(indent.String).Append("gl.useProgram(shader.glProgram);");
			sb.Append(indent.String).Append("uploadGeometryHelper_reset(shader.activeAttribLocations);");

			// One upload block per MeshAttributes value, so adding an enum member requires a
			// matching uploadGeometryHelper_ function in the page script.
			foreach (ShaderBase.MeshAttributes e in Enum.GetValues(typeof(ShaderBase.MeshAttributes)))
			{
				string enameAttrib = ShaderBase.GetAttributeName(e);
				sb.Append(indent.String).Append("if (shader.activeAttribLocations[").Append(EnumAnalyzer<ShaderBase.MeshAttributes>.WriteTypeAndValueString(e)).Append("] !== -1)").Append(indent.OpenBlock(1, '{'))
					.Append(indent.String).Append(helper).Append(enameAttrib).Append("(geometry, shader.activeAttribLocations[").Append(enameAttrib).Append(callEnd)
					.Append(indent.String).Append("geometry.uploaded.").Append(enameAttrib).Append(" = true;")
					.Append(indent.CloseBlock(2, '}'));
			}

			foreach (ShaderBase.MeshUniforms u in Enum.GetValues(typeof(ShaderBase.MeshUniforms)))
			{
				string enameUnif = ShaderBase.GetUniformName(u);
				sb.Append(indent.String).Append("if (shader.activeUniformLocations[").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString(u)).Append("] !== -1)").Append(indent.OpenBlock(1, '{'))
					.Append(indent.String).Append(helper).Append(enameUnif).Append(uniformArgs).Append(enameUnif).Append(callEnd)
					.Append(indent.CloseBlock(2, '}'));
			}

			// These calls are unconditional; each helper receives the location, which may be -1
			// when the shader lacks that uniform.
			sb.Append(indent.String).Append(helper).Append("nodeSize").Append(uniformArgs).Append("nodeSize").Append(callEnd)
				.Append(indent.String).Append(helper).Append("lineWidth").Append(uniformArgs).Append("lineWidth").Append(callEnd)
				.Append(indent.String).Append(helper).Append("pointSize").Append(uniformArgs).Append("pointSize").Append(callEnd)
				.Append(indent.String).Append(helper).Append("textureSampler").Append(uniformArgs).Append("textureSampler").Append(callEnd)
				.Append(indent.String).Append(helper).Append("worldMatrix").Append(uniformArgs).Append("worldMatrix").Append(groupEnd)
				.Append(indent.String).Append(helper).Append(material).Append("Ambient").Append(uniformArgs).Append(material).Append('.').Append("Ambient").Append(callEnd)
				.Append(indent.String).Append(helper).Append(material).Append("Diffuse").Append(uniformArgs).Append(material).Append('.').Append("Diffuse").Append(callEnd)
				.Append(indent.String).Append(helper).Append(material).Append("Specular").Append(uniformArgs).Append(material).Append('.').Append("Specular").Append(callEnd)
				.Append(indent.String).Append(helper).Append(material).Append("Emissive").Append(uniformArgs).Append(material).Append('.').Append("Emissive").Append(callEnd)
				.Append(indent.String).Append(helper).Append(material).Append("Color").Append(uniformArgs).Append(material).Append('.').Append("Color").Append(groupEnd)
				.Append(indent.String).Append(helper).Append(light).Append("Color").Append(uniformArgs).Append(light).Append('.').Append("Color").Append(callEnd)
				.Append(indent.String).Append(helper).Append(light).Append("Direction").Append(uniformArgs).Append(light).Append('.').Append("Direction").Append(callEnd)
				.Append(indent.String).Append(helper).Append(light).Append("Position").Append(uniformArgs).Append(light).Append('.').Append("Position").Append(callEnd)
				.Append(indent.String).Append(helper).Append(light).Append("Intensity").Append(uniformArgs).Append(light).Append('.').Append("Intensity").Append(callEnd);

			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("meshGeomUploadFunctions();");
			sb.Append(indent.CloseBlock(2, '}'));
		}

		private int GetShaderIndexForType(ShaderBase.ShaderType type)
		{
			for (int i = 0; i < this.Shaders.Count; ++i)
			{
				if (this.Shaders[i].Type == type)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The script id must equal the name the embedded loader looks up; the source is written
		/// raw so shader characters are not escaped.
		/// </summary>
		private void WriteVertexShader(XmlWriter writer, ShaderBase shader)
		{
			writer.WriteStartElement(WebGLExportConstants.XML_SCRIPT);
			writer.WriteAttributeString(WebGLExportConstants.XML_SCRIPT_ID, shader.VertexShaderName);
			writer.WriteAttributeString(WebGLExportConstants.XML_SCRIPT_TYPE, WebGLExportConstants.XML_SCRIPT_TYPE_X_GPU_VERTEX);

			StringBuilder vertexValues = new StringBuilder();
			// The leading newline starts the shader source on its own line inside the script
			// element.
			vertexValues.Append('\n');

			Indent indent = new Indent(4, "		 ");
			indent.More(2);
			shader.GetVertexShader(vertexValues, indent);

			writer.WriteRaw(vertexValues.ToString());

			writer.WriteFullEndElement();
		}

		private void WriteFragmentShader(XmlWriter writer, ShaderBase shader)
		{
			writer.WriteStartElement(WebGLExportConstants.XML_SCRIPT);
			writer.WriteAttributeString(WebGLExportConstants.XML_SCRIPT_ID, shader.FragmentShaderName);
			writer.WriteAttributeString(WebGLExportConstants.XML_SCRIPT_TYPE, WebGLExportConstants.XML_SCRIPT_TYPE_X_GPU_FRAGMENT);

			StringBuilder fragmentValues = new StringBuilder();
			fragmentValues.Append('\n');

			Indent indent = new Indent(4, "		 ");
			indent.More(2);
			shader.GetFragmentShader(fragmentValues, indent);

			writer.WriteRaw(fragmentValues.ToString());

			writer.WriteFullEndElement();
		}
	}
}
