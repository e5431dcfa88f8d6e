// The scenes and assets that Unity would load from the project, built in code: the menus (Logo,
// Title, News, MissionSelect, FreeSelects, an empty Shop), the sailing scenes (Demo, harbour01,
// Tutorial) and the assets they share (the prefab data, the ship prefabs, the chain link), with
// blank placeholder textures, plain insets and the fields each script reads.
using System;
using UnityEngine;

/// <summary>
/// Builds every scene object in code. BuildAssets must run before any sailing scene is built,
/// because Sailing reads prefabData and dragArea from it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index into this array is a ship's identity. ShipPrefab derives maxSpeed from it and sets
    /// bigShip from index 5 up. Only index 0 gets a hose and an anchor. Each prefab is registered
    /// under "Prefab/Ships/" plus its name, and FreeSelects builds 11 models and 11 bar textures to
    /// match.
    /// </summary>
    public static readonly string[] ShipNames =
    {
        "Pilot Boat", "Harbour Tug", "Ferry", "Fishing Trawler", "Patrol Boat", "Coaster",
        "Tanker", "Container Ship", "Research Vessel", "Shooting Star", "Christmas Boat",
    };

    /// <summary>
    /// Set once by BuildAssets and shared by the status of every sailing scene.
    /// </summary>
    static Ships_PrefabData prefabData;
    /// <summary>
    /// The drag area asset, which each sailing scene's mouse look receives.
    /// </summary>
    static Ships_Drag dragArea;

    // ---------- building blocks ----------

    static Texture Blank(string name) => new Texture { name = name };

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to the parent.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        // Deactivation comes last, so the object is fully placed and tagged when it is switched
        // off.
        if (!active) go.SetActive(false);
        return go;
    }

    static GUITexture Tex(string name, float x, float y, float w, float h, Transform parent = null, bool active = true, float alpha = 0.5f)
    {
        // The object is made without a parent and attached afterwards.
        var go = Obj(name, null, x, y, 0, active);
        if (parent != null) go.transform.parent = parent;
        var t = go.AddComponent<GUITexture>();
        t.texture = Blank(name);
        // The inset centres the texture on its position. For w = 200 and h = 60 it is (-100, -30,
        // 200, 60).
        t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
        // Grey, with half alpha unless the caller passes another.
        t.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        return t;
    }

    static Ships_Button Button(string name, float x, float y, float w = 200, float h = 60, Transform parent = null, bool active = true,
        bool returnType = false, bool usePress = false, params string[] textures)
    {
        var b = Tex(name, x, y, w, h, parent, active).gameObject.AddComponent<Ships_Button>();
        b.returnType = returnType;
        b.usePress = usePress;
        // With no textures given, a button gets three: its name, "over" and "pressed". Passing
        // textures replaces all three, as the two-state toggles do.
        if (textures.Length == 0) textures = new[] { name, name + " over", name + " pressed" };
        b.buttonTexture = Array.ConvertAll(textures, Blank);
        return b;
    }

    static GUIText Text(string name, float x, float y, string text = "", Transform parent = null, bool active = true, int size = 30)
    {
        var go = Obj(name, null, x, y, 0, active);
        if (parent != null) go.transform.parent = parent;
        var t = go.AddComponent<GUIText>();
        t.text = text;
        t.fontSize = size;
        return t;
    }

    static Camera MainCamera(float z = -10)
    {
        // Raised 2 units at the given depth and tagged MainCamera, which is how Camera.main finds
        // it.
        var go = Obj("Main Camera", null, 0, 2, z, tag: "MainCamera");
        return go.AddComponent<Camera>();
    }

    static GameObject LoadingOverlay(string name, bool active, string tag = null)
    {
        // A "Loading" text near the lower left corner, with a preloader that by default loads only
        // the overlay itself.
        var t = Text(name, 0.1f, 0.1f, "Loading", active: active);
        if (tag != null) t.tag = tag;
        var p = t.gameObject.AddComponent<Ships_PreLoader>();
        p.loadObjects = new[] { t.transform };
        return t.gameObject;
    }

    static Ships_Returner Returner()
    {
        var r = Obj("Returner", tag: "Returner").AddComponent<Ships_Returner>();
        // Two pixels larger than the screen, transparent and inactive until used.
        r.blackScreen = Tex("BlackScreen", 0.5f, 0.5f, Screen.width + 2, Screen.height + 2, active: false, alpha: 0);
        // The returner gets its own overlay, hidden until needed.
        r.perLoader = LoadingOverlay("LoadingOverlay", false).transform;
        return r;
    }

    static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        // Each element comes from make(i), so i gives its position or name.
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    // ---------- assets ----------

    public static void BuildAssets()
    {
        var data = Obj("PrefabData");
        prefabData = data.AddComponent<Ships_PrefabData>();
        // An empty mesh list, so nothing reads sea meshes from this data.
        prefabData.seaPlane = new Mesh[0];
        prefabData.firePumpGUI = Button("FirePump", 0, 0, 120, 120, data.transform);
        prefabData.stopEngine = Tex("StopEngine", 1, 0, 120, 120, data.transform);
        // Right steer first, then left.
        prefabData.steerButton = new[] { Button("SteerRight", 0, 0, 150, 150, data.transform), Button("SteerLeft", 0, 0, 150, 150, data.transform) };
        Engine.MakeAsset(data);

        var chain = Obj("ChainLink");
        // The chain link sits on the "Anchor" layer, like the anchor built in ShipPrefab.
        chain.layer = LayerMask.NameToLayer("Anchor");
        chain.AddComponent<Ships_Anchor>();
        // Kinematic, so its motion comes from its transform and not from physics.
        chain.AddComponent<Rigidbody>().isKinematic = true;
        chain.AddComponent<LineRenderer>().enabled = false;
        chain.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Engine.MakeAsset(chain);

        // The chain asset is passed into every prefab, but only the pilot boat links to it.
        for (int i = 0; i < ShipNames.Length; i++)
            Engine.MakeAsset(ShipPrefab(i, chain.transform), "Prefab/Ships/" + ShipNames[i]);

        // A skybox material that can be loaded by this resource path.
        Engine.RegisterResource("Environment/Skyboxes/Rainy", new Material { name = "Rainy" });

        var drag = Tex("DragArea", 0, 0, 10, 10, alpha: 0);
        // Transparent and tagged "Drag".
        drag.tag = "Drag";
        dragArea = drag.gameObject.AddComponent<Ships_Drag>();
        Engine.MakeAsset(drag.gameObject);
    }

    static GameObject ShipPrefab(int index, Transform chain)
    {
        var root = Obj(ShipNames[index]);
        var st = root.AddComponent<Wars_ShipStatus>();
        // Speeds grow by one per index: the pilot boat gets 20, the last ship gets 30.
        st.maxSpeed = 20 + index;
        st.minSpeed = -8;
        st.maxTurnAngle = 120;
        st.turnLag = 2;
        st.maxAccel = 2;
        st.accRate = 20;
        st.resistance = 10;
        st.maxPanX = st.maxPanZ = 5;
        // Ships from the Coaster (index 5) onward count as big ships.
        st.bigShip = index >= 5;
        st.mainHP = 100;
        st.audioPos = Obj("EngineSound", root.transform).AddComponent<AudioSource>();
        st.motor = Obj("Motor", root.transform, 0, 0, -8).transform;
        // The propeller hangs under the motor, 8 units astern.
        st.propeller = Obj("Propeller", st.motor).transform;
        st.radar = Obj("Radar", root.transform, 0, 8, 0).transform;
        root.AddComponent<Wars_ShipManager>();

        var ctl = root.AddComponent<Wars_ShipController>();
        // The controller starts disabled in the prefab.
        ctl.enabled = false;
        ctl.camDis = 30;
        var pivot = Obj("ChasePivot", root.transform, 0, 3, 0);
        // Camera points in order: close view, chase view under a pivot 3 units up, and top view 80
        // units up.
        ctl.useCam = new[]
        {
            Obj("CloseView", root.transform, 0, 4, 3).transform,
            Obj("ChaseView", pivot.transform).transform,
            Obj("TopView", root.transform, 0, 80, 0).transform,
        };
        // The top view is pitched 90 degrees so it looks straight down.
        ctl.useCam[2].localEulerAngles = new Vector3(90, 0, 0);
        ctl.topStruct = Obj("Bridge", root.transform, 0, 4, 2).transform;
        ctl.CrossFront = Obj("CrossFront", root.transform, 0, 0, 12).transform;
        ctl.engineControl = new[] { Obj("EngineLever", ctl.topStruct).transform };
        ctl.shipWheel = Obj("Wheel", ctl.topStruct).transform;

        var hull = Obj("Hull", root.transform);
        // An 8 by 4 by 20 hull, with bow sprays 2 units to each side.
        Hull(hull, new Vector3(8, 4, 20)).frontWave = new[] { Spray("SprayL", hull.transform, -2), Spray("SprayR", hull.transform, 2) };

        var wake = Obj("Wake", root.transform, 0, 0, -10);
        wake.AddComponent<ParticleEmitter>().maxEmission = 40;
        // The wake is marked as not a front particle.
        wake.AddComponent<Ships_Particle>().frontParticle = false;

        // Only the pilot boat gets a fire hose and an anchor.
        if (index == 0)
        {
            var hoseBase = Obj("HoseBase", root.transform, 0, 3, 6);
            st.fireHose = Obj("FireHose", hoseBase.transform).transform;
            st.waterOut = Obj("WaterOut", st.fireHose).AddComponent<ParticleSystem>();

            ctl.anchorPos = Obj("AnchorPos", root.transform, 2, 1, 9).transform;
            var anchor = Obj("Anchor", ctl.anchorPos, 0, -1, 0);
            anchor.layer = LayerMask.NameToLayer("Anchor");
            var a = anchor.AddComponent<Ships_Anchor>();
            // The anchor hangs 1 unit under its mount and has a free end aimed at that mount.
            a.freeEnd = true;
            a.target = ctl.anchorPos;
            anchor.AddComponent<Rigidbody>().isKinematic = true;
            anchor.AddComponent<LineRenderer>().enabled = false;
            anchor.AddComponent<BoxCollider>();
            ctl.anchor = anchor.transform;
            // The controller keeps the shared chain-link asset, to extend the anchor line with.
            ctl.chain = chain;
        }
        return root;
    }

    /// <summary>A hull's floating probes at its bow, stern and sides, its hitbox and its box.</summary>
    static Ships_floating Hull(GameObject hull, Vector3 size)
    {
        var fl = hull.AddComponent<Ships_floating>();
        // Probes sit at half the size along each axis. For (8, 4, 20) the bow is at z = 10, the
        // stern at z = -10 and the sides at x = ±4.
        fl.front = Obj("Front", hull.transform, 0, 0, size.z / 2).transform;
        fl.back = Obj("Back", hull.transform, 0, 0, -size.z / 2).transform;
        fl.sideL = Obj("SideL", hull.transform, -size.x / 2, 0, 0).transform;
        fl.sideR = Obj("SideR", hull.transform, size.x / 2, 0, 0).transform;
        // Starts empty; ShipPrefab assigns sprays on the returned probes.
        fl.frontWave = new ParticleEmitter[0];
        hull.AddComponent<Wars_Hitbox>();
        hull.AddComponent<BoxCollider>().size = size;
        return fl;
    }

    static ParticleEmitter Spray(string name, Transform parent, float side)
    {
        // Placed 10 units forward at the given side offset.
        var e = Obj(name, parent, side, 0, 10).AddComponent<ParticleEmitter>();
        e.maxEmission = 50;
        // Particles leave sideways on the spray's own side: -2 pushes to the left, 2 to the right.
        e.localVelocity = new Vector3(side, 0, 0);
        return e;
    }

    // ---------- scenes ----------

    public static void Build(string name)
    {
        // A name not listed gets only a camera, the same as Shop.
        switch (name)
        {
            case "Logo": Logo(); break;
            case "Title": Title(); break;
            case "News": News(); break;
            case "MissionSelect": MissionSelect(); break;
            case "FreeSelects": FreeSelects(); break;
            case "Shop": MainCamera(); break;
            case "Demo": case "harbour01": case "Tutorial": Sailing(name); break;
            default: MainCamera(); break;
        }
    }

    static void Logo()
    {
        MainCamera();
        // A full-HD sized logo, fully transparent at the start.
        var logo = Tex("Logo", 0.5f, 0.5f, 1920, 1080, alpha: 0).gameObject.AddComponent<Ships_Logo>();
        logo.loader = LoadingOverlay("LoadingOverlay", false);
        logo.performance = Text("Performance", 0.5f, 0.6f, "", active: false);
        // Kept inactive until needed.
        logo.seaTest = Obj("SeaTest", active: false);
        var sceneTest = Obj("SceneTest", active: false);
        // The inactive scene test releases a child holding test scenery.
        sceneTest.AddComponent<Ships_ReleaseChild>();
        Obj("TestScenery", sceneTest.transform);
        logo.sceneTest = sceneTest;
        // Yes and No buttons, hidden at first.
        logo.tryTutor = new[] { Button("TutorialYes", 0.4f, 0.4f, active: false), Button("TutorialNo", 0.6f, 0.4f, active: false) };
    }

    static void Title()
    {
        MainCamera();
        Returner();
        var title = Obj("Title").AddComponent<Ships_Title>();
        title.guis = new[] { Tex("Background", 0.5f, 0.5f, 1366, 768), Tex("MenuPanel", 0.2f, 0.5f, 400, 600), Tex("MessageBox", 0.5f, 0.5f, 900, 400) };
        string[] entries = { "Missions", "FreeMode", "Tutorial", "Options", "News", "Shop" };
        // Six menu entries, all inactive at first and all using the returning button type.
        title.selectGUI = Many(6, i => Button(entries[i], 0.2f, 0.7f, 300, 60, active: false, returnType: true));
        var panel = Tex("OptionPanel", 0.5f, 0.5f, 700, 500);
        title.optionPenal = panel;
        // Three bars inside the options panel at heights 0.6, 0.5 and 0.4.
        title.optionBars = Many(3, i => Tex("OptionBar" + i, 0.5f, 0.6f - 0.1f * i, 400, 20, panel.transform));
        title.options = Many(3, i =>
        {
            var knob = Tex("OptionKnob" + i, 0.5f, 0.6f - 0.1f * i, 40, 40, panel.transform);
            // Each knob starts at x = -200, the left end of its 400-wide bar.
            knob.pixelInset = new Rect(-200, -20, 40, 40);
            return knob.gameObject.AddComponent<Ships_OptionDrag>();
        });
        title.optionClose = Button("OptionClose", 0.5f, 0.25f, parent: panel.transform);
        // Toggles carry two textures, one per mode, and use press handling.
        title.controlMode = Button("ControlMode", 0.4f, 0.3f, parent: panel.transform, usePress: true, textures: new[] { "Drag control", "Steer control" });
        title.gameQuality = Button("GameQuality", 0.6f, 0.3f, parent: panel.transform, usePress: true, textures: new[] { "Low quality", "High quality" });
        title.normalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        // Menu colours: grey at rest, yellow when selected, white on confirm.
        title.selectColor = new Color(0.9f, 0.8f, 0.3f, 0.5f);
        title.confirmColor = new Color(1, 1, 1, 0.5f);
        title.logo = Tex("GameLogo", 0.5f, 0.85f, 600, 150);
        title.credits = Button("Credits", 0.5f, 0.5f);
        title.displayText = Text("Message", 0.5f, 0.55f, "", active: false);
        // The shop dialog buttons hang under the message text.
        title.goToShop = new[] { Button("ShopYes", 0.4f, 0.4f, parent: title.displayText.transform), Button("ShopNo", 0.6f, 0.4f, parent: title.displayText.transform) };
        title.closeBut = Button("Close", 0.97f, 0.95f, 60, 60);
    }

    static void News()
    {
        // The camera stands 400 units back. The two showcases sit at x = 0 and x = 1300.
        MainCamera(-400);
        Returner();
        var news = Obj("News").AddComponent<Ships_News>();
        news.objectUse = new[] { Obj("Showcase1").transform, Obj("Showcase2", null, 1300).transform };
        // Each showcase holds one ship: the first a Shooting Star, the second a Christmas Boat.
        news.starShip = Obj("ShootingStar", news.objectUse[0]).transform;
        news.cmShip = Obj("ChristmasBoat", news.objectUse[1]).transform;
        news.sstarText = Text("StarText", 0.3f, 0.3f);
        news.soonText = Text("SoonText", 0.7f, 0.3f, "Coming soon");
        news.cmText = Text("ChristmasText", 0.7f, 0.3f);
        news.newsTitle = Button("NewsTitle", 0.5f, 0.9f, 600, 80);
        news.note = Tex("Note", 0.5f, 0.5f, 800, 500, active: false);
        news.noteCon = Button("NoteClose", 0.5f, 0.3f, parent: news.note.transform);
        news.notShowAgain = Button("DontShowAgain", 0.2f, 0.05f);
        news.homeBut = Button("Home", 0.05f, 0.95f, 80, 80);
        news.likeFanPage = Button("FanPage", 0.8f, 0.05f);
        news.commentBut = Button("RateUs", 0.6f, 0.05f);
        news.shipBut = Button("Ships", 0.4f, 0.05f);
        news.nextBut = Button("Next", 0.95f, 0.5f, 80, 80);
        // Back starts hidden.
        news.backBut = Button("Back", 0.05f, 0.5f, 80, 80, active: false);
        // The showcase info panel starts inactive and transparent.
        news.si = Tex("ShowcaseInfo", 0.5f, 0.5f, 600, 300, active: false, alpha: 0);
        news.siDetail = Button("Detail", 0.5f, 0.35f, parent: news.si.transform);
        // The detail button starts transparent as well.
        news.siDetail.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0);
        news.siBoard = Tex("DetailBoard", 0.5f, 0.5f, 800, 500, active: false);
        news.siBut = new[] { Button("BoardShop", 0.4f, 0.3f, parent: news.siBoard.transform), Button("BoardClose", 0.6f, 0.3f, parent: news.siBoard.transform) };
    }

    static void MissionSelect()
    {
        MainCamera();
        Returner();
        var m = Obj("Missions").AddComponent<Ships_Missions>();
        // Eight missions in a grid of four per row, matching lineElements. Column is i % 4 and row
        // is i / 4, so mission 6 (i = 5) sits at x 0.4, y 0.3. Each has normal, selected and
        // locked textures.
        m.missions = Many(8, i => Button("Mission" + (i + 1), 0.2f + 0.2f * (i % 4), 0.6f - 0.3f * (i / 4), 250, 200, returnType: true, usePress: true,
            textures: new[] { "Mission" + (i + 1), "Mission" + (i + 1) + " selected", "Mission" + (i + 1) + " locked" }));
        m.homeButton = Button("Home", 0.05f, 0.95f, 80, 80);
        m.backGround = Tex("Background", 0.5f, 0.5f, 1920, 1080);
        m.titleGUI = Tex("MissionTitle", 0.5f, 0.9f, 600, 100);
        m.lineElements = 4;
        m.confirmFlash = 6;
        m.displayText = Text("Message", 0.5f, 0.55f, "", active: false);
        m.goToShop = new[] { Button("DialogYes", 0.4f, 0.4f, parent: m.displayText.transform), Button("DialogNo", 0.6f, 0.4f, parent: m.displayText.transform) };
        // Opaque and active at the start.
        m.blackScreen = Tex("BlackScreen", 0.5f, 0.5f, Screen.width + 2, Screen.height + 2, alpha: 1);
    }

    static void FreeSelects()
    {
        MainCamera(-100);
        var s = Obj("SelectShips").AddComponent<Ships_SelectShips>();
        // Also opaque and active at the start.
        s.blackScreen = Tex("BlackScreen", 0.5f, 0.5f, Screen.width + 2, Screen.height + 2, alpha: 1);
        // The first model stands at the origin and every other one at x = 80.
        s.shipsUse = Many(11, i => Obj("Model " + ShipNames[i], null, i == 0 ? 0 : 80).transform);
        s.barGUI = Tex("ShipBar", 0.5f, 0.5f, 1000, 400);
        s.logoGUI = Tex("FreeModeLogo", 0.5f, 0.9f, 500, 120);
        s.nextGUI = new[] { Button("PreviousShip", 0.1f, 0.5f, 69, 69), Button("NextShip", 0.9f, 0.5f, 69, 69) };
        s.barTexture = Many(11, i => Blank("Bar " + ShipNames[i]));
        s.shipsName = Text("ShipName", 0.5f, 0.2f);
        s.names = (string[])ShipNames.Clone();
        s.concan = new[] { Button("Confirm", 0.8f, 0.1f, 150, 60), Button("Cancel", 0.9f, 0.1f, 150, 60) };
        s.lockGUI = Tex("Lock", 0.5f, 0.5f, 200, 200, active: false);
        s.lockText = Text("LockText", 0.5f, 0.35f, "", active: false);
        s.lockLight = Obj("ShowLight");
        s.selectBG = Tex("SelectBackground", 0.5f, 0.5f, 1000, 700, active: false);
        s.alphaBG = Tex("Dim", 0.5f, 0.5f, 10, 10, s.selectBG.transform, alpha: 0.3f);
        s.backButton = Button("MapBack", 0.1f, 0.1f, 120, 60, s.selectBG.transform);
        s.weatherBG = Tex("DayNight", 0.5f, 0.5f, 800, 400, active: false);
        s.weatherBut = new[] { Button("Day", 0.4f, 0.5f, 250, 250, s.weatherBG.transform), Button("Night", 0.6f, 0.5f, 250, 250, s.weatherBG.transform) };
        s.mapDisplay = Tex("Map", 0.5f, 0.5f, 900, 600, active: false);
        s.underline = Tex("MapUnderline", 0.5f, 0.8f, 400, 5, s.mapDisplay.transform);
        s.mapText = Button("MapTitle", 0.5f, 0.85f, 400, 60, s.mapDisplay.transform);
        // Five map start points, 0.1 apart. The fifth starts inactive.
        s.mapPos = Many(5, i => Button("Start" + (i + 1), 0.3f + 0.1f * i, 0.5f, 50, 50, s.mapDisplay.transform, active: i < 4));
        s.buyButton = Button("Buy", 0.5f, 0.3f, 200, 80, active: false);
        s.displayText = Text("Message", 0.5f, 0.55f);
        s.goToShop = new[] { Button("ShopYes", 0.4f, 0.4f, parent: s.displayText.transform), Button("ShopNo", 0.6f, 0.4f, parent: s.displayText.transform) };
        // The ship selection keeps its own loading overlay.
        s.perloader = LoadingOverlay("LoadingOverlay", false).transform;
    }

    // ---------- sailing scenes ----------

    static void Sailing(string scene)
    {
        // Fog is switched on for every sailing scene.
        RenderSettings.fog = true;
        var status = Obj("SceneStatus", tag: "SceneStatus").AddComponent<Ships_SceneStatus>();
        var cam = MainCamera();
        // Mouse look, a skybox and two child cameras are attached to the main camera.
        var look = cam.gameObject.AddComponent<Ships_MouseLook>();
        cam.gameObject.AddComponent<Skybox>();
        Obj("TopCamera", cam.transform).AddComponent<Camera>();
        Obj("ClosedCamera", cam.transform).AddComponent<Camera>();
        var arrowBase = Obj("ArrowBase", cam.transform, 0, -1, 5);
        // The arrow starts inactive, 5 units ahead of the camera and 1 unit below.
        look.arrow = Obj("Arrow", arrowBase.transform, active: false).transform;
        look.rainUse = Obj("Rain", cam.transform, 0, 10, 0).AddComponent<ParticleSystem>();
        look.dragGUI = dragArea;
        Obj("ArrowLight", tag: "ArrowLight");
        Returner();
        WayPoints();

        // The shared asset data built by BuildAssets.
        status.prefabData = prefabData;
        status.mainCam = cam.transform;
        status.dirLight = Obj("Sun", null, 0, 100, 0).AddComponent<Light>().transform;
        status.spray = new Material { name = "Spray" };
        // Empty lists of shaders and materials.
        status.shipLightMap = new Ships_LightMaps { shaderUse = new Shader[0], useMat = new Material[0] };
        status.exSea = Obj("OuterSea").transform;
        // A copy, so the status cannot change the shared name list.
        status.shipsUse = (string[])ShipNames.Clone();
        // Nine level start points, all at the origin.
        status.levelPos = Many(9, i => Obj("LevelStart" + i).transform);
        var seaMat = new Material { name = "Sea" };
        status.seaPlanes = Many(9, i =>
        {
            // A 3 by 3 grid, 300 apart, centred on the origin. Plane 0 is at (-300, -300), plane 4
            // at (0, 0) and plane 8 at (300, 300).
            var p = Obj("Sea" + i, null, (i % 3 - 1) * 300, 0, (i / 3 - 1) * 300);
            p.AddComponent<Renderer>().sharedMaterial = seaMat;
            return p.transform;
        });
        status.speedometer = Tex("Speedometer", 0, 0, 300, 150);
        // Anchored at its lower left corner instead of centred.
        status.speedometer.pixelInset = new Rect(0, 0, 300, 150);
        status.numberText = Many(10, i => Blank("digit" + i));
        // Ones digit first. The tens digit sits just to its left.
        status.numberGUI = new[] { Tex("SpeedOnes", 0.1f, 0.05f, 40, 60), Tex("SpeedTens", 0.07f, 0.05f, 40, 60) };
        status.turningBar = new[] { Tex("TurnBarLeft", 0.5f, 0.03f, 200, 20), Tex("TurnBarRight", 0.5f, 0.03f, 200, 20) };
        // Both bars are anchored at their left ends.
        status.turningBar[0].pixelInset = status.turningBar[1].pixelInset = new Rect(0, 0, 200, 20);
        // The turning scale first, then the marker that moves along it.
        status.turnIndicator = new[] { Tex("TurnScale", 0.5f, 0.06f, 400, 10), Tex("TurnIndicator", 0.5f, 0.06f, 10, 30) };
        status.windDirection = new Vector3(1, 0, 0.5f);
        status.meterRatio = 0.67f;

        var panel = Tex("ThrottlePanel", 0.9f, 0.2f, 100, 144);
        var knob = Tex("ThrottleKnob", 0, 0, 80, 40, panel.transform);
        // Zeroed after parenting, so the knob sits exactly on the panel.
        knob.transform.localPosition = Vector3.zero;
        status.uiController = knob.gameObject.AddComponent<Ships_UI_Controller>();

        var gui = Obj("HUD").AddComponent<Ships_GUI>();
        gui.uiElement = Button("Intro", 0.9f, 0.9f, 100, 60);
        gui.topRight = Tex("TopRight", 1, 1, 494, 120);
        gui.camBG = Tex("CameraBar", 0.5f, 0.95f, 625, 90);
        gui.uiEsc = Button("Pause", 0.97f, 0.95f, 60, 60);
        gui.autoUI = Button("AutoCam", 0.85f, 0.95f, 80, 60, usePress: true, textures: new[] { "AutoCam on", "AutoCam off" });
        gui.uiCamera = new[] { Button("CamClose", 0.45f, 0.95f, 80, 60), Button("CamChase", 0.5f, 0.95f, 80, 60), Button("CamTop", 0.55f, 0.95f, 80, 60) };
        gui.leaveCon = Tex("LeaveDialog", 0.5f, 0.5f, 700, 400);
        gui.leaveBut = new[] { Button("Leave", 0.4f, 0.4f, parent: gui.leaveCon.transform), Button("Stay", 0.6f, 0.4f, parent: gui.leaveCon.transform) };
        gui.levelGUI = Tex("MissionIntro", 0.5f, 0.5f, 900, 600, active: false);
        gui.levelTexture = Many(8, i => Blank("Mission" + (i + 1) + " intro"));
        gui.yesButton = Button("IntroOK", 0.5f, 0.25f, parent: gui.levelGUI.transform);

        // Starts active and tagged "PreLoader".
        var loader = LoadingOverlay("ScenePreLoader", true, "PreLoader");
        // This preloader loads the scene status instead of itself.
        loader.GetComponent<Ships_PreLoader>().loadObjects = new[] { status.transform };

        // Any name other than Demo or harbour01 builds the tutorial.
        if (scene == "Demo") Demo(status);
        else if (scene == "harbour01") Harbour(status);
        else Tutorial(status, gui, panel, status.uiController);
    }

    // Routes 0 to 26. The missions' checkpoints stand in a line ahead of the mission start, so a
    // mission's routes are passed in order while sailing north; the other routes are for traffic.
    static void WayPoints()
    {
        // Every route gets the same arrival distance (40) and speed advice (8) at each point.
        // Route 0 alone is marked as the tutorial route.
        var list = Obj("WayPoints", tag: "WayPoint").AddComponent<Ships_WayPointList>();
        list.wayPoints = Many(27, r =>
        {
            // Routes not listed get two points on the centre line, at z = 200 and z = 212. The
            // listed pairs run both ways: 19 west, 20 east, 22 north, 23 south, and 24 and 25
            // between (0, 2600) and either side.
            Vector3[] pts = r switch
            {
                19 => new[] { new Vector3(-200, 0, 80), new Vector3(-400, 0, 80) },
                20 => new[] { new Vector3(200, 0, 80), new Vector3(400, 0, 80) },
                22 => new[] { new Vector3(-600, 0, -400), new Vector3(-600, 0, 400) },
                23 => new[] { new Vector3(-700, 0, 400), new Vector3(-700, 0, -400) },
                24 => new[] { new Vector3(0, 0, 2600), new Vector3(300, 0, 2200) },
                25 => new[] { new Vector3(-300, 0, 2200), new Vector3(0, 0, 2600) },
                _ => new[] { new Vector3(0, 0, 200), new Vector3(0, 0, 212) },
            };
            // Each route's points are children of a route object under the list.
            var route = Obj("Route" + r, list.transform);
            return new Ships_WayPointClass
            {
                routeName = "Route " + r,
                tutorial = r == 0,
                pointPos = Many(pts.Length, k => Obj("Point" + k, route.transform, pts[k].x, pts[k].y, pts[k].z).transform),
                distance = Many(pts.Length, k => 40f),
                speedAdv = Many(pts.Length, k => 8f),
            };
        });
    }

    static GameObject ComputerShip(string name, Vector3 pos, float heading, params int[] routes)
    {
        var root = Obj(name, null, pos.x, pos.y, pos.z);
        // A child with the same name sits 5 units above the root.
        Obj(name, root.transform, 0, 5, 0);
        var st = root.AddComponent<Wars_ShipStatus>();
        // Computer ships are slower and steadier than the player's, and every one counts as a big
        // ship.
        st.maxSpeed = 12;
        st.minSpeed = -4;
        st.maxTurnAngle = 90;
        st.turnLag = 2;
        st.maxAccel = 1;
        st.accRate = 10;
        st.resistance = 1;
        st.bigShip = true;
        // The routes it follows, by index into the waypoint list.
        root.AddComponent<Ships_Navigation>().routeUse = routes;
        root.AddComponent<Wars_ShipManager>();
        // A larger hull: 12 by 6 by 40.
        Hull(Obj(name + "Hull", root.transform), new Vector3(12, 6, 40));
        // Turned once its children are on, so that they turn with it.
        root.transform.eulerAngles = new Vector3(0, heading, 0);
        return root;
    }

    static void Demo(Ships_SceneStatus status)
    {
        // Tagged "LevelManager".
        var lm = Obj("LevelManager", tag: "LevelManager").AddComponent<Ships_LevelManager>();
        var box = Obj("areaBox", lm.transform);
        box.AddComponent<Renderer>().sharedMaterial = new Material { name = "Area" };
        lm.areaBox = box.transform;
        // Eight docks, all 300 units ahead.
        lm.dockPos = Many(8, i => Obj("Dock" + (i + 1), null, 0, 0, 300).transform);
        // One button holds the win, lose and pressed faces, and uses press handling.
        lm.winlose = Button("Result", 0.5f, 0.5f, 600, 300, lm.transform, usePress: true, textures: new[] { "You win", "You lose", "Result pressed" });
        lm.barBorder = Tex("StopBarBorder", 0.5f, 0.2f, 600, 40, lm.transform, active: false);
        lm.stopBar = Tex("StopBar", 0.5f, 0.2f, 600, 40, lm.barBorder.transform);
        // Anchored at its left end, -300 of its 600 width.
        lm.stopBar.pixelInset = new Rect(-300, -20, 600, 40);
        lm.levelText = Text("LevelText", 0.5f, 0.9f, parent: lm.transform);
        lm.timerText = Text("TimerText", 0.9f, 0.9f, parent: lm.transform);

        // Cargo1 faces west (heading -90) on routes 19 and 20. Cargo2 faces north (heading 0) on
        // routes 22 and 23.
        var ships = new[]
        {
            ComputerShip("Cargo1", new Vector3(60, 0, 80), -90, 19, 20),
            ComputerShip("Cargo2", new Vector3(-600, 0, -450), 0, 22, 23),
        };
        var ins = Obj("Instruction", tag: "Instruction").AddComponent<Ships_Instruction>();
        ins.movingShips = Array.ConvertAll(ships, s => s.transform);
        // A 30-unit speed zone limited to 5, and a 25-unit zone with a limit of 0.
        ins.eventObj = new[]
        {
            new Ships_AreaEvent { eventPos = Obj("SpeedZone", null, 0, 0, 60).transform, eventRadius = 30, limitSpeed = 5 },
            new Ships_AreaEvent { eventPos = Obj("NoGoZone", null, 10, 0, 120).transform, eventRadius = 25, limitSpeed = 0 },
        };
        ins.numTex = Many(10, i => Blank("digit" + i));
        // Three limit digits stepping 0.03 left: digit 0 at x 0.11, 1 at 0.08, 2 at 0.05.
        ins.numberGUI = Many(3, i => Off(Tex("LimitDigit" + i, 0.11f - 0.03f * i, 0.8f, 30, 45)));
        // Every instruction element is created with its GUITexture disabled.
        ins.speedGUI = Off(Tex("SpeedLimit", 0, 1, 256, 128));
        ins.obtGUI = Off(Tex("NoGoWarning", 0.5f, 0.7f, 300, 80));
        ins.marker = Off(Tex("ShipMarker", 0.5f, 0.5f, 60, 60));
        ins.danger = Off(Tex("Danger", 0.5f, 0.8f, 300, 80));
        ins.insGUI = new[] { Off(Tex("TurnLeftCue", 0.45f, 0.5f, 120, 120)), Off(Tex("TurnRightCue", 0.55f, 0.5f, 120, 120)) };

        var zone = Obj("HarbourZone");
        zone.AddComponent<BoxCollider>().size = new Vector3(60, 40, 60);
        zone.AddComponent<Ships_CZ_harbour01>();
        var start = new Vector3(-1028.273f, 0, -250.2496f);
        // The harbour zone is placed 150 units from the start position, along heading 125.7795
        // degrees.
        zone.transform.position = start + Quaternion.Euler(0, 125.7795f, 0) * Vector3.forward * 150;

        // Fire2 is built first so its transform exists when Fire lists it as a dependency.
        var fire2 = Fire("Fire2", new Vector3(-960, 0, -230));
        Fire("Fire", new Vector3(-980, 0, -260)).dependFire = new[] { fire2.transform };

        var flare = Obj("Beacon", null, 0, 5, 150);
        // The flare starts disabled.
        flare.AddComponent<LensFlare>().enabled = false;
        var beacon = flare.AddComponent<Ships_Beacon>();
        beacon.maxIntensity = 1;
        beacon.minDistance = 20;
        beacon.maxDistance = 600;
        beacon.flashTimes = 3;
        beacon.lightTime = 0.3f;
        beacon.darkTime = 2;
        var multi = Obj("Buoys", null, 20, 5, 250).AddComponent<Ships_MultiBeacon>();
        // Two buoy lights 10 units apart, their flares disabled.
        multi.beacon = Many(2, i => { var f = Obj("BuoyLight" + i, multi.transform, i * 10).AddComponent<LensFlare>(); f.enabled = false; return f; });
        multi.maxIntensity = 1;
        multi.minDistance = 20;
        multi.maxDistance = 600;
        multi.timeCheck = 0.5f;

        // A flat floor 40 units down, 20000 units across.
        Obj("SeaFloor", null, 0, -40, 0).AddComponent<BoxCollider>().size = new Vector3(20000, 2, 20000);
    }

    static GUITexture Off(GUITexture t)
    {
        // Only the texture component is disabled; its object stays active.
        t.enabled = false;
        return t;
    }

    static Ships_FireBall Fire(string name, Vector3 pos)
    {
        var root = Obj(name + "Flames", null, pos.x, pos.y, pos.z);
        // The flames particle system sits on the root.
        var ps = root.AddComponent<ParticleSystem>();
        ps.emissionRate = 200;
        ps.startSpeed = 5;
        var ball = Obj(name, root.transform);
        // The fireball is a child with a rigidbody, a 10-unit box collider and smoke 5 units
        // above.
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        var f = ball.AddComponent<Ships_FireBall>();
        f.smoke = Obj(name + "Smoke", ball.transform, 0, 5, 0).AddComponent<ParticleEmitter>();
        // No dependencies unless the caller assigns some.
        f.dependFire = new Transform[0];
        return f;
    }

    static void Harbour(Ships_SceneStatus status)
    {
        var h = Obj("Harbour").AddComponent<Wars_harbour01>();
        // Nelson starts at (0, 0, 2600), the shared end of routes 24 and 25, heading 140.
        h.nelson = ComputerShip("Nelson", new Vector3(0, 0, 2600), 140, 24, 25).transform;
        Obj("SeaFloor", null, 0, -40, 0).AddComponent<BoxCollider>().size = new Vector3(20000, 2, 20000);
    }

    static void Tutorial(Ships_SceneStatus status, Ships_GUI gui, GUITexture panel, Ships_UI_Controller knob)
    {
        var t = Obj("Tutorial").AddComponent<Ships_Tutorial>();
        t.displayText = Text("TutorialText", 0.1f, 0.9f);
        // Twelve lines of text.
        t.tutorString = Many(12, i => "Tutorial line " + (i + 1) + ": follow the instructor's words on the screen.");
        // Line 0 waits for confirm; lines 1 to 11 each hold one step of EventHandler.
        t.eventNum = Many(11, i => i + 1);
        t.haveEvent = Many(12, i => i > 0);
        // Thirteen stages counting 0 to 5 and repeating: i = 7 gives 1.
        t.evenStage = Many(13, i => i % 6);
        t.confirmButton = Button("Next", 0.9f, 0.1f, 150, 60);
        // The confirm button's texture starts hidden.
        t.confirmButton.guiTexture.enabled = false;
        // Shares the HUD's camera buttons.
        t.camButton = gui.uiCamera;
        t.controlMod = new[] { Button("UseDrag", 0.4f, 0.5f, 300, 200, active: false), Button("UseSteer", 0.6f, 0.5f, 300, 200, active: false) };
        t.shipGUI = gui;
        t.controlGUI = panel;
        t.controlScript = knob;
        t.kcount = Tex("StopEngineHint", 1, 0, 120, 120);
        // The tutorial area starts inactive.
        var box = Obj("TutorialArea", null, active: false);
        box.AddComponent<Renderer>().sharedMaterial = new Material { name = "TutorialArea" };
        t.areaBox = box.transform;
        t.stopPos = new Vector3(0, 0, 60);
        t.fingerTips = Off(Tex("Finger", 0.9f, 0.2f, 100, 100));
        t.mb = Tex("Instructor", 0.1f, 0.77f, 200, 200);
        t.ar = Off(Tex("ArrowHint", 0.5f, 0.5f, 200, 200));
        t.ps = Off(Tex("PauseHint", 0.5f, 0.5f, 200, 200));
        t.sp = Off(Tex("SpeedHint", 0.5f, 0.5f, 200, 200));
        t.tablet = Off(Tex("Tablet", 0.5f, 0.5f, 300, 200));
        t.barBorder = Tex("StopBarBorder", 0.5f, 0.2f, 600, 40, active: false);
        // Placed under its border, which starts inactive.
        t.stopBar = Tex("StopBar", 0.5f, 0.2f, 600, 40, t.barBorder.transform);
    }
}
