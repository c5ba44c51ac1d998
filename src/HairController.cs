/*
 * Runs the hair puzzle as an effect sequence: fire, then water, then air, then lightning. Each
 * spell method checks and updates the shared state flags and swaps blend shapes on the hair mesh.
 * Each method can send a numbered reaction to the dialogue object. Fire resets the chain, and
 * lightning at the end of it removes the magic walls.
 */
using UnityEngine;

public class HairController : MonoBehaviour
{
    bool onFire;
    bool watered;
    bool aired;
    bool lightninged;
    bool movedAcrossWall;
    bool runningInCircles;
    public GameObject hairNPC;
    public GameObject dialogueObject;
    public GameObject[] magicWalls;
    public GameObject player;
    /// <summary>
    /// Blend shape indices follow the effect that raises them: index 0 for water, 2 for air, 1 for
    /// lightning.
    /// </summary>
    float OGYScale;

    SkinnedMeshRenderer hairMesh;

    void Awake()
    {
        hairMesh = gameObject.GetComponent<SkinnedMeshRenderer>();
    }

    public void FlameHair()
    {
        hairNPC.SendMessage("PlaySound");
        dialogueObject.SendMessage("RespondToEffect", 1);
        // Moving the NPC and the success sound happen only on the first flame.
        if (!movedAcrossWall)
        {
            hairNPC.SendMessage("GoToTarget");
            movedAcrossWall = true;
            player.SendMessage("PlayPuzzleStepSuccess");
        }

        // Fire clears whatever shape an earlier effect raised and restarts the sequence from the
        // beginning.
        if (aired || watered || lightninged)
        {
            hairMesh.SetBlendShapeWeight(1, 0);
            hairMesh.SetBlendShapeWeight(2, 0);
            hairMesh.SetBlendShapeWeight(0, 0);
        }

        onFire = true;
        watered = false;
        aired = false;
        lightninged = false;
    }

    public void WaterHair()
    {
        // Water after air or lightning falls back to the watered shape; water after fire is the
        // step that counts as progress.
        if (aired || lightninged)
        {
            hairMesh.SetBlendShapeWeight(1, 0);
            hairMesh.SetBlendShapeWeight(2, 0);
            hairMesh.SetBlendShapeWeight(0, 100);
        }
        else if (onFire)
        {
            hairMesh.SetBlendShapeWeight(0, 100);
            player.SendMessage("PlayPuzzleStepSuccess");
        }
        // This clears fire and air but leaves lightninged as it was.
        onFire = false;
        watered = true;
        aired = false;
        dialogueObject.SendMessage("RespondToEffect", 2);
    }

    public void AirHair()
    {
        // Air counts only directly after water: watered, not burning, and not yet aired or struck.
        if (!onFire && watered && !aired && !lightninged)
        {
            player.SendMessage("PlayPuzzleStepSuccess");
            aired = true;
            dialogueObject.SendMessage("RespondToEffect", 3);
            hairMesh.SetBlendShapeWeight(0, 0);
            hairMesh.SetBlendShapeWeight(2, 100);
        }
    }

    public void LightningHair()
    {
        // Final step: requires water then air, and plays the full puzzle success rather than a
        // step success.
        if (!onFire && watered && aired && !lightninged)
        {
            player.SendMessage("PlayPuzzleSuccess");
            lightninged = true;
            dialogueObject.SendMessage("RespondToEffect", 4);
            hairMesh.SetBlendShapeWeight(2, 0);
            hairMesh.SetBlendShapeWeight(1, 100);
            foreach (GameObject m in magicWalls)
            {
                // Skips walls that are unassigned or already destroyed.
                if (m)
                {
                    m.SendMessage("Delete");
                }
            }
        }
    }
}
