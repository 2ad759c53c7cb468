using UnityEngine;

/// <summary>
/// El jugador: detecta el suelo, lleva el estado del salto y cada frame pasa la entrada a Control
/// (movimiento y salto) y a Ataques (nunchaku y arco).
/// </summary>
public class Player : Characters
{
    #region Variables
    public enum PlayerState
    {
        Quieto,
        Salto,
        Caida,
        InDamage
    }
    [HideInInspector] public PlayerState nuevoEstado;

    [Header("Movimiento")]
    public float velocidad;
    [HideInInspector] public bool agachado;
    [HideInInspector] public bool enCinematica;
    [HideInInspector] public bool rematar;
    [HideInInspector] public bool vivo = true;

    [Header("Deteccion del suelo")]
    [SerializeField] private Transform pies;//posicion de los pies
    [SerializeField] private float radioPies;
    [SerializeField] private LayerMask capaSuelo;
    [HideInInspector] public bool detectaSuelo;
    private bool sueloAnterior;

    [Header("Temblor de camara al golpear")]
    public CinemachineShake cmShake;
    public float intensidadAtaque;
    public float duracionAtaque;

    private Control control;
    private Ataques ataques;
    private Rigidbody2D rb2d;
    private GameMaster gm;
    private float ultimoDisparo;
    #endregion

    void Start()
    {
        control = GetComponent<Control>();
        ataques = GetComponent<Ataques>();
        rb2d = GetComponent<Rigidbody2D>();
        gm = GameObject.Find("Game Master").GetComponent<GameMaster>();
        transform.position = gm.gameData.posicion;//la posicion inicial o la de la partida guardada
        ultimoDisparo = -ataques.cadenciaDisparo;
    }

    void Update()
    {
        if (!vivo) return;
        detectaSuelo = Physics2D.OverlapCircle(pies.position, radioPies, capaSuelo) != null;
        agachado = detectaSuelo && Input.GetAxis("Vertical") < 0;
        bool aterrizando = detectaSuelo && !sueloAnterior;
        sueloAnterior = detectaSuelo;
        //mientras dura el clip de daño no se mueve; ResetVelocidad lo devuelve a Quieto
        if (nuevoEstado == PlayerState.InDamage) return;

        #region Estado
        if (rb2d.velocity.y > 0)
        {
            nuevoEstado = PlayerState.Salto;
        }
        else if (!detectaSuelo)
        {
            nuevoEstado = PlayerState.Caida;
        }
        else if (!aterrizando)//en el frame en que aterriza sigue en Caida, para el polvo de Control
        {
            nuevoEstado = PlayerState.Quieto;
        }
        #endregion
        #region Movimiento
        if (agachado)
        {
            rb2d.velocity = new Vector2(0f, rb2d.velocity.y);//agachado no se mueve
        }
        control.Movimiento(!agachado, true);
        control.SaltoInicial();
        #endregion
        #region Ataques
        if (Input.GetButtonDown("Fire 1"))
        {
            ataques.ligero = true;
            ataques.Ataque();
        }
        if (Input.GetButtonDown("Fire 3"))
        {
            ataques.ligero = false;
            ataques.Ataque();
        }
        if (Input.GetButtonDown("Fire 4") && ataques.carcajActual > 0 && Time.time - ultimoDisparo >= ataques.cadenciaDisparo)
        {
            ultimoDisparo = Time.time;
            ataques.Disparar();
        }
        #endregion
    }
}
