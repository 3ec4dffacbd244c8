/*
 * Pairs a scene with its map button sprites and popup banner.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[System.Serializable]
public class ImageData
{
    public EScenes sceneId;
    public Sprite[] buttonImages;
    public Sprite popupImage;
}
