/*
 * Streams a wrapping grid of map tile prefabs by keeping the 3x3 block of cells around a current
 * cell loaded under one holder transform, which MoveParrent moves opposite to a given velocity.
 * InitAsyncManager fixes the origin cell from a checkpoint and loads the first block. After that,
 * UpdateParent turns the holder offset into a cell, and when the cell changes ConstructMap deletes
 * cells outside the block and loads the missing ones. Each new tile gets randomly placed cloud
 * beds unless quality is Low. Each airport marker child gets buildings, props and inactive
 * colliders from saved airport data, in tiers set by quality.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class AsyncLoadManager : MonoBehaviour
{
    /// <summary>
    /// Size of one grid cell in world units along x (i) and z (j). A tile at index i sits (i -
    /// originIIndex) * iMapStep from the holder, so the origin tile is at local zero.
    /// </summary>
    public static float iMapStep = 74584.92f;
    public static float jMapStep = 74584.92f;

    /// <summary>
    /// Count of distinct tile prefabs per axis. Indices wrap modulo this when choosing a prefab, so
    /// i = -1 loads column 14 and i = 16 loads column 1, while MapPart keeps the unwrapped index.
    /// </summary>
    public static int iMapLength = 15;
    public static int jMapLength = 15;

    /// <summary>
    /// Public, but InitAsyncManager replaces it with a newly created TileHolder object, so a value
    /// set in the Inspector is not kept.
    /// </summary>
    public Transform mapParent;

    /// <summary>
    /// Loaded cells, keyed by unwrapped indices. It is created in InitAsyncManager, so every method
    /// that reads it needs that call first.
    /// </summary>
    private List<MapPart> mapList;

    public delegate void LevelLoadComplete();
    /// <summary>
    /// Static, so subscribers hear completion from any instance; it is raised at the end of each
    /// LoadAsync pass.
    /// </summary>
    public static event LevelLoadComplete onLoadComplete;

    /// <summary>
    /// Stops ConstructMap from starting a pass while one is marked running; LoadAsync clears it
    /// when it finishes.
    /// </summary>
    private bool asyncInProgress = false;

    /// <summary>
    /// Cell that the holder's local origin corresponds to, taken from the checkpoint and never
    /// changed afterwards.
    /// </summary>
    private int originIIndex, originJIndex;

    /// <summary>
    /// Results of CheckForNewMapTile, used only for the comparison with the current cell there.
    /// </summary>
    private int iIndexPos, jIndexPos;

    /// <summary>
    /// Centre of the loaded 3x3 block; stays -1 until InitAsyncManager sets it.
    /// </summary>
    private int iCurrentIndex = -1;
    private int jCurrentIndex = -1;

    /// <summary>
    /// Set only by the LoadComplete callback. LoadAirport reads whatever value it holds after
    /// requesting the load.
    /// </summary>
    AirportBuildings airportBuildings;
    AirportProperties airportProperties;

    /// <summary>
    /// Local cloud offsets inside a tile. Unless quality is Low, a tile gets one cloud per xPos
    /// entry, each paired with a different zPos entry in random order.
    /// </summary>
    float[] xPos = { 28300f, 46600f, 64000f };
    float[] zPos = { 28300f, 46600f, 64000f };

    float yPos = 2100f;

    /// <summary>
    /// Resource path of the cloud bed prefab. InitAsyncManager switches to the non-optimized
    /// variant only at High quality.
    /// </summary>
    string bedCloudsPath = "Clouds/FS_Clouds_Bed_Heavy_V2_Optimized";


    /// <summary>
    /// The null check is needed because raising an event with no subscribers throws
    /// NullReferenceException.
    /// </summary>
    public static void TriggerLoadCompleteEvent()
    {
        if (onLoadComplete != null)
        {
            onLoadComplete();
        }
    }

    /// <summary>
    /// Must run before any member that touches mapList or mapParent. The first block loads with
    /// async false and no delay, so its tiles and clouds exist and the load-complete event has
    /// fired before this returns.
    /// </summary>
    public void InitAsyncManager(CheckpointInformation checkpointInfo, AirportProperties airportProperties)
    {
        if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.High)
        {
            bedCloudsPath = "Clouds/FS_Clouds_Bed_Heavy_V2_Optimized";
        }
        else
        {
            bedCloudsPath = "Clouds/FS_Clouds_Bed_Heavy_V2";
        }

        this.airportProperties = airportProperties;
        mapList = new List<MapPart>();
        mapParent = new GameObject("TileHolder").transform;

        originIIndex = checkpointInfo.tileIIndex;
        originJIndex = checkpointInfo.tileJIndex;

        SetCurentIndexes(originIIndex, originJIndex);

        StartCoroutine(LoadAsync(0, false));
    }

    private void SetCurentIndexes(int newI, int newJ)
    {
        iCurrentIndex = newI;
        jCurrentIndex = newJ;
    }

    /// <summary>
    /// Loads every missing cell of the 3x3 block around (iCurrentIndex, jCurrentIndex), looping
    /// over j then i. With async true, each resource comes from a ResourceRequest polled once per
    /// frame, with a timeToWait pause after each tile, cloud and airport. With async false nothing
    /// yields, so the pass finishes inside the StartCoroutine call.
    /// </summary>
    IEnumerator LoadAsync(float timeToWait, bool async)
    {
        // Old cells are removed first, measured against the already updated current indices.
        if (mapList.Count > 0)
            DeleteUnusedMapPart();

        for (int j = jCurrentIndex - 1; j <= jCurrentIndex + 1; j++)
        {
            for (int i = iCurrentIndex - 1; i <= iCurrentIndex + 1; i++)
            {
                MapPart mapPart = new MapPart();
                mapPart.mapObj = new List<GameObject>();

                if (!CheckIfMapPartExist(i, j))
                {
                    // C# % keeps the sign of the dividend, so negative results are moved back into
                    // range: -1 % 15 = -1, then 15 - 1 = 14.
                    int newITile = i % iMapLength;
                    if (newITile < 0)
                        newITile = iMapLength - Mathf.Abs(newITile);

                    int newJTile = (j % jMapLength);
                    if (newJTile < 0)
                        newJTile = jMapLength - Mathf.Abs(newJTile);

                    mapPart.iIndex = i;
                    mapPart.jIndex = j;

                    // Prefab name uses the wrapped indices; cell (16, -1) loads Map/A_1_14.
                    string path = "Map/A_" + newITile + "_" + newJTile;

                    GameObject mapTile;

                    if (async)
                    {
                        ResourceRequest request = Resources.LoadAsync<GameObject>(path);
                        while (!request.isDone)
                        {
                            yield return null;
                        }

                        mapTile = (GameObject)Instantiate(request.asset);
                        mapTile.transform.SetParent(mapParent);
                        // Offset from the origin cell times the step: with originIIndex 3 and i 4,
                        // the tile sits one iMapStep along x from the holder.
                        mapTile.transform.localPosition = new Vector3(i * iMapStep - originIIndex * iMapStep, 0, j * jMapStep - originJIndex * jMapStep);
                        yield return new WaitForSeconds(timeToWait);

                        // A fresh copy per tile, so picked z values can be removed without
                        // changing zPos.
                        List<float> zPosList = zPos.ToList();

                        if(Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.Low)
                        {
                            for (int k = 0; k < xPos.Length; k++)
                            {
                                ResourceRequest requestCloud = Resources.LoadAsync<GameObject>(bedCloudsPath);

                                while (!requestCloud.isDone)
                                {
                                    yield return null;
                                }

                                // Random.Range with int arguments excludes the upper bound, so
                                // randNr is always a valid index; removing the pick afterwards
                                // keeps z values unique within the tile.
                                int randNr = Random.Range(0, zPosList.Count);
                          
                                float newZPos = zPosList[randNr];

                                GameObject cloudObj = (GameObject)Instantiate(requestCloud.asset);
                                cloudObj.transform.SetParent(mapTile.transform);
                                cloudObj.transform.localPosition = new Vector3(xPos[k], yPos, newZPos);
                                zPosList.RemoveAt(randNr);

                                yield return new WaitForSeconds(timeToWait);
                            }
                        }
                        
                    }
                    else
                    {
                        mapTile = Instantiate(Resources.Load<GameObject>(path));
                        mapTile.transform.SetParent(mapParent);
                        mapTile.transform.localPosition = new Vector3(i * iMapStep - originIIndex * iMapStep, 0, j * jMapStep - originJIndex * jMapStep);

                        List<float> zPosList = zPos.ToList();

                        if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.Low)
                        {
                            for (int k = 0; k < xPos.Length; k++)
                            {
                                int randNr = Random.Range(0, zPosList.Count);
                                float newZPos = zPosList[randNr];

                                GameObject cloudObj = Instantiate(Resources.Load<GameObject>(bedCloudsPath));
                                cloudObj.transform.SetParent(mapTile.transform);
                                cloudObj.transform.localPosition = new Vector3(xPos[k], yPos, newZPos);
                                zPosList.RemoveAt(randNr);
                            }
                        }
                        
                    }

                    // Airport markers are direct children whose name contains "Airport". The text
                    // after the first underscore is the airport name, so a marker name needs an
                    // underscore or Split(...)[1] throws.
                    for(int childId = 0; childId < mapTile.transform.childCount; childId++)
                    {
                        if (mapTile.transform.GetChild(childId).name.Contains("Airport"))
                        {
                            // Sync mode starts the airport coroutine and moves on; async mode
                            // waits for the whole airport and then pauses.
                            if (!async)
                                StartCoroutine(LoadAirport(mapTile.transform.GetChild(childId).name.Split('_')[1], mapTile.transform.GetChild(childId), timeToWait, async));
                            else
                            {
                                yield return StartCoroutine(LoadAirport(mapTile.transform.GetChild(childId).name.Split('_')[1], mapTile.transform.GetChild(childId), timeToWait, async));
                                yield return new WaitForSeconds(timeToWait);
                            }

                        }
                    }

                    // Only the tile is stored; clouds and airport objects are its descendants and
                    // are destroyed with it.
                    mapPart.mapObj.Add(mapTile);
                    mapList.Add(mapPart);
                }
            }
        }

        // Raised on every pass, even when no cell was missing.
        TriggerLoadCompleteEvent();

        HUDFPS.debugText += "DONE\n";
        // Invoke finds the method by its name string, so renaming Clear would stop the debug text
        // being cleared.
        Invoke("Clear", 5);

        asyncInProgress = false;
    }

    /// <summary>
    /// Builds one airport under its marker transform. The prefab name is looked up in
    /// airportProperties, and First throws if no entry matches. Low buildings, props and colliders
    /// always load, medium ones unless quality is Low, and high ones for any quality other than Low
    /// and Medium. Buildings and colliders of a tier share a layer (Level_3, Level_4, Level_5),
    /// while props of every tier use Level_2.
    /// </summary>
    IEnumerator LoadAirport(string airportname,Transform airportParent,float timeToWait,bool async)
    {
        HUDFPS.debugText += "AEROPORT\n Quality setting " + Singleton<GameManager>.Instance.SettingsManager.QualityLevel;

        GameObject airport = new GameObject();
        // worldPositionStays false leaves the new root at zero local offset, so it takes the
        // marker's position and rotation and the saved building transforms are relative to the
        // marker.
        airport.transform.SetParent(airportParent, false);
        airport.name = airportname;

        string airportFile = airportProperties.airportList.First(cond => cond.airportName == airportname).airportPrefab;
        
        airport.name = airportFile + "_" + airportname;

        GameObject collidersHolder = new GameObject("BoxCollidersHolder_" + airportname);
        collidersHolder.transform.SetParent(airport.transform, false);
        // The loops below read airportBuildings straight after this call, so they depend on
        // LoadComplete having stored this airport's data by then. After a failed load, the field
        // still holds earlier data.
        SaveManager.Instance.Load<AirportBuildings>("AirportFiles/"+ airportFile, LoadComplete, false);

        //LOAD LOW

        for (int i = 0; i < airportBuildings.lowBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.lowBuildings[i].prefabName, airport.transform, airportBuildings.lowBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_3));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.lowBuildings[i].prefabName, airport.transform, airportBuildings.lowBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_3));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.lowProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.lowProps[i].prefabName, airport.transform, airportBuildings.lowProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.lowProps[i].prefabName, airport.transform, airportBuildings.lowProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.lowColliders.Count; i++)
        {
            if (!async)
                StartCoroutine(LoadCollider("Buildings/" + airportBuildings.lowColliders[i].prefabName, collidersHolder.transform, airportBuildings.lowColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_3, airportBuildings.lowColliders[i].center, airportBuildings.lowColliders[i].size));
            else
            {
                yield return StartCoroutine(LoadCollider("Buildings/" + airportBuildings.lowColliders[i].prefabName, collidersHolder.transform, airportBuildings.lowColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_3, airportBuildings.lowColliders[i].center, airportBuildings.lowColliders[i].size));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        // Low quality stops after the low tier; Medium stops after the medium tier further down.
        if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel == QualityLevel.Low)
            yield break;

        //LOAD MEDIUM AND HIGH
        for (int i = 0; i < airportBuildings.mediumBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.mediumBuildings[i].prefabName, airport.transform, airportBuildings.mediumBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_4));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.mediumBuildings[i].prefabName, airport.transform, airportBuildings.mediumBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_4));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.mediumProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.mediumProps[i].prefabName, airport.transform, airportBuildings.mediumProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.mediumProps[i].prefabName, airport.transform, airportBuildings.mediumProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.mediumColliders.Count; i++)
        {
            if (!async)
                StartCoroutine(LoadCollider("Buildings/" + airportBuildings.mediumColliders[i].prefabName, collidersHolder.transform, airportBuildings.mediumColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_4, airportBuildings.mediumColliders[i].center, airportBuildings.mediumColliders[i].size));
            else
            {
                yield return StartCoroutine(LoadCollider("Buildings/" + airportBuildings.mediumColliders[i].prefabName, collidersHolder.transform, airportBuildings.mediumColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_4, airportBuildings.mediumColliders[i].center, airportBuildings.mediumColliders[i].size));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel == QualityLevel.Medium)
            yield break;

        for (int i = 0; i < airportBuildings.highBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.highBuildings[i].prefabName, airport.transform, airportBuildings.highBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_5));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.highBuildings[i].prefabName, airport.transform, airportBuildings.highBuildings[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_5));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.highProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + airportBuildings.highProps[i].prefabName, airport.transform, airportBuildings.highProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + airportBuildings.highProps[i].prefabName, airport.transform, airportBuildings.highProps[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_2));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < airportBuildings.highColliders.Count; i++)
        {
            if (!async)
                StartCoroutine(LoadCollider("Buildings/" + airportBuildings.highColliders[i].prefabName, collidersHolder.transform, airportBuildings.highColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_5, airportBuildings.highColliders[i].center, airportBuildings.highColliders[i].size));
            else
            {
                yield return StartCoroutine(LoadCollider("Buildings/" + airportBuildings.highColliders[i].prefabName, collidersHolder.transform, airportBuildings.highColliders[i].transform, BuildingLoadComplete, async, (int)CustomLayerNames.Level_5, airportBuildings.highColliders[i].center, airportBuildings.highColliders[i].size));
                yield return new WaitForSeconds(timeToWait);
            }
        }


    }

    /// <summary>
    /// Callback passed to every Load and LoadCollider call; it receives each created object and
    /// does nothing with it.
    /// </summary>
    void BuildingLoadComplete(GameObject loadedObject)
    {

    }

    /// <summary>
    /// Instantiates one building or prop under parent and applies the saved local position, Euler
    /// rotation and scale. It then appends the parent's name, sets the layer and passes the object
    /// to completeMethod. The sync path has no yield, so it finishes inside StartCoroutine.
    /// </summary>
    IEnumerator Load(string path, Transform parent, SerializableTransform serializableTransform, UnityAction<GameObject> completeMethod, bool async, int layer)
    {
        GameObject obj;

        if (async)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>(path);
            while (!request.isDone)
            {
                yield return null;
            }

            obj = (GameObject)Instantiate(request.asset);
        }
        else
        {
            obj = Instantiate(Resources.Load<GameObject>(path));
        }

        // SetParent keeps the world pose here, but the local values set next overwrite it, so only
        // the saved transform counts.
        obj.transform.SetParent(parent);
        obj.transform.localPosition = serializableTransform.position;
        obj.transform.localEulerAngles = serializableTransform.rotation;
        obj.transform.localScale = serializableTransform.scale;
        obj.name += "_" + parent.name;
        obj.SetLayer(layer);

        completeMethod(obj);
    }

    /// <summary>
    /// Loads and places a prefab like Load, then sizes its BoxCollider from the saved center and
    /// size, deactivates the object and adds the layer name to its name. The prefab must carry a
    /// BoxCollider, or collider is null and setting size throws.
    /// </summary>
    IEnumerator LoadCollider(string path, Transform parent, SerializableTransform serializableTransform, UnityAction<GameObject> completeMethod, bool async, int layer, Vector3 center, Vector3 size)
    {
        GameObject obj;

        if (async)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>(path);
            while (!request.isDone)
            {
                yield return null;
            }

            obj = (GameObject)Instantiate(request.asset);
        }
        else
        {
            obj = Instantiate(Resources.Load<GameObject>(path));
        }

        obj.transform.SetParent(parent);
        obj.transform.localPosition = serializableTransform.position;
        obj.transform.localEulerAngles = serializableTransform.rotation;
        obj.transform.localScale = serializableTransform.scale;
        BoxCollider collider = obj.GetComponent<BoxCollider>();
        collider.size = size;
        collider.center = center;
        // Colliders are created inactive; nothing in this class activates them.
        obj.SetActive(false);
        obj.name += "_" + parent.name + "_" + (CustomLayerNames)layer;
        obj.SetLayer(layer);

        completeMethod(obj);
    }

    /// <summary>
    /// Callback for SaveManager.Load. On success it replaces airportBuildings; otherwise it only
    /// logs the result and message.
    /// </summary>
    void LoadComplete(AirportBuildings data, SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
            airportBuildings = data;
        }
        else
        {
            Debug.Log(data + " " + result + " " + message);
        }
    }

    /// <summary>
    /// Converts a grid-space position to a cell by floor division. The cast truncates toward zero,
    /// so negative values step down one: x = -10 gives 0, then -1, and x = 100000 gives 1. A
    /// different cell starts a rebuild.
    /// </summary>
    private void CheckForNewMapTile(float xPlainPos, float zPlainPos)
    {
        iIndexPos = (int)(xPlainPos / iMapStep);
        if (xPlainPos < 0)
            iIndexPos--;

        jIndexPos = (int)(zPlainPos / jMapStep);
        if (zPlainPos < 0)
            jIndexPos--;

        if (iIndexPos != iCurrentIndex || jIndexPos != jCurrentIndex)
        {
            ConstructMap(iIndexPos, jIndexPos);
        }

    }

    /// <summary>
    /// Ignored while asyncInProgress is set. The current cell then stays unchanged, so the next
    /// CheckForNewMapTile call sees the difference again and retries.
    /// </summary>
    private void ConstructMap(int newI, int newJ)
    {
        if (!asyncInProgress)
        {
            asyncInProgress = true;

            HUDFPS.debugText += "INSTANTIEZ\n";

            SetCurentIndexes(newI, newJ);
            StartCoroutine(LoadAsync(0, false));
        }
    }

    void Clear()
    {
        HUDFPS.debugText = string.Empty;
    }

    /// <summary>
    /// Shifts the holder by the negated offsets, then converts its position back to grid space.
    /// With the holder at x = -80000 and originIIndex 3, the value is 80000 + 3 * 74584.92 =
    /// 303754.76, which is cell 4.
    /// </summary>
    internal void UpdateParent(float oldXPoz, float oldZPoz )
    {
        mapParent.transform.position += new Vector3(-oldXPoz, 0, -oldZPoz);
        CheckForNewMapTile(-mapParent.transform.position.x + originIIndex * iMapStep, -mapParent.transform.position.z + originJIndex * jMapStep);
    }

    /// <summary>
    /// Holder's y, cast to int, which truncates toward zero (-12.7 gives -12).
    /// </summary>
    internal int GetGroundAltitude()
    {
        return (int)mapParent.transform.position.y;
    }

    internal void ResetTileHolder()
    {
        mapParent.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Moves the holder opposite to the scaled velocity per second. Velocity (10, 2, 0) with
    /// speedFactor 3, verticalScalefactor 0.5 and deltaTime 0.02 subtracts (0.6, 0.02, 0). No cell
    /// check happens here; only UpdateParent does that.
    /// </summary>
    internal void MoveParrent(Vector3 velocity, float speedFactor, float verticalScalefactor)
    {
        velocity.x *= speedFactor;
        velocity.y *= verticalScalefactor;
        velocity.z *= speedFactor;

        mapParent.transform.position -= velocity * Time.deltaTime;
    }

    /// <summary>
    /// Linear search on unwrapped indices, so two cells that wrap to the same prefab still count as
    /// different.
    /// </summary>
    private bool CheckIfMapPartExist(int iIndex, int jIndex)
    {
        for (int i = 0; i < mapList.Count; i++)
        {
            if (mapList[i].iIndex == iIndex && mapList[i].jIndex == jIndex)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes every cell two or more steps from the current cell on either axis, leaving at most
    /// the 3x3 block. It walks backward so RemoveAt does not shift unvisited entries, and
    /// Resources.UnloadUnusedAssets runs once per removed cell.
    /// </summary>
    private void DeleteUnusedMapPart()
    {
        for (int tempI = mapList.Count - 1; tempI >= 0; tempI--)
        {
            if (mapList[tempI].iIndex <= iCurrentIndex - 2 || mapList[tempI].iIndex >= iCurrentIndex + 2 || mapList[tempI].jIndex <= jCurrentIndex - 2 || mapList[tempI].jIndex >= jCurrentIndex + 2)
            {
                for (int objI = 0; objI < mapList[tempI].mapObj.Count; objI++)
                {
                    Destroy(mapList[tempI].mapObj[objI]);
                }
                mapList.RemoveAt(tempI);

                Resources.UnloadUnusedAssets();
            }
        }
    }


    #region GettersAndSetters
    /// <summary>
    /// Unwrapped indices of the centre cell.
    /// </summary>
    public int GetCurrentIIndex()
    {
        return iCurrentIndex;
    }

    public int GetCurrentJIndex()
    {
        return jCurrentIndex;
    }

    public Vector3 GetTileHolderPosition()
    {
        return mapParent.position;
    }

    public Transform GetTileHolder()
    {
        return mapParent.transform;
    }

    /// <summary>
    /// Origin cell from the checkpoint; tile positions are measured from it.
    /// </summary>
    public int GetStartIIndex()
    {
        return originIIndex;
    }

    public int GetStartJIndex()
    {
        return originJIndex;
    }
    #endregion
}

/// <summary>
/// One loaded grid cell: its unwrapped indices and the objects destroyed when it leaves the 3x3
/// block.
/// </summary>
[System.Serializable]
public class MapPart
{
    public int iIndex;
    public int jIndex;
    public List<GameObject> mapObj;
}
