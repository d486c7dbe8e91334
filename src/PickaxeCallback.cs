/*
 * Plays the assigned particle effect each time OnPick is called.
 */
using UnityEngine;


public class PickaxeCallback : MonoBehaviour
{
    public ParticleSystem firework;

    public void OnPick()
    {
        firework.Play();
    }
}
