/// <summary>
/// Runs a ship scene: it spawns or repositions the player ship at the chosen level's spawn point,
/// applies that level's sea, weather and navigation setup, and then each frame drives the sea
/// shader, a recycled grid of sea planes and the speed and rudder HUD. Start records each plane's
/// offset and the HUD's full bar geometry, then, unless select is set, calls StartLevel, which ends
/// with SetSeaWithPlayerPos centring the plane grid and the tile window on the ship. Update
/// advances the wave phases, keeps the extra sea plane below the waves and, whenever the ship
/// crosses the 300-unit tile window, has SetTile move trailing planes ahead and shifts the window
/// by one tile. The tile bounds, playStatus and the skybox cache are shared state, so StartLevel
/// must run after Start allocates skyboxUse and before any Update that reads playStatus.
/// OnApplicationQuit releases the textures, cubemaps and skyboxes loaded here.
/// </summary>
[System.Serializable()]
public class Ships_SceneStatus : UnityEngine.MonoBehaviour {
    public Ships_PrefabData prefabData;
    public UnityEngine.Transform mainCam;
    public UnityEngine.Transform playerShip;
    public UnityEngine.Transform dirLight;
    public int dayTime;
    public bool staticSky;
    /// <summary>
    /// Lazily filled skybox cache of three slots; only slot 2 is ever loaded, by ChanageSkyBox.
    /// </summary>
    private UnityEngine.Material[] skyboxUse;
    public UnityEngine.Material[] oceanMat;
    /// <summary>
    /// Cubemaps released in UnloadUnusedSceneResources when a slot is non-null.
    /// </summary>
    private UnityEngine.Cubemap[] cubeUse = new UnityEngine.Cubemap[2];
    public UnityEngine.Material[] cubeMat;
    public UnityEngine.Material spray;
    public Ships_LightMaps shipLightMap;
    public UnityEngine.Transform exSea;
    public UnityEngine.Material[] exSeaMat;
    /// <summary>
    /// When true, Start skips StartLevel, and Update skips the HUD, which needs playStatus from
    /// StartLevel.
    /// </summary>
    public bool select;
    /// <summary>
    /// Resource names under Prefab/Ships/, indexed by the "Ships" PlayerPrefs value when the player
    /// ship is spawned.
    /// </summary>
    public string[] shipsUse;
    /// <summary>
    /// Spawn transforms indexed by the "LevelSelect" PlayerPrefs value; slot 0 is repositioned by
    /// StartLevel from "SelectPos".
    /// </summary>
    public UnityEngine.Transform[] levelPos;
    /// <summary>
    /// Wave amplitude sent to the sea shader as _am; its absolute value also sets how far exSea
    /// sits below seaHeight.
    /// </summary>
    public float am = 0.25f;
    /// <summary>
    /// Sent to the shader as _scaleFoctor = 5 / waveLength, so Update replaces zero with 0.1 before
    /// dividing; e.g. waveLength 50 gives 0.1.
    /// </summary>
    public float waveLength = 1f;
    /// <summary>
    /// Rate at which the wave phases timeScaleX and timeScaleZ advance, scaled by windDirection.
    /// </summary>
    public float waveSpeed = 1f;
    public float seaHeight;
    public UnityEngine.Transform[] seaPlanes;
    public float planeUnit = 300f;
    public UnityEngine.GUITexture speedometer;
    /// <summary>
    /// Slot 1 shows the tens digit of the speed in knots and slot 0 the units digit.
    /// </summary>
    public UnityEngine.GUITexture[] numberGUI = new UnityEngine.GUITexture[2];
    /// <summary>
    /// Digit textures, indexed 0 to 9 by the speed digit.
    /// </summary>
    public UnityEngine.Texture[] numberText;
    /// <summary>
    /// Slot 0 grows for port turn (negative width) and slot 1 for starboard; only one is non-zero
    /// at a time.
    /// </summary>
    public UnityEngine.GUITexture[] turningBar;
    /// <summary>
    /// Slot 1 is the needle moved along the bar by the true turn angle.
    /// </summary>
    public UnityEngine.GUITexture[] turnIndicator;
    /// <summary>
    /// Full-scale bar width, read once in Start before Update overwrites the bar widths.
    /// </summary>
    private float turnBarValue;
    /// <summary>
    /// Needle x at zero turn, read once in Start before Update moves it.
    /// </summary>
    private float indicatePos;
    /// <summary>
    /// Status of the spawned player ship; set only when StartLevel instantiates the ship, and read
    /// by the HUD code.
    /// </summary>
    private Wars_ShipStatus playStatus;
    /// <summary>
    /// Wave phase along x, kept in the range 0 to 5 by wrapping in Update.
    /// </summary>
    public float timeScaleX;
    public float timeScaleZ;
    /// <summary>
    /// Only its x and z components are used, as signed multipliers on the wave phase rates.
    /// </summary>
    public UnityEngine.Vector3 windDirection;
    public Ships_UI_Controller uiController;
    /// <summary>
    /// Factor ResizeGUI applies to every component of a GUITexture inset.
    /// </summary>
    public float meterRatio;
    private UnityEngine.LineRenderer liner;
    private UnityEngine.Transform shipLine;
    private bool lined;
    private UnityEngine.Mesh meshClone;
    /// <summary>
    /// Current tile window: the ship stays inside x tileXL..tileXR and z tileZD..tileZU, which are
    /// 300 units wide and recentred by SetSeaWithPlayerPos.
    /// </summary>
    private float tileXL = -150f;
    private float tileXR = 150f;
    private float tileZU = 150f;
    private float tileZD = -150f;
    private UnityEngine.Vector3[] verts;
    private int size;
    /// <summary>
    /// Per-plane starting offset (x, z) added to the grid centre by SetSeaWithPlayerPos.
    /// </summary>
    private UnityEngine.Vector2[] seaPos;
    public virtual void Start() {
        // Each plane's starting x and z is its offset from the grid centre for SetSeaWithPlayerPos.
        seaPos = new UnityEngine.Vector2[seaPlanes.Length];
        for (var i = 0; i < seaPlanes.Length; i++) {
            seaPos[i] = new UnityEngine.Vector2(seaPlanes[i].position.x, seaPlanes[i].position.z);
        }
        skyboxUse = new UnityEngine.Material[3];
        // Captured before Update rewrites turningBar widths, so it holds the full-scale length.
        turnBarValue = turningBar[0].pixelInset.width;
        indicatePos = turnIndicator[1].pixelInset.x;
        // StartLevel runs here, after skyboxUse is allocated, because levels 2, 3 and 7 call
        // ChanageSkyBox.
        if (!select) {
            StartLevel();
            // A preloader, if one is tagged, is told the scene is ready only after the level is
            // set up.
            if ((UnityEngine.GameObject.FindWithTag("PreLoader") != null)) {
                UnityEngine.GameObject.FindWithTag("PreLoader").GetComponent<Ships_PreLoader>().SceneIsReady();
            }
        }
    }
    public virtual void Update() {
        // Guards the 5 / waveLength division sent to the shader.
        if (waveLength == 0) {
            waveLength = 0.1f;
        }
        if (exSea != null) {
            // Keeps exSea 0.1 below the lowest the amplitude reaches; e.g. am 0.25 and seaHeight 0
            // put it at y = -0.35.
            if (exSea.position.y != UnityEngine.Mathf.Abs(am) * -1f + seaHeight - 0.1f) {
                var exSeaPos = exSea.position;
                exSeaPos.y = UnityEngine.Mathf.Abs(am) * -1f + seaHeight - 0.1f;
                exSea.position = exSeaPos;
            }
        }
        if ((!select) && speedometer != null) {
            // Converts metres per second to knots (1 knot = 0.51444 m/s); e.g. moveSpeed 5.1444
            // rounds to 10, so the tens digit shows 1 and the units digit 0.
            var knot = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Abs(playStatus.moveSpeed) / 0.51444f);
            numberGUI[1].texture = numberText[knot / 10];
            numberGUI[0].texture = numberText[knot % 10];
            // Needle offset is the signed fraction of maximum turn times the bar length; e.g.
            // trueTurnAngle -15 of 30 with a 100-pixel bar moves it 50 pixels left.
            var newPos = indicatePos + (playStatus.trueTurnAngle / playStatus.maxTurnAngle) * turnBarValue;
            var indicatorInset = turnIndicator[1].pixelInset;
            indicatorInset.x = newPos;
            turnIndicator[1].pixelInset = indicatorInset;
            // Zero or negative turnAngle draws the left bar with a negative width, extending
            // leftwards from its inset; e.g. -10 of 40 on a 100-pixel bar gives width -25.
            if (!(playStatus.turnAngle > 0)) {
                var sizeNow = UnityEngine.Mathf.Clamp01(UnityEngine.Mathf.Abs(playStatus.turnAngle) / playStatus.maxTurnAngle) * -1f * turnBarValue;
                var leftInset = turningBar[0].pixelInset;
                leftInset.width = sizeNow;
                turningBar[0].pixelInset = leftInset;
                var rightInset = turningBar[1].pixelInset;
                rightInset.width = 0;
                turningBar[1].pixelInset = rightInset;
            }  else  {
                var leftInset = turningBar[0].pixelInset;
                leftInset.width = 0;
                turningBar[0].pixelInset = leftInset;
                // Clamp01 caps the bar at full length even if turnAngle exceeds maxTurnAngle.
                var sizeNow = UnityEngine.Mathf.Clamp01(playStatus.turnAngle / playStatus.maxTurnAngle) * turnBarValue;
                var rightInset = turningBar[1].pixelInset;
                rightInset.width = sizeNow;
                turningBar[1].pixelInset = rightInset;
            }
        }
        // Phase advances by waveSpeed times the wind component each second, so a negative wind
        // component runs it backwards.
        timeScaleX += 1f * waveSpeed * windDirection.x * UnityEngine.Time.deltaTime;
        timeScaleZ += 1f * waveSpeed * windDirection.z * UnityEngine.Time.deltaTime;
        // Wraps the phase into 0..5: passing above 5 restarts at 0 and dropping below 0 jumps to
        // 5.
        if (!(timeScaleX <= 5f)) {
            timeScaleX = 0;
        }  else if (!(timeScaleX >= 0)) {
            timeScaleX = 5f;
        }
        if (!(timeScaleZ <= 5f)) {
            timeScaleZ = 0;
        }  else if (!(timeScaleZ >= 0)) {
            timeScaleZ = 5f;
        }
        // Crossing the right edge: SetTile gets the old window to decide which planes trail
        // behind, and only then does the window slide 300 right; e.g. at x 151 with window
        // -150..150, planes left of -150 jump ahead and the window becomes 150..450.
        if (!(playerShip.position.x <= tileXR)) {
            SetTile(tileXL, tileXR, 1);
            tileXL += 300f;
            tileXR += 300f;
        }
        // Mirror case for the left edge; the planes right of the old window move back and the
        // window slides 300 left.
        if (!(playerShip.position.x >= tileXL)) {
            SetTile(tileXL, tileXR, 2);
            tileXL -= 300f;
            tileXR -= 300f;
        }
        // Same recycling along z; tileZD and tileZU are passed as the low and high bounds.
        if (!(playerShip.position.z <= tileZU)) {
            SetTile(tileZD, tileZU, 3);
            tileZU += 300f;
            tileZD += 300f;
        }
        if (!(playerShip.position.z >= tileZD)) {
            SetTile(tileZD, tileZU, 4);
            tileZU -= 300f;
            tileZD -= 300f;
        }
        // Values go to the shared material, so every renderer using that material picks up the
        // same wave state.
        seaPlanes[0].renderer.sharedMaterial.SetFloat("_useTimeX", timeScaleX);
        seaPlanes[0].renderer.sharedMaterial.SetFloat("_useTimeZ", timeScaleZ);
        seaPlanes[0].renderer.sharedMaterial.SetFloat("_scaleFoctor", 5f / waveLength);
        seaPlanes[0].renderer.sharedMaterial.SetFloat("_am", am);
        seaPlanes[0].renderer.sharedMaterial.SetFloat("_seaHeight", seaHeight);
    }
    /// <summary>
    /// Moves each sea plane that lies wholly outside the old tile window on the trailing side by
    /// 900 units (three tile widths) to the leading side; shiftMode 1 and 2 act on x, 3 and 4 on z,
    /// and tileS and tileL are the low and high bounds.
    /// </summary>
    public virtual void SetTile(float tileS, float tileL, int shiftMode) {
        for (var i = 0; i < seaPlanes.Length; i++) {
            if (shiftMode == 1) {
                // Mode 1: the ship moved to +x, so planes below the low bound wrap forward.
                if (!(seaPlanes[i].position.x >= tileS)) {
                    var planePos = seaPlanes[i].position;
                    planePos.x += 900f;
                    seaPlanes[i].position = planePos;
                }
            }
            if (shiftMode == 2) {
                // Mode 2: the ship moved to -x, so planes above the high bound wrap back.
                if (!(seaPlanes[i].position.x <= tileL)) {
                    var planePos = seaPlanes[i].position;
                    planePos.x -= 900f;
                    seaPlanes[i].position = planePos;
                }
            }
            if (shiftMode == 3) {
                if (!(seaPlanes[i].position.z >= tileS)) {
                    var planePos = seaPlanes[i].position;
                    planePos.z += 900f;
                    seaPlanes[i].position = planePos;
                }
            }
            if (shiftMode == 4) {
                if (!(seaPlanes[i].position.z <= tileL)) {
                    var planePos = seaPlanes[i].position;
                    planePos.z -= 900f;
                    seaPlanes[i].position = planePos;
                }
            }
        }
    }
    /// <summary>
    /// Reads the chosen level from PlayerPrefs, places or spawns the player ship at that level's
    /// spawn transform, resets its motion, applies the level's waves, lighting, fog and rain,
    /// attaches a fresh navigation route for levels 1 to 8, and finally recentres the sea grid on
    /// the ship.
    /// </summary>
    public virtual void StartLevel() {
        int[] usePos;
        var chose = UnityEngine.PlayerPrefs.GetInt("LevelSelect");
        // Level 0 picks one of four preset spawns from "SelectPos"; any other value leaves
        // levelPos[0] where it was placed.
        if (chose == 0 && (levelPos[0] != null)) {
            if (UnityEngine.PlayerPrefs.GetInt("SelectPos") == 0) {
                levelPos[0].position = new UnityEngine.Vector3(-1028.273f, 0, -250.2496f);
                var ang = levelPos[0].eulerAngles;
                ang.y = 125.7795f;
                levelPos[0].eulerAngles = ang;
            }  else if (UnityEngine.PlayerPrefs.GetInt("SelectPos") == 1) {
                levelPos[0].position = new UnityEngine.Vector3(217.9829f, 0, -1728.899f);
                var ang = levelPos[0].eulerAngles;
                ang.y = -36.24161f;
                levelPos[0].eulerAngles = ang;
            }  else if (UnityEngine.PlayerPrefs.GetInt("SelectPos") == 2) {
                levelPos[0].position = new UnityEngine.Vector3(1390.39f, 0, 364.8042f);
                var ang = levelPos[0].eulerAngles;
                ang.y = -111.3933f;
                levelPos[0].eulerAngles = ang;
            }  else if (UnityEngine.PlayerPrefs.GetInt("SelectPos") == 3) {
                levelPos[0].position = new UnityEngine.Vector3(2018.782f, 0, -1904.021f);
                var ang = levelPos[0].eulerAngles;
                ang.y = -111.3933f;
                levelPos[0].eulerAngles = ang;
            }
            // A pending backToDemo flag overrides the SelectPos spawn and is cleared so it applies
            // once.
            if (prefabData.backToDemo) {
                prefabData.backToDemo = false;
                levelPos[0].position = new UnityEngine.Vector3(2979.404f, 0, -141.0402f);
                var ang = levelPos[0].eulerAngles;
                ang.y = -88.70534f;
                levelPos[0].eulerAngles = ang;
            }
        }
        // The ship is spawned only if none is assigned; a pre-assigned ship skips the wiring
        // below, so playStatus and shipLine stay unset.
        if (playerShip == null) {
            playerShip = (UnityEngine.Transform)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Ships/" + shipsUse[UnityEngine.PlayerPrefs.GetInt("Ships")], typeof(UnityEngine.Transform)), (levelPos[chose] != null) ? levelPos[chose].position : UnityEngine.Vector3.zero, levelPos[chose].rotation);
            playerShip.GetComponent<Wars_ShipController>().enabled = true;
            if (uiController != null) {
                playerShip.GetComponent<Wars_ShipController>().SetController(uiController);
            }
            // Camera receives the ship's camera settings; chose == 0 is passed as the flag for the
            // free level.
            if (mainCam.GetComponent<Ships_MouseLook>() != null) {
                mainCam.GetComponent<Ships_MouseLook>().topStruct = playerShip.GetComponent<Wars_ShipController>().topStruct;
                mainCam.GetComponent<Ships_MouseLook>().CamStart(playerShip.GetComponent<Wars_ShipController>().useCam, playerShip.GetComponent<Wars_ShipStatus>(), chose == 0, playerShip.GetComponent<Wars_ShipController>().camDis, playerShip.GetComponent<Wars_ShipController>().camHeight);
            }
            playerShip.GetComponent<Wars_ShipStatus>().isPlayer = true;
            // A UDPReceive component on this object makes the controller initialize with this
            // transform; otherwise it initializes without one.
            if ((this.transform.GetComponent("UDPReceive") != null)) {
                playerShip.GetComponent<Wars_ShipController>().initialize(this.transform);
            }  else  {
                playerShip.GetComponent<Wars_ShipController>().initialize();
            }
            shipLine = playerShip.GetComponent<Wars_ShipController>().CrossFront;
            playStatus = playerShip.GetComponent<Wars_ShipStatus>();
        }
        // Runs for spawned and pre-assigned ships alike; only the yaw is copied, so the ship's x
        // and z tilt are kept.
        playerShip.position = levelPos[chose].position;
        var shipAngles = playerShip.eulerAngles;
        shipAngles.y = levelPos[chose].eulerAngles.y;
        playerShip.eulerAngles = shipAngles;
        // Turn and speed are zeroed so the level starts from rest unless a branch below sets a
        // speed.
        playerShip.GetComponent<Wars_ShipStatus>().turnAngle = playerShip.GetComponent<Wars_ShipStatus>().trueTurnAngle = 0;
        playerShip.GetComponent<Wars_ShipStatus>().moveSpeed = 0;
        playerShip.GetComponent<Wars_ShipController>().SetSpeed(0);
        Ships_Navigation shipNav = null;
        // Any earlier Ships_Navigation is removed so each level gets a fresh one added below.
        if ((playerShip.GetComponent<Ships_Navigation>() != null)) {
            Destroy(playerShip.GetComponent<Ships_Navigation>());
        }
        // Level 0 has no route, so the LevelManager object is switched off instead.
        if (chose == 0) {
            if ((UnityEngine.GameObject.FindGameObjectWithTag("LevelManager") != null)) {
                UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").SetActive(false);
            }
        }  else if (chose == 1) {
            // For levels 1 to 8 the route is given as waypoint indices in usePos, and the level
            // manager gets the zero-based level index chose - 1.
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                4
            };
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 2) {
            am = 0.3f;
            waveLength = 30;
            waveSpeed = 1.2f;
            ChanageSkyBox(2);
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0.27f;
            windDirection.z = -1f;
            UnityEngine.RenderSettings.fogEndDistance = 3500f;
            // Fog and ambient light are set one channel at a time, reassigning after each, to a
            // grey with equal red, green and blue.
            var ambCol = UnityEngine.RenderSettings.fogColor;
            ambCol.g = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.b = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.r = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol = UnityEngine.RenderSettings.ambientLight;
            ambCol.g = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.b = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.r = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            spray.SetColor("_TintColor", new UnityEngine.Color(0.35686275f, 0.36862745f, 0.35686275f, 0.827451f));
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                0,
                3,
                6,
                8
            };
            shipNav.LateStart(0, usePos, 1);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 3) {
            am = 1.3f;
            waveLength = 75f;
            waveSpeed = 1.6f;
            ChanageSkyBox(2);
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0.2f;
            mainCam.GetComponent<Ships_MouseLook>().RainDrop(1500f);
            mainCam.GetComponent<Ships_MouseLook>().rainUse.startSize = 1.5f;
            mainCam.GetComponent<Ships_MouseLook>().rainUse.startRotation = 60;
            UnityEngine.RenderSettings.fogEndDistance = 700f;
            var ambCol = UnityEngine.RenderSettings.fogColor;
            ambCol.g = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.b = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.r = 0.23529411764705882f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol = UnityEngine.RenderSettings.ambientLight;
            ambCol.g = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.b = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.r = 0.16470588235294117f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            spray.SetColor("_TintColor", new UnityEngine.Color(0.35686275f, 0.36862745f, 0.35686275f, 0.827451f));
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                13,
                2,
                1
            };
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 4) {
            var ambCol = UnityEngine.RenderSettings.ambientLight;
            ambCol.g = 0.19607843137254902f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.b = 0.19607843137254902f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            ambCol.r = 0.19607843137254902f;
            UnityEngine.RenderSettings.ambientLight = ambCol;
            am = 4.5f;
            waveLength = 75;
            waveSpeed = 1.5f;
            seaHeight = 3f;
            UnityEngine.RenderSettings.fogEndDistance = 500f;
            mainCam.GetComponent<Ships_MouseLook>().RainDrop(1000f);
            mainCam.GetComponent<Ships_MouseLook>().rainUse.startSize = 1.5f;
            mainCam.GetComponent<Ships_MouseLook>().rainUse.startRotation = 60;
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0.02f;
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                12,
                18,
                21
            };
            // Level 4 starts under way at 5.1444 m/s, which the speedometer shows as 10 knots.
            playerShip.GetComponent<Wars_ShipStatus>().moveSpeed = 5.1444f;
            playerShip.GetComponent<Wars_ShipController>().SetSpeed(5.1444f);
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 5) {
            am = 0.55f;
            waveLength = 65;
            waveSpeed = 2f;
            UnityEngine.RenderSettings.fogEndDistance = 800f;
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                16,
                17
            };
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 6) {
            am = 1.2f;
            waveLength = 70;
            waveSpeed = 2f;
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0;
            UnityEngine.RenderSettings.fogEndDistance = 2000f;
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0.02f;
            windDirection = new UnityEngine.Vector3(-0.5f, 0, -0.5f);
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                11,
                9,
                7,
                5,
                2,
                1
            };
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 7) {
            am = 1.2f;
            waveLength = 70;
            waveSpeed = 1.8f;
            ChanageSkyBox(2);
            dirLight.GetComponent<UnityEngine.Light>().intensity = 0.1f;
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            UnityEngine.RenderSettings.fogEndDistance = 500f;
            var ambCol = UnityEngine.RenderSettings.fogColor;
            ambCol.g = 0.2627450980392157f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.b = 0.2627450980392157f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            ambCol.r = 0.2627450980392157f;
            UnityEngine.RenderSettings.fogColor = ambCol;
            shipNav.lateStarted = true;
            usePos = new[]{
                0,
                3,
                14
            };
            shipNav.LateStart(0, usePos, 0);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }  else if (chose == 8) {
            am = 0.7f;
            waveLength = 50f;
            waveSpeed = 1.6f;
            seaHeight = 3f;
            shipNav = playerShip.gameObject.AddComponent<Ships_Navigation>();
            shipNav.lateStarted = true;
            usePos = new[]{
                26,
                15,
                3,
                6,
                8,
                10,
                12,
                18,
                15,
                1
            };
            shipNav.LateStart(0, usePos, 0);
            // Level 8 sets the controller speed after LateStart, without changing the status
            // moveSpeed.
            playerShip.GetComponent<Wars_ShipController>().SetSpeed(37f);
            UnityEngine.GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Ships_LevelManager>().StartLevel(shipNav, chose - 1);
        }
        if ((UnityEngine.GameObject.FindGameObjectWithTag("Instruction") != null)) {
            var ins = UnityEngine.GameObject.FindGameObjectWithTag("Instruction").transform;
            ins.GetComponent<Ships_Instruction>().StartIns(playerShip);
        }
        // Initial digits use FloorToInt, where Update rounds, so a fractional start speed may
        // differ by one until the first frame.
        if ((!select) && speedometer != null) {
            numberGUI[1].texture = numberText[UnityEngine.Mathf.FloorToInt(playStatus.moveSpeed / 0.51444f / 10f)];
            numberGUI[0].texture = numberText[UnityEngine.Mathf.FloorToInt(playStatus.moveSpeed / 0.51444f % 10f)];
        }
        // Last step, so the grid and tile window match the ship's final spawn position.
        SetSeaWithPlayerPos();
    }
    /// <summary>
    /// Scales the inset's width, height, x and y by meterRatio; e.g. ratio 0.5 turns a 200 by 100
    /// inset at (40, 20) into 100 by 50 at (20, 10).
    /// </summary>
    public virtual void ResizeGUI(UnityEngine.GUITexture tarGUI) {
        var newScale = tarGUI.pixelInset.width * meterRatio;
        var inset = tarGUI.pixelInset;
        inset.width = newScale;
        tarGUI.pixelInset = inset;
        newScale = tarGUI.pixelInset.height * meterRatio;
        inset = tarGUI.pixelInset;
        inset.height = newScale;
        tarGUI.pixelInset = inset;
        newScale = tarGUI.pixelInset.x * meterRatio;
        inset = tarGUI.pixelInset;
        inset.x = newScale;
        tarGUI.pixelInset = inset;
        newScale = tarGUI.pixelInset.y * meterRatio;
        inset = tarGUI.pixelInset;
        inset.y = newScale;
        tarGUI.pixelInset = inset;
    }
    /// <summary>
    /// Picks a tile centre from the ship position, resets the tile window to 150 either side of it,
    /// places each plane at its recorded offset from that centre and shows only planes within 300
    /// of the centre on both axes.
    /// </summary>
    public virtual void SetSeaWithPlayerPos() {
        float centerX, centerZ;
        float shipPosX, shipPosZ;
        // Integer division truncates toward zero, and one is added when the remainder is positive;
        // e.g. x 600 gives 2, so centre 600 and window 450..750, while x 0 gives centre 0 and
        // window -150..150.
        shipPosX = UnityEngine.Mathf.FloorToInt(playerShip.position.x) / 300 + ((playerShip.position.x % 300 <= 0) ? 0 : 1);
        shipPosZ = UnityEngine.Mathf.FloorToInt(playerShip.position.z) / 300 + ((playerShip.position.z % 300 <= 0) ? 0 : 1);
        centerX = shipPosX * 300;
        centerZ = shipPosZ * 300;
        tileXL = centerX - 150f;
        tileXR = centerX + 150f;
        tileZU = centerZ + 150f;
        tileZD = centerZ - 150f;
        for (var i = 0; i < seaPlanes.Length; i++) {
            var planePos = seaPlanes[i].position;
            planePos.x = seaPos[i].x + centerX;
            seaPlanes[i].position = planePos;
            planePos = seaPlanes[i].position;
            planePos.z = seaPos[i].y + centerZ;
            seaPlanes[i].position = planePos;
            // A plane is hidden when its position is more than 150 beyond any window edge, that is
            // more than 300 from the centre on x or z.
            if (seaPlanes[i].position.x > tileXR + 150f || (seaPlanes[i].position.x < tileXL - 150f || (seaPlanes[i].position.z > tileZU + 150f || !(seaPlanes[i].position.z >= tileZD - 150f)))) {
                seaPlanes[i].gameObject.SetActive(false);
            }  else  {
                seaPlanes[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Index 2 is loaded from Resources on first use and cached; other indices assign whatever
    /// skyboxUse already holds.
    /// </summary>
    public virtual void ChanageSkyBox(int num) {
        if (num == 2 && (skyboxUse[num] == null && skyboxUse[2] == null)) {
            skyboxUse[2] = (UnityEngine.Material)UnityEngine.Resources.Load("Environment/Skyboxes/Rainy", typeof(UnityEngine.Material));
        }
        mainCam.GetComponent<UnityEngine.Skybox>().material = skyboxUse[num];
    }
    public virtual void OnApplicationQuit() {
        // Releases this scene's loaded assets first, then asks Unity to drop anything left
        // unreferenced.
        UnloadUnusedSceneResources();
        UnityEngine.Resources.UnloadUnusedAssets();
    }
    public virtual void UnloadUnusedSceneResources() {
        // Releases the _MainTex texture of each non-null lightmap material, skipping null slots.
        if (shipLightMap.useMat.Length > 0) {
            for (var i = 0; i < shipLightMap.useMat.Length; i++) {
                if (shipLightMap.useMat[i] != null) {
                    UnityEngine.Resources.UnloadAsset(shipLightMap.useMat[i].GetTexture("_MainTex"));
                }
            }
        }
        for (var i = 0; i < cubeUse.Length; i++) {
            if (cubeUse[i] != null) {
                UnityEngine.Resources.UnloadAsset(cubeUse[i]);
            }
        }
        if (skyboxUse != null) {
            for (var i = 0; i < skyboxUse.Length; i++) {
                if (skyboxUse[i] != null) {
                    UnityEngine.Resources.UnloadAsset(skyboxUse[i]);
                }
            }
        }
        UnityEngine.Resources.UnloadUnusedAssets();
    }
}
