using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lo que en Unity guardan los archivos de escena: los objetos de "Menu Principal" (indice 0) y de
/// "Demo B" (indice 1), con sus componentes y sus campos serializados.
/// </summary>
public static class Escenas
{
    const int capaSuelo = 8, capaEnemigos = 9;
    //lo que se muestra en la linea de estado
    public static TextMeshProUGUI[] opcionesMenu, opcionesPausa;
    public static GameObject menuDePausa, reloj;
    public static TextMeshProUGUI flechas;
    public static Image aguante;

    public static void Registrar()
    {
        Anfitrion.RegistrarEscena("Menu Principal", MenuPrincipal);
        Anfitrion.RegistrarEscena("Demo B", DemoB);
    }

    #region Ayudas
    static GameObject Objeto(string nombre, float x, float y, Transform padre = null, string tag = "Untagged", int capa = 0)
    {
        GameObject objeto = new GameObject(nombre) { tag = tag, layer = capa };
        objeto.transform.SetParent(padre);
        objeto.transform.localPosition = new Vector3(x, y);
        return objeto;
    }
    //añade el componente con sus campos: nombre, valor, nombre, valor...
    static T Con<T>(GameObject objeto, params object[] campos) where T : Component, new()
    {
        T componente = objeto.AddComponent<T>();
        for (int i = 0; i < campos.Length; i += 2)
        {
            Anfitrion.Asignar(componente, (string)campos[i], campos[i + 1]);
        }
        return componente;
    }
    static BoxCollider2D Caja(GameObject objeto, float ancho, float alto, bool trigger) =>
        Con<BoxCollider2D>(objeto, "size", new Vector2(ancho, alto), "offset", new Vector2(0f, alto / 2f), "isTrigger", trigger);
    static TextMeshProUGUI Texto(string nombre, float y, Transform padre, TMP_FontAsset fuente) =>
        Con<TextMeshProUGUI>(Objeto(nombre, 0f, y, padre), "text", nombre, "font", fuente);
    static Sonido Sonido(string nombre) => new Sonido { clip = new AudioClip { name = nombre, length = 0.5f }, tono = 1f, volumen = 1f };
    static TMP_FontAsset[] Fuentes() => new[] { new TMP_FontAsset { name = "Normal" }, new TMP_FontAsset { name = "Resaltada" } };
    #endregion

    static void MenuPrincipal()
    {
        TMP_FontAsset[] fuentes = Fuentes();
        GameObject gm = Objeto("Game Master", 0f, 0f);
        Transform t = gm.transform;
        opcionesMenu = new[] { Texto("Continuar", 1f, t, fuentes[0]), Texto("Nueva partida", 0f, t, fuentes[0]), Texto("Salir", -1f, t, fuentes[0]) };
        GameObject panel = Objeto("Panel", 0f, 0f, t);
        panel.AddComponent<Animator>();
        Con<GameMaster>(gm,
            "opcionesMenuPrincipal", System.Array.ConvertAll(opcionesMenu, o => o.gameObject),
            "fuentes", fuentes,
            "cursor", Objeto("Cursor", -2f, 1f, t),
            "cursorSpeed", 10f,
            "panel", panel,
            "sonido", new AudioClip { name = "Musica Juego", length = 120f },
            "musica", Con<AudioSource>(gm, "clip", new AudioClip { name = "Musica Menu", length = 60f }),
            "posicionInicialJugador", Vector3.zero,
            "tiempoMaximo", 30f,
            "velocidadDeDialogos", 0.05f);
    }

