/*
 * Base for xunit tests that each boot the game fresh. The constructor resets Anfitrion, points its
 * data path at a per-instance temp folder, registers scenes, loads scene 0 and runs one frame.
 * Pulsar then holds inputs, advances frames and gathers events, which Empezar builds on. Dispose
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//cada prueba arranca el juego como el ejemplo: escenas registradas, menu cargado y un frame
public abstract class Partida : IDisposable
{
    /// <summary>
    /// each instance gets its own temp directory, so saved data from one test is not seen by the
    /// next.
    /// </summary>
    protected readonly string carpeta = Directory.CreateTempSubdirectory().FullName;
    protected readonly List<string> eventos = new List<string>();

    protected Partida()
    {
        Arrancar();
    }
    public void Dispose() => Directory.Delete(carpeta, true);

    protected void Arrancar()
    {
        Anfitrion.Reiniciar();
        Anfitrion.RutaDeDatos = carpeta;
        Escenas.Registrar();
        SceneManager.LoadScene(0);
        Pulsar(1);
    }
    protected void Pulsar(int frames, params string[] entradas)
    {
        Anfitrion.Mantener(entradas);
        Anfitrion.Avanzar(frames);
        // eventos is never cleared here, so it keeps every event since construction.
        eventos.AddRange(Anfitrion.LeerEventos());
    }
    //Submit en el menu: la transicion dura 1 s y despues se carga "Demo B"
    protected void Empezar()
    {
        Pulsar(1, "Submit");
        Pulsar(65);
    }
    protected void Colocar(float x, float y, float mirada = 1f)
    {
        // mirada becomes the x scale, so -1 mirrors the player and 1 leaves it unflipped.
        Jugador.transform.position = new Vector3(x, y);
        Jugador.transform.localScale = new Vector3(mirada, 1f, 1f);
    }
    protected static GameMaster Gm => GameMaster.instancia;
    protected static GameObject Jugador => GameObject.Find("Player");
    protected static T De<T>() => Jugador.GetComponent<T>();
    /// <summary>
    /// text of the first option whose font is named "Resaltada", or null when none matches.
    /// </summary>
    protected static string Resaltada(TMPro.TextMeshProUGUI[] opciones) => Array.Find(opciones, o => o.font.name == "Resaltada")?.text;
}
