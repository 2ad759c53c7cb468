//Sustituto sencillo del motor de Unity: tiempo, entradas, aplicacion, recursos, JSON y escenas.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class Input
    {
        public static bool GetButton(string buttonName) => Motor.actuales.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !Motor.anteriores.ContainsKey(buttonName);
        public static bool GetButtonUp(string buttonName) => !GetButton(buttonName) && Motor.anteriores.ContainsKey(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static float GetAxis(string axisName) => Motor.actuales.TryGetValue(axisName, out float valor) ? valor : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static string[] GetJoystickNames() => Motor.joysticks;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static string persistentDataPath => Motor.rutaDeDatos;
        public static void Quit() => Motor.salir = true;
    }

    public static class Resources
    {
        //busca Resources/<ruta>.* junto al ensamblado del juego
        public static T Load<T>(string path) where T : Object
        {
            string carpeta = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string archivo = Directory.Exists(carpeta) ? Directory.GetFiles(carpeta, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return archivo == null ? null : new TextAsset(File.ReadAllText(archivo)) as T;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opciones = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), opciones);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opciones);
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Motor.escenas[buildIndex].nombre;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Motor.CargarEscena(Motor.escenas.FindIndex(e => e.nombre == sceneName));
        public static void LoadScene(int sceneBuildIndex) => Motor.CargarEscena(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Motor.escenaActiva };
    }
}
