using UnityEngine;

/// <summary>
/// Base de los personajes: los enemigos y el jugador. Guarda el animator y la vida.
/// </summary>
public class Characters : MonoBehaviour
{
    #region Variables
    [HideInInspector] public Animator animator;
    [Header("Vida del personaje")]
    public int vidaMaxima = 10;
    [HideInInspector] public int vidaActual;
    #endregion

    protected void Awake()
    {
        animator = GetComponent<Animator>();
        vidaActual = vidaMaxima;//se empieza con toda la vida
    }

    public void ActualizarVida(int cantidad, bool curar)
    {
        if (curar)
        {
            vidaActual = Mathf.Clamp(vidaActual + cantidad, 0, vidaMaxima);
        }
        else
        {
            vidaActual -= cantidad;
        }
        //un enemigo muerto deja de ser enemigo hasta que se le revive
        if (vidaActual <= 0)
        {
            gameObject.tag = "EnemyDead";
        }
    }

    public void Revivir()
    {
        vidaActual = vidaMaxima;
        gameObject.tag = "Enemy";
    }
}
