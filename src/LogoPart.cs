/*
 * Holds the image and audio file paths for one splash logo.
 */
using UnityEngine;

public class LogoPart
{
    public string imageFile = string.Empty;
    public string audioFile = string.Empty;
}
