/*
 * Sets or clears the texture on each atlas's replacement material. Loading reads it from Resources
 * at "Atlases/" plus the replacement's name, and unloading then lets Unity release unused assets.
 */
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Load and unload background and current atlases
	/// </summary>
	public class AtlasResourcesLoader : TBBase 
	{
		public UIAtlas[] atlases;
		
		[ContextMenu("LoadAtlas")]
		public void LoadAtlasResources()
		{
			foreach(UIAtlas atlas in atlases)
			{
				string path = "Atlases/" + atlas.replacement.name;
				Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
				atlas.replacement.spriteMaterial.mainTexture = texture;
			}
		}
		
		
		[ContextMenu("UnloadAtlas")]
		public void UnloadAtlasResources()
		{
			foreach(UIAtlas atlas in atlases)
			{
				atlas.replacement.spriteMaterial.mainTexture = null;
			}
			// Runs after the loop, once the materials no longer reference the textures.
			Resources.UnloadUnusedAssets();
		}
	}
}
