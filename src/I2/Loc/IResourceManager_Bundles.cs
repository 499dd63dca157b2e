/*
 * Loads an asset of the requested type from a bundle by path; Object resolves to
 * UnityEngine.Object here.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		Object LoadFromBundle(string path, System.Type assetType);
	}
}
