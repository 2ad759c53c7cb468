/*
 * Keeps a favor counter for each god on the player. Start copies four of them from the
 * GameMaster's gameData, and GodEncounter raises one by exact name. Control's Update reads
 * favorHermes every frame, so any Hermes favor of at least 1 enables the double jump.
 */
using UnityEngine;

public class GodsFavors : MonoBehaviour
{
    [Header("Nivel de poder de cada dios")]
    public int favorDemeter;
    public int favorAtenea;
    public int favorHermes;
    private int favorHestia;
    private int favorApolo;
    private int favorAfrodita;
    public int favorAres;
    public int favorPoseidon;
    private int favorArtemisa;
    public int favorHefesto;
    private int favorZeus;
    private int favorHera;

    private Estadisticas estadisticas;
    private Control control;

    private GameMaster gm;

    void Start()
    {
        estadisticas = GetComponent<Estadisticas>();
        control = GetComponent<Control>();
        // Requires an object named "Game Master". Only Atenea, Hermes, Ares and Hefesto are
        // loaded, and the others keep their serialized or default values.
        gm = GameObject.Find("Game Master").GetComponent<GameMaster>();
        favorAtenea = gm.gameData.f_Atenea;
        favorHermes = gm.gameData.f_Hermes;
        favorAres = gm.gameData.f_Ares;
        favorHefesto = gm.gameData.f_Hefesto;
    }

    public void GodEncounter(string godName)
    {
        // Names must match exactly. Unknown names, Hefesto included, change nothing.
        switch (godName)
        {
            case "Demeter":
                favorDemeter = favorDemeter + 1;
                break;

            case "Atenea":
                favorAtenea = favorAtenea + 1;
                break;

            case "Hermes":
                favorHermes = favorHermes + 1;
                // Grants one air jump at once instead of waiting for the next landing.
                control.dobleSalto = true;
                control.saltosTotalesHermes = 1;
                break;

            case "Ares":
                favorAres = favorAres + 1;
                break;

            case "Poseidon":
                favorPoseidon = favorPoseidon + 1;
                break;

            default:
                break;
        }
    }
}
