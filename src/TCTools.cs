/*
 * Sizes a BoxCollider to match a GameObject's sprite. A SpriteRenderer is tried first, then a
 * TBNode's renderer, and failing both the node's stored size and anchor are used.
 */
using UnityEngine;

namespace WelreNia
{
	 public static class TCTools
	 {
		public static void AddWidgetCollider (GameObject go)
		{
			// Behaviour by existing collider: a BoxCollider is resized, any other collider is left
			// untouched, and with none a trigger BoxCollider is added.
			if (go != null)
			{
				Collider coll = go.GetComponent<Collider>();
				BoxCollider box = (coll as BoxCollider);

				if (box != null)
				{
					UpdateSpriteCollider(box);
					return;
				}
				else if( coll != null )
				{
					return;
				}
				// We want to be able to move the collider, so we can't store it on the child gameobject.
				box = go.AddComponent<BoxCollider>();
				box.isTrigger = true;

				UpdateSpriteCollider(box);
			}
		}

		// Update the widget's collider's dimensions after its drawing region has changed.
		public static void UpdateSpriteCollider (GameObject go)
		{
			if (go != null)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				
				if (box != null)
				{
					UpdateSpriteCollider(box);
					return;
				}
			}
		}
		
		public static void UpdateSpriteCollider (BoxCollider box)
		{
			if (box != null)
			{
				GameObject go = box.gameObject;
				SpriteRenderer rend = go.GetComponent<SpriteRenderer>();
				
				UpdateSpriteRendererCollider(box,rend);
				
				// Try the node's sprite renderer, otherwise size the collider from the node
				TBNode node = go.GetComponent<TBNode>();
				
				// When a TBNode is present and its renderer cannot size the box, the node's size
				// replaces any sizing done from the GameObject's own renderer above.
				if (node != null && !UpdateSpriteRendererCollider(box,node.spriteRenderer) )
				{
					
					Vector3 boxOffset = new Vector3(node.originalSize.x * (0.5f - node.originalAnchor.x),
					                                node.originalSize.y * (0.5f - node.originalAnchor.y),
					                                0.5f);
					box.center = boxOffset;
					box.size = new Vector2(node.originalSize.x,node.originalSize.y);
				}
			}
		}
		
		public static bool UpdateSpriteRendererCollider (BoxCollider box, SpriteRenderer renderer)
		{
			if( renderer != null && renderer.sprite != null)
			{
				// Pivot in pixels is divided by the rect size to give a 0 to 1 centre. For
				// example, a 100x50 rect with pivot (50,0) gives (0.5,0), so the box centre moves
				// up half the bounds height and covers the sprite above its bottom pivot.
				var spriteCenter = new Vector2(renderer.sprite.pivot.x / renderer.sprite.rect.width,
				                      renderer.sprite.pivot.y / renderer.sprite.rect.height);
				Vector3 boxOffset = new Vector3(renderer.bounds.size.x * (0.5f - spriteCenter.x),
				                                renderer.bounds.size.y * (0.5f - spriteCenter.y),
				                                0.5f);
				box.center = boxOffset;
				// The Vector2 size converts to a Vector3 with z 0.
				box.size = new Vector2(renderer.bounds.size.x, renderer.bounds.size.y);
				return true;
			}
			return false;
		}
	}
}
