/*
 * Breaks an ore rock with pickaxe hits counted in hitsLeft; each hit plays a pitch-varied clip.
 * When the count runs out, it removes the rock's collider and first child and spawns three swords
 * at its position.
 */
using UnityEngine;

public class OreController : MonoBehaviour
{
    public GameObject swordPrefab;
    public AudioClip pickaxeSound;
    public AudioSource audioSource;
    public int hitsLeft = 3;
    // Start is called before the first frame update
    void Start()
    {
        // Loading from Resources here replaces any prefab assigned in the inspector.
        swordPrefab = Resources.Load<GameObject>("Props/Forge/Sword");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);
        // Any entering object whose name contains "Pickaxe" counts as one hit, however it got
        // there.
        if (other.gameObject.name.Contains("Pickaxe"))
        {
            Debug.Log("pickaxe sound");
            audioSource.clip = pickaxeSound;
            PlayerSoundController.PlayRandomPitch(audioSource, 1.0f, 0.05f);
            hitsLeft--;
            // With the default of 3, the third hit breaks the rock. Hits after that go negative
            // and would spawn three more swords while a trigger collider remains.
            if(hitsLeft <= 0)
            {
                Destroy(GetComponent<MeshCollider>());
                Destroy(transform.GetChild(0).gameObject);
                Instantiate(swordPrefab, transform.position, transform.rotation);
                Instantiate(swordPrefab, transform.position, transform.rotation);
                Instantiate(swordPrefab, transform.position, transform.rotation);
            }
        }
    }
}
