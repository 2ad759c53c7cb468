/*
 * Groups an audio clip with two float settings, serializable for Inspector editing.
 */
using UnityEngine;

[System.Serializable]
public class Sonido
{
    public AudioClip clip;
    public float tono;
    public float volumen;
}
