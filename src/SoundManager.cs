using UnityEngine;

/// <summary>
/// Crea un objeto temporal que reproduce un sonido y se destruye cuando acaba el clip.
/// </summary>
public static class SoundManager
{
    public static void CrearSonido(Sonido sonido, Vector3 posicion, bool variarTono = false)
    {
        GameObject objeto = new GameObject("Sonido " + sonido.clip.name);
        objeto.transform.position = posicion;
        AudioSource fuente = objeto.AddComponent<AudioSource>();
        fuente.clip = sonido.clip;
        fuente.volume = sonido.volumen;
        fuente.pitch = sonido.tono;
        if (variarTono)
        {
            fuente.pitch += Random.Range(-0.1f, 0.1f);//los golpes suenan un poco distintos cada vez
        }
        fuente.Play();
        Object.Destroy(objeto, sonido.clip.length);
    }
}
