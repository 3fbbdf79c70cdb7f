/*
 * A component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class SoundToggleController : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
