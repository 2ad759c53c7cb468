/*
 * Keeps the player's health, magic and stamina, and decides whether a hit is blocked or causes
 * damage. Update reads the block button each frame, starts stamina regeneration through a
 * coroutine whenever the player isn't blocking, and calls CheckIsDead. An unblocked hit in
 * TakeDamage costs one health, calls Control.Rebote and sets inmune. Death plays the "Transicion"
 * animator and reloads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Estadisticas : MonoBehaviour
{
    [Header("Estadisticas del jugador")]
    public int saludActual;
    public int saludMax;
    public int magiaActual;
    public int magiaMax;
    public float aguanteActual;
    public float aguanteMax;
    /// <summary>
    /// A block works only while stamina is above this value.
    /// </summary>
    public float aguanteMinimo;
    private float velocidadReal;

    [Header("Regeneracion de aguante")]
    [SerializeField] private float indiceRegeneracion;
    [SerializeField] private float delayRegeneracion;

    [Header("Efectos de sonido")]
    [SerializeField] private Sonido[] sonidos;

    private bool cubriendo;
    private bool regenerando;
    /// <summary>
    /// Set when blocking cut off regeneration, so the next regeneration starts with no delay.
    /// Cleared at full stamina or on a blocked hit.
    /// </summary>
    private bool interrumpido;
    [HideInInspector] public bool inmune;
    private Coroutine ultimaRegeneracion;

    [Header("Sistemas de Particulas")]
    [SerializeField] private ParticleSystem efectoCuracion;
    [SerializeField] private ParticleSystem efectoEnergia;

    private Vector3 start_position;
    private Animator animator;
    private Player player;
    private Control control;
    private Animator transicion;


    private void Awake()
    {
        efectoCuracion.Stop();
        efectoEnergia.Stop();
    }

    void Start()
    {
        start_position = transform.position;
        animator = GetComponent<Animator>();
        player = GetComponent<Player>();
        control = GetComponent<Control>();
        velocidadReal = player.velocidad;
        // Requires a scene object named "Transicion" that has an Animator.
        transicion = GameObject.Find("Transicion").GetComponent<Animator>();
    }

    void Update()
    {
        cubriendo = Input.GetButton("Fire 2");
        // The regenerando flag keeps Update from starting a second regeneration coroutine.
        if (!cubriendo && !regenerando && aguanteActual < aguanteMax)
        {
            if (interrumpido)
            {
                ultimaRegeneracion = StartCoroutine(RegenerarAguante(0));
            } else {
                ultimaRegeneracion = StartCoroutine(RegenerarAguante(delayRegeneracion));
            }
        }

        // Exact equality holds because regeneration caps the value with Mathf.Min at aguanteMax.
        if (aguanteActual == aguanteMax)
        {
            interrumpido = false;
        }

        CheckIsDead();
    }

    private IEnumerator GameOver()
    {
        yield return new WaitForSeconds(0.245f);

        transicion.Play("Transicion GameOver");
    }

    private IEnumerator RegenerarAguante(float s)
    {
        regenerando = true;

        yield return new WaitForSeconds(s);

        // Adds indiceRegeneracion every 0.025 s; e.g. 1 per tick gives 40 per second. The last
        // tick stops at aguanteMax.
        do
        {
            aguanteActual = Mathf.Min(aguanteActual + indiceRegeneracion, aguanteMax);

            yield return new WaitForSeconds(.025f);

            // Blocking stops this coroutine and clears regenerando, so Update restarts it with
            // zero delay once blocking ends.
            if (cubriendo)
            {
                interrumpido = true;
                regenerando = false;
                StopCoroutine(ultimaRegeneracion);
            }

        } while (aguanteActual < aguanteMax);

        regenerando = false;
    }

    public void TakeDamage(float damage, bool afectaAguante, bool trueDamage, Vector3 jugador, Vector3 hit)
    {
        if (inmune) return;

        // Blocking needs the button held, stamina above aguanteMinimo and a hit that isn't
        // trueDamage. sonidos needs at least three entries.
        if (cubriendo && aguanteActual > aguanteMinimo && !trueDamage)
        {
            interrumpido = false;

            if (afectaAguante)
            {
                RestarAguante(damage);
                SoundManager.CrearSonido(sonidos[0], transform.position);
            } else
            {
                SoundManager.CrearSonido(sonidos[1], transform.position);
            }
        } else
        {
            SoundManager.CrearSonido(sonidos[2], transform.position);
            // Any unblocked hit removes exactly one health, whatever the damage value.
            saludActual--;
            player.nuevoEstado = Player.PlayerState.InDamage;
            animator.SetTrigger("Hit");
            animator.Play("Damage");
            control.Rebote(jugador, hit);
            // Further hits are ignored until ResetInmune runs.
            inmune = true;
        }
    }

    public void RestarAguante(float damage)
    {
        aguanteActual = Mathf.Clamp(aguanteActual - damage, 0, aguanteMax);

        // Stops the running regeneration so only one runs, then restarts it with the full delay.
        if (regenerando)
        {
            StopCoroutine(ultimaRegeneracion);
        }

        ultimaRegeneracion = StartCoroutine(RegenerarAguante(delayRegeneracion));
    }

    private IEnumerator StopTime()
    {
        yield return new WaitForSeconds(.05f);
        // WaitForSeconds uses scaled time, so 0.0005 s at scale 0.001 lasts about 0.5 s of real
        // time.
        Time.timeScale = 0.001f;
        yield return new WaitForSeconds(.0005f);
        Time.timeScale = 1f;
    }

    private void ResetInmune()
    {
        inmune = false;
    }

    private void ResetVelocidad()
    {
        player.nuevoEstado = Player.PlayerState.Quieto;
    }

    public void Curar(int bonus)
    {
        // The += updates the field before clamping. Health 3, bonus 2 and max 4 give 4, and a
        // negative bonus never drops health below 1.
        saludActual = Mathf.Clamp(saludActual += bonus, 1, saludMax);
        efectoCuracion.Play();
    }

    public void DarMagia(int bonus)
    {
        // Same clamp as Curar, so magiaActual 0 with bonus 0 becomes 1.
        magiaActual = Mathf.Clamp(magiaActual += bonus, 1, magiaMax);
        efectoEnergia.Play();
    }

    public void CheckIsDead()
    {
        // The -2000 sentinel set below makes death handling run only once.
        if (saludActual < -1000)
        {
            return;
        }
        
        if (saludActual <= 0)
        {
            player.vivo = false;
            saludActual = -2000;
            gameObject.tag = "Untagged";
            //Llamar a la transición del Game Over
            transicion.Play("Transicion GameOver");
            // Reloads the scene with build index 1 after 3.5 s.
            Invoke("ResetPosition", 3.5f);
        }
    }

    public void RevivirEnemigos()
    {
        // Every object tagged "EnemyDead" needs a Characters component.
        GameObject[] muertos = GameObject.FindGameObjectsWithTag("EnemyDead");

        foreach (GameObject d in muertos)
        {
            d.GetComponent<Characters>().Revivir();
        }
    }

    private void ResetPosition()
    {
        SceneManager.LoadScene(1);
    }
}
