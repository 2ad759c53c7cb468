/*
 * Runs the player's horizontal movement, the variable-height ground jump, the extra Hermes air
 * jump and the knockback from hits. Update reads the jump press into a short-lived queue, reads
 * ground contact from Player, and refills the jump counters once per landing, allowing coyote time
 * after leaving the ground. SaltoInicial consumes a queued press and then keeps setting upward
 * velocity while the button is held. Timers started with Invoke keep the queue and the refill flag
 * in step. State is shared with Player (detectaSuelo, nuevoEstado, velocidad, enCinematica) and
 * GodsFavors (favorHermes).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Control : MonoBehaviour
{
    [Header("Variables del salto")]
    [Range(1f, 10f)] [SerializeField] private float poderDeSalto;
    /// <summary>
    /// Seconds of held-button ascent, reduced by Time.deltaTime on each call.
    /// </summary>
    [Range(0f, 1f)] [SerializeField] private float tiempoTotalDeSalto;

    [Header("Variables del doble salto")]
    [Range(1f, 10f)] [SerializeField] private float poderDeHermes;
    [Range(0f, 1f)] [SerializeField] private float tiempoDeHermes;
    [SerializeField] private GameObject efectoHermes;
    /// <summary>
    /// Overwritten every Update from favorHermes &gt;= 1, so writes from other scripts last only
    /// until the next frame.
    /// </summary>
    [HideInInspector] public bool dobleSalto;

    [Header("Variables del rebote")]
    [SerializeField] private Vector2 velocidadRebote;

    [Header("Particulas")]
    [SerializeField] private GameObject ps_effectoDePolvo;
    [SerializeField] private Transform zonaDelEffecto;

    [Header("Sonido de caida")]
    [SerializeField] protected Sonido stompSound;

    /// <summary>
    /// True while grounded and for coyoteTimeTotal seconds after leaving the ground.
    /// </summary>
    [HideInInspector] public bool puedeSaltar;
    private bool saltar;
    private bool estaSaltando;
    private float tiempoRestanteDeSalto;
    private int saltosTotales;
    /// <summary>
    /// Air jumps left. Landing sets it to 1 or 0 depending on dobleSalto, and Q grants one only
    /// when it is 0.
    /// </summary>
    [HideInInspector] public int saltosTotalesHermes;
    private bool reiniciarSaltos = true;//el primer contacto con el suelo prepara los saltos
    [Range(0f, 0.3f)] [SerializeField] private float coyoteTimeTotal = 0.1f;
    private float coyoteTimeRestante;
    /// <summary>
    /// Each press enqueues one entry and schedules one QuitJump 0.2 s later, so a press stays
    /// usable for about 0.2 s; a jump that consumes the entry early leaves that later QuitJump
    /// with nothing to remove.
    /// </summary>
    private Queue<string> jumpBuffer;
    private int saltosGastados;//pulsaciones ya usadas cuyo QuitJump aun no ha llegado

    private Rigidbody2D rb2d;
    private Player player;
    private GodsFavors gods;
    /// <summary>
    /// Chooses the branch of SaltoInicial: true means the ground jump, false means the Hermes jump.
    /// </summary>
    private bool primerSalto;

    void Start()
    {
        efectoHermes.GetComponent<ParticleSystem>().Stop();
        rb2d = GetComponent<Rigidbody2D>();
        player = GetComponent<Player>();
        gods = GetComponent<GodsFavors>();
        jumpBuffer = new Queue<string>();
    }

    void Update()
    {
        if (gods.favorHermes >= 1)
        {
            dobleSalto = true;
        } else {
            dobleSalto = false;
        }

        if (Input.GetKeyDown(KeyCode.Q) && saltosTotalesHermes == 0)
        {
            saltosTotalesHermes++;
        }

        // Presses during a cinematic are dropped, so nothing is queued.
        saltar = Input.GetButtonDown("Jump") && !player.enCinematica;

        if (saltar)
        {
            jumpBuffer.Enqueue("jump");
            Invoke("QuitJump", 0.2f);
        }

        //===============================================================================================
        if (player.detectaSuelo)
        {
            // reiniciarSaltos makes the refill run once per landing. It becomes true again when
            // coyote time runs out in the air, or through FixJumps.
            if (reiniciarSaltos)
            {
                // Dust and the stomp sound appear only when the landing comes from the falling
                // state.
                if (player.nuevoEstado == Player.PlayerState.Caida)
                {
                    Instantiate(ps_effectoDePolvo, zonaDelEffecto.transform.position, Quaternion.identity);
                    SoundManager.CrearSonido(stompSound, transform.position);
                }
                saltosTotales = 1;
                if (dobleSalto)
                {
                    saltosTotalesHermes = 1;
                } else
                {
                    saltosTotalesHermes = 0;
                }

                primerSalto = true;
                reiniciarSaltos = false;
            }

            coyoteTimeRestante = 0f;
            puedeSaltar = true;
        }
        else
        {
            // Counts airborne time. With coyoteTimeTotal 0.1 at 60 fps, puedeSaltar turns false
            // after six or seven frames.
            coyoteTimeRestante += Time.deltaTime;
            if (coyoteTimeRestante > coyoteTimeTotal)
            {
                puedeSaltar = false;
                reiniciarSaltos = true;
                // After walking off a ledge without jumping, primerSalto turns false, so the next
                // press uses the Hermes branch. During a held ascent it stays true, so the ascent
                // can continue.
                if (!estaSaltando)
                {
                    primerSalto = false;
                }
            }
        }
    }

    public void Movimiento(bool puedeMover, bool puedeRotar)
    {
        float mover = Input.GetAxis("Horizontal");

        if (puedeMover)
        {
            rb2d.velocity = new Vector2(mover * player.velocidad, rb2d.velocity.y);
        }
        
        // Facing flips through the sign of localScale.x. The 0.1 dead zone keeps the current
        // facing when input is near zero.
        if (puedeRotar && player.velocidad > 0)
        {
            if (mover > 0.1f)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            } else if (mover < -0.1f)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }

    public void SaltoInicial()
    {
        if (primerSalto)
        {
            // Salto inicial del player
            if (puedeSaltar && saltosTotales > 0 && jumpBuffer.Count > 0 && jumpBuffer.Peek() == "jump")
            {
                saltosTotales--;
                jumpBuffer.Dequeue();
                // Marks this press as used, so the QuitJump already scheduled for it decrements
                // this counter and does not remove a newer press.
                saltosGastados++;
                // If puedeSaltar is still true 0.12 s later, the next grounded Update refills the
                // counters again.
                Invoke("FixJumps", 0.12f);
                estaSaltando = true;
                tiempoRestanteDeSalto = tiempoTotalDeSalto;
            }

            // Velocity is forced every call until the time runs out, which makes jump height
            // depend on how long the button is held. For example, 0.3 s at 60 calls per second
            // gives about 18 calls.
            if (Input.GetButton("Jump") && estaSaltando)
            {
                if (tiempoRestanteDeSalto > 0)
                {
                    rb2d.velocity = new Vector2(rb2d.velocity.x, poderDeSalto);
                    tiempoRestanteDeSalto -= Time.deltaTime;
                } else
                {
                    estaSaltando = false;
                }
            }
            
            if (Input.GetButtonUp("Jump"))
            {
                estaSaltando = false;
                // With doble salto, releasing the button sends the next press to the Hermes
                // branch. Without it, primerSalto stays true and jumping again needs puedeSaltar.
                if (dobleSalto)
                {
                    primerSalto = false;
                }
            }

        } else { // !primerSalto

            // Salto de Hermes
            if (saltosTotalesHermes > 0 && jumpBuffer.Count > 0 && jumpBuffer.Peek() == "jump")
            {
                saltosTotalesHermes--;
                jumpBuffer.Dequeue();
                saltosGastados++;
                Invoke("FixJumps", 0.12f);
                estaSaltando = true;
                tiempoRestanteDeSalto = tiempoDeHermes;

                player.nuevoEstado = Player.PlayerState.Salto;
                GetComponent<Characters>().animator.Play("Salto_Hermes");
            }

            if (Input.GetButton("Jump") && estaSaltando)
            {
                if (tiempoRestanteDeSalto > 0)
                {
                    rb2d.velocity = new Vector2(rb2d.velocity.x, poderDeHermes);
                    tiempoRestanteDeSalto -= Time.deltaTime;
                } else
                {
                    estaSaltando = false;
                } 
            }

            if (Input.GetButtonUp("Jump"))
            {
                estaSaltando = false;
            }
        }
    }
    public void Rebote(Vector3 jugador, Vector3 hit)
    {
        // With velocidadRebote (3,5), a player at x 2 hit from x 1 gets impulse (3,5) and
        // localScale.x -1. Reversed positions give (-3,5) and scale 1. Equal x values apply no
        // impulse, and the player stays stopped.
        Vector2 rechazoIzquierda = new Vector2(velocidadRebote.x, velocidadRebote.y);
        Vector2 rechazoDerecha = new Vector2(-velocidadRebote.x, velocidadRebote.y);

        // Clearing velocity first makes the result independent of earlier motion.
        rb2d.velocity = new Vector2(0f, 0f);

        if (jugador.x > hit.x)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            //velocidad negativa hacia la izquierda por rebote del lado derecho
            rb2d.AddForce(rechazoIzquierda, ForceMode2D.Impulse);

        } else if (jugador.x < hit.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            //velocidad positiva hacia la derecha por rebote del lado izquierdo
            rb2d.AddForce(rechazoDerecha, ForceMode2D.Impulse);
        }
    }

    public void VueloDeHermes()
    {
    }

    //===============================================================================================

    void FixJumps()
    {
        // Re-arms the refill only while the player can still jump from the ground.
        if (puedeSaltar)
        {
            reiniciarSaltos = true;
        }
    }

    protected void QuitJump()
    {
        if (saltosGastados > 0)
        {
            saltosGastados--;
        }
        else if (jumpBuffer.Count > 0)
        {
            jumpBuffer.Dequeue();
        }
    }

    public void EfectoHermes()
    {
        // Starts the particle system that Start stopped.
        efectoHermes.GetComponent<ParticleSystem>().Play();
    }
}
