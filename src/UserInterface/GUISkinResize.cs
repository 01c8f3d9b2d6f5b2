using UnityEngine;
using System;

namespace UserInterface
{
	/// <summary>
	/// Design-resolution font sizes for a skin: sizes[0] is the label font, sizes[j] is customStyles[j-1].
	/// </summary>
	[Serializable]
	public class GUISkinResize
	{
		public GUISkin skin;
		public int[] sizes;
	}
}
