/*
 * Turns a ScaleType into x and y factors from the ratio of VirtualScreen to the given size:
 * LetterBox takes the smaller ratio, ZoomEven the larger, FullScreen each axis alone, other values
 * (1,1). Example: 1000×500 against 500×500 gives (1,1), (2,2), (2,1).
 */
using UnityEngine;

namespace Cydetec{

	public static class ScaleExtension
	{
		public static Vector2 GetScale(this ScaleType scale, float width, float height)
		{
			var scaleValue = new Vector2(1, 1);
			switch (scale) {
			case ScaleType.LetterBox:
				scaleValue *= 
					Mathf.Min(VirtualScreen.Width / width, VirtualScreen.Height / height);
				break;
			case ScaleType.ZoomEven:
				scaleValue *= 
					Mathf.Max(VirtualScreen.Width / width, VirtualScreen.Height / height);
				break;
			case ScaleType.FullScreen:
				scaleValue = new Vector2(
					VirtualScreen.Width / width,
					VirtualScreen.Height / height
				);
				break;
			}
			
			return scaleValue;
		}
	}
}
