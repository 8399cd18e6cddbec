/*
 * A UI Text that draws quad tags as sprite images and shows link tags as blue, clickable text.
 * Whenever vertices are marked dirty, UpdateQuadImage rebuilds the output text through
 * GetOutputText, which also records each link's vertex range, and assigns one pooled Image to each
 * quad tag. OnPopulateMesh then builds the mesh from that output text, moves each Image onto its
 * quad and measures a box for each line of every link. OnPointerClick tests the pointer against
 * those boxes and raises onHrefClick with the link's href value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using UnityEngine.Events;
using System.Text.RegularExpressions;
using System.Globalization;

public class TextPic : Text,IPointerClickHandler
{
    /// <summary>
    /// Captures the sprite name and a numeric size, which may end in a percent sign, from each quad
    /// tag.
    /// </summary>
    private static readonly Regex s_Regex = new Regex(@"<quad name=(.+?) size=(\d*\.?\d+%?) width=(\d*\.?\d+%?) />", RegexOptions.Singleline);
	[Serializable]
	public class HrefClickEvent : UnityEvent<string> { }
	/// <summary>
	/// Text with link tags replaced; UpdateQuadImage sets it and OnPopulateMesh hands it to the
	/// base mesh builder.
	/// </summary>
	private string m_OutputText;
	/// <summary>
	/// Reusable child Images: entry n serves the nth quad tag, and entries past the quad count are
	/// disabled.
	/// </summary>
	private readonly List<Image> m_ImagesPool = new List<Image>();
	/// <summary>
	/// For each quad tag, the mesh index of its last vertex; UpdateQuadImage fills it and
	/// OnPopulateMesh empties it after use.
	/// </summary>
	private readonly List<int> m_ImagesVertexIndex = new List<int>();

	/// <summary>
	/// Hyperlink parsed from an &lt;a href=...&gt; tag and its clickable areas.
	/// </summary>
	private class HrefInfo
	{
		/// <summary>
		/// First and last vertex indices of the link text, at four vertices per character.
		/// </summary>
		public int         startIndex;
		public int         endIndex;
		public string      name;
		/// <summary>
		/// One rectangle per rendered line of the link, in the text's local space.
		/// </summary>
		public readonly List<Rect> boxes = new List<Rect>();
	}
	/// <summary>
	/// Shared by every instance, so GetOutputText clears it before each use.
	/// </summary>
	private static readonly StringBuilder s_TextBuilder = new StringBuilder();

	private static readonly Regex s_HrefRegex =
		new Regex(@"<a href=([^>\n\s]+)>(.*?)(</a>)", RegexOptions.Singleline);

	private readonly List<HrefInfo> m_HrefInfos = new List<HrefInfo>();

	[SerializeField]
	private HrefClickEvent m_OnHrefClick = new HrefClickEvent();

	/// <summary>
	/// Refreshing the quad images here keeps m_OutputText and the vertex indices current before the
	/// next mesh rebuild.
	/// </summary>
	public override void SetVerticesDirty()
	{
		base.SetVerticesDirty();
		UpdateQuadImage();
	}

	/// <summary>
	/// Places an image for each quad tag in the text.
	/// </summary>
	protected void UpdateQuadImage()
	{
        m_OutputText = GetOutputText();
		m_ImagesVertexIndex.Clear();
		foreach (Match match in s_Regex.Matches(m_OutputText) ) {
			var index = match.Index;
			// Each character has four vertices, so a quad tag at index 5 has its last vertex at 5
			// * 4 + 3 = 23.
			var endIndex = index * 4 + 3;
			m_ImagesVertexIndex.Add(endIndex);

			// Pool entries whose Image was destroyed are dropped, and an empty pool is refilled
			// from existing child Images.
			m_ImagesPool.RemoveAll(image => image == null);
			if (m_ImagesPool.Count == 0)
			{
				GetComponentsInChildren<Image>(m_ImagesPool);
			}
			// When there are more quads than pooled Images, a default Image is created under this
			// text with zero offset, no rotation and unit scale.
			if (m_ImagesVertexIndex.Count > m_ImagesPool.Count)
			{
				var resources = new DefaultControls.Resources();
                var go = DefaultControls.CreateImage(resources);
				go.layer = gameObject.layer;
                var rt = go.transform as RectTransform;
				if (rt)
				{
					rt.SetParent(rectTransform);
                    rt.localPosition = Vector3.zero;
                    rt.localRotation = Quaternion.identity;
                    rt.localScale = Vector3.one;
				}
				m_ImagesPool.Add(go.GetComponent<Image>());
			}
			
			var spriteName = match.Groups[1].Value;
			// A trailing percent sign, which the pattern allows, is dropped before the size is read.
			var size = float.Parse(match.Groups[2].Value.TrimEnd('%'), CultureInfo.InvariantCulture);

			// Entry Count - 1 is the image for the quad just matched.
			var img = m_ImagesPool[m_ImagesVertexIndex.Count - 1];

			// The sprite is loaded from Resources only when its name has changed.
			if (img.sprite == null || img.sprite.name != spriteName)
			{
				img.sprite = Resources.Load<Sprite>(spriteName);
			}

			// The image is square, with the parsed size on each side.
			img.rectTransform.sizeDelta = new Vector2(size, size);
            img.enabled = true;
		}
        // Images left over from earlier text with more quads are hidden, not destroyed.
        for (int i = m_ImagesVertexIndex.Count; i < m_ImagesPool.Count; ++i)
		{
			if (m_ImagesPool[i])
				m_ImagesPool[i].enabled =false;
		}
    }
	

	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		// Build the mesh from the parsed text
		var orignText = m_Text;
		// The base class renders m_Text, so the swap makes it render the link-free text, while the
		// restore leaves the text property with its tags.
		m_Text = m_OutputText;
		base.OnPopulateMesh(toFill);
		
		// Restore the raw text
		m_Text = orignText;

		UIVertex vert = new UIVertex();

		// Position each image at its quad and collapse the quad's vertices
		for (int i = 0; i < m_ImagesVertexIndex.Count; i++)
		{
			var endIndex = m_ImagesVertexIndex[i];
			var rt = m_ImagesPool[i].rectTransform;
			var size = rt.sizeDelta;

			// Quads whose vertices the mesh builder did not produce are skipped, and their images
			// stay where they were.
			if (endIndex < toFill.currentVertCount)
			{

				toFill.PopulateUIVertex(ref vert, endIndex);
				// The image is centred half its size to the right of and above the quad's last
				// vertex.
				rt.anchoredPosition = new Vector2(vert.position.x+size.x/2, vert.position.y + size.y/2);

				// Vertices endIndex-2 to endIndex are moved onto vertex endIndex-3, so the quad
				// glyph shrinks to a point and only the image shows.
				toFill.PopulateUIVertex(ref vert, endIndex - 3);
				var pos = vert.position;
				for (var m = endIndex; m > endIndex - 3; m--)
				{
					toFill.PopulateUIVertex(ref vert, endIndex);
					vert.position = pos;
					toFill.SetUIVertex(vert, m);
				}
			}
		}

		if (m_ImagesVertexIndex.Count != 0)
		{
			// After this clear, a rebuild not preceded by UpdateQuadImage moves no images and
			// collapses no quads.
			m_ImagesVertexIndex.Clear();
		}

		// Compute the clickable boxes of each hyperlink
		foreach (var hrefInfo in m_HrefInfos)
		{
			hrefInfo.boxes.Clear();
			// Links whose first vertex lies beyond the generated mesh get no boxes.
			if (hrefInfo.startIndex >= toFill.currentVertCount)
			{
				continue;
			}

			toFill.PopulateUIVertex(ref vert, hrefInfo.startIndex);
			var pos = vert.position;
			// Each box starts as a zero-size bounds at the link's first vertex and grows until a
			// vertex falls to its left.
			var bounds = new Bounds(pos, Vector3.zero);
			for (var i = hrefInfo.startIndex; i < hrefInfo.endIndex; i++)
			{
				if (i >= toFill.currentVertCount)
				{
					break;
				}

				toFill.PopulateUIVertex(ref vert, i);
				pos = vert.position;
				if (pos.x < bounds.min.x) // A new line starts a new box.
				{
					hrefInfo.boxes.Add(new Rect(bounds.min, bounds.size));
					bounds = new Bounds(pos, Vector3.zero);
				}
				else
				{
					bounds.Encapsulate(pos); // Extend the current box.
				}
			}
			// The box still being built when the loop ends is always added, so each measured link
			// has at least one box.
			hrefInfo.boxes.Add(new Rect(bounds.min, bounds.size));
		}
    }

	/// <summary>
	/// Raised with the href value when a hyperlink is clicked.
	/// </summary>
	public HrefClickEvent onHrefClick
	{
		set { m_OnHrefClick = value; }
		get { return m_OnHrefClick; }
	}


	/// <summary>
	/// Replaces hyperlink tags with colored text and records their positions.
	/// </summary>
	/// <returns>The text to render.</returns>
	protected string GetOutputText() {
		s_TextBuilder.Length = 0;
		m_HrefInfos.Clear();
		
		int indexText = 0;
		
		// Text between and after matches is copied unchanged, and each link becomes its inner text
		// wrapped in a blue color tag.
		foreach(Match match in s_HrefRegex.Matches(text)) {
			s_TextBuilder.Append(text.Substring(indexText,match.Index-indexText));

			s_TextBuilder.Append("<color=#1A0DAB>");

			Group group = match.Groups[1];
			
			// The indices are taken after the color tag is appended, so they point at the link
			// text itself: with 20 characters already built and link text of length 3, startIndex
			// is 80 and endIndex is (20 + 3 - 1) * 4 + 3 = 91.
			HrefInfo hrefInfo = new HrefInfo {
					                startIndex = s_TextBuilder.Length *4,
					                endIndex = (s_TextBuilder.Length + match.Groups[2].Length-1) * 4 +3,
					                name = group.Value
			};
			m_HrefInfos.Add(hrefInfo);
			s_TextBuilder.Append(match.Groups[2].Value);

			s_TextBuilder.Append("</color>");
			// Copying resumes right after the closing tag.
			indexText = match.Index + match.Length;
		}
		
		s_TextBuilder.Append(text.Substring(indexText,text.Length-indexText));
		
		return s_TextBuilder.ToString();
	}


	// Invokes the click event for the hyperlink under the pointer
	public void OnPointerClick(PointerEventData eventData) {
		Vector2 lp;
		// The screen point is converted into this text's local space, the same space as the stored
		// boxes.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out lp);
		
		foreach(var hrefInfo in m_HrefInfos) {
			var boxes = hrefInfo.boxes;
			// The first box that contains the point wins, and the event fires once with that
			// link's href value.
			for (var i = 0; i < boxes.Count; ++i) {
				if (boxes[i].Contains(lp)) {
					m_OnHrefClick.Invoke(hrefInfo.name);
					return;
				}
			}
		}
	}
}
