/*
 * A component whose Update runs every frame and does nothing.
 */
using UnityEngine;

public class NaverSarch : MonoBehaviour
{
    void Update()
    {

    }
}
