/*
 * ActivateEffect takes a 1-based index, so 1 runs possibleEffects[0]. It sends each effect's
 * message to its target only if that target is active, and a messageParam of -1 means the message
 * is sent with no argument.
 */
using UnityEngine;

public class ObjectEffects : MonoBehaviour
{
	public EffectSequence[] possibleEffects;

	public void ActivateEffect(int effectIndex)
    {
		foreach(Effect ef in possibleEffects[effectIndex - 1].effects)
        {

			if (ef.messageParam == -1)
			{
				if (ef.gameObject && ef.gameObject.activeSelf)
				{
					ef.gameObject.SendMessage(ef.message);
				}
			}
			else
			{
				if (ef.gameObject && ef.gameObject.activeSelf)
				{
					ef.gameObject.SendMessage(ef.message, ef.messageParam);
				}
			}
		}
		
	}
}
