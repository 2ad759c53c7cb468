//Sustituto sencillo del motor de Unity: fisica 2D de cajas, con gravedad, suelo y triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask capa) => capa.value;
        public static implicit operator LayerMask(int valor) => new LayerMask { value = valor };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public void AddForce(Vector2 fuerza, ForceMode2D modo = ForceMode2D.Force) =>
            velocity += fuerza / mass * (modo == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal (Vector2 min, Vector2 max) Caja()
        {
            Vector3 escala = transform.lossyScale;
            Vector3 centro = transform.position + Vector3.Scale(escala, offset);
            Vector2 mitad = new Vector2(System.Math.Abs(size.x * escala.x) / 2f, System.Math.Abs(size.y * escala.y) / 2f);
            return (new Vector2(centro.x - mitad.x, centro.y - mitad.y), new Vector2(centro.x + mitad.x, centro.y + mitad.y));
        }
        internal bool Toca(BoxCollider2D otro)
        {
            var (a, b) = (Caja(), otro.Caja());
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }
        internal bool Toca(Vector2 punto, float radio)
        {
            var (min, max) = Caja();
            float dx = punto.x - Mathf.Clamp(punto.x, min.x, max.x);
            float dy = punto.y - Mathf.Clamp(punto.y, min.y, max.y);
            return dx * dx + dy * dy <= radio * radio;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Fisica.Cajas().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Toca(point, radius)).ToArray<Collider2D>();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
    }

    internal static class Fisica
    {
        const float gravedad = -9.81f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> pares = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static List<BoxCollider2D> Cajas() => Motor.Visibles().SelectMany(o => o.componentes.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        internal static void Paso(float dt)
        {
            List<BoxCollider2D> cajas = Cajas();
            List<BoxCollider2D> cuerpos = cajas.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            foreach (BoxCollider2D cuerpo in cuerpos)
            {
                Rigidbody2D rb = cuerpo.GetComponent<Rigidbody2D>();
                rb.velocity.y += gravedad * rb.gravityScale * dt;
                cuerpo.transform.position += (Vector3)(rb.velocity * dt);
                //el cuerpo se queda encima de un collider solido sobre el que cae
                foreach (BoxCollider2D solido in cajas.Where(c => !c.isTrigger && !cuerpos.Contains(c)))
                {
                    float arriba = solido.Caja().max.y;
                    var (min, max) = cuerpo.Caja();
                    if (!cuerpo.isTrigger && rb.velocity.y <= 0f && (min.y + max.y) / 2f >= arriba && cuerpo.Toca(solido))
                    {
                        cuerpo.transform.position += new Vector3(0f, arriba - min.y);
                        rb.velocity.y = 0f;
                    }
                }
            }
            //OnTriggerEnter2D, Stay2D y Exit2D a los dos objetos
            var ahora = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D cuerpo in cuerpos)
            {
                foreach (BoxCollider2D otro in cajas.Where(c => c.gameObject != cuerpo.gameObject && (c.isTrigger || cuerpo.isTrigger) && cuerpo.Toca(c)))
                {
                    ahora.Add((cuerpo, otro));
                }
            }
            foreach (var (a, b) in ahora)
            {
                string mensaje = pares.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                a.gameObject.Enviar(mensaje, b);
                b.gameObject.Enviar(mensaje, a);
            }
            foreach (var (a, b) in pares.Where(p => !ahora.Contains(p)))
            {
                if (!a.destruido) a.gameObject.Enviar("OnTriggerExit2D", b);
                if (!b.destruido) b.gameObject.Enviar("OnTriggerExit2D", a);
            }
            pares = ahora;
        }
    }
}
