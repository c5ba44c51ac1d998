/*
 * One message that ObjectEffects sends to a scene object. A messageParam of -1 sends no argument.
 */
using UnityEngine;

[System.Serializable]
public class Effect
{
    public GameObject gameObject;
    public string message;
    public float messageParam = -1;
}
