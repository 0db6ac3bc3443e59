/*
 * Holds one live ranking row's background, text and highlight colour. RealRank fills these every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealItem : MonoBehaviour
{
    [Header("差异色")]
    public Color _differentColor;
    [Header("底图")]
    public Image _loadImage;
    [Header("名次信息")]
    public Text _infoText;
    void Start()
    {
    }

    void Update()
    {
    }

    public void InitData()

    { }
}
