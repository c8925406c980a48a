// Stand-in for the engine's assets: TextAsset, Texture, Texture2D and Material. No pixels.
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public byte[] bytes { get { return data; } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
