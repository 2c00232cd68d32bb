/*
 * Builds the scene for one star and its planets. StarData comes from the Inspector, from
 * loadStarSystemCSV or from loadStarSystem, and none of these draws anything. Init then tilts the
 * system, creates one PlanetaryOrbit child per planet in planets order, colours them, and builds
 * the habitable zone, which starts hidden. planetList keeps the created orbits, SetOrbitColor and
 * SetAllOrbitSize act on each of them, and dwarfPlanetIndex marks where dwarf planets begin in
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 星系クラス
/// </summary>
public class StarSystem : MonoBehaviour{
    
    [SerializeField]
    private string csvFilePath = "CSV/solar_system";

    [SerializeField]
    private bool isSolorSystem;

    // 星の名前
    [SerializeField]
    private string starName = "KOI-351";

    // 色
    [SerializeField]
    private Color orbitColor;
    [SerializeField]
    private Color orbitColor4DwarfPlanet ;

    [SerializeField]
    private Material basicPlanetMat;

    // 惑星の軌道
    [SerializeField]
    private GameObject planetaryOrbitPrefab;

    /// <summary>
    /// 惑星の軌道データセット
    /// </summary>
    [SerializeField]
    private List<PlanetaryOrbit> planetList = new List<PlanetaryOrbit>();

    // 半径の色変え用
    private Material planetMat;

    // 太陽系のデータもとる
    [SerializeField]
    private ExoplanetDataManager exoplanetDataManager;

    // 恒星が保持するオブジェクトを参照
    [SerializeField]
    private Transform star;

    // ハビタブルゾーン
    [SerializeField]
    private HabitableZoneManager hzManager;

    // ハビタブルゾーンがあるかを示す
    [NonSerialized]
    public bool haveHZ = false;
    [SerializeField]
    private StarData starData;

    // 準惑星の番号（準惑星は班の後にあることが前提）
    [SerializeField]
    private int dwarfPlanetIndex = -1;

    // Debug
    [SerializeField]
    private bool isDebug;

    public StarData GetStarData()
    {
        return starData;
    }

    // Use this for initialization
    void Start () {
        if (isDebug) Init(starData);
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void SetOrbitColor(Color color)
    {
        // Dwarf planets get the same colour as the rest.
        SetOrbitColor(color, color);
    }

    public void SetOrbitColor(Color color,Color color4DwarfPlanet)
    {
        

        // One material per call, shared by every planet of this system, dwarf planets included; the
        // previous one is destroyed.
        if (planetMat != null)
        {
            Destroy(planetMat);
        }
        planetMat = new Material(basicPlanetMat);
        planetMat.color = color;
        orbitColor = color;

        // もし準惑星の番号があって、dwarfPlanetの名前があれば
        if(dwarfPlanetIndex > 0)
        {
            // Reached only for an index above 0. Orbits at positions from dwarfPlanetIndex onward
            // take the dwarf colour, so with 8 the ninth orbit onward does.
            int counter = 0;

            foreach (PlanetaryOrbit p in planetList)
            {
                // 準惑星の色と惑星の色を使い分ける
                if (counter >= dwarfPlanetIndex)
                {
                    p.SetOrbitColor(color4DwarfPlanet, planetMat);
                }
                else
                {
                    p.SetOrbitColor(color, planetMat);
                }
                counter++;
            }
        }
        else
        {
            // 準惑星に色付けが違う必要がないので、色を準惑星と惑星に分けない
            foreach (PlanetaryOrbit p in planetList)
            {
                p.SetOrbitColor(color, planetMat);
            }
        }

        
        // During Init this runs before haveHZ is set, so the zone takes its colour only from later
        // calls.
        if (haveHZ)
        {
            hzManager.SetHabitableZoneColor(color);
        }
        
    }

    /*
     * 惑星の軌道の大きさをセットする
     */
    public void SetAllOrbitSize(float size)
    {
        foreach (PlanetaryOrbit p in planetList)
        {
            p.SetOrbitSize(size);
        }
    }

    /*
     * 星システムの情報を初期化して、惑星を作る
     */
    public void Init(StarData data)
    {
        starData = data;
        gameObject.name = starData.name;

        // スタースクリプトが太陽系だったら、
        // 惑星の軌道の大きさを変えるため

        if (isSolorSystem)
        {
            // Only the system flagged as the solar system is handed to the orbit list.
            MyStaticObject.StaticPlanetarySystemOrbitList.SetSolorSystem(this);
        }

        // 恒星の半径分軌道をずらす
        // 恒星惑星とあるように、その分ずらす
        float starRadius = 0.1f;

        // 惑星の軌道を少しだけずらす（配置平面）
        // この軌道は、惑星の軌道平面が水平になるように、X軸の方向にのみずらす
        // 惑星の傾きを測する角度を調査し、惑星の軌道平面に対して垂直にずらす
        // これを使って惑星の向きも変える
        float incline = 0;

        // 計算
        foreach (PlanetData p in starData.planets)
        {
            var currentInclination = p.inclination;
            // Planets with unknown inclination (-1) are skipped. A known value of at most 45° or
            // above 135° sets 0 and ends the search, while a value between sets 90 and the search
            // goes on. So [89, 88] gives 90, [89, 10] gives 0, and no known value leaves 0.
            if (0f <= currentInclination)
            {
                if(currentInclination <= 45 || 135f < currentInclination)
                {
                    incline = 0f;
                    break;
                }
                else
                {
                    incline = 90f;
                }
            }
            
        }

        // 軌道平面をX軸方向にずらしたもの
        transform.localRotation = Quaternion.Euler(incline, 0f, 0f);

        foreach (PlanetData p in starData.planets)
        {
            // Orbits of planets with unknown inclination take this tilt instead.
            p.provisionalInclination = incline;

            GameObject porb = Instantiate(planetaryOrbitPrefab, transform.position, transform.rotation);
            porb.name = p.name;
            // Assigning parent keeps the world pose, so each orbit starts at the system's origin
            // with no extra local rotation.
            porb.transform.parent = transform;

            PlanetaryOrbit planetaryOrbit = porb.GetComponent<PlanetaryOrbit>();
            // starRadius must be set before Init, which draws the orbit line with it.
            planetaryOrbit.starRadius = starRadius;
            planetaryOrbit.Init(p);

            planetList.Add(planetaryOrbit);
        }


        // 惑星の色を決める
        SetOrbitColor(orbitColor,orbitColor4DwarfPlanet);

        // ハビタブルゾーンがあるかで色が決まる
        haveHZ = hzManager.InitHabitableZone(starData,transform.localEulerAngles);
        Debug.Log(haveHZ);
        // The zone stays hidden until SetIsActiveHZ(true) is called.
        SetIsActiveHZ(false);
    }


    public void loadStarSystemCSV()
    {
        // 惑星のリストを作る
        List<Dictionary<string, string>> itemList;

        // リソースから読み込み
        CSVManager csvm = new CSVManager();
        itemList = csvm.ResourcesLoadCSV(csvFilePath);


        // 恒星
        Dictionary<string, string> exoplanetDic = itemList[0];

        // The first row gives the star's own fields and is also read as a planet below.
        starData = new StarData(exoplanetDic);


        // 惑星のリストに保存する
        int j = 0;
        foreach (Dictionary<string, string> planetDic in itemList)
        {
            // CSV内での区切り
            if(planetDic["# name"] == "# dwarf planet")
            {
                // The marker row is skipped, and since j counts only planets, dwarfPlanetIndex
                // equals the number of planets above it: eight planets followed by the marker give
                // 8.
                dwarfPlanetIndex = j;
                continue;
            }

            PlanetData planetData = new PlanetData(planetDic);

            // 惑星が属する恒星に惑星データを代入
            starData.planets.Add(planetData);

            j++;
        }
        
    }


    /// <summary>
    /// 星をもとに、惑星のリストを作る
    /// </summary>
    public void loadStarSystem()
    {
        // 恒星のリストのなかから、star_nameが一致するindexをみつける
        foreach(StarData sdata in exoplanetDataManager.starDatas)
        {
            // The first star with exactly this name is taken; with no match, starData keeps its
            // previous value.
            if(sdata.name == starName)
            {
                starData = sdata;
                break;
            }
        }
    }


    public void SetIsActiveHZ(bool value)
    {
        if (haveHZ)
        {
            // Without a zone, nothing is toggled.
            hzManager.gameObject.SetActive(value);
        }
    }
}
