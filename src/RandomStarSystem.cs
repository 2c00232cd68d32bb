/*
 * Shows catalogue stars one after another. Init keeps the stars from ExoplanetDataManager whose
 * planet count lies between minPlanetsCount and maxPlanetsCount inclusive. Every interval seconds,
 * Update replaces the shown StarSystem with one built for the next of those stars, wrapping back
 * to the first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランダムで星システムを作る（惑星の数で絞る）
/// </summary>
public class RandomStarSystem : MonoBehaviour {

    [SerializeField]
    private StarSystem starSystemPrefab;

    /// <summary>
    /// 作られて見ている星系
    /// </summary>
    private StarSystem currentViewStarSystem;

    [SerializeField]
    private int minPlanetsCount = 2;    // 惑星の最少数

    [SerializeField]
    private int maxPlanetsCount = 5;    // 惑星の最大数

    [SerializeField]
    private float interval = 10f;       // 出現間隔

    [SerializeField]
    private List<StarData> searchStarData = new List<StarData>();

    // ポインタ
    private int starIndex = 0;

    // タイマー
    private float timer = 0f;

    // Use this for initialization
    void Start () {
        // The catalogue must already be loaded, and at least one star must pass the filter, or
        // indexing searchStarData throws.
        Init();
    }
	
	// Update is called once per frame
	void Update () {

        timer -= Time.deltaTime;

        // timer starts at 0, so the first system appears on the first frame.
        if(timer < 0)
        {
            // 現在の星系を削除
            if (currentViewStarSystem != null)
            {
                Destroy(currentViewStarSystem.gameObject);
                currentViewStarSystem = null;
            }

            // The new system takes this object's position and rotation.
            currentViewStarSystem = Instantiate(starSystemPrefab, transform.position, transform.rotation);
            currentViewStarSystem.Init(searchStarData[starIndex]);

            // 次
            starIndex = (starIndex + 1) % searchStarData.Count;

            timer = interval;
        }
    }

    /*
     * 初期化
     */
    public void Init()
    {
        // 検索対象のスタースクリプトの初期化
        searchStarData.Clear();

        foreach (StarData s in MyStaticObject.StaticExoplanetData.starDatas)
        {
            int count = s.planets.Count;

            // 絞り込み
            if (minPlanetsCount <= count && count <= maxPlanetsCount)
            {
                searchStarData.Add(s);
            }
        }
    }
}
