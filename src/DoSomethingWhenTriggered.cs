/*
 * Sets off effect 1 on this object's ObjectEffects when a Player-tagged collider enters the
 * trigger. The first entry always fires it, and later entries fire it only if onlyTriggerOnce is
 * off.
 */
using UnityEngine;

public class DoSomethingWhenTriggered : MonoBehaviour
{
    public bool eventMessageSent;
    public bool onlyTriggerOnce = true;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ObjectEffects myEffect = gameObject.GetComponent<ObjectEffects>();
            if (myEffect)
            {
                if (onlyTriggerOnce)
                {
                    if (!eventMessageSent)
                    {
                        myEffect.ActivateEffect(1);
                    }
                }
                else
                {
                    myEffect.ActivateEffect(1);
                }
                // The flag is set after every Player entry, but it only changes behaviour when
                // onlyTriggerOnce is on. If there is no ObjectEffects component, it stays unset.
                eventMessageSent = true;
            }
        }
    }
}
