/*
 * Keeps one persistent game controller that reads menu and pause input, runs the main menu, pauses
 * by changing the time scale, counts down the torch, saves and loads progress, and loads texts for
 * a language. Awake claims the static instance and keeps it alive across scene loads. Start runs
 * LoadGame before anything else, because gameData.opcionMinima decides whether the first menu
 * entry is shown. Update fills the input flags before MainMenu or the pause toggle reads them.
 * MainMenu sets estado to juego as it loads the game scene, and only then does pausing work.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using System.IO;//usar directorios
using System.Text;
using System.Xml; // Nos permite leer archivos XML
using System.Xml.Serialization; // Nos permite trabajar con XML
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMaster : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Refreshed at the top of every Update; since they come from GetButtonDown, each is true only
    /// on the frame the button goes down, so one press moves the menu cursor one step.
    /// </summary>
    [HideInInspector] public bool up, down, left, right, submit, cancel, pause;
    [HideInInspector] public int contador;
    [HideInInspector] public string idioma;

    #region EstadosDeJuego
    /// <summary>
    /// estado starts at its default, menu, and becomes juego only in MainMenu just before the game
    /// scene loads; until then Update ignores the pause button.
    /// </summary>
    public enum estadosDeJuego
    {
        menu,
        juego
    }

    public estadosDeJuego estado;
    #endregion
    #region VariablesParaLosTextos
    [HideInInspector] public ListaDeZonas zonas;
    [HideInInspector] public ListaDeMenus menus;
    [HideInInspector] public ListaDeTuroriales tutoriales;
    [HideInInspector] public ListaDeDialogos dialogos;
    [HideInInspector] public ListaDeNombres nombres;
    [HideInInspector] public ListaDeHabilidades habilidades;
    [Range(0, 0.05f)]
    public float velocidadDeDialogos;//esta variable se puede reajustar. De momento 0.05
    /// <summary>
    /// Set back to 0 by CargarTextos each time the texts are loaded.
    /// </summary>
    [HideInInspector] public int indiceDialogo;
    #endregion
    #region VariablesSerializadasDesdeInspector
    [SerializeField] private GameObject[] opcionesMenuPrincipal;  // Array sobre los botones del menu principal
    /// <summary>
    /// Selected main-menu entry; MainMenu keeps it between gameData.opcionMinima and the last
    /// entry, and on submit 0 continues, 1 starts a new game and 2 quits.
    /// </summary>
    int indice;
    /// <summary>
    /// MainMenu gives fuentes[1] to the selected entry and fuentes[0] to the rest, so at least two
    /// fonts are needed.
    /// </summary>
    [SerializeField] private TMP_FontAsset[] fuentes;
    [SerializeField] private GameObject cursor;
    [SerializeField] private float cursorSpeed;
    [SerializeField] private GameObject panel;
    [SerializeField] AudioClip sonido; //musica
    [SerializeField] AudioSource musica;

    #endregion
    #region VariablesDePartidasGuardadas
    [HideInInspector]
    public bool nuevaPartida; //con esto ponemos que aparezca en tuto o en inicio
    [HideInInspector] public GameData gameData = new GameData();
    /// <summary>
    /// Empty until LoadGame fills it, so SaveGame and DeleteGame depend on Start having already run
    /// LoadGame.
    /// </summary>
    string saveLocation = "";
    /// <summary>
    /// Passed to EncryptDecrypt both when writing and when reading the save; a file written with
    /// one key does not read back as JSON with another.
    /// </summary>
    int key = 27174;
    [HideInInspector] public bool tieneAntorcha;
    [HideInInspector] public bool finDeMision;
    [HideInInspector] public bool aceptaMision;
    #endregion
    #region VariablesDePausa
    public static GameMaster instancia;
    [HideInInspector] public bool juegoPausado;
    #endregion
    [SerializeField] private Vector3 posicionInicialJugador;
    #region ControlDelTiempo
    [SerializeField] private float tiempoMaximo;
    [HideInInspector] public float tiempoActual;

    public bool cuentaRegresiva;
    #endregion
    #endregion
    #region FuncionPrincipal
    private void Awake()
    {
        #region Singleton
        // The first instance to wake becomes instancia; any other copy destroys its own object so
        // only one controller keeps running.
        if (instancia == null)
        {
            instancia = this;
        }
        else
        {
            if (instancia != this) Destroy(gameObject);
        }
        #endregion
        // Surviving scene loads lets gameData, the flags and the music carry over when MainMenu
        // loads the game scene.
        DontDestroyOnLoad(this);
    }
    private void Start()
    {
        // Must come before the menu setup below, because opcionMinima is only known after the save
        // is read, or set to 1 when there is none.
        LoadGame();
        #region ConfigurarPausa
        panel.SetActive(true);
        Cursor.visible = false;
        contador = 0;
        #endregion
        #region ConfigurarMenu
        // Indice del boton seleccionado
        cursor.transform.position = opcionesMenuPrincipal[indice].transform.position;
        #endregion
        CargarTextos("ES");
        #region AjustarMenu
        // opcionMinima 0 means a save exists, so the continue entry stays; otherwise the cursor
        // starts on entry 1 and entry 0 is hidden.
        if (gameData.opcionMinima == 0)
        {
            indice = 0;
        }
        else
        {
            indice = 1;
            cursor.transform.position = opcionesMenuPrincipal[indice].transform.position;
            opcionesMenuPrincipal[0].SetActive(false);
        }
        #endregion
    }
    private void Update()
    {
        #region Inputs
        up = Input.GetButtonDown("Menu Up") || Axis.Dpad.Up();
        down = Input.GetButtonDown("Menu Down") || Axis.Dpad.Down();
        left = Input.GetButtonDown("Menu Left") || Axis.Dpad.Left();
        right = Input.GetButtonDown("Menu Right") || Axis.Dpad.Right();
        submit = Input.GetButtonDown("Submit");
        cancel = Input.GetButtonDown("Cancel");
        pause = Input.GetButtonDown("Pause");
        #endregion
        // The menu logic runs only in the scene with this name; in every other scene the system
        // cursor is kept hidden.
        if (SceneManager.GetActiveScene().name == "Menu Principal")
        {
            MainMenu();
        }
        else
        {
            Cursor.visible = false;
        }
        if (estado != estadosDeJuego.juego)
        {
            return;
        }

        if (pause)
        {
            // Flipping the flag and then calling Pausar keeps Time.timeScale in step with
            // juegoPausado: one press pauses, the next resumes.
            juegoPausado = !juegoPausado;
            Pausar();
        }
    }
    #endregion
    #region Pausa
    public void Pausar()
    {
        // A time scale of 0 freezes scaled time, which also halts WaitForSeconds in
        // CuentaRegresiva; 1 restores normal speed.
        if (juegoPausado)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    #endregion
    #region Menus
    void MainMenu()
    {
        
        Animator a = panel.GetComponent<Animator>();
        // Cambiar entre las distintas opciones del menu con el teclado
        #region TeclasInput
        if (down)
        {
            // Each press moves the selection by one; the checks below wrap it around.
            indice++;
        }
        if (up)
        {
            indice--;
        }


        // Wrap example: with three entries and opcionMinima 1, down from 2 gives 3, which becomes
        // 1; up from 1 gives 0, which becomes 2. On a wrap the cursor jumps straight to the entry
        // instead of gliding across the whole list.
        if (indice > opcionesMenuPrincipal.Length - 1)
        {
            indice = gameData.opcionMinima; //reemplaza al 0
            cursor.transform.position = opcionesMenuPrincipal[indice].transform.position;
        }
        if (indice < gameData.opcionMinima)
        {
            indice = opcionesMenuPrincipal.Length - 1;
            cursor.transform.position = opcionesMenuPrincipal[indice].transform.position;
        }

        //Mover el cursor con el input del teclado
        cursor.transform.position = Vector3.MoveTowards(cursor.transform.position, opcionesMenuPrincipal[indice].transform.position, cursorSpeed * Time.deltaTime);
        #endregion
        #region EfectoDeFuente
        // All entries are restyled every frame, so only the current indice ever has the highlight
        // font.
        for (int i = 0; i < opcionesMenuPrincipal.Length; i++)
        {

            if (i == indice)
            {
                opcionesMenuPrincipal[i].GetComponent<TextMeshProUGUI>().font = fuentes[1];  // Se le aplica la fuente seleccionada
            }
            else
            {
                opcionesMenuPrincipal[i].GetComponent<TextMeshProUGUI>().font = fuentes[0];  // Sino se aplica la fuente normal
            }
            
        }
        #endregion
        // Hacer que suceda lo que pone la opcion que se selecciona
        #region Submit
        if (submit)
        {
            #region Continuar
            // Continue leaves the loaded gameData as it is and only marks nuevaPartida false.
            if (indice == 0)
            {
                a.Play("TransicionMenu 2");
                nuevaPartida = false;
            }
            #endregion
            #region NuevaPartida
            // New game resets the position, the four favors, the object lists and the torch and
            // mission flags in memory; opcionMinima is kept and the file on disk stays unchanged
            // until SaveGame runs.
            if (indice == 1)
            {
                a.Play("TransicionMenu 2");
                nuevaPartida = true;
                
                //Borrar todas las cosas que
                //teniamos usadas
                gameData.posicion = posicionInicialJugador;

                gameData.f_Atenea = 0;
                gameData.f_Hermes = 0;
                gameData.f_Ares = 0;
                gameData.f_Hefesto = 0;
                gameData.monolitosUsados.Clear();
                gameData.jarronesUsados.Clear();
                gameData.bloquesMovidos.Clear();
                gameData.murosRotos.Clear();
                tieneAntorcha = false;
                aceptaMision = false;
                finDeMision = false;
            }
            #endregion
            #region Salir
            if (indice == 2)
            {
                Application.Quit();
            }
            #endregion

        }
        #endregion
        // Checked every frame after submit: once the transition clip has played through
        // (normalizedTime reaches 1), the music switches to sonido at volume 0.6, estado becomes
        // juego and "Demo B" loads.
        if (a.GetCurrentAnimatorStateInfo(0).IsName("TransicionMenu 2"))
        {

            if (a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {

                musica.Stop();
                musica.clip = sonido;
                musica.volume = 0.6f;
                
                musica.Play();

                estado = estadosDeJuego.juego;
                SceneManager.LoadScene("Demo B");
            }
        }

    }
    #endregion

    #region CuentaAtrasDeAntorcha
    /// <summary>
    /// Destroys objeto only when condicion is true; otherwise it does nothing.
    /// </summary>
    public void DestruirOtro(GameObject objeto, bool condicion)
    {
        if (condicion)
        {
            Destroy(objeto);
        }
    }
    /// <summary>
    /// Counts down in whole seconds from tiempoMaximo: 3 ends after three one-second waits, and 2.5
    /// goes 2.5, 1.5, 0.5, -0.5, also ending after three. At the end the torch is lost and
    /// cuentaRegresiva is cleared. Being an IEnumerator, it must be started with StartCoroutine.
    /// </summary>
    public IEnumerator CuentaRegresiva()
    {
        tiempoActual = tiempoMaximo;
        while (tiempoActual > 0)
        {
            yield return new WaitForSeconds(1f);
            tiempoActual--;
        }
        tieneAntorcha = false;
        cuentaRegresiva = false;
    }
    #endregion
    #region Partidas
    void LoadGame()
    {
       
        #region CosasDeLasPartidas
        // The lists are cleared so the no-save path starts empty; when a file exists, the whole
        // gameData object is replaced by the parsed one.
        gameData.monolitosUsados.Clear();
        gameData.jarronesUsados.Clear();
        gameData.bloquesMovidos.Clear();
        gameData.murosRotos.Clear();
        #endregion
        #region Partidas
        saveLocation = Application.persistentDataPath + "/save.json";
        if (File.Exists(saveLocation))
        {
            string content = File.ReadAllText(saveLocation);
            // Undoes the same XOR that SaveGame applied, so JsonUtility gets plain JSON again.
            content = EncryptDecrypt(content, key);
            gameData = JsonUtility.FromJson<GameData>(content);
            print("partida cargada en: " + saveLocation);
            //antorcha
            #region Antorcha
            aceptaMision = gameData.acepta;
            // The saved flags are copied into the public fields that the game reads; SaveGame
            // copies them back before writing.
            tieneAntorcha = gameData.antorcha;
            #endregion

            finDeMision = gameData.fin;
        }
        else
        {
            // Without a save, opcionMinima 1 makes Start hide the continue entry and the menu wrap
            // skip it.
            print("No se han encontrado partidas guardadas");
            gameData.opcionMinima = 1;
            gameData.posicion = posicionInicialJugador;
        }
        #endregion
    }
    public void SaveGame()
    {
        #region GuardarPartidas
        // Any save sets opcionMinima to 0, so the continue entry shows on the next start.
        gameData.opcionMinima = 0;

        // Needs an object tagged Player with Player and GodsFavors components in the current
        // scene.
        Player miPlayer = GameObject.FindWithTag("Player").GetComponent<Player>();
        GodsFavors favores = GameObject.FindWithTag("Player").GetComponent<GodsFavors>();

        gameData.posicion = miPlayer.transform.position;
        gameData.f_Atenea = favores.favorAtenea;
        gameData.f_Hermes = favores.favorHermes;
        gameData.f_Ares = favores.favorAres;
        gameData.f_Hefesto = favores.favorHefesto;
        #region Antorcha
        gameData.acepta = aceptaMision;
        gameData.antorcha = tieneAntorcha;
        #endregion
        gameData.fin = finDeMision;
        
        // The object lists are written as they are; only the position, favors and flags above are
        // refreshed from the scene.
        string json = JsonUtility.ToJson(gameData);
        json = EncryptDecrypt(json, key);
        File.WriteAllText(saveLocation, json);

        print("partida guardada en: " + saveLocation);
        #endregion
    }
    public void DeleteGame()
    {
        if (File.Exists(saveLocation))
        {
            File.Delete(saveLocation);
        }
    }
    /// <summary>
    /// XORs each UTF-16 char with key and casts back to char, keeping the low 16 bits. XOR with the
    /// same key twice gives the original back, so one method both encodes and decodes, and the
    /// output has the same length as the input.
    /// </summary>
    public string EncryptDecrypt(string cadena, int key)
    {
        StringBuilder inSB = new StringBuilder(cadena);
        StringBuilder outSB = new StringBuilder(cadena.Length);
        char c;
        for (int i = 0; i < cadena.Length; i++)
        {
            c = inSB[i];
            c = (char)(c ^ key);
            outSB.Append(c);
        }
        return outSB.ToString();
    }
    #endregion
    
    #region Idiomas
    /// <summary>
    /// Reloads all six text lists for the given language code, replacing the old ones, and restarts
    /// dialogue at index 0.
    /// </summary>
    public void CargarTextos(string nuevoIdioma)
    {
        idioma = nuevoIdioma;
        zonas = ListaDeZonas.Load(idioma);
        menus = ListaDeMenus.Load(idioma);
        tutoriales = ListaDeTuroriales.Load(idioma);
        dialogos = ListaDeDialogos.Load(idioma);
        nombres = ListaDeNombres.Load(idioma);
        habilidades = ListaDeHabilidades.Load(idioma);

        indiceDialogo = 0;
    }
    #endregion

    #region ArchivosCargados
    /// <summary>
    /// Each entry class maps one XML child element to a string field for XmlSerializer.
    /// </summary>
    public class TodasLasZonas
    {
        [XmlElement("nombreDeLaZona")]
        public string nombreDeLaZona;

    }

    /// <summary>
    /// The attributes mean the resource is shaped as todasLasZonas, then zonas, then one unaZona
    /// per entry; Load reads the TextAsset "Textos/zonas_" plus the language from Resources. The
    /// other lists follow the same pattern with their own names.
    /// </summary>
    [XmlRoot("todasLasZonas")]
    public class ListaDeZonas
    {
        [XmlArray("zonas")]
        [XmlArrayItem("unaZona")]
        public List<TodasLasZonas> lista;

        public static ListaDeZonas Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/zonas_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeZonas));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeZonas;
            reader.Close();

            return resultado;
        }
    }

    public class TodosLosMenus
    {
        [XmlElement("textoDelMenu")]
        public string textoDelMenu;

    }

    [XmlRoot("todosLosMenus")]
    public class ListaDeMenus
    {
        [XmlArray("menus")]
        [XmlArrayItem("unMenu")]
        public List<TodosLosMenus> lista;

        public static ListaDeMenus Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/menus_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeMenus));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeMenus;
            reader.Close();

            return resultado;
        }
    }

    public class TodosLosTutoriales
    {
        [XmlElement("textoDelTutorial")]
        public string textoDelTutorial;

    }

    [XmlRoot("todosLosTutoriales")]
    public class ListaDeTuroriales
    {
        [XmlArray("tutoriales")]
        [XmlArrayItem("unTutorial")]
        public List<TodosLosTutoriales> lista;

        public static ListaDeTuroriales Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/tutoriales_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeTuroriales));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeTuroriales;
            reader.Close();

            return resultado;
        }
    }

    public class TodasLasHabilidades
    {
        [XmlElement("textoDeHabilidad")]
        public string textoDeHabilidad;

    }

    [XmlRoot("todasLasHabilidades")]
    public class ListaDeHabilidades
    {
        [XmlArray("habilidades")]
        [XmlArrayItem("unaHabilidad")]
        public List<TodasLasHabilidades> lista;

        public static ListaDeHabilidades Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/habilidades_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeHabilidades));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeHabilidades;
            reader.Close();

            return resultado;
        }
    }

    /// <summary>
    /// Dialogue entries also carry the speaker in the locutor element.
    /// </summary>
    public class TodosLosDialogos
    {
        [XmlElement("textoDelDialogo")]
        public string textoDelDialogo;
        [XmlElement("locutor")]
        public string locutor;

    }

    [XmlRoot("todosLosDialogos")]
    public class ListaDeDialogos
    {
        [XmlArray("dialogos")]
        [XmlArrayItem("unDialogo")]
        public List<TodosLosDialogos> lista;

        public static ListaDeDialogos Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/dialogos_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeDialogos));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeDialogos;
            reader.Close();

            return resultado;
        }
    }

    public class TodosLosNombres
    {
        [XmlElement("nombre")]
        public string nombre;

    }

    [XmlRoot("todosLosNombres")]
    public class ListaDeNombres
    {
        [XmlArray("nombres")]
        [XmlArrayItem("unNombre")]
        public List<TodosLosNombres> lista;

        public static ListaDeNombres Load(string language)
        {
            var resource = Resources.Load<TextAsset>("Textos/nombres_" + language);

            XmlSerializer serializer = new XmlSerializer(typeof(ListaDeNombres));
            StringReader reader = new StringReader(resource.text);

            var resultado = serializer.Deserialize(reader) as ListaDeNombres;
            reader.Close();

            return resultado;
        }
    }
    #endregion
    
    /// <summary>
    /// Public fields on a Serializable class let JsonUtility write and read all of them; the lists
    /// start created so Clear works on a fresh instance.
    /// </summary>
    [System.Serializable]
    public class GameData
    {
        /// <summary>
        /// Lowest selectable menu index: 0 when a save exists, 1 when there is none.
        /// </summary>
        public int opcionMinima;
        public int f_Atenea, f_Hermes, f_Ares, f_Hefesto;
        public List<string> monolitosUsados = new List<string>();
        public List<string> jarronesUsados = new List<string>();
        public List<string> bloquesMovidos = new List<string>();
        public List<string> murosRotos = new List<string>();
        public Vector3 posicion;
        public bool antorcha, fin, acepta;
    }
}
