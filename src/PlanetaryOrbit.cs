/*
 * Places and animates one planet on its orbit. Init, which StarSystem calls after setting
 * starRadius, works out the semi-major and semi-minor axes into provisionalPData. It then sets the
 * three nested rotations for ascending node, inclination and argument of periapsis, and samples
 * the ellipse at 1° steps into the LineRenderer. Update moves the planet along the same ellipse
 * each frame, while StarSystem and the camera zoom later set its colour and size.
 */
using UnityEngine;

/// <summary>
/// 惑星の軌道　（惑星はこのスクリプトがついたゲームオブジェクトだけでもつくる）
/// </summary>
public class PlanetaryOrbit : MonoBehaviour {
    /* 用語メモ
     * 昇交点 : 天体が，天の赤道を南から北へ横切る点（天文学上の言葉）
     * 黄道 : 太陽の通り道
     * 近点 : 最接近点（近日点は太陽に最も近い点）
     * 遠点 : 太陽から最も遠い点
     */

    [SerializeField]
    private Transform lon4AscendingNodeRot;
    [SerializeField]
    private Transform inclinationRot;
    [SerializeField]
    private Transform omegaRot;

    [SerializeField]
    private Transform positionCenter;

    [SerializeField]
    private Transform planet;

    [SerializeField]
    private LineRenderer orbitLine;

    [SerializeField]
    private PlanetData pData;

    [SerializeField]
    private bool isDebug;

    private const float startOrbitLineSize =  0.02f;

    /*
     * 最初に円を書くための計算をした時のデータセット
     */
    private PlanetData provisionalPData;

    // 描画用
    private Renderer planetRenderer;

    // 惑星が、黄道上でスタートしている中心からの角度
    private float nDegree = 0f;

    // 星の大きさ
    [HideInInspector]
    public float starRadius;
    
    // Use this for initialization
    void Start () {
        
        // With isDebug set, the pData entered in the Inspector drives Init.
        if (isDebug) 
            Init(pData);
    }
	
	// Update is called once per frame
	void Update () {
	    if(pData != null)
        {
            // movePlanet reads provisionalPData, so it relies on Init having run.
            movePlanet();
        }
	}

    public void Init(PlanetData data)
    {
        pData = data;
        provisionalPData = new PlanetData();
        provisionalPData.semiMajorAxis = data.semiMajorAxis;

        // 長半径がないけど、周期はあるときは、ケプラーの法則から求める
        if (provisionalPData.semiMajorAxis < 0 && pData.orbitalPeriod > 0)
        {
            // Kepler's third law with the Earth's period as the unit: a = (P² / P_earth²)^(1/3). A
            // period eight times the Earth's gives 64^(1/3) = 4.
            provisionalPData.semiMajorAxis = Mathf.Pow(
                Mathf.Pow(pData.orbitalPeriod, 2) / Mathf.Pow(MyStaticObject.EarthOrbitPeriod,2),0.33333333333333f);
        }
        

        // 引数.軌道(2D)
        if (data.eccentricity >= 0)
        {
            // 平方根のなかのEは離心率eの二乗
            positionCenter.localPosition = new Vector3(0f, 0f, data.eccentricity * provisionalPData.semiMajorAxis);
            // The centre shift above is the focus distance e·a, and the semi-minor axis is
            // a·sqrt(1 − e²). With e = 0.6 and a = 5, the centre moves 3 and the semi-minor axis
            // is 4.
            float E = data.eccentricity * data.eccentricity;
            provisionalPData.semiMinorAxis = provisionalPData.semiMajorAxis *
                Mathf.Sqrt(1 - E);

            // The derived value is also written back into the shared PlanetData.
            data.semiMinorAxis = provisionalPData.semiMinorAxis;

        }
        else
        {
            // An unknown eccentricity (-1) draws a circle.
            provisionalPData.semiMinorAxis = provisionalPData.semiMajorAxis;
        }

        // 引数.昇交点経度
        lon4AscendingNodeRot.localRotation = Quaternion.Euler(0f,
            data.lon4AscendingNode >= 0 ? data.lon4AscendingNode : 0f, 0f);


        // 引数.軌道傾斜 (値を反対にして上に惑星がいくようにする)
        inclinationRot.localRotation = Quaternion.Euler(data.inclination >= 0 ?
             -data.inclination : -data.provisionalInclination, 0f, 0f);

        // 引数.近点引数
        omegaRot.localRotation = Quaternion.Euler(0f,
             data.omega >= 0 ? -data.omega : 0f, 0f);


        float size = startOrbitLineSize;
        planet.localScale = new Vector3(size, size, size);

        // 惑星の名前をつける
        planet.GetComponent<DisplayPlanetNameOnField>().SetPlanetName(pData.name);

        // 軌道の太さの初期値
        orbitLine.SetWidth(0.01f, 0.01f);

        // 0°と360°に対して線を書く
        DrawLineFromAngle(0, 0f);

        // 以降、1°ずつ線を書く

        float angle = 0f;
        // Index 0 holds 0°, indices 1 to 360 hold 1° to 360°, and the call after the loop adds
        // index 361 at 0° again, 362 points in all.
        int i = 1;
        while (angle < 360)
        {
            angle = 1f * i;
            DrawLineFromAngle(i, angle);
            i++;
        }
        // 閉じた円にする
        DrawLineFromAngle(i, 0f);
    }


