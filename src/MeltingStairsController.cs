/*
 * Switches stairs between a melted, harmful state and a cooled, walkable one. Melt deforms the
 * mesh, tints it red, starts particles, turns the collider into a convex trigger on the melted
 * mesh and retags the object "Harmful". Cool reverses the tint, particles, collider mode and tag.
 */
using UnityEngine;

public class MeltingStairsController : MonoBehaviour
{
    SkinnedMeshRenderer stairMesh;
    MeshCollider stairCollider;
    public Mesh meltedStairsMesh;
    ParticleSystem[] particles;
    // Start is called before the first frame update
    void Start()
    {
        // Components are searched in children, so the mesh, collider and particles can sit on
        // child objects.
        stairMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        stairCollider = GetComponentInChildren<MeshCollider>();
        particles = GetComponentsInChildren<ParticleSystem>();
    }

    public void Melt()
    {
        stairMesh.SetBlendShapeWeight(0, 100);
        // Reading .material gives this renderer its own material instance, so only these stairs
        // turn red.
        stairMesh.material.color = Color.red;
        foreach (ParticleSystem p in particles)
        {
            p.Play();
        }
        // Unity mesh colliders can only be triggers when convex, so convex is set before
        // isTrigger.
        stairCollider.convex = true;
        stairCollider.sharedMesh = meltedStairsMesh;
        stairCollider.isTrigger = true;
        stairMesh.gameObject.tag = "Harmful";
        
    }

    public void Cool()
    {
        // Being a trigger marks the melted state; cooling unmelted stairs does nothing and plays
        // no success sound.
        if(!stairCollider.isTrigger)
        {
            return;
        }
        stairMesh.material.color = Color.white;
        foreach (ParticleSystem p in particles)
        {
            p.Stop();
        }
        // isTrigger is cleared before convex, since a concave mesh collider cannot stay a trigger.
        // The blend shape and melted mesh are left in place, so the stairs keep their melted form
        // but become solid.
        stairCollider.isTrigger = false;
        stairCollider.convex = false;
        stairMesh.gameObject.tag = "SpellObject";
        GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
    }
}
