using UnityEngine;

/// <summary>
/// Jarron que se rompe con un golpe; los jarrones rotos se guardan en la partida por su nombre.
/// </summary>
public class Jarrones : MonoBehaviour
{
    private GameMaster gm;

    void Start()
    {
        gm = GameObject.Find("Game Master").GetComponent<GameMaster>();
        //si ya se rompio en esta partida, no vuelve a aparecer
        if (gm.gameData.jarronesUsados.Contains(name))
        {
            Destroy(gameObject);
        }
    }

    public void Romper()
    {
        gm.gameData.jarronesUsados.Add(name);
        Destroy(gameObject);
    }
}
