// Stand-in for TextMeshPro (TMPro), headless: text settings and a line-count based bounds.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft, Top, TopRight, MidlineLeft, Center, MidlineRight, BottomLeft, Bottom, BottomRight }

	[Serializable]
	public class TextContainer
	{
		public float width, height;
	}

	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
		public float fontSize = 36, characterSpacing, lineSpacing;
		public TextAlignmentOptions alignment;
		public bool enableWordWrapping = true;
		public int sortingOrder;
		public TextContainer textContainer = new TextContainer();
		Bounds box;

		public Bounds bounds { get { return box; } }

		// lines = explicit breaks plus word wrapping at textContainer.width; line height from fontSize
		public void ForceMeshUpdate()
		{
			// Line height and character width here are fixed multiples of fontSize, unlike
			// TextMeshPro, which measures the font's glyphs; bounds change only when this method
			// runs.
			float line = fontSize * 0.1f * (1 + lineSpacing / 100f), cw = fontSize * 0.05f * (1 + characterSpacing / 100f);
			int perLine = enableWordWrapping && textContainer.width > 0 ? Math.Max(1, (int)(textContainer.width / cw)) : int.MaxValue;
			int lines = 0;
			foreach (string para in Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n'))
			{
				int len = 0;
				lines++;
				foreach (string w in para.Split(' '))
				{
					if (len > 0 && len + 1 + w.Length > perLine) { lines++; len = 0; }
					len += (len > 0 ? 1 : 0) + w.Length;
					while (len > perLine) { lines++; len -= perLine; }
				}
			}
			box = new Bounds(new Vector3(textContainer.width, (text ?? "").Length == 0 ? 0 : lines * line, 0));
		}
	}
}
