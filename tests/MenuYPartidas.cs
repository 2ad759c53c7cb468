using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuYPartidas : Partida
{
    string Guardado => Path.Combine(carpeta, "save.json");

    [Fact]
    public void SinPartidaElMenuSaltaContinuarYSalirCierra()
    {
        Assert.False(Escenas.opcionesMenu[0].gameObject.activeSelf);
        Assert.Equal("Nueva partida", Resaltada(Escenas.opcionesMenu));
        Pulsar(1, "Menu Down");
        Pulsar(30);
        Assert.Equal("Salir", Resaltada(Escenas.opcionesMenu));
        Assert.Equal(-1f, GameObject.Find("Cursor").transform.position.y, 2);
        Pulsar(1, "Dpad Vertical=-1");
        Assert.Equal("Nueva partida", Resaltada(Escenas.opcionesMenu));
        Pulsar(1, "Menu Up");
        Assert.Equal("Salir", Resaltada(Escenas.opcionesMenu));
        Pulsar(1, "Submit");
        Assert.True(Anfitrion.Terminado);
    }

    [Fact]
    public void NuevaPartidaReiniciaYCargaDemoB()
    {
        Gm.gameData.f_Atenea = 2;
        Gm.gameData.f_Hermes = 1;
        Gm.gameData.f_Ares = 1;
        Gm.gameData.jarronesUsados.Add("Jarron");
        Gm.gameData.murosRotos.Add("Muro");
        Gm.gameData.posicion = new Vector3(7f, 0f);
        Gm.tieneAntorcha = Gm.aceptaMision = Gm.finDeMision = true;
        Empezar();
        Assert.Equal("Demo B", SceneManager.GetActiveScene().name);
        Assert.Contains("animacion Panel: TransicionMenu 2", eventos);
        Assert.Contains("sonido Musica Juego", eventos);
        Assert.Equal(0, De<GodsFavors>().favorAtenea);
        Assert.Equal(0, De<GodsFavors>().favorHermes + De<GodsFavors>().favorAres);
        Assert.Empty(Gm.gameData.murosRotos);
        Assert.False(Gm.tieneAntorcha || Gm.aceptaMision || Gm.finDeMision);
        Assert.Equal(0f, Jugador.transform.position.x);
        Assert.NotNull(GameObject.Find("Jarron"));
    }

    [Fact]
    public void GuardarContinuarYBorrar()
    {
        Empezar();
        Pulsar(20, "Horizontal=1");
        De<GodsFavors>().GodEncounter("Hermes");
        Gm.tieneAntorcha = true;
        Gm.gameData.jarronesUsados.Add("Jarron");
        Gm.SaveGame();
        Vector3 guardada = Jugador.transform.position;
        string cifrado = File.ReadAllText(Guardado);
        Assert.DoesNotContain("posicion", cifrado);
        Assert.Equal(JsonUtility.ToJson(Gm.gameData), Gm.EncryptDecrypt(cifrado, 27174));

        Arrancar();
        Assert.Equal("Continuar", Resaltada(Escenas.opcionesMenu));
        Pulsar(1, "Menu Up");
        Assert.Equal("Salir", Resaltada(Escenas.opcionesMenu));
        Pulsar(1, "Menu Down");
        Empezar();
        Assert.Equal(guardada.x, Jugador.transform.position.x, 2);
        Assert.Equal(1, De<GodsFavors>().favorHermes);
        Assert.True(Gm.tieneAntorcha);
        Assert.Null(GameObject.Find("Jarron"));
        Gm.DeleteGame();
        Assert.False(File.Exists(Guardado));
    }

    [Fact]
    public void CargaLosTextos()
    {
        Gm.CargarTextos("ES");
        Assert.NotEmpty(Gm.zonas.lista[0].nombreDeLaZona);
        Assert.Equal("Continuar", Gm.menus.lista[0].textoDelMenu);
        Assert.NotEmpty(Gm.tutoriales.lista[0].textoDelTutorial);
        Assert.NotEmpty(Gm.dialogos.lista[0].locutor);
        Assert.NotEmpty(Gm.nombres.lista[0].nombre);
        Assert.NotEmpty(Gm.habilidades.lista[0].textoDeHabilidad);
    }

    [Fact]
    public void PausaYVolverAlMenu()
    {
        Empezar();
        GameMaster viejo = Gm;
        Pulsar(1, "Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Reanudar", Resaltada(Escenas.opcionesPausa));
        Pulsar(1, "Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Escenas.menuDePausa.activeSelf);
        Pulsar(1, "Pause");
        Pulsar(1, "Menu Up");
        Assert.Equal("Volver al menu", Resaltada(Escenas.opcionesPausa));
        Pulsar(1, "Submit");
        Assert.Equal("Menu Principal", SceneManager.GetActiveScene().name);
        Assert.True(viejo == null);
        Assert.NotNull(Gm);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HudFlechasAguanteYReloj()
    {
        Empezar();
        De<Ataques>().carcajActual = 3;
        De<Estadisticas>().RestarAguante(100);
        Pulsar(20);
        Assert.Equal("3", Escenas.flechas.text);
        Assert.Equal(1f - 20 * 2f / 60f, Escenas.aguante.fillAmount, 2);
        Pulsar(20);
        Assert.Equal(0f, Escenas.aguante.fillAmount);
        Assert.Contains("animacion Efecto Escudo: EfectoEscudo", eventos);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Escenas.aguante.color);
        Pulsar(90);
        Assert.Equal(new Color(1f, 1f, 1f), Escenas.aguante.color);
        Gm.cuentaRegresiva = true;
        Gm.StartCoroutine(Gm.CuentaRegresiva());
        Pulsar(61);
        Assert.Equal("29", Escenas.reloj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void PanelDeInformacion()
    {
        Empezar();
        CanvasController canvas = GameObject.Find("Canvas").GetComponent<CanvasController>();
        SpriteRenderer icono = GameObject.Find("Icono").GetComponent<SpriteRenderer>();
        canvas.ShowPanel(0, "Pulsa para saltar", false);
        Assert.Equal("Pulsa para saltar", GameObject.Find("Mensaje").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("Tecla E", icono.sprite.name);
        Anfitrion.Joysticks = new[] { "Mando" };
        canvas.ShowPanel(0, "", false);
        Assert.Equal("Boton Accion", icono.sprite.name);
        canvas.ShowPanel(0, "", true);
        Assert.Equal("Skill Hermes", icono.sprite.name);
        canvas.ClosePanel();
        Pulsar(1);
        Assert.Contains("animacion Panel Info: ClosePanelInfo", eventos);
    }

    [Fact]
    public void AntorchaYCuentaAtrasQueParaEnPausa()
    {
        Empezar();
        Colocar(9f, 0f);
        Pulsar(1);
        Assert.True(Gm.tieneAntorcha);
        Assert.Contains("destruido Antorcha", eventos);
        Gm.cuentaRegresiva = true;
        Gm.StartCoroutine(Gm.CuentaRegresiva());
        Pulsar(61);
        Pulsar(1, "Pause");
        Pulsar(300);
        Assert.Equal(29f, Gm.tiempoActual);
        Pulsar(1, "Pause");
        Pulsar(29 * 60 + 2);
        Assert.False(Gm.tieneAntorcha);
        Assert.False(Gm.cuentaRegresiva);
        GameObject suelo = GameObject.Find("Suelo");
        Gm.DestruirOtro(suelo, false);
        Gm.DestruirOtro(GameObject.Find("Enemigo"), true);
        Pulsar(1);
        Assert.NotNull(GameObject.Find("Suelo"));
        Assert.Null(GameObject.Find("Enemigo"));
    }
}
