/*
 * Holds the plain state of one torch: its particle object, a lit flag and three coordinate pairs.
 * The class has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// DarkTorch
/// </summary>
public class DarkTorch
{
    #region Variables (Public)

        public GameObject Particle  = null;
        public bool IsLit           = false;
        public float X              = 0f;
        public float Y              = 0f;
        public float X2             = 0f;
        public float Y2             = 0f;
        public float ParticleX      = 0f;
        public float ParticleY      = 0f;

    #endregion Variables (Public)
}
