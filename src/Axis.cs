using UnityEngine;

/// <summary>
/// Los ejes de la cruceta como si fueran botones: cada funcion es true solo en el frame en el que
/// se empieza a pulsar esa direccion.
/// </summary>
public class Axis
{
    public static class Dpad
    {
        private static int ultimoFrame = -1;
        private static float horizontal, vertical, horizontalAnterior, verticalAnterior;

        //se leen los ejes una vez por frame, aunque se pregunte varias veces
        private static void Leer()
        {
            if (ultimoFrame == Time.frameCount) return;
            ultimoFrame = Time.frameCount;
            horizontalAnterior = horizontal;
            verticalAnterior = vertical;
            horizontal = Input.GetAxisRaw("Dpad Horizontal");
            vertical = Input.GetAxisRaw("Dpad Vertical");
        }

        public static bool Up()
        {
            Leer();
            return vertical > 0 && verticalAnterior <= 0;
        }
        public static bool Down()
        {
            Leer();
            return vertical < 0 && verticalAnterior >= 0;
        }
        public static bool Left()
        {
            Leer();
            return horizontal < 0 && horizontalAnterior >= 0;
        }
        public static bool Right()
        {
            Leer();
            return horizontal > 0 && horizontalAnterior <= 0;
        }
    }
}
