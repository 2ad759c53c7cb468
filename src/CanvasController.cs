/*
 * Drives the in-game HUD each frame: the arrow count, the stamina bar, the countdown clock and the
 * pause menu, all read from the player's components and the game master. Update polls the game
 * master's pause flag on every frame, so the menu is shown or hidden to match that flag, and while
 * open it moves the highlight on up/down input and acts on submit. The stamina bar eases toward
 * the current ratio and plays a shield effect once each time it empties. ShowPanel and ClosePanel
 * are public, for showing and hiding a prompt with an action icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    [SerializeField]
    GameObject panel;
    [SerializeField]
    GameObject transicionDeZona;
    [SerializeField]
    GameObject mensaje;
    [SerializeField]
    GameObject iconoDeAccion;
    [SerializeField]
    GameObject flechas;
    [SerializeField]
    GameObject menuDePausa;
    [SerializeField]
    GameObject[] opciones;
    [SerializeField]
    TMP_FontAsset[] fonts;
    [SerializeField]
    GameObject reanudar;
    [SerializeField]
    GameObject salir;
    [SerializeField]
    GameObject reloj;
    [SerializeField]
    Image indicadorAguante;
    [SerializeField]
    Image effecto;
    [SerializeField]
    Color activo;
    [SerializeField]
    Color inactivo;
    [SerializeField]
    float velocidadDeAnimacion;
    [SerializeField]
    Sprite[] spritesDeBotones;
    [SerializeField]
    Sprite[] spritesDeTeclas;
    [SerializeField]
    Sprite[] spritesDeSkills;
    
    /// <summary>
    /// Filled in Start from the object tagged "Player" and the object named "Game Master"; Update
    /// relies on all of them being found.
    /// </summary>
    Player player;
    Estadisticas estadisticas;
    Ataques ataques;
    GameMaster gm;
    /// <summary>
    /// Latch so the shield effect plays once per emptying; it is cleared when the effect plays and
    /// set again once the fill is back to 0.1.
    /// </summary>
    [SerializeField]
    bool reproducir = true;
    /// <summary>
    /// Highlighted pause option, kept within 0 to opciones.Length - 1.
    /// </summary>
    int indice;

    void Awake()
    {
        transicionDeZona.SetActive(true);
        indice = 0;
    }
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        estadisticas = GameObject.FindGameObjectWithTag("Player").GetComponent<Estadisticas>();
        ataques = GameObject.FindGameObjectWithTag("Player").GetComponent<Ataques>();
        gm = GameObject.Find("Game Master").GetComponent<GameMaster>();
    }
    void Update()
    {
        flechas.GetComponent<TextMeshProUGUI>().text = ataques.carcajActual.ToString();
        // Negative stamina is clamped so the target stays at 0 or above.
        float value = estadisticas.aguanteActual / estadisticas.aguanteMax;
        if (value < 0) value = 0;
        // Change per frame is capped at velocidadDeAnimacion * deltaTime; with speed 2 at 60 fps,
        // going from 1 to 0.5 takes about 15 frames.
        indicadorAguante.fillAmount = Mathf.MoveTowards(indicadorAguante.fillAmount, value, velocidadDeAnimacion * Time.deltaTime);
        if(indicadorAguante.fillAmount <= 0 && reproducir)
        {
            reproducir = false;
            effecto.GetComponent<Animator>().Play("EfectoEscudo");
            indicadorAguante.color = inactivo;
        }
        if (indicadorAguante.fillAmount >= 0.1)
        {
            reproducir = true;
        }
        // Runs after the empty check, so stamina above the minimum restores the active colour in
        // the same frame.
        if (estadisticas.aguanteActual > estadisticas.aguanteMinimo) indicadorAguante.color = activo;
        if (gm.juegoPausado)
        {
            PauseMenu(true);
        }
        else
        {
            PauseMenu(false);
        }
        if (gm.cuentaRegresiva)
        {
            reloj.SetActive(true);
            reloj.GetComponentInChildren<TextMeshProUGUI>().text = gm.tiempoActual.ToString();
        }
        else reloj.SetActive(false);
    }

    void PauseMenu(bool open)
    {
        if(open)
        {
            menuDePausa.SetActive(true);
            if(gm.up)
            {
                indice++;
            }
            if(gm.down)
            {
                indice--;
            }
            // Wraps around: with two options, 2 becomes 0 and -1 becomes 1.
            if(indice > opciones.Length - 1)
            {
                indice = 0;
            }
            else if(indice < 0)
            {
                indice = opciones.Length - 1;
            }
            // Any option using the highlight font fonts[1] goes back to fonts[0] before the chosen
            // one gets it.
            for(int i = 0; i < opciones.Length; i++)
            {
                if(opciones[i].GetComponent<TextMeshProUGUI>().font == fonts[1])
                {
                    opciones[i].GetComponent<TextMeshProUGUI>().font = fonts[0];
                }
            }
            opciones[indice].GetComponent<TextMeshProUGUI>().font = fonts[1];
            // Submit unpauses first; option 0 only resumes, and option 1 destroys the game master
            // before loading the main menu scene.
            if(gm.submit)
            {
                gm.juegoPausado = false;
                gm.Pausar();
                switch(indice)
                {
                    case 0:
                    break;
                    case 1:
                    Destroy(gm.gameObject);
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu Principal");
                    break;
                }
            }
        }
        else
        {
            menuDePausa.SetActive(false);
        }
    }


    /// <summary>
    /// indice selects from the skill sprites when templo is set; otherwise from the key sprites
    /// when no joystick name is reported or the first is empty, else from the button sprites.
    /// </summary>
    public void ShowPanel(int indice, string texto, bool templo)
    {
        panel.GetComponent<Animator>().Play("ShowPanelInfo");
        mensaje.GetComponent<TextMeshProUGUI>().text = texto;
        if (templo) iconoDeAccion.GetComponent<SpriteRenderer>().sprite = spritesDeSkills[indice];
        else
        {
            if (Input.GetJoystickNames().Length == 0 || Input.GetJoystickNames()[0] == "") iconoDeAccion.GetComponent<SpriteRenderer>().sprite = spritesDeTeclas[indice];
            else iconoDeAccion.GetComponent<SpriteRenderer>().sprite = spritesDeBotones[indice];
        }
    }
    public void ClosePanel()
    {
        panel.GetComponent<Animator>().Play("ClosePanelInfo");
    }
            
}
