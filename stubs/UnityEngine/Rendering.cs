// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Shader, Texture, Texture2D and Font (Unity engine API); nothing is drawn, values are held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null when no
		/// shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			m_name = source.m_name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object { }

	// material: an instance of the shared one, made for this renderer on first use
	public class Renderer : Component
	{
		Material[] m_sharedMaterials = new Material[0];
		[NonSerialized] List<Material> m_owned = new List<Material>();

		public Material sharedMaterial
		{
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set
			{
				if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[1];
				m_sharedMaterials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_sharedMaterials.Clone(); }
			set { m_sharedMaterials = (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (m_sharedMaterials.Length == 0) return null;
				return instance(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_sharedMaterials.Length; i++) instance(i);
				return (Material[])m_sharedMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material instance(int i)
		{
			Material m = m_sharedMaterials[i];
			if (m == null || m_owned.Contains(m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			m_owned.Add(copy);
			m_sharedMaterials[i] = copy;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
