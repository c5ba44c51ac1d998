/*
 * An ordered list of Effect messages; World.Effects puts one per index into possibleEffects.
 */
using UnityEngine;

[System.Serializable]
public class EffectSequence
{
    public Effect[] effects;
}