    static void DemoB()
    {
        #region Prefabs
        GameObject flecha = Objeto("Flecha", 0f, 0f);
        flecha.AddComponent<SpriteRenderer>();
        Anfitrion.Prefab(flecha);
        GameObject polvo = Objeto("Polvo", 0f, 0f);
        polvo.AddComponent<ParticleSystem>();
        polvo.AddComponent<GenericPS>();
        Anfitrion.Prefab(polvo);
        #endregion
        #region Escenario
        GameObject camara = Objeto("Camara Virtual", 0f, 0f);
        camara.AddComponent<CinemachineVirtualCamera>();
        CinemachineShake temblor = camara.AddComponent<CinemachineShake>();
        Objeto("Transicion", 0f, 0f).AddComponent<Animator>();
        Caja(Objeto("Suelo", 0f, -1f, capa: capaSuelo), 200f, 1f, false);
        Caja(Objeto("Enemigo", -6f, 0f, tag: "Enemy", capa: capaEnemigos), 1f, 2f, true);
        Con<Characters>(GameObject.Find("Enemigo"), "vidaMaxima", 30);
        GameObject jarron = Objeto("Jarron", -3f, 0f, tag: "Jarron", capa: capaEnemigos);
        Caja(jarron, 0.8f, 0.8f, true);
        jarron.AddComponent<Jarrones>();
        string[] recogibles = { "Municion", "Plus Magia", "Antorcha", "FinishHim" };
        for (int i = 0; i < recogibles.Length; i++)
        {
            Caja(Objeto(recogibles[i], 4f + 2.5f * i, 0f, tag: recogibles[i]), 1f, 1f, true);
        }
        #endregion
        #region Jugador
        GameObject jugador = Objeto("Player", 0f, 0f, tag: "Player");
        Transform t = jugador.transform;
        Con<Rigidbody2D>(jugador, "gravityScale", 3f);
        Caja(jugador, 1f, 2f, false);
        Animator animator = jugador.AddComponent<Animator>();
        Anfitrion.EventoDeAnimacion(animator, "Damage", 1f, "ResetInmune");
        Anfitrion.EventoDeAnimacion(animator, "Damage", 1f, "ResetVelocidad");
        Anfitrion.EventoDeAnimacion(animator, "Salto_Hermes", 0.1f, "EfectoHermes");
        Transform pies = Objeto("Pies", 0f, 0f, t).transform;
        ParticleSystem Efecto(string nombre) => Objeto(nombre, 0f, 1f, t).AddComponent<ParticleSystem>();
        Transform Zona(float x, float y) => Objeto("Zona de impacto", x, y, t).transform;
        Con<Player>(jugador, "velocidad", 5f, "pies", pies, "radioPies", 0.1f, "capaSuelo", (LayerMask)(1 << capaSuelo),
            "cmShake", temblor, "intensidadAtaque", 2f, "duracionAtaque", 0.2f);
        Con<Control>(jugador, "poderDeSalto", 8f, "tiempoTotalDeSalto", 0.25f, "poderDeHermes", 7f, "tiempoDeHermes", 0.2f,
            "efectoHermes", Efecto("Efecto Hermes").gameObject, "velocidadRebote", new Vector2(4f, 4f),
            "ps_effectoDePolvo", polvo, "zonaDelEffecto", pies, "stompSound", Sonido("Pisoton"));
        Con<Ataques>(jugador, "daño", 10, "hitRadius", 0.3f, "zonaDeImpacto", Zona(1f, 1.5f), "zonaDeImpacto_agachado", Zona(1f, 0.4f),
            "zonaDeImpactoB", Zona(1.8f, 1.5f), "zonaDeImpacto_agachadoB", Zona(1.8f, 0.4f), "capaDeEnemigos", (LayerMask)(1 << capaEnemigos),
            "costeHacha", 30, "flecha", flecha, "recti_x", 0.8f, "recti_y", 1.4f, "recti_y_agachado", 0.6f, "cadenciaDisparo", 0.5f,
            "sonidos", new[] { Sonido("Golpe") });
        Con<Estadisticas>(jugador, "saludActual", 5, "saludMax", 5, "magiaActual", 3, "magiaMax", 5,
            "aguanteActual", 100f, "aguanteMax", 100f, "aguanteMinimo", 20f, "indiceRegeneracion", 1f, "delayRegeneracion", 1f,
            "sonidos", new[] { Sonido("Bloqueo"), Sonido("Bloqueo Sin Aguante"), Sonido("Dolor") },
            "efectoCuracion", Efecto("Efecto Curacion"), "efectoEnergia", Efecto("Efecto Energia"));
        jugador.AddComponent<GodsFavors>();
        Con<CollisionManager>(jugador, "offset", new Vector2(0f, 1f), "size", new Vector2(1f, 2f),
            "offset_agachado", new Vector2(0f, 0.6f), "size_agachado", new Vector2(1f, 1.2f),
            "offset_cayendo", new Vector2(0f, 0.9f), "size_cayendo", new Vector2(0.8f, 1.8f));
        #endregion
        #region Canvas
        TMP_FontAsset[] fuentes = Fuentes();
        GameObject canvas = Objeto("Canvas", 0f, 0f);
        Transform c = canvas.transform;
        menuDePausa = Objeto("Menu de Pausa", 0f, 0f, c);
        opcionesPausa = new[] { Texto("Reanudar", 0f, menuDePausa.transform, fuentes[0]), Texto("Volver al menu", -1f, menuDePausa.transform, fuentes[0]) };
        reloj = Objeto("Reloj", 0f, 0f, c);
        Texto("Texto Reloj", 0f, reloj.transform, fuentes[0]);
        flechas = Texto("Flechas", 0f, c, fuentes[0]);
        aguante = Objeto("Aguante", 0f, 0f, c).AddComponent<Image>();
        GameObject efecto = Objeto("Efecto Escudo", 0f, 0f, c);
        efecto.AddComponent<Animator>();
        GameObject panel = Objeto("Panel Info", 0f, 0f, c);
        panel.AddComponent<Animator>();
        GameObject icono = Objeto("Icono", 0f, 0f, panel.transform);
        icono.AddComponent<SpriteRenderer>();
        Con<CanvasController>(canvas, "panel", panel, "transicionDeZona", Objeto("Transicion de Zona", 0f, 0f, c),
            "mensaje", Texto("Mensaje", 0f, panel.transform, fuentes[0]).gameObject, "iconoDeAccion", icono, "flechas", flechas.gameObject,
            "menuDePausa", menuDePausa, "opciones", System.Array.ConvertAll(opcionesPausa, o => o.gameObject), "fonts", fuentes,
            "reanudar", opcionesPausa[0].gameObject, "salir", opcionesPausa[1].gameObject, "reloj", reloj,
            "indicadorAguante", aguante, "effecto", efecto.AddComponent<Image>(),
            "activo", new Color(1f, 1f, 1f), "inactivo", new Color(0.5f, 0.5f, 0.5f), "velocidadDeAnimacion", 2f,
            "spritesDeBotones", new[] { new Sprite { name = "Boton Accion" } },
            "spritesDeTeclas", new[] { new Sprite { name = "Tecla E" } },
            "spritesDeSkills", new[] { new Sprite { name = "Skill Hermes" } });
        #endregion
    }
}
