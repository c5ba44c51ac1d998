using UnityEngine;

public static class GameObjectExtension {

	/// <summary>
	/// Sets the layer of the target object and all children recursively.
	/// </summary>
	/// <param name="gameobject">Game object.</param>
	/// <param name="layer">Layer.</param>
	public static void SetLayerRecursively(this GameObject gameobject, int layer) {
		gameobject.layer = layer;
		foreach(Transform t in gameobject.transform) {
			t.gameObject.SetLayerRecursively(layer);
		}
	} 

}
