using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Jugador : Partida
{
    public Jugador()
    {
        Empezar();
    }

    static Characters Enemigo => GameObject.Find("Enemigo").GetComponent<Characters>();
    static float Temblor => GameObject.Find("Camara Virtual").GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain;

    [Fact]
    public void SeMueveYGiraPasadaLaZonaMuerta()
    {
        Pulsar(10, "Horizontal=1");
        Assert.Equal(5f, De<Rigidbody2D>().velocity.x);
        Assert.True(Jugador.transform.position.x > 0.7f);
        Pulsar(1, "Horizontal=-1");
        Assert.Equal(-1f, Jugador.transform.localScale.x);
        Pulsar(1, "Horizontal=0.05");
        Assert.Equal(0.25f, De<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-1f, Jugador.transform.localScale.x);
    }

    [Fact]
    public void SaltaMasSiSeMantieneYAterrizaConPolvo()
    {
        float Altura(int frames)
        {
            float maxima = 0f;
            Pulsar(frames, "Jump");
            for (int i = 0; i < 90; i++)
            {
                Pulsar(1);
                maxima = Math.Max(maxima, Jugador.transform.position.y);
            }
            return maxima;
        }
        Assert.True(Altura(2) + 1f < Altura(20));
        Assert.Equal(0f, Jugador.transform.position.y, 2);
        Assert.Contains("creado Polvo(Clone)", eventos);
        Assert.Contains("sonido Pisoton", eventos);
        Assert.Contains("destruido Polvo(Clone)", eventos);
    }

    //cae desde lo alto y pulsa salto tras unos frames: devuelve si sube
    bool SaltaEnElAire(int framesDeCaida, params string[] antes)
    {
        Pulsar(1, antes);
        Colocar(0f, 4f);
        Pulsar(framesDeCaida);
        Pulsar(2, "Jump");
        return De<Rigidbody2D>().velocity.y > 0;
    }

    [Fact]
    public void TiempoCoyoteYSaltoDeHermes()
    {
        Assert.True(SaltaEnElAire(3));
        Pulsar(120);
        Assert.False(SaltaEnElAire(12));
        Pulsar(120);
        Assert.True(SaltaEnElAire(12, "Q"));
        Assert.Contains("animacion Player: Salto_Hermes", eventos);
        Pulsar(120);
        De<GodsFavors>().GodEncounter("Hermes");
        Assert.True(SaltaEnElAire(12));
        Pulsar(10);
        Assert.Contains("particulas Efecto Hermes", eventos);
    }

    [Fact]
    public void GolpesLigeroYFuerteConTemblorHastaMatar()
    {
        Colocar(-4f, 0f, -1f);
        Pulsar(1, "Fire 1");
        Assert.Equal(20, Enemigo.vidaActual);
        Assert.Equal(2f, Temblor);
        Assert.Contains("sonido Golpe", eventos);
        Pulsar(1, "Fire 3");
        Assert.Equal(20 - 32, Enemigo.vidaActual);
        Assert.Equal("EnemyDead", Enemigo.gameObject.tag);
        Assert.Equal(70f, De<Estadisticas>().aguanteActual);
        Pulsar(15);
        Assert.Equal(0f, Temblor);
    }

    [Fact]
    public void RevivirEnemigosDevuelveLosMuertos()
    {
        Enemigo.ActualizarVida(100, false);
        Assert.Null(GameObject.FindWithTag("Enemy"));
        De<Estadisticas>().RevivirEnemigos();
        Assert.Equal("Enemy", Enemigo.gameObject.tag);
        Assert.Equal(30, Enemigo.vidaActual);
    }

    [Fact]
    public void LasDosZonasGolpeanUnaVezYAgachadoDaAbajo()
    {
        Colocar(-4.8f, 0f, -1f);
        Pulsar(1, "Fire 1");
        Assert.Equal(20, Enemigo.vidaActual);
        Colocar(-1.8f, 0f, -1f);
        Pulsar(1, "Fire 1");
        Assert.NotNull(GameObject.Find("Jarron"));
        Pulsar(2, "Vertical=-1", "Fire 1");
        Assert.Null(GameObject.Find("Jarron"));
        Assert.Contains("Jarron", Gm.gameData.jarronesUsados);
    }

    [Fact]
    public void ElArcoDisparaConCadenciaYNoConElCarcajVacio()
    {
        Pulsar(1, "Fire 4");
        Assert.Equal(11, De<Ataques>().carcajActual);
        GameObject flecha = GameObject.Find("Flecha(Clone)");
        Assert.Equal(1.4f, flecha.transform.position.y, 2);
        UnityEngine.Object.Destroy(flecha);
        Pulsar(1, "Fire 4");
        Assert.Equal(11, De<Ataques>().carcajActual);
        Pulsar(30);
        Pulsar(2, "Vertical=-1", "Fire 4");
        Assert.Equal(10, De<Ataques>().carcajActual);
        Assert.Equal(0.6f, GameObject.Find("Flecha(Clone)").transform.position.y, 2);
        De<Ataques>().carcajActual = 0;
        Pulsar(30);
        Pulsar(1, "Fire 4");
        Assert.Equal(0, De<Ataques>().carcajActual);
    }

    [Fact]
    public void ElEnemigoDañaEmpujaYDaInmunidadHastaElFinDelClip()
    {
        Colocar(-5.2f, 0f);
        Pulsar(1);
        Estadisticas e = De<Estadisticas>();
        Assert.Equal(4, e.saludActual);
        Assert.Equal(Player.PlayerState.InDamage, De<Player>().nuevoEstado);
        Assert.Equal(4f, De<Rigidbody2D>().velocity.x);
        Assert.Contains("animacion Player: Damage", eventos);
        Assert.Contains("sonido Dolor", eventos);
        Colocar(-5.2f, 0f);
        Pulsar(30);
        Assert.Equal(4, e.saludActual);
        Pulsar(31);
        Assert.False(e.inmune);
        Assert.Equal(Player.PlayerState.Quieto, De<Player>().nuevoEstado);
    }

    [Fact]
    public void ElBloqueoParaElDañoSoloSobreElMinimoYNoElVerdadero()
    {
        Estadisticas e = De<Estadisticas>();
        void Golpe(float aguante, bool verdadero)
        {
            e.aguanteActual = aguante;
            e.inmune = false;
            e.TakeDamage(10, true, verdadero, Vector3.zero, Vector3.zero);
        }
        Pulsar(1, "Fire 2");
        Golpe(100f, false);
        Assert.Equal(5, e.saludActual);
        Assert.Equal(90f, e.aguanteActual);
        Golpe(20f, false);
        Assert.Equal(4, e.saludActual);
        Golpe(100f, true);
        Assert.Equal(3, e.saludActual);
    }

    [Fact]
    public void ElAguanteSeRegeneraTrasLaEsperaParaAlCubrirseYNoPasaDelMaximo()
    {
        Estadisticas e = De<Estadisticas>();
        e.RestarAguante(49.5f);
        Pulsar(50);
        Assert.Equal(50.5f, e.aguanteActual);
        Pulsar(30);
        Assert.True(e.aguanteActual > 55f);
        Pulsar(10, "Fire 2");
        float cubierto = e.aguanteActual;
        Pulsar(30, "Fire 2");
        Assert.Equal(cubierto, e.aguanteActual);
        Pulsar(3);
        Assert.True(e.aguanteActual > cubierto);
        Pulsar(200);
        Assert.Equal(e.aguanteMax, e.aguanteActual);
    }

    [Fact]
    public void CurarYDarMagiaSeLimitanYMuestranSuEfecto()
    {
        Estadisticas e = De<Estadisticas>();
        e.Curar(10);
        Assert.Equal(5, e.saludActual);
        e.Curar(-10);
        Assert.Equal(1, e.saludActual);
        e.DarMagia(10);
        Assert.Equal(5, e.magiaActual);
        Pulsar(1);
        Assert.Contains("particulas Efecto Curacion", eventos);
        Assert.Contains("particulas Efecto Energia", eventos);
    }

    [Fact]
    public void AlMorirSeMarcaYSeRecargaLaEscena()
    {
        De<Estadisticas>().saludActual = 0;
        Pulsar(1);
        Assert.False(De<Player>().vivo);
        Assert.Equal("Untagged", Jugador.tag);
        Assert.Contains("animacion Transicion: Transicion GameOver", eventos);
        eventos.Clear();
        Pulsar(200);
        Assert.DoesNotContain("escena Demo B", eventos);
        Pulsar(12);
        Assert.Contains("escena Demo B", eventos);
        Assert.NotNull(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void RecogerMunicionMagiaYRematar()
    {
        De<Ataques>().carcajActual = 5;
        Colocar(4f, 0f);
        Pulsar(1);
        Assert.Equal(11, De<Ataques>().carcajActual);
        SceneManager.LoadScene(1);
        Pulsar(2);
        De<Ataques>().carcajActual = 10;
        Colocar(4f, 0f);
        Pulsar(1);
        Assert.Equal(12, De<Ataques>().carcajActual);
        Colocar(6.5f, 0f);
        Pulsar(1);
        Assert.Equal(1, De<GodsFavors>().favorHefesto);
        Colocar(11.5f, 0f);
        Pulsar(1);
        Assert.True(De<Player>().rematar);
        Colocar(0f, 0f);
        Pulsar(1);
        Assert.False(De<Player>().rematar);
    }

    [Fact]
    public void ElColliderSeAgachaYCae()
    {
        Pulsar(1, "Vertical=-1");
        Assert.Equal(new Vector2(1f, 1.2f), De<BoxCollider2D>().size);
        Colocar(0f, 3f);
        Pulsar(2);
        Assert.Equal(new Vector2(0.8f, 1.8f), De<BoxCollider2D>().size);
        Pulsar(60);
        Assert.Equal(new Vector2(1f, 2f), De<BoxCollider2D>().size);
    }

    [Fact]
    public void LosFavoresSubenYHermesDaElSaltoAlMomento()
    {
        GodsFavors dioses = De<GodsFavors>();
        dioses.GodEncounter("Atenea");
        dioses.GodEncounter("Zeus");
        Assert.Equal(1, dioses.favorAtenea);
        dioses.GodEncounter("Hermes");
        Assert.Equal(1, dioses.favorHermes);
        Assert.Equal(1, De<Control>().saltosTotalesHermes);
    }
}
