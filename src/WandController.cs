/*
 * Shows the wand by turning on the child object named wand when EnableWand is called.
 */
using UnityEngine;

public class WandController : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void EnableWand()
    {
        transform.FindChild("wand").gameObject.SetActive(true);
    }
}
