/*
 * Builds a flat ring mesh that marks a star's habitable zone. InitHabitableZone sets its local
 * rotation to the negated angles it is given and asks CalcHabitableZone for inner and outer radii,
 * which rest on CalcLuminosity's estimate. When both radii exist, it fills vertexList with two
 * circles and stitches them into triangles. It returns false and leaves the mesh untouched when no
 * zone can be worked out, and StarSystem uses that result to decide whether to show or colour the
 * zone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ハビタブルゾーンを管理するスクリプト
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class HabitableZoneManager : MonoBehaviour {

    [SerializeField]
    private Material mat;

    private List<Vector3> vertexList = new List<Vector3>();

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /*
     * 星系のデータからハビタブルゾーン作成
     */
    public bool InitHabitableZone(StarData sData, Vector3 eulerAngles)
    {
        // 惑星の向きと逆にすることで惑星配置平面に対して平行にする
        transform.localEulerAngles = eulerAngles * -1f;
        // CreateMesh appends to vertexList, so the list must be emptied before each build.
        vertexList.Clear();

        float innerHZRadius = -1f;
        float outerHZRadius = -1f;
        if (CalcHabitableZone(sData, out innerHZRadius, out outerHZRadius))
        {
                 
            // The loop covers 0° through 360° inclusive, 361 angles, and adds an inner and an
            // outer point at each. Inner points sit at even indices and outer ones at odd indices,
            // 722 points in all.
            float angle = 0f;
            int i = 0;

            // 外の円と内側の円の点を 1度ずつ作成
            while (angle < 360)
            {
                angle = 1f * i;

                // The 0.1 matches the starRadius that StarSystem gives each PlanetaryOrbit, which
                // orbits add to their axes, so the zone lines up with the orbits.
                CreateMesh(angle, innerHZRadius + 0.1f);
                CreateMesh(angle, outerHZRadius + 0.1f);

                i++;
            }

            List<int> triangleList = new List<int>();

            // その点を結ぶ
            for (int vertexIndex = 0; vertexIndex < vertexList.Count - 2; vertexIndex++)
            {
                // Every three consecutive vertices form one triangle, so the strip fills the band
                // between the two circles. Odd triangles take their last two in turn, so that all
                // wind the same way and none is culled.
                triangleList.Add(vertexIndex);
                triangleList.Add(vertexIndex % 2 == 0 ? vertexIndex + 1 : vertexIndex + 2);
                triangleList.Add(vertexIndex % 2 == 0 ? vertexIndex + 2 : vertexIndex + 1);
            }

            // A last triangle joins the final inner and outer points back to vertex 0.
            triangleList.Add(vertexList.Count - 2);
            triangleList.Add(vertexList.Count - 1);
            triangleList.Add(0);

            Mesh planeMesh = new Mesh();
            planeMesh.vertices = vertexList.ToArray();
            planeMesh.triangles = triangleList.ToArray();

            GetComponent<MeshFilter>().mesh = planeMesh;
            GetComponent<MeshRenderer>().material = mat;

            return true;
        }

        return false;
    }

    /*
     * ハビタブルゾーンの色を変える
     */
    public void SetHabitableZoneColor(Color hzColor)
    {
        // material hands this zone its own copy, so each system keeps its colour.
        GetComponent<MeshRenderer>().material.color = hzColor;
    }

    /*
     * 角度とその角度での半径を
     * 与えてメッシュを作る
     */
    private void CreateMesh(float angle,float radius)
    {
        float angleRad = angle * Mathf.Deg2Rad;

        // それぞれの角度の半径上の点を作成
        Vector3 vertice = new Vector3(Mathf.Cos(angleRad) * radius, 0,
            Mathf.Sin(angleRad) * radius);
        vertexList.Add(vertice);
    }

    /*
     * HZを計算する
     */
    private bool CalcHabitableZone(StarData sData,out float minHZ,out float maxHZ)
    {
        minHZ = -1f;
        maxHZ = -1f;

        // 星の光度を計算
        float luminosityNow = CalcLuminosity(sData);
        if (luminosityNow <= 0f) return false;


        // 恒星のスペクトルの表面温度を参考にハビタブルゾーンの中心、右端、左端を出す
        float HZInner = -1;         // 距離の右端（太陽の光度の何倍か）
        float HZOuter = -1;          // 距離の左端（太陽の光度の何倍か）

        // Temperatures outside 2000–7500 K, including an unknown -1, leave both limits at -1, so
        // no zone is produced.
        if (2000f <= sData.surfaceTemp && sData.surfaceTemp <= 7500f)
        {
            if (6000f <= sData.surfaceTemp)
            {
                HZOuter = 0.46f;
                HZInner = 1.9f;
            }
            else if (5300f <= sData.surfaceTemp)
            {
                HZOuter = 0.36f;
                HZInner = 1.41f;
            }
            else if (3900f <= sData.surfaceTemp)
            {
                HZOuter = 0.27f;
                HZInner = 1.05f;
            }
            else
            {
                HZOuter = 0.27f;
                HZInner = 1.05f;
            }

        }

        if(HZInner < 0 || HZOuter < 0)
        {
            return false;
        }

        // 現在の光度はハビタブルゾーンの範囲の何倍なのかを計算
        // それを使って、求める
        // 温度が違うと、ハビタブルゾーンの光度の範囲も異なるため
        minHZ = Mathf.Pow(luminosityNow / HZInner, 0.5f);
        maxHZ = Mathf.Pow(luminosityNow / HZOuter, 0.5f);


        return true;
    }

    /*
     * 星の光度を計算する
     */
    private float CalcLuminosity(StarData sData)
    {
        // 光度を求めるのには2つの方法
        if (sData.radius > 0f && sData.surfaceTemp > 0f)
        {
            // 半径と表面温度を求める場合
            return Mathf.Pow(sData.radius / 1f, 2) * Mathf.Pow(sData.surfaceTemp / 5778, 4);
        }
        else if (sData.mass > 0f)
        {
            // 質量がわかっている場合
            return Mathf.Pow(sData.mass / 1f, 3.9f);
        }

        // With neither radius plus temperature nor mass known, -1 makes CalcHabitableZone return
        // false. The radius and temperature route is tried first; a mass of 0.5 alone gives
        // 0.5^3.9 ≈ 0.067.
        return -1f;
    }

}
