// Stand-in for TextMesh Pro (TMPro): a 3D text component. It only holds what the scripts set and
// the player's renderer reads: the text, its colour, font, material and size.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		[SerializeField] private string m_text = string.Empty;
		[SerializeField] private Color m_color = Color.white;
		[SerializeField] private TextMeshProFont m_font;
		[SerializeField] private Material m_sharedMaterial;
		[SerializeField] private float m_fontSize = 36f;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>Setting a font also takes that font's material, as a new font brings its own.</summary>
		public TextMeshProFont font
		{
			get { return m_font; }
			set
			{
				m_font = value;
				if (value != null) m_sharedMaterial = value.material;
			}
		}

		public Material fontSharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}
	}
}
