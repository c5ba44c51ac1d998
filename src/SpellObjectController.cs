/*
 * Tracks which elements an object accepts and which states it is in, and reacts when a spell calls
 * one of its public methods. Igniting spawns a fire particle at firePosition, parented to the
 * object. Dousing winds that particle down. Pushing hands motion to the rigidbody. Freezing and
 * electrocuting set flags, and electrocuting also spawns sparks. Each reaction passes a numeric
 * index through ActivateEffects to a sibling ObjectEffects component. The prefabs instantiated by
 * IgniteObject and ElectrocuteObject are loaded in Start. States interact: fire clears iced and
 * wet, freezing clears fire, and an iced object ignores freezing and lightning.
 */
using UnityEngine;

public class SpellObjectController : MonoBehaviour
{
    public bool isFlammable;
    public bool isWaterable;
    public bool isMoveable;
    public bool isAirable;
    public bool isIceable;
    public bool isLightningable;
	
    public bool isOnFire;
    public bool isWet;
    public bool isAired;
    public bool isIced;
    public bool isElectrified;
    public GameObject currSpellParticle;
    public Vector3 firePosition = Vector3.zero;
    public bool onlyTriggerOnce;
    public bool triggerAlways;
    public float fireScale = 1.0f;
    public bool eventMessageSent;
    public bool hideFireParticles;

    private GameObject extFireSpell;
    private GameObject sparkBurst;

    void Start()
    {
        extFireSpell = Resources.Load("Particles/Spell Effects/exti_fire_spell_small") as GameObject;
        sparkBurst = Resources.Load("Particles/Spell Effects/lightning_sparks") as GameObject;
    }

    public void IgniteObject()
    {
        // Only the first ignition spawns a particle, and none when hideFireParticles is set.
        // Repeat calls still set the state and fire the effect.
        if (!isOnFire && !hideFireParticles) 
        {
            GameObject fireSpell = Instantiate(extFireSpell);
            fireSpell.transform.position = transform.TransformPoint(firePosition);
            fireSpell.transform.rotation = transform.rotation;
            fireSpell.transform.parent = transform;
            // Only the width is scaled, and the height is kept; for example, fireScale 2 doubles x
            // and z.
            fireSpell.transform.localScale = Vector3.Scale(fireSpell.transform.localScale, new Vector3(fireScale, 1.0f, fireScale)); 

            currSpellParticle = fireSpell;
        }

        isOnFire = true;

        ActivateEffects(1);

        isIced = false;
        isWet = false;
    }

    public void DouseObject()
    {
        isOnFire = false;
        isWet = true;

        ActivateEffects(2);

        // There are three cases. If the particle has no ParticleController, its children are wound
        // down and it is destroyed after 2 seconds. If it has one, KillSystem is called on it.
        // Otherwise the reference is passed to Destroy.
        if(currSpellParticle && currSpellParticle.GetComponent<ParticleController>() == null)
        {
            foreach (Transform child in currSpellParticle.transform)
            {
                GameObject childNode = child.gameObject;
                if (childNode.GetComponent<ParticleController>())
                {
                    childNode.GetComponent<ParticleController>().KillSystem();
                } else if(childNode.tag == "Deadly")
                {
                    Destroy(childNode);
                }
            }
            Destroy(currSpellParticle, 2);
        }
        else if(currSpellParticle && currSpellParticle.GetComponent<ParticleController>())
        {
            currSpellParticle.GetComponent<ParticleController>().KillSystem();
        }
        else
        {
            Destroy(currSpellParticle);
        }
    }
	
    public void PushObject(Vector3 force) 
    {
        isAired = true;

        Animation objAnimation = GetComponent<Animation>();
        if (objAnimation)
        {
            // Stop animation so we can let the rigidbody handle the motion
            objAnimation.Stop();
        }

        Rigidbody objRigidbody = GetComponent<Rigidbody>();
        if (objRigidbody)
        {
            // A kinematic rigidbody ignores forces, so this must be cleared before the impulse can
            // move the object.
            objRigidbody.isKinematic = false;
            objRigidbody.AddForce(force, ForceMode.Impulse);
        }
		
		ActivateEffects(4);
    }
	
    public void AirObject() 
    {
		// Uses the same index 4 as PushObject, so both spells share one effect.
		ActivateEffects(4);

        isAired = true;
    }
	
	public void FreezeObject() 
    {
		if (isIced){
            return;           
        }
		
        ActivateEffects(5);
		
        isIced = true;
		isOnFire = false;
    }
	
	public void ElectrocuteObject() 
    {
		if (isIced){
            return;           
        }

        // The sparks are not stored in currSpellParticle, so DouseObject and KillParticle leave
        // them in place.
        GameObject sparks = Instantiate(sparkBurst);
        sparks.transform.position = transform.TransformPoint(firePosition);
        sparks.transform.rotation = transform.rotation;
        sparks.transform.parent = transform;
		
        isElectrified = true;
		
        ActivateEffects(6);
    }

    public void Delete()
    {
        Destroy(gameObject);
    }

    public void KillParticle()
    {
        Destroy(currSpellParticle);
    }

    public void ToggleFlammable()
    {
        isFlammable = !isFlammable;
    }

    public void ToggleWaterable()
    {
        isWaterable = !isWaterable;
    }

    public void ToggleAirable()
    {
        isAirable = !isAirable;
    }

    public void ToggleMoveable()
    {
        isMoveable = !isMoveable;
    }

    public void ToggleIceable()
    {
        isIceable = !isIceable;
    }

    public void ToggleLightningable()
    {
        isLightningable = !isLightningable;
    }

    public void ActivateEffects(int spellIndex)
    {
        ObjectEffects effectsScript = gameObject.GetComponent<ObjectEffects>();
        if (effectsScript)
        {
            // eventMessageSent is set after every call, even when onlyTriggerOnce is false. An
            // object that fired once and later turns onlyTriggerOnce on will then send nothing
            // more.
            if (onlyTriggerOnce)
            {
                if (!eventMessageSent)
                {
                    effectsScript.ActivateEffect(spellIndex);
                }
            }
            else
            {
                effectsScript.ActivateEffect(spellIndex);
            }
            eventMessageSent = true;
        }
    }
}
