/*
 * Applies one randomly chosen texture and colour set to the road, road side and pillar materials,
 * the main camera background and the scene fog. It runs once at Start and again whenever K is
 * pressed, and Awake exposes the component through the static Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnvironmentSet
{
    [Header("道路贴图")]
    public Texture roadTexture;
    [Header("道路侧面颜色")]
    public Color roadColor;
    [Header("背景颜色")]
    public Color bgColor;
    [Header("柱子颜色")]
    public Color pillarColor;
    [Header("雾效颜色")]
    public Color fogColor;
}

public class EnvironmentMgr : MonoBehaviour
{
    public static EnvironmentMgr Instance;

    [Header("道路材质")]
    public Material _roadMaterial;
    [Header("道路材质(侧面)")]
    public Material _roadSideMaterial;
    [Header("柱子材质")]
    public Material _pillarMaterial;

    [Header("材质列表")]
    public List<EnvironmentSet> envirSet;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetEnviroSys();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            SetEnviroSys();
        }
    }

    public void SetEnviroSys()
    {
        if (envirSet == null || envirSet.Count == 0) return;

        // Integer Range excludes the upper bound, so with three sets temp is 0, 1 or 2, and the
        // same set can come up twice in a row.
        int temp = UnityEngine.Random.Range(0, envirSet.Count);

        _roadMaterial.mainTexture = envirSet[temp].roadTexture;
        _roadSideMaterial.color = envirSet[temp].roadColor;
        _pillarMaterial.color = envirSet[temp].pillarColor;
        Camera.main.backgroundColor = envirSet[temp].bgColor;
        RenderSettings.fogColor = envirSet[temp].fogColor;
    }
}
