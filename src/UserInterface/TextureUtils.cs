using UnityEngine;

namespace UserInterface
{
	/// <summary>
	/// Scales the menu, laid out for one design resolution, to the screen it runs on.
	/// </summary>
	public static class TextureUtils
	{
		public const int designWidth=1280;
		public const int designHeight=720;
		public static bool needFixTexture;
		
		public static void verifyResolution()
		{
			needFixTexture=Screen.width!=designWidth || Screen.height!=designHeight;
		}
		
		public static float eW(float v)
		{
			return needFixTexture?v*Screen.width/designWidth:v;
		}
		
		public static float eH(float v)
		{
			return needFixTexture?v*Screen.height/designHeight:v;
		}
		
		/// <summary>
		/// Sizes the image from its texture, drawn at design resolution.
		/// </summary>
		public static void fixImage2D(Image2D image)
		{
			image.width=eW(image.texture.width);
			image.height=eH(image.texture.height);
		}
	}
}
