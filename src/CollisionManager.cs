using UnityEngine;

public class CollisionManager : MonoBehaviour
{
    #region Variables
    [Header("Tamaños del box collider segun situacion")]
    [SerializeField] private Vector2 offset;//tamaño del collider por defecto
    [SerializeField] private Vector2 size;
    [SerializeField] private Vector2 offset_agachado;//tamaño del collider cuando el personaje está agachado
    [SerializeField] private Vector2 size_agachado;

    [SerializeField] private Vector2 offset_cayendo;//tamaño del collider cuando el personaje está cayendo
    [SerializeField] private Vector2 size_cayendo;
    private Player player;
    private Estadisticas estadisticas;
    private Ataques ataques;
    private GodsFavors gods;
    private BoxCollider2D bc2d;
    private GameMaster gm;
    #endregion
    void Start()
    {
        player = GetComponent<Player>();
        estadisticas = GetComponent<Estadisticas>();
        ataques = GetComponent<Ataques>();
        gods = GetComponent<GodsFavors>();
        bc2d = GetComponent<BoxCollider2D>();
        // Depends on the persistent object being named exactly "Game Master".
        gm = GameObject.Find("Game Master").GetComponent<GameMaster>();
    }
    private void Update()
    {
        AdaptarCollider();
    }
    /// <summary>
    /// Crouching takes priority over the falling shape. The shape is reapplied every frame.
    /// </summary>
    private void AdaptarCollider()
    {
        if (player.agachado)//si el personaje está agachado, se adapta el collider en consecuencia
        {
            bc2d.offset = offset_agachado;
            bc2d.size = size_agachado;
        }
        else if(player.nuevoEstado == Player.PlayerState.Caida)
        {
            bc2d.offset = offset_cayendo;
            bc2d.size = size_cayendo;
        }
        else
        {
            bc2d.offset = offset;
            bc2d.size = size;
        }
    }
    /// <summary>
    /// The empuje value is computed but not used. Damage is applied with the player and enemy
    /// positions instead.
    /// </summary>
    void ContactoEnemigos(Collider2D collision)//esta funcion es general para cualquier enemigo que toque el personaje
    {

        Vector3 empuje = transform.position.x > collision.transform.position.x ? //segun el jugador esté a la derecha o a la izquierda, se empuja este en una direccion o en otra
                        player.transform.position + new Vector3(-1, 0, 0) : player.transform.position + new Vector3(1, 0, 0);
        estadisticas.TakeDamage(1, true, true, transform.position, collision.transform.position);
    }
    private void OnTriggerEnter2D(Collider2D collision)//si el jugador pisa un área de un objeto
    {
        if (collision.gameObject.tag == "Municion")//si es la carcaj, añade municion al arco
        {
            // Ammo stops at carcajMax. For example, with 10 arrows the count goes to 12 when
            // carcajMax is 12.
            ataques.carcajActual = Mathf.Min(ataques.carcajActual + 6, ataques.carcajMax);
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.tag == "Enemy")//si no, si es un enemigo
        {
            ContactoEnemigos(collision);
        }
        if (collision.gameObject.tag == "FinishHim")//si es caja de finish him
        {
            player.rematar = true;//se activa el booleano
        }
        if (collision.gameObject.tag == "Plus Magia")//si es plus de magia
        {
            gods.favorHefesto = 1;//hefesto da un plus de magia
            Destroy(collision.gameObject);
        }
        if(collision.gameObject.tag == "Antorcha")//si es la antorcha, se activa el bool de teineAntorcha
        {
            gm.tieneAntorcha = true;
            Destroy(collision.gameObject);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)//si un objeto hace el trigger pero el jugador sigue estando dentro
    {
        // Staying inside an enemy trigger calls the damage routine on every physics step, so any
        // invulnerability has to come from Estadisticas.TakeDamage.
        if (collision.gameObject.tag == "Enemy")//por si al pisar al jugador, este no se agacha, que no reciba el daño igualmente
        {
            ContactoEnemigos(collision);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)//si el jugador abandona el area de algún objeto
    {
        if (collision.gameObject.tag == "FinishHim")//si la caja es de finish him, se desactiva el botón
        {
            player.rematar = false;
        }
    }
}
