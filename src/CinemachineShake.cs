using Cinemachine;
using UnityEngine;

/// <summary>
/// Hace temblar la camara virtual durante un tiempo de juego.
/// </summary>
public class CinemachineShake : MonoBehaviour
{
    private CinemachineBasicMultiChannelPerlin ruido;
    private float tiempoRestante;

    void Awake()
    {
        ruido = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    void Update()
    {
        if (tiempoRestante > 0)
        {
            tiempoRestante -= Time.deltaTime;
            if (tiempoRestante <= 0)
            {
                ruido.m_AmplitudeGain = 0f;//se acaba el temblor
            }
        }
    }

    public void Shake(float intensidad, float tiempo)
    {
        ruido.m_AmplitudeGain = intensidad;
        tiempoRestante = tiempo;
    }
}
