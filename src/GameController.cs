/*
 * Keeps one controller alive across scene loads and destroys later duplicates; when advancing, it
 * saves numCoins under the next scene's key, which FinalSceneController reads back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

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

	public void LoadNextLevel(){
		int next = SceneManager.GetActiveScene().buildIndex + 1;
		PlayerPrefs.SetInt("scene" + next + "Coins", numCoins);
		SceneManager.LoadScene(next);
	}
}
