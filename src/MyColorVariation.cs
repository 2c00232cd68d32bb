using UnityEngine;
using System;

/// <summary>
/// Holds color sets chosen in the inspector. The default array has five slots, one per ColorType
/// value.
/// </summary>
public class MyColorVariation : MonoBehaviour {

    /// <summary>
    /// 色のセット（星系ごとに色を変えたい場合）
    /// </summary>
    public ColorSet[] colorSets = new ColorSet[5];

    /// <summary>
    /// 色の変動を起こすときのタイプ
    /// </summary>
    public enum ColorType
    {
        Red,
        Green,
        Blue,
        Yellow,
        Cyan
    };

    /// <summary>
    /// 色のセット
    /// </summary>
    [Serializable]
    public class ColorSet
    {
        public ColorType type;
        public Color color;
        public Material colorMat;
    }

    void Awake()
    {
        // Registered in Awake so other scripts can use it from their Start.
        MyStaticObject.StaticColorVariation = this;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 星の初期色を得る
    /// </summary>
    public ColorSet GetInitialColor()
    {
        // Entry 0 is the initial color, so the array must not be empty.
        return colorSets[0];
    }
}
