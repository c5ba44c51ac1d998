/*
 * Animates a group of tentacles that rise from the ground, strike, freeze into ice and die. Awake
 * tweens every child with a SkinnedMeshRenderer upward and tilts it, plays the audio, and
 * schedules Attack half a second later. Attack and Die only set flags. Update then drives the
 * blend shapes each frame, shape 1 for the strike and shape 0 for the death, until the weight
 * passes 100. Freezing swaps the material and retags each child, so it counts as a spell object
 * instead of a harmful one.
 */
using System.Collections;
using UnityEngine;

public class TentaclesController : MonoBehaviour
{
    public Material iceMaterial;
    public Material tentacleMaterial;
    public GameObject tentacleCollider;
    public bool frozen = false;
    public bool attacking = false;
    public bool dying = false;

    public void Awake()
    {
        foreach (Transform tentacle in transform)
        {
            SkinnedMeshRenderer tentacleMesh = tentacle.GetComponent<SkinnedMeshRenderer>();

            if (tentacleMesh)
            {

                Hashtable rotateArgs = new Hashtable();
                rotateArgs.Add("amount", new Vector3(30, 0, 0));
                rotateArgs.Add("time", 1.0f);
                rotateArgs.Add("islocal", true);
                iTween.RotateAdd(tentacle.gameObject, rotateArgs);

                Hashtable moveArgs = new Hashtable();
                moveArgs.Add("amount", new Vector3(0, 15, 0));
                moveArgs.Add("time", .5f);
                moveArgs.Add("islocal", true);
                iTween.MoveBy(tentacle.gameObject, moveArgs);
            }
        }

        GetComponent<AudioSource>().Play();
        // Invoke calls the method by name, so renaming Attack would silently stop the strike.
        Invoke("Attack", .5f);
    }

    public void Update()
    {
        // attacking is checked first, so the death animation waits until the strike has finished.
        if (attacking)
        {
            AnimateAttack();
        }
        else if (dying)
        {
            AnimateDie();
        }
    }

    public void Attack()
    {
        attacking = true;
    }

    private void AnimateAttack()
    {
        foreach (Transform tentacle in transform)
        {
            SkinnedMeshRenderer tentacleMesh = tentacle.GetComponent<SkinnedMeshRenderer>();

            if (tentacleMesh)
            {
                float strikeWeight = tentacleMesh.GetBlendShapeWeight(1);
                // At 100 per second the strike weight passes 100 in about one second; the flag
                // clears as soon as any one tentacle passes it.
                float weightStep = Time.deltaTime * 100;

                tentacleMesh.SetBlendShapeWeight(1, strikeWeight + weightStep);

                if (strikeWeight > 100)
                {
                    attacking = false;
                }
            }
        }
    }

    private void AnimateDie()
    {
        foreach (Transform tentacle in transform)
        {
            SkinnedMeshRenderer tentacleMesh = tentacle.GetComponent<SkinnedMeshRenderer>();

            if (tentacleMesh)
            {
                float deathWeight = tentacleMesh.GetBlendShapeWeight(0);
                float strikeWeight = tentacleMesh.GetBlendShapeWeight(1);
                // Twice as fast as the strike: shape 0 grows and shape 1 shrinks by 200 per
                // second, which takes about half a second at a steady frame rate.
                float weightStep = Time.deltaTime * 200;

                tentacleMesh.SetBlendShapeWeight(0, deathWeight + weightStep);
                tentacleMesh.SetBlendShapeWeight(1, strikeWeight - weightStep);

                if (deathWeight > 100)
                {
                    dying = false;
                }
            }
        }
    }

    public void Freeze()
    {
        frozen = true;
        foreach (Transform tentacle in transform)
        {
            // Every child is retagged, including children without a mesh.
            tentacle.tag = "SpellObject";
            SkinnedMeshRenderer tentacleMesh = tentacle.GetComponent<SkinnedMeshRenderer>();
            if (tentacleMesh)
            {
                tentacleMesh.material = iceMaterial;
            }
        }
    }

    public void UnFreeze()
    {
        if (frozen)
        {
            frozen = false;
            foreach (Transform tentacle in transform)
            {
                tentacle.tag = "Harmful";
                SkinnedMeshRenderer tentacleMesh = tentacle.GetComponent<SkinnedMeshRenderer>();
                if (tentacleMesh)
                {
                    tentacleMesh.material = tentacleMaterial;
                }
            }
        }
    }

    public void Die()
    {
        // tentacleCollider is destroyed here, so this check lets Die run its effects only once.
        if (tentacleCollider)
        {
            GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
            Destroy(tentacleCollider);
            dying = true;
        }
    }
}
