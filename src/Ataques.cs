using System.Collections.Generic;
using UnityEngine;

public class Ataques : MonoBehaviour
{
    #region Variables
    [Header("Ataque Principal")]
    [SerializeField] private int daño = 10;
    [SerializeField] private float hitRadius;//El radio del area de golpeo
    [SerializeField] private Transform zonaDeImpacto;//posicion de la zona del golpeo
    [SerializeField] private Transform zonaDeImpacto_agachado;//posicion de la zona del golpeo
    [SerializeField] private Transform zonaDeImpactoB;//posicion de la zona del golpeo
    [SerializeField] private Transform zonaDeImpacto_agachadoB;//posicion de la zona del golpeo
    [SerializeField] private LayerMask capaDeEnemigos;//capa de layers que causan el daño
    [HideInInspector] public bool ligero;
    public int carcajActual = 12;//esta variable guarda las balas de arco actuales
    public int carcajMax = 12;//esta variable guarda las balas máximas que se pueden tener
    [SerializeField] private int costeHacha;//coste de aguante del ataque fuerte
    [Header("Disparo de flechas")]
    [SerializeField] public GameObject flecha;
    [SerializeField] private float recti_x;//rectificador en x
    [SerializeField] private float recti_y;//rectificador en y
    [SerializeField] private float recti_y_agachado;//variable que ajusta la altura de la flecha al disparar mientras se está agachado
    [SerializeField] public float cadenciaDisparo;//dupa de disparos del arco

    [Header("Sonidos")]
    [SerializeField]  private Sonido[] sonidos;//sonidos del ataque
    private Player player;
    private Estadisticas estadisticas;
    #endregion
    void Start()
    {
        player = GetComponent<Player>();
        estadisticas = GetComponent<Estadisticas>();
    }
    #region FuncionesDeAtaques
    
    #region Arco
    public void Disparar()
    {
        //variables que controlan la dirección del disparo en función de si está agachado
        Vector3 direccionDerecha = player.agachado ? transform.position + new Vector3(recti_x, recti_y_agachado, 0f) : transform.position + new Vector3(recti_x, recti_y, 0f);
        Vector3 direccionIzquierda = player.agachado ? transform.position + new Vector3(-recti_x, recti_y_agachado, 0f) : transform.position + new Vector3(-recti_x, recti_y, 0f);
        // A positive scale.x means the player faces right; the horizontal offset is mirrored for
        // the left.
        Vector3 direccionTotal = transform.localScale.x > 0 ? direccionDerecha : direccionIzquierda;//se ajusta la posición del disparo
        Instantiate(flecha, direccionTotal, Quaternion.identity);
        // Nothing here checks for an empty quiver, so callers must make sure carcajActual is above
        // zero before calling this.
        carcajActual--;//se guarda cuántas flechas quedan
    }
    #endregion

    #region Nunchaku
    /// <summary>
    /// Checks two overlap circles. A collider found by both circles is hit only once, because
    /// hittedColliders is shared across both loops.
    /// </summary>
    public void Ataque()
    {
        //esta lista es necesaria para que cada collider el ataque solo pueda causar daño 1 vez
        List<Collider2D> hittedColliders = new List<Collider2D>();
        hittedColliders.Clear();
        if (ligero)
        {
            SoundManager.CrearSonido(sonidos[0], transform.position, true);
        }
        else
        {
            SoundManager.CrearSonido(sonidos[0], transform.position, true);
            // Only the heavy attack costs stamina, and it is charged even if nothing is hit.
            estadisticas.RestarAguante(costeHacha);
        }
        //zona de impacto al atcar agachado y de pie
        Transform zonaImpacto = player.agachado ? zonaDeImpacto_agachado : zonaDeImpacto;
        Transform zonaImpactoB = player.agachado ? zonaDeImpacto_agachadoB : zonaDeImpactoB;

        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(zonaImpacto.position, hitRadius, capaDeEnemigos);//se guardan los enemigos de la zona en el array
        Collider2D[] hitEnemiesB = Physics2D.OverlapCircleAll(zonaImpactoB.position, hitRadius, capaDeEnemigos);
        foreach (Collider2D enemy in hitEnemies)//por cada eremigo del array
        {
            // Any "Enemy" collider must carry a Characters component, and any "Jarron" collider
            // must carry Jarrones; otherwise GetComponent returns null.
            if (enemy.gameObject.tag == "Enemy")//si es un enemigo, le puede dañar. Esta comprobacion se podrá cambiar
            {
                if (hittedColliders.Contains(enemy))
                    continue;
                hittedColliders.Add(enemy);
                int dmg;
                if (ligero)
                {
                    dmg = daño;
                }
                else
                    dmg = daño * 3 + 2;
                enemy.GetComponent<Characters>().ActualizarVida(dmg, false);//se resta la vida
                // The camera shakes once per collider hit, so hitting several targets triggers
                // several shakes.
                player.cmShake.Shake(player.intensidadAtaque, player.duracionAtaque);//se hace que la camara tiemble para que se note el golpe
            }
            if (enemy.gameObject.tag == "Jarron")//si el gaolpe ha dado en un jarron, este se desipara
            {
                if (hittedColliders.Contains(enemy))
                    continue;
                hittedColliders.Add(enemy);
                enemy.GetComponent<Jarrones>().Romper();
                player.cmShake.Shake(player.intensidadAtaque, player.duracionAtaque);
            }
        }
        foreach (Collider2D enemy in hitEnemiesB)//el mismo proceso que el anterior pero con la otra zona de impacto
        {
            if (enemy.gameObject.tag == "Enemy")
            {
                if(hittedColliders.Contains(enemy))
                    continue;
                hittedColliders.Add(enemy);
                int dmg;
                if (ligero)
                {
                    dmg = daño;
                }
                else
                    dmg = daño * 3 + 2;
                enemy.GetComponent<Characters>().ActualizarVida(dmg, false);
                player.cmShake.Shake(player.intensidadAtaque, player.duracionAtaque);
            }
            if (enemy.gameObject.tag == "Jarron")
            {
                if (hittedColliders.Contains(enemy))
                    continue;
                hittedColliders.Add(enemy);
                enemy.GetComponent<Jarrones>().Romper();
                player.cmShake.Shake(player.intensidadAtaque, player.duracionAtaque);
            }
        }
        return;
    }
    #endregion
    /// <summary>
    /// Assumes all four zone transforms are assigned; otherwise drawing the gizmos throws in the
    /// editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(zonaDeImpacto.position, hitRadius);//se dibuja la variable de area en la escena para poder ajustarla fácilmente
        Gizmos.DrawWireSphere(zonaDeImpacto_agachado.position, hitRadius);//al pinchar sobre el objeto
        Gizmos.DrawWireSphere(zonaDeImpactoB.position, hitRadius);//al pinchar sobre el objeto
        Gizmos.DrawWireSphere(zonaDeImpacto_agachadoB.position, hitRadius);//al pinchar sobre el objeto
    }
    #endregion
}
