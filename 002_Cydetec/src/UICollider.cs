/*
 * Factories that build a bare positioned view whose GameObject carries a w by h box collider, a
 * sphere collider of the given radius, or no collider at all.
 */
using UnityEngine;

namespace Cydetec
{
	public class UICollider : UIView
	{
		public static UICollider CreateBoxCollierView(float x, float y, float z, float w, float h)
		{
			GameObject go = new GameObject("UICollider");
			UICollider col = go.AddComponent<UICollider>();
			col.SetPosition(x, y, z);
			ObjectUtils.CreateCollider(go, w, h);
			
			return col;
		}
		
		public static UICollider CreateSphereCollierView(float x, float y, float z, float radius)
		{
			GameObject go = new GameObject ("UICollider");
			UICollider col = go.AddComponent<UICollider>();
			col.SetPosition(x, y, z);
			ObjectUtils.CreateSphereCollider(go, radius);
			return col;
		}

		/// <summary>
		/// Positions the view without adding any collider.
		/// </summary>
		public static UICollider CreateEmptyCollierView(float x, float y, float z)
		{
			GameObject go = new GameObject ("UICollider");
			UICollider col = go.AddComponent<UICollider>();
			col.SetPosition (x, y, z);
			return col;
		}
	}
}
