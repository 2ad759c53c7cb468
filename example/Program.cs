using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// El arranque: hace de anfitrion de Unity. Carga el menu y lee lineas de la entrada:
/// "[N] entrada, entrada..." mantiene esas entradas N frames; "> Objeto.Metodo(args)" o
/// "> Objeto.campo = valor" hace lo que en Unity haria otro objeto de la escena.
/// </summary>
public static class Programa
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Escenas.Registrar();
        SceneManager.LoadScene(0);
        Anfitrion.Avanzar();
        Mostrar();
        string linea;
        while (!Anfitrion.Terminado && (linea = Console.ReadLine()) != null)
        {
            linea = linea.Trim();
            if (linea.StartsWith(">"))
            {
                Llamar(linea.Substring(1));
            }
            else
            {
                string[] partes = linea.Split(' ', 2);
                int frames = 1;
                if (int.TryParse(partes[0], out frames))
                {
                    linea = partes.Length > 1 ? partes[1] : "";
                }
                Anfitrion.Mantener(linea.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries));
                Anfitrion.Avanzar(Math.Max(frames, 1));
            }
            Mostrar();
        }
    }

    static void Llamar(string orden)
    {
        try
        {
            int punto = orden.IndexOf('.');
            GameObject objeto = GameObject.Find(orden.Substring(0, punto).Trim());
            string resto = orden.Substring(punto + 1);
            string nombre = resto.Split('(', '=')[0].Trim();
            string argumentos = resto.Contains('(') ? resto.Substring(resto.IndexOf('(') + 1).TrimEnd(')', ' ') : resto.Substring(resto.IndexOf('=') + 1);
            string[] valores = argumentos.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
            const BindingFlags todos = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            MonoBehaviour componente = objeto.GetComponents<MonoBehaviour>().First(c => c.GetType().GetMember(nombre, todos).Length > 0);
            MethodInfo metodo = componente.GetType().GetMethod(nombre, todos);
            if (metodo == null)
            {
                FieldInfo campo = componente.GetType().GetField(nombre, todos);
                campo.SetValue(componente, Convertir(valores[0], campo.FieldType));
            }
            else if (metodo.Invoke(componente, metodo.GetParameters().Select((p, i) => Convertir(valores[i], p.ParameterType)).ToArray()) is IEnumerator rutina)
            {
                componente.StartCoroutine(rutina);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("orden no valida: " + (e.InnerException ?? e).Message);
        }
    }

    static object Convertir(string texto, Type tipo) =>
        tipo == typeof(GameObject) ? GameObject.Find(texto) : Convert.ChangeType(texto, tipo, CultureInfo.InvariantCulture);

    static string Si(bool valor) => valor ? "si" : "no";

    //una linea con lo que mostraria la pantalla y despues los eventos de esos frames
    static void Mostrar()
    {
        string estado = "escena=" + SceneManager.GetActiveScene().name;
        if (SceneManager.GetActiveScene().name == "Menu Principal")
        {
            estado += " opcion=" + Escenas.opcionesMenu.FirstOrDefault(o => o.font.name == "Resaltada")?.text;
        }
        GameObject jugador = GameObject.Find("Player");
        if (jugador != null)
        {
            Player player = jugador.GetComponent<Player>();
            Estadisticas e = jugador.GetComponent<Estadisticas>();
            estado += " pausa=" + (Escenas.menuDePausa.activeSelf ? Escenas.opcionesPausa.First(o => o.font.name == "Resaltada").text : "no")
                + $" pos={(Vector2)jugador.transform.position} vel={jugador.GetComponent<Rigidbody2D>().velocity}"
                + $" mira={(jugador.transform.localScale.x > 0 ? "der" : "izq")} estado={player.nuevoEstado}"
                + $" suelo={Si(player.detectaSuelo)} agachado={Si(player.agachado)} collider={jugador.GetComponent<BoxCollider2D>().size}"
                + $" salud={e.saludActual} magia={e.magiaActual} aguante={e.aguanteActual}"
                + $" flechas={Escenas.flechas.text} relleno={Escenas.aguante.fillAmount:F2}"
                + " reloj=" + (Escenas.reloj.activeSelf ? Escenas.reloj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text : "-");
        }
        Console.WriteLine(estado);
        foreach (string evento in Anfitrion.LeerEventos())
        {
            Console.WriteLine("  " + evento);
        }
    }
}
