using UnityEngine;

public class GameController : MonoBehaviour {

	public int numCoins;

	public static GameController gController;

	void Awake(){

		// Game controller starter code
		if (gController == null) {
			
			DontDestroyOnLoad (gameObject);
			gController = this;

		} else if (gController != this) {
			Destroy (gameObject);
		}
	}
}
