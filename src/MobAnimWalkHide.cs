/*
 * Runs the animator only while the renderer is visible, pausing animation otherwise.
 */
using UnityEngine;

public class MobAnimWalkHide : MonoBehaviour
{
   [SerializeField] private Animator anim;
    void OnBecameVisible()
    {
        anim.enabled = true; 
    }
    void OnBecameInvisible()
    {
        anim.enabled = false;
    }
}
