// Stand-in for TextMesh Pro (TMPro): a font asset. It holds a name and the font's default material.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProFont
	{
		public string name;
		public Material material;
	}
}
