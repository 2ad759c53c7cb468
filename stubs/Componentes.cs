//Sustituto sencillo del motor de Unity: animacion, sonido, particulas, sprites, UI, TextMeshPro y Cinemachine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string estado;
        float tiempo;
        internal readonly List<(string estado, float momento, string metodo)> eventos = new List<(string, float, string)>();

        //cada estado dura 1 s de tiempo escalado
        public void Play(string stateName)
        {
            estado = stateName;
            tiempo = 0f;
            Motor.Evento($"animacion {gameObject.name}: {stateName}");
        }
        public void SetTrigger(string name)
        {
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(estado, tiempo);
        //los eventos de animacion del clip se envian a los scripts del objeto
        internal void Avanzar(float dt)
        {
            float antes = tiempo;
            string actual = estado;
            tiempo += dt;
            foreach (var e in eventos.Where(e => e.estado == actual && e.momento > antes && e.momento <= tiempo).ToList())
            {
                gameObject.Enviar(e.metodo);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string estado;
        public readonly float normalizedTime;
        internal AnimatorStateInfo(string estado, float tiempo)
        {
            this.estado = estado;
            normalizedTime = tiempo;
        }
        public bool IsName(string name) => name == estado;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public void Play() => Motor.Evento("sonido " + clip?.name);
        public void Stop()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Motor.Evento("particulas " + gameObject.name);
        public void Stop()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text)
        {
            this.text = text;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float relleno = 1f;
        public float fillAmount { get => relleno; set => relleno = Mathf.Clamp(value, 0f, 1f); }
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
    }

    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
        public TMP_FontAsset font;
    }
}

namespace Cinemachine
{
    public class CinemachineBasicMultiChannelPerlin
    {
        public float m_AmplitudeGain;
    }

    public class CinemachineVirtualCamera : UnityEngine.Behaviour
    {
        readonly CinemachineBasicMultiChannelPerlin ruido = new CinemachineBasicMultiChannelPerlin();
        public T GetCinemachineComponent<T>() where T : class => ruido as T;
    }
}
