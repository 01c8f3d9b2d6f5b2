using UnityEngine;
using System;

namespace UserInterface
{
	/// <summary>
	/// A menu image: its texture and the size it is drawn at on this screen (see TextureUtils.fixImage2D).
	/// </summary>
	[Serializable]
	public class Image2D
	{
		public Texture2D texture;
		public float width;
		public float height;
	}
}
