/*
 * Holds the star catalogue that star systems read, and registers itself in MyStaticObject on Awake
 * so other classes can reach starDatas. LoadExoplanetCSV, run from the component's context menu,
 * empties starDatas and then reads the solar system, exoplanet and controversial CSVs in that
 * order. Each CSV row describes one planet together with its host star. LoadCSV makes a PlanetData
 * from the row and adds it to the StarData whose name equals star_name, creating that StarData
 * from the same row the first time the name appears.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 惑星カタログのデータを管理するクラス
/// 恒星システムで使われるデータはすべてこのクラスが持つデータを参照する
/// </summary>
public class ExoplanetDataManager : MonoBehaviour
{
    /// <summary>
    /// 太陽系のデータを保存する
    /// </summary>
    public StarData solarSystemData;

    /// <summary>
    /// 恒星データのリスト
    /// </summary>
    public List<StarData> starDatas = new List<StarData>();


    /// <summary>
    /// ソート後の恒星データのリスト
    /// </summary>
    public List<PlanetValueSortStarDatas> pvsStarDatas = new List<PlanetValueSortStarDatas>();

    // ロードするCSVファイル
    [SerializeField]
    private TextAsset exoplanetCSV;
    [SerializeField]
    private TextAsset exoplanetControversialCSV;
    [SerializeField]
    private TextAsset solarSystemCSV;

    [SerializeField]
    private string csvFilePath;

    void Awake()
    {
        MyStaticObject.StaticExoplanetData = this;
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {        
    }



    /// <summary>
    /// CSVからデータをロードする
    /// </summary>
    [ContextMenu("CSVファイルから惑星のデータをロード")]
    public void LoadExoplanetCSV()
    {
        // starDatasをリセットする
        starDatas.Clear();

        // ここでcsvを開いて読み込んでいく
        LoadCSV(solarSystemCSV);
        LoadCSV(exoplanetCSV);
        // Stars are merged across files by name, so a star listed in more than one file ends up
        // with the planets from all of them, in file order.
        LoadCSV(exoplanetControversialCSV);
    }

    /// <summary>
    /// CSVから星のデータを取得する
    /// </summary>
    /// <param name="csvTextAsset"></param>
    private void LoadCSV(TextAsset csvTextAsset)
    {
        List<Dictionary<string, string>> itemList;

        CSVManager csvm = new CSVManager();
        // csvファイルを読み込んでいく
        itemList = csvm.LoadCSVFromTextAsset(csvTextAsset);

        // すでにあるstarDatasの中に同じ恒星がないかを探し、もしなければ作って、starDatasにaddする
        // あればaddだけ行う

        // 惑星のデータ
        foreach (Dictionary<string, string> c in itemList)
        {
            // Every row must hold all the columns the PlanetData and StarData constructors read,
            // or the dictionary lookup throws KeyNotFoundException.
            PlanetData planetData = new PlanetData(c);

            // 恒星の名前をpds内から探し、starNameを探す
            string starName = c["star_name"];

            // isNotFind stays true only when no star so far has this name. A new StarData is then
            // made from this row, so a star's own fields come only from the first row that names
            // it.
            bool isNotFind = true;

            // starNameで探索
            foreach (StarData s in starDatas)
            {
                if (s.name == starName)
                {
                    s.planets.Add(planetData);

                    // 名前がかぶったら、もう探索は行わず、新しい恒星を作らない
                    isNotFind = false;
                    break;
                }
            }

            // 探し終わって、もし恒星が見つからなかったら、新しくstarDataを作り、そこに追加する
            if (isNotFind)
            {
                // 恒星
                StarData starData = new StarData(c);
                starData.planets.Add(planetData);

                starDatas.Add(starData);
            }
        }
    }
}

[System.Serializable]
public class PlanetValueSortStarDatas
{
    /// <summary>
    /// 惑星の数（昇順）
    /// </summary>
    public int planetValue;
    public List<StarData> starDatas;
}


/// <summary>
/// 星のデータ
/// </summary>
[System.Serializable]
public class StarData
{
    public string name;                     // 恒星名
    public float distance_pc;               // 恒星に対する距離
    public float mass;                      // 恒星の質量
    public float radius;                    // 恒星の半径
    public float surfaceTemp;               // 恒星のスペクトルの表面温度
    public string spType;                   // スペクトル形


    /// <summary>
    /// Planets are kept in the order they were added, and StarSystem draws one orbit per entry in
    /// this order.
    /// </summary>
    public List<PlanetData> planets = new List<PlanetData>();

    public StarData()
    {

    }

    /// <summary>
    /// 恒星の惑星データより、恒星のデータを初期化
    /// </summary>
    /// <param name="exoplanetDic"></param>
    public StarData(Dictionary<string, string> exoplanetDic)
    {


        // stringならそのまま入れる
        name = exoplanetDic["star_name"];
        // Empty or unparsable numbers become -1, which the rest of the code reads as unknown.
        distance_pc = StaticMethod.ParseFloatOrUnknown(exoplanetDic["star_distance"]);
        mass = StaticMethod.ParseFloatOrUnknown(exoplanetDic["star_mass"]);
        radius = StaticMethod.ParseFloatOrUnknown(exoplanetDic["star_radius"]);
        // HabitableZoneManager draws a zone only when this value lies between 2000 and 7500.
        surfaceTemp = StaticMethod.ParseFloatOrUnknown(exoplanetDic["star_teff"]);
        spType = exoplanetDic["star_sp_type"];
    }
}

/// <summary>
/// 惑星のデータ
/// </summary>
[System.Serializable]
public class PlanetData
{
    public string name;                     // 惑星名
    public float mass;                      // 惑星の質量
    public float radius;                    // 惑星の半径
    public float calculatedTemp;            // 惑星の温度 Calculated
    public float measuredTemp;              // 惑星の温度 Measured
    public float orbitalPeriod;             // 軌道周期
    public float semiMajorAxis;             // 長半径
    /// <summary>
    /// Not read from the CSV; PlanetaryOrbit.Init writes the value it derives from eccentricity.
    /// </summary>
    public float semiMinorAxis;             // 短半径
    public float eccentricity;              // 離心率 e(たとえば、軌道の離心率が0のときは、これは円）
    public float lon4AscendingNode;         // 昇交点経度
    public float inclination;               // 軌道傾斜
    /// <summary>
    /// StarSystem.Init sets this to 0 or 90 for every planet, and PlanetaryOrbit uses it only when
    /// inclination is unknown.
    /// </summary>
    public float provisionalInclination;    // 惑星を移動させるときに使う仮のインクリメント
    public float omega;                     // 近点引数
    public string discovered;               // 発見年
    public bool isDwarfPlanet;              // 準惑星かどうか
    /// <summary>
    /// Neither constructor sets this field.
    /// </summary>
    public string principalStar;            // 惑星の場合:恒星状態を参照することの言葉　恒星の名前

    public PlanetData()
    {

    }

    /// <summary>
    /// exoplanetDicから準惑星か惑星かを判断する
    /// </summary>
    public PlanetData(Dictionary<string, string> exoplanetDic)
    {

        // stringならそのまま入れる
        name = exoplanetDic["# name"];
        // These column names, like the "# name" column above, must match the CSV header exactly.
        mass = StaticMethod.ParseFloatOrUnknown(exoplanetDic["mass"]);
        radius = StaticMethod.ParseFloatOrUnknown(exoplanetDic["radius"]);
        calculatedTemp = StaticMethod.ParseFloatOrUnknown(exoplanetDic["temp_calculated"]);
        measuredTemp = StaticMethod.ParseFloatOrUnknown(exoplanetDic["temp_measured"]);
        orbitalPeriod = StaticMethod.ParseFloatOrUnknown(exoplanetDic["orbital_period"]);
        semiMajorAxis = StaticMethod.ParseFloatOrUnknown(exoplanetDic["semi_major_axis"]);
        eccentricity = StaticMethod.ParseFloatOrUnknown(exoplanetDic["eccentricity"]);
        lon4AscendingNode = StaticMethod.ParseFloatOrUnknown(exoplanetDic["lambda_angle"]);
        inclination = StaticMethod.ParseFloatOrUnknown(exoplanetDic["inclination"]);
        omega = StaticMethod.ParseFloatOrUnknown(exoplanetDic["omega"]);
        discovered = exoplanetDic["discovered"];

        isDwarfPlanet = false;      // Defaultはfalseにしておく
    }
}
