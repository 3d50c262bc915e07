/*
 * Serializable wrapper around a single outfit GameObject reference.
 */
using UnityEngine;

[System.Serializable]
public class OutfitOfPlayer
{
    public GameObject outfit;
}