    /// <summary>
    /// この惑星軌道の色をセットする（惑星も同じ色）
    /// </summary>
    public void SetOrbitColor(Color color,Material planetMat)
    {
        orbitLine.SetColors(color, color);
        planet.GetComponent<Renderer>().material = planetMat;
        planet.GetComponent<DisplayPlanetNameOnField>().SetTextColor(color);
    }

    /// <summary>
    /// この惑星軌道の大きさをセットする（惑星も）(size:軌道と惑星をかける値)
    /// </summary>
    public void SetOrbitSize(float size)
    {
        // Planets scale as 0.08 × size and lines as 0.02 × size, so size 2 gives a 0.16 planet and
        // a 0.04-wide line.
        float planetSize = 0.08f * size;
        planet.localScale = new Vector3(planetSize, planetSize, planetSize);

        orbitLine.SetWidth(startOrbitLineSize * size, startOrbitLineSize * size);
    }

    private void DrawLineFromAngle(int num, float angle)
    {
        // The semi-major axis runs along z and the semi-minor along x, both lengthened by
        // starRadius; movePlanet follows the same shape.
        float angleRad = angle * Mathf.Deg2Rad;

        // 焦点からの座標を求める
        Vector3 planetPos = new Vector3(Mathf.Cos(angleRad) * (provisionalPData.semiMinorAxis + starRadius), 0,
            Mathf.Sin(angleRad) * (provisionalPData.semiMajorAxis + starRadius));

        // The vertex count grows by one with each call, so points must be drawn in increasing num
        // order from 0.
        orbitLine.SetVertexCount(num + 1);
        orbitLine.SetPosition(num, planetPos);
    }

    /*
     * 惑星を軌道に沿って動かす
     */
    private void movePlanet()
    {
        // 公転周期を使って惑星の動かす速さを設定する
        // An unknown (-1) or zero period leaves the planet still.
        if (pData.orbitalPeriod > 0f)
        {
            // The angle advances in proportion to the Earth's period over this planet's period, so
            // a planet with twice the Earth's period moves half as fast. YearPerSecond and 360
            // turn years into degrees per second.
            nDegree += (MyStaticObject.EarthOrbitPeriod / pData.orbitalPeriod) * MyStaticObject.YearPerSecond * 360f * Time.deltaTime;   // 角速度ωはθを時間で微分したのもので、（Δθ / Δt）で求める
        }

        // 0 ~ 360の範囲におさめる
        nDegree = (nDegree % 360 + 360) % 360;

        // 自転していても、見た目には影響しないので、この星に対してはスピン（自転）はあえて実装しない

        // 焦点からの座標を求める
        float angleRad = nDegree * Mathf.Deg2Rad;
        planet.localPosition = new Vector3(Mathf.Cos(angleRad) * (provisionalPData.semiMinorAxis + starRadius), 0,
            Mathf.Sin(angleRad) * (provisionalPData.semiMajorAxis + starRadius));

    }
}
