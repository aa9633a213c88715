using UnityEngine;

/// <summary>A gun's damage and its sounds.</summary>
public class GunAtt : MonoBehaviour
{
    public float damage;
    public GunSounds sounds = new GunSounds();
}

[System.Serializable]
public class GunSounds
{
    public GameObject[] fireSounds;
}
