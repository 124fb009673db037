/*
 * Shows the world map as a pannable, zoomable popup with two behaviours. For a new game it shows
 * only the allowed home airports as clickable tags and loads the game scene once one is picked or
 * Play is pressed. Otherwise it places the player plane, the destination tag, the other airports
 * and the route line. Start sets the world-to-map scale and converts route points, then calls
 * PopulateMap, which depends on both. Only after that does initialized let Update poll camera
 * input each frame, zooming first and then scrolling. World x and z become map x and y in the
 * Calculate…MapPosition helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapPopup : GenericPopup
{
    /// <summary>
    /// Which side of its anchor an airport name tag is laid out on; GetCorrectAlignament picks one
    /// per city, and tag templates are matched by it.
    /// </summary>
    public enum Position
    {
        UpRight,
        UpLeft,
        DownRight,
        DownLeft
    }
    /// <summary>
    /// Destination tag templates, keyed by alignment; the matching one is repositioned and shown
    /// directly, not cloned. Every alignment GetCorrectAlignament can return needs an entry, or
    /// First throws.
    /// </summary>
    [SerializeField]
    List<AirportsTag> destinationsAirport;
    /// <summary>
    /// Templates cloned once per shown non-destination airport; the same rule about one entry per
    /// alignment applies.
    /// </summary>
    [SerializeField]
    List<AirportsTag> othersAirport;
    [SerializeField]
    Transform playerPlane;
    [SerializeField]
    RectTransform directionLine;
    [SerializeField]
    Transform scrollRectMap;
    [SerializeField]
    Transform zoomMap;
    [SerializeField]
    GameObject closeButton;
    [SerializeField]
    GameObject playButton;
    [SerializeField]
    Text playText;
    [SerializeField]
    Text selectStartAirportText;
    [SerializeField]
    LineRenderer lineRenderer;
    /// <summary>
    /// The destination tag taken from destinationsAirport in PopulateMap.
    /// </summary>
    Transform destinationAirport;
    /// <summary>
    /// Map content size in pixels; also the x used to detect and mirror route points at the map
    /// edge.
    /// </summary>
    float mapWidth = 3072f;
    float mapHeight = 3072f;
    AirportProperties airportsProperties;
    AirportSettings destAirport;
    CameraInputProperties cameraInputProperties;
    /// <summary>
    /// Map pixels per world unit, set in Start as mapWidth over the full world span of iMapLength
    /// tiles of iMapStep each. With a span of 30720 units it is 0.1, so a world x of 5000 lands at
    /// map x 500.
    /// </summary>
    float mapScale;
    RectTransform scrollRect;
    /// <summary>
    /// Current zoom, kept in [1, 2] by ZoomCamera and used by ScrollMap to move its pan limits.
    /// </summary>
    float zoomValue = 1f;
    /// <summary>
    /// Pan room beyond the viewport, computed once in Start while zoomValue is 1.
    /// </summary>
    float maxWidth, maxHeight;
    CameraInput cameraInput;
    /// <summary>
    /// Blocks Update until Start has built the map and set up input, and again once a scene load
    /// starts.
    /// </summary>
    bool initialized;
    List<Vector3> pathPoints;
    /// <summary>
    /// Route in map coordinates, split into two lists when the route meets the left or right map
    /// edge.
    /// </summary>
    List<Vector3> firstPathPointsMap;
    List<Vector3> secondPathPointsMap;
    bool twoPaths = false;

    /// <summary>
    /// Airports offered as home bases in a new game. Entries are enum names, so they can be
    /// compared with tag object names and parsed back with Enum.Parse.
    /// </summary>
    string[] selectHomeAirport = new string[]
    {
        AirportsEnum.London.ToString(),
        AirportsEnum.Paris.ToString(),
        AirportsEnum.LosAngeles.ToString(),
        AirportsEnum.SanFrancisco.ToString(),
        AirportsEnum.Dallas.ToString(),
        AirportsEnum.Miami.ToString(),
        AirportsEnum.Atlanta.ToString(),
        AirportsEnum.NewYork.ToString(),
        AirportsEnum.Chicago.ToString(),
        AirportsEnum.Madrid.ToString(),
        AirportsEnum.Berlin.ToString(),
        AirportsEnum.Rome.ToString(),
        AirportsEnum.Athens.ToString(),
        AirportsEnum.Oslo.ToString(),
        AirportsEnum.Copenhagen.ToString(),
        AirportsEnum.Moskow.ToString(),
        AirportsEnum.StPetersburg.ToString()
    };

    public override void Start()
    {
        base.Start();
        // Must run before any point conversion below.
        mapScale = mapWidth / (AsyncLoadManager.iMapLength * AsyncLoadManager.iMapStep);
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
        {
            // A new game keeps its own input reader; a loaded game uses the LevelManager's reader
            // instead.
            cameraInput = new CameraInput();
            cameraInput.InitializeInput();
            airportsProperties = Resources.Load<AirportProperties>("AirportsProperties");
            closeButton.SetActive(false);
            playButton.SetActive(true);
            playText.text = TextLoaderManager.GetText(TextIds.Play.ToString());
            selectStartAirportText.gameObject.SetActive(true);
            selectStartAirportText.text = TextLoaderManager.GetText(TextIds.SelectYourHomeAirport.ToString());
            lineRenderer.gameObject.SetActive(false);
        }
        else
        {
            airportsProperties = Singleton<LevelManager>.Instance.GetAirportsList();
            closeButton.SetActive(true);
            playButton.SetActive(false);
            selectStartAirportText.gameObject.SetActive(false);
            pathPoints = new List<Vector3>();
            pathPoints = Singleton<LevelManager>.Instance.controlTower.GetPathpoints();
            firstPathPointsMap = new List<Vector3>();
            secondPathPointsMap = new List<Vector3>();

            // Splits the route at the first point lying exactly on x 0 or x mapWidth. That point
            // ends the first line, and its mirror, |x - mapWidth|, starts the second, so 3072
            // becomes 0 and 0 becomes 3072. Every later point goes to the second list, and a
            // second edge crossing is not split again.
            if (pathPoints != null)
            {
                for (int i = 0; i < pathPoints.Count; i++)
                {
                    Vector3 point = CalculatePointMapPosition(pathPoints[i]);
                    if(!twoPaths)
                    {
                        firstPathPointsMap.Add(point);
                        if(point.x == 0 || point.x == mapWidth)
                        {
                            twoPaths = true;
                            secondPathPointsMap.Add(new Vector3(Mathf.Abs(point.x - mapWidth), point.y, point.z));
                        }
                    }
                    else
                    {
                        secondPathPointsMap.Add(point);
                    }
                }
            }
        }
        // Null when no airport matches the destination name; the airport loop in PopulateMap then
        // shows every airport.
        destAirport = airportsProperties.airportList.FirstOrDefault(cond => cond.airportName == GameStatus.GetDestinationAirport());
        scrollRect = this.transform.GetComponent<RectTransform>();
        // These limits use zoomValue at 1, its value at this point.
        maxWidth = mapWidth * zoomValue - scrollRect.rect.width;
        maxHeight = mapHeight * zoomValue - scrollRect.rect.height;

        PopulateMap();
        initialized = true;
    }

    /// <summary>
    /// Empty override; taps that need a sound call SoundLoader.AddFxSound themselves in
    /// PerformClickActionsPopup.
    /// </summary>
    public override void TapButtonSound()
    {

    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            ClosePopup();
        }
        if (button.name == "PlayButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            // Play starts at GameStatus.defaultAirport as it currently stands, without a tag being
            // picked.
            GameStatus.SetCurrentAirport(GameStatus.defaultAirport);
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("StartAirport:" + GameStatus.defaultAirport);
            AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
            // Stops Update from polling input while the game scene loads.
            initialized = false;
        }
        
        // PopulateMap names each home airport tag after its airport, so the clicked object's name
        // is the airport. CheckIfAirportExist limits it to selectHomeAirport before Enum.Parse
        // turns it into the enum value.
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame && CheckIfAirportExist(button.name))
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            GameStatus.defaultAirport = (AirportsEnum)System.Enum.Parse(typeof(AirportsEnum), button.name);
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("StartAirport:" + GameStatus.defaultAirport);
            GameStatus.SetCurrentAirport(GameStatus.defaultAirport);
            AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
            initialized = false;
        }
    }

    /// <summary>
    /// Linear, case-sensitive match of a name against selectHomeAirport.
    /// </summary>
    bool CheckIfAirportExist(string name)
    {
        for(int i = 0; i < selectHomeAirport.Length; i++)
        {
            if(selectHomeAirport[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        if (!initialized)
            return;
        // Reads from the same reader Start set up for this mode.
        if(GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
            cameraInputProperties = cameraInput.GetCameraInput();
        else
            cameraInputProperties = Singleton<LevelManager>.Instance.cameraInput.GetCameraInput();
        // Zoom runs first, so ScrollMap clamps against the updated zoomValue.
        ZoomCamera(cameraInputProperties.zoomInOutCamera);
        ScrollMap(cameraInputProperties.rotateCamera);
    }

    /// <summary>
    /// Pans the map content by the drag input, with the input axes swapped and doubled, then clamps
    /// it so the viewport stays over the map. At zoom 1 with a 1000 px wide viewport, maxWidth is
    /// 2072 and x is held between -2572 and -500. Dividing the half-viewport margin by a larger
    /// zoom moves both bounds outward.
    /// </summary>
    void ScrollMap(Vector2 rotateCamera)
    {
        Vector2 rot = rotateCamera;
        Vector3 posCam = scrollRectMap.localPosition;
        posCam += new Vector3(-rot.y * 2f, -rot.x * 2f, 0f);

        if (posCam.x > -scrollRect.rect.width / 2 / zoomValue)
            posCam = new Vector3(-scrollRect.rect.width / 2 / zoomValue, posCam.y, 1f);
        else if (posCam.x < -maxWidth - scrollRect.rect.width + scrollRect.rect.width / 2 / zoomValue)
            posCam = new Vector3(-maxWidth - scrollRect.rect.width + scrollRect.rect.width / 2 / zoomValue, posCam.y, 1f);

        if (posCam.y > -scrollRect.rect.height/2 / zoomValue)
            posCam = new Vector3(posCam.x, -scrollRect.rect.height / 2 / zoomValue, 1f);
        else if (posCam.y < -maxHeight - scrollRect.rect.height + scrollRect.rect.height / 2 / zoomValue)
            posCam = new Vector3(posCam.x, -maxHeight - scrollRect.rect.height + scrollRect.rect.height / 2 / zoomValue, 1f);

        scrollRectMap.localPosition = posCam;
    }

    /// <summary>
    /// Adds the scaled scroll delta to the current scale and clamps the result to [1, 2]. A delta
    /// of -0.02 at scale 1.5 gives 1.5 + 0.2 = 1.7, while at 1.95 the same delta stops at 2.
    /// </summary>
    void ZoomCamera(float zoomInOutCamera)
    {
        float scale = -zoomInOutCamera * 10f;

        if (zoomMap.localScale.x + scale > 2.0f)
            zoomValue = 2.0f;
        else if (zoomMap.localScale.x + scale < 1f)
            zoomValue = 1f;
        else
            zoomValue = zoomMap.localScale.x + scale;

        zoomMap.localScale = new Vector3( zoomValue, zoomValue, 1f);
        
    }

    /// <summary>
    /// Maps a city name to the side its tag should sit on; cities not listed fall through to
    /// UpRight. Names are compared with enum names, so they must match exactly.
    /// </summary>
    Position GetCorrectAlignament(string cityName)
    {
        if (cityName == AirportsEnum.Madrid.ToString() || cityName == AirportsEnum.Paris.ToString() ||
            cityName == AirportsEnum.LosAngeles.ToString() || cityName == AirportsEnum.CiudadDeMexico.ToString())
            return Position.DownLeft;
        if (cityName == AirportsEnum.SanFrancisco.ToString() || cityName == AirportsEnum.Chicago.ToString() ||
            cityName == AirportsEnum.London.ToString() || cityName == AirportsEnum.Oslo.ToString() ||
            cityName == AirportsEnum.Dallas.ToString() || cityName == AirportsEnum.Havana.ToString() ||
            cityName == AirportsEnum.NewDelhi.ToString())
            return Position.UpLeft;
        if (cityName == AirportsEnum.Dallas.ToString() || cityName == AirportsEnum.Athens.ToString() ||
            cityName == AirportsEnum.Cairo.ToString() || cityName == AirportsEnum.BuenosAires.ToString())
            return Position.DownRight;

        return Position.UpRight;
    }

    /// <summary>
    /// Builds the map contents for the current mode. In a loaded game with a destination it shows
    /// the destination tag, places and rotates the plane, brings it into view and draws the route.
    /// In a new game it hides the plane and shows only home airport tags, each given a MyButton so
    /// taps reach PerformClickActionsPopup.
    /// </summary>
    void PopulateMap()
    {
        if (!string.IsNullOrEmpty(GameStatus.GetDestinationAirport()) && GameStatus.currentLoadingOption != LoadGameOptions.NewGame)
        {
            destinationAirport = destinationsAirport.First(cond => cond.alignament == GetCorrectAlignament(GameStatus.GetDestinationAirport())).obj;
            destinationAirport.localPosition = CalculateAirportMapPosition(destAirport);
            destinationAirport.gameObject.name = destAirport.airportName;
            destinationAirport.GetComponent<AirportNameTag>().SetAirportName(GameStatus.GetDestinationAirport());
            destinationAirport.gameObject.SetActive(true);
        }
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
        {
            playerPlane.gameObject.SetActive(false);
            // Fixed starting view for airport selection.
            scrollRectMap.localPosition = new Vector3(-1218f, -1750f);
        }
        else
        {
            playerPlane.localPosition = CalculatePlaneMapPosition(Singleton<LevelManager>.Instance.GetStartTileI(), Singleton<LevelManager>.Instance.GetStartTileJ(), Singleton<LevelManager>.Instance.GetTileHolderPosition());
            // World yaw becomes the tag's z angle. It is negated because, seen from above, a world
            // y rotation turns the opposite way to a UI z rotation.
            playerPlane.localEulerAngles = new Vector3(0f, 0f, -Singleton<LevelManager>.Instance.GetPlaneRotationY());
            // Offsets the content opposite to the plane's position so the plane is brought into
            // view.
            scrollRectMap.localPosition = -playerPlane.localPosition;
        }
        if (!string.IsNullOrEmpty(GameStatus.GetDestinationAirport()) && GameStatus.currentLoadingOption != LoadGameOptions.NewGame)
        {
            // Prepends the plane so the first line starts at it. This list exists only outside a
            // new game, which this condition guarantees.
            firstPathPointsMap.Insert(0,new Vector3(playerPlane.localPosition.x, playerPlane.localPosition.y, 0f));
            lineRenderer.positionCount = firstPathPointsMap.Count;
            lineRenderer.SetPositions(firstPathPointsMap.ToArray());

            if (secondPathPointsMap.Count > 0)
            {
                // The second segment gets its own clone of the line renderer under the same
                // parent.
                GameObject go = Instantiate(lineRenderer.gameObject);
                LineRenderer line = go.GetComponent<LineRenderer>();
                go.transform.SetParent(lineRenderer.transform.parent, false);
                line.positionCount = secondPathPointsMap.Count;
                line.SetPositions(secondPathPointsMap.ToArray());
            }
        }
        else
            lineRenderer.gameObject.SetActive(false);
        // Three cases per airport. A loaded game with a known destination skips the destination,
        // which is already shown. A new game shows only home airports and makes them clickable.
        // Any other case shows every airport.
        for (int k = 0; k < airportsProperties.airportList.Count; k++)
        {
            if (destAirport != null && GameStatus.currentLoadingOption != LoadGameOptions.NewGame)
            {
                if (airportsProperties.airportList[k].airportName != destAirport.airportName)
                {
                    Transform otherAirportTagObj = othersAirport.First(cond => cond.alignament == GetCorrectAlignament(airportsProperties.airportList[k].airportName)).obj;
                    GameObject go = Instantiate(otherAirportTagObj.gameObject);
                    go.transform.SetParent(otherAirportTagObj.transform.parent, false);
                    go.name = airportsProperties.airportList[k].airportName;
                    go.transform.localPosition = CalculateAirportMapPosition(airportsProperties.airportList[k]);
                    go.GetComponent<AirportNameTag>().SetAirportName(airportsProperties.airportList[k].airportName);
                    go.SetActive(true);
                }
            }
            else if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
            {
                if (CheckIfAirportExist(airportsProperties.airportList[k].airportName))
                {
                    Transform otherAirportTagObj = othersAirport.First(cond => cond.alignament == GetCorrectAlignament(airportsProperties.airportList[k].airportName)).obj;
                    GameObject go = Instantiate(otherAirportTagObj.gameObject);
                    go.transform.SetParent(otherAirportTagObj.transform.parent, false);
                    go.name = airportsProperties.airportList[k].airportName;
                    go.transform.localPosition = CalculateAirportMapPosition(airportsProperties.airportList[k]);
                    go.GetComponent<AirportNameTag>().SetAirportName(airportsProperties.airportList[k].airportName);
                    go.AddComponent<MyButton>();
                    go.SetActive(true);
                }
            }
            else
            {
                Transform otherAirportTagObj = othersAirport.First(cond => cond.alignament == GetCorrectAlignament(airportsProperties.airportList[k].airportName)).obj;
                GameObject go = Instantiate(otherAirportTagObj.gameObject);
                go.transform.SetParent(otherAirportTagObj.transform.parent, false);
                go.name = airportsProperties.airportList[k].airportName;
                go.transform.localPosition = CalculateAirportMapPosition(airportsProperties.airportList[k]);
                go.GetComponent<AirportNameTag>().SetAirportName(airportsProperties.airportList[k].airportName);
                go.SetActive(true);
            }


            
        }
    }

    /// <summary>
    /// Clones the directionLine template under its parent, names it Part_ plus the index, and
    /// returns it active.
    /// </summary>
    RectTransform InstantiateDirectionLine(int index)
    {
        GameObject go = Instantiate(directionLine.gameObject);
        go.transform.SetParent(directionLine.transform.parent, false);
        go.name = "Part_" + index;
        go.SetActive(true);
        return go.GetComponent<RectTransform>();
    }

    /// <summary>
    /// An airport's world position is its tile index times the tile step plus its offset within the
    /// tile; world z is used as map y.
    /// </summary>
    Vector3 CalculateAirportMapPosition(AirportSettings airport)
    {
        float newX = airport.tileIIndex * AsyncLoadManager.iMapStep + airport.airportLocalPosition.x;
        float newZ = airport.tileJIndex * AsyncLoadManager.jMapStep + airport.airportLocalPosition.z;
        return new Vector3(mapScale * newX, mapScale * (newZ), 0f);
    }


    /// <summary>
    /// Route points are already world positions, so they are only scaled.
    /// </summary>
    Vector3 CalculatePointMapPosition(Vector3 pos)
    {
        return new Vector3(mapScale * pos.x, mapScale * (pos.z), 0f);
    }

    /// <summary>
    /// The plane's world position is its tile origin minus the tile holder's offset plus its local
    /// position, wrapped into [0, span] on each axis. With a span of 10000, -100 wraps to 10000 +
    /// (-100 % 10000) = 9900, and 10100 wraps to 100.
    /// </summary>
    Vector3 CalculatePlaneMapPosition(int tileI, int tileJ, Vector3 currentPos)
    {
        Vector3 planeCurrentPos = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();
        float newX = tileI * AsyncLoadManager.iMapStep - currentPos.x + planeCurrentPos.x;
        float newZ = tileJ * AsyncLoadManager.jMapStep - currentPos.z + planeCurrentPos.z;
        if (newX < 0)
            newX = AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength + newX % (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);
        if (newX > AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength)
            newX %= (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);

        if (newZ < 0)
            newZ = AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength + newZ % (AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength);
        if (newZ > AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength)
            newZ %= (AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength);
        
        return new Vector3(mapScale * (newX), mapScale * newZ, 0f);
    }

    /// <summary>
    /// In a new game the back button does nothing, matching the hidden close button, so the popup
    /// stays until an airport is chosen.
    /// </summary>
    public override void BackButtonPresssed()
    {
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
            return;
        base.BackButtonPresssed();
    }

    /// <summary>
    /// Pairs an alignment with its tag template; serializable so the lists can be filled in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public struct AirportsTag
    {
        public Position alignament;
        public Transform obj;
    }
}
