/*
 * Builds the game's scene in code, as a fresh process would see it. Build resets the game
 * assembly's statics and Engine, creates Launch and fills its config tables from CSV files in
 * ConfigDir. It then builds the world, player, camera, spawner, managers, sound and UI under a
 * "Game" root that it hands to Launch, and activates Launch last. Node creates every parentless
 * object inactive, which keeps both roots and all templates (boards, pickups, effects, list rows)
 * out of play until they are activated. Helpers such as Label, Picture, Box and Effect wrap the
 * repeated component setup, so each builder method only wires fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading the game's scene: builds it in code from the game's own classes,
/// wires the fields a scene would wire, loads the data from src/Config and starts Launch.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Public so it can be pointed elsewhere before Build; every CSV that Rows reads is resolved
    /// against this folder.
    /// </summary>
    public static string ConfigDir = Path.Combine(AppContext.BaseDirectory, "Config");

    /// <summary>
    /// Orange, used as the _differentColor of both the live rank rows and the result rank group.
    /// </summary>
    private static readonly Color Highlight = new Color(1f, 0.6f, 0f);

    /// <summary>A new process's state: the game's statics, the engine, then the scene. testLevel 0 plays the saved level.</summary>
    public static Launch Build(string prefsFile, int testLevel = 0, int seed = 1)
    {
        // Statics go back to their first values before Engine is reset and before anything is
        // built, so nothing left by an earlier Build in the same process leaks in.
        ResetStatics(typeof(Launch).Assembly);
        Engine.Reset(prefsFile, seed);

        GameObject launchGo = Node("Launch", null);
        Launch launch = launchGo.AddComponent<Launch>();
        // testLevel 5 sets isOpen and a levelIndex of 5; testLevel 0 leaves isOpen false with
        // levelIndex 1.
        launch.isOpen = testLevel > 0;
        launch.levelIndex = testLevel > 0 ? testLevel : 1;
        LoadConfigs(launch);

        GameObject root = Node("Game", null);
        launch._startGameGo = root;
        // Environment comes first because Board reads its materials, and Player comes before
        // CameraRig because the camera's anchors hang under the player.
        EnvironmentMgr env = Environment(root.transform);
        Roads(launch, root.transform, env);
        Player player = Player(root.transform);
        CameraRig(root.transform, player);
        Spawner(root.transform);
        GameManager(root.transform);
        Sound(root.transform);
        UI(root.transform);
        WindowMount(root.transform);

        // Activation waits until every field is wired; the Game root itself stays inactive here.
        launchGo.SetActive(true);
        return launch;
    }

    /// <summary>
    /// Filled on the first Build only, so every later call restores what that first call recorded.
    /// </summary>
    private static Dictionary<FieldInfo, object> _firstStatics;

    /// <summary>Statics back to their first values, as a new process would have them.</summary>
    private static void ResetStatics(Assembly assembly)
    {
        if (_firstStatics == null)
        {
            _firstStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                // Running each class constructor first makes the recorded values the initializers'
                // results rather than defaults; open generic types are skipped because they have
                // no static storage of their own.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Constants and readonly fields are left as they are. A reference-typed value
                    // is recorded as the object itself, so restoring sets the field back to that
                    // same object in whatever state it is now.
                    if (!f.IsLiteral && !f.IsInitOnly) _firstStatics[f] = f.GetValue(null);
                }
            }
        }
        foreach (var item in _firstStatics) item.Key.SetValue(null, item.Value);
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>An object under parent; with no parent an inactive root (the scene's root or a template).</summary>
    private static GameObject Node(string name, Transform parent, bool ui = false, bool active = true)
    {
        // UI objects get a RectTransform at creation. A parentless object is deactivated at once,
        // and a parented one keeps its local position, rotation and scale because SetParent is
        // called with false.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        // Deactivating a child hides its whole subtree too; a ball's Trail, for example, starts
        // off while the ball stays on.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Always creates a UI object; passing active false starts it hidden.
    /// </summary>
    private static GameObject UINode(string name, Transform parent, bool active = true) { return Node(name, parent, true, active); }

    private static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        // The text defaults to empty, and Commands.Show leaves empty texts out of its listing.
        Text label = UINode(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent, bool active = true)
    {
        Image image = UINode(name, parent, active).AddComponent<Image>();
        // Each picture gets its own sprite named after the node, e.g. "Fill" or "Ring".
        image.sprite = new Sprite(name);
        return image;
    }

    private static Vector3 At(float x, float y, float z) { return new Vector3(x, y, z); }

    /// <summary>
    /// Size and center are in the object's local space; trigger true makes the box a trigger
    /// instead of a solid collider.
    /// </summary>
    private static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A template that destroys itself after a second (effects, floating tips, flying coins).</summary>
    private static GameObject Effect(string name, bool ui = false)
    {
        // Parentless, so every effect template starts inactive.
        GameObject go = Node(name, null, ui);
        go.AddComponent<DieTime>().totalTimer = 1f;
        return go;
    }

    // ---------------------------------------------------------------- data

    private static List<List<string>> Rows(string file)
    {
        // Blank lines and lines starting with "#" are skipped. The "#" test looks at the untrimmed
        // line, so an indented "#" line is read as data. Cells are split on every comma and
        // trimmed, so "a, b ,c" gives a, b and c, and no cell can hold a comma.
        var rows = new List<List<string>>();
        foreach (string line in File.ReadAllLines(Path.Combine(ConfigDir, file)))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            var row = new List<string>();
            foreach (string cell in line.Split(',')) row.Add(cell.Trim());
            rows.Add(row);
        }
        return rows;
    }

    private static T Table<T>(string file) where T : AbstractConfig, new()
    {
        // Each call builds a new table and fills it through reset with the file's rows.
        T config = new T();
        config.reset(Rows(file));
        return config;
    }

    private static void LoadConfigs(Launch launch)
    {
        // SkinConfig.csv is read twice: once here as a table, and again below for the sprite and
        // material names.
        launch._roadConfig = Table<RoadConfig>("RoadConfig.csv");
        launch._skinConfig = Table<SkinConfig>("SkinConfig.csv");
        launch._AINameConfig = Table<AINameConfig>("AINameConfig.csv");
        launch._skinImageConfig = new SkinImageConfig { listSkinImage = new List<Sprite>() };
        launch._skinMaterialCongfig = new SkinMaterialConfig { materialSkinList = new List<Material>() };
        launch._skinDimMaterialCongfig = new SkinDimMaterialConfig { materialSkinList = new List<Material>() };
        // Columns 1, 2 and 5 of each row name the skin's sprite, material and dim material. The
        // three lists therefore stay in the file's row order, and every row needs at least six
        // cells.
        foreach (List<string> row in Rows("SkinConfig.csv"))
        {
            launch._skinImageConfig.listSkinImage.Add(new Sprite(row[1]));
            launch._skinMaterialCongfig.materialSkinList.Add(new Material(row[2]));
            launch._skinDimMaterialCongfig.materialSkinList.Add(new Material(row[5]));
        }
    }

    // ---------------------------------------------------------------- world

    private static EnvironmentMgr Environment(Transform root)
    {
        // Three environment sets are added at indexes 0 to 2, with colours stepping by index:
        // index 2 has roadColor (0.4, 0.5, 0.8) and fogColor (0.8, 0.8, 0.6).
        EnvironmentMgr env = Node("EnvironmentMgr", root).AddComponent<EnvironmentMgr>();
        env._roadMaterial = new Material("road");
        env._roadSideMaterial = new Material("road_side");
        env._pillarMaterial = new Material("pillar");
        string[] names = { "dawn", "dusk", "night" };
        for (int i = 0; i < names.Length; i++)
        {
            env.envirSet.Add(new EnvironmentSet
            {
                roadTexture = new Texture("road_" + names[i]),
                roadColor = new Color(0.2f * i, 0.5f, 0.8f),
                bgColor = new Color(0.3f * i, 0.6f, 0.9f),
                pillarColor = new Color(0.9f, 0.3f * i, 0.4f),
                fogColor = new Color(0.8f, 0.8f, 0.3f * i),
            });
        }
        return env;
    }

    /// <summary>A board centred on its position: 2.5 wide, 5 long, its top at y 0, on the ground layer 10.</summary>
    private static GameObject Board(BoardType type, EnvironmentMgr env)
    {
        // Parentless, so each board is an inactive template.
        GameObject board = Node("Board_" + type, null);
        RoadUnit unit = board.AddComponent<RoadUnit>();
        unit._boardType = type;
        GameObject model = Node("Model", board.transform);
        model.layer = 10;
        model.AddComponent<MeshRenderer>().material = env._roadMaterial;
        // The 0.5-thick box is centred 0.25 below the origin, so it spans y -0.5 to 0, leaving its
        // top flush with y 0; along z it runs from -2.5 to 2.5.
        Box(model, At(2.5f, 0.5f, 5f), At(0f, -0.25f, 0f), false);
        unit.modelGo = model;
        // The turn trigger stands at the centre of this lane's near half of the corner square after the
        // last row, where a revived ball is put; the model's turn carries it to +x on Right pieces. Its
        // box lies just inside the corner's entry, so a ball meets it wherever it turns; it is narrower
        // than the lane, so a ball meets one, and thin, so a ball turning across passes behind the other.
        GameObject turn = Node("TurnTrigger", model.transform);
        turn.transform.localPosition = At(0f, 0.5f, 3.75f);
        // Centred 0.7 behind its 3.75 anchor, the trigger spans z 2.9 to 3.2 in the model's space,
        // just past the board's far edge at 2.5.
        Box(turn, At(1.7f, 1f, 0.3f), At(0f, 0f, -0.7f), true);
        unit.turnTriggerGo = turn;
        GameObject pillar = Node("Pillar", board.transform);
        pillar.AddComponent<MeshRenderer>().material = env._pillarMaterial;
        unit.pillarGo = pillar;
        if (type == BoardType.End)
        {
            // Only End boards get this trigger: a 1.7 by 1 by 1 box at the board's centre, tagged
            // "end" and carrying EndTrigger.
            GameObject end = Node("EndTrigger", model.transform);
            end.tag = "end";
            end.transform.localPosition = At(0f, 0.5f, 0f);
            Box(end, At(1.7f, 1f, 1f), Vector3.zero, true);
            end.AddComponent<EndTrigger>();
        }
        return board;
    }

    private static GameObject Pickup<T>(string name, string tag, Vector3 size) where T : MonoBehaviour
    {
        // Parentless template whose trigger box is raised by 0.5; the gold's 0.8 box, for example,
        // spans y 0.1 to 0.9.
        GameObject go = Node(name, null);
        go.tag = tag;
        Box(go, size, At(0f, 0.5f, 0f), true);
        go.AddComponent<T>();
        return go;
    }

    private static void Roads(Launch launch, Transform root, EnvironmentMgr env)
    {
        GameObject go = Node("RoadMgr", root);
        // The lanes of the first segment stand at x 0 and 2.5, so the ball runs down the first lane.
        go.transform.localPosition = At(1.25f, 0f, 0f);
        RoadMgr mgr = go.AddComponent<RoadMgr>();

        GameObject gold = Pickup<GoldTrigger>("Gold", "gold", At(0.8f, 0.8f, 0.8f));
        GameObject coin = Node("Coin", gold.transform);
        coin.transform.localPosition = At(0f, 0.5f, 0f);
        coin.AddComponent<MeshRenderer>().material = new Material("gold");
        gold.GetComponent<GoldTrigger>().goldTrans = coin.transform;
        mgr.goldGo = gold;
        // The speed pickups are 1.7 wide, the same width as the board triggers, so they stay
        // within one lane.
        mgr.addSpeedGo = Pickup<AddSpeedTrigger>("AddSpeed", "addSpeed", At(1.7f, 0.5f, 1f));
        mgr.cutSpeedGo = Pickup<CutSpeedTrigger>("CutSpeed", "cutSpeed", At(1.7f, 0.5f, 1f));
        mgr.ef_eatGoldGo = Effect("EatGoldEffect");
        mgr.ef_addSpeedGo = Effect("AddSpeedEffect");
        mgr.ef_passLevelGo = Effect("PassLevelEffect");
        mgr.ef_turnAroundGo = Effect("TurnAroundEffect");

        // One RoadItem template is shared by every road; its boardList index 0 is the Normal board
        // and index 1 is the End board.
        GameObject item = Node("RoadItem", null);
        RoadItem roadItem = item.AddComponent<RoadItem>();
        roadItem.boardList.Add(Board(BoardType.Normal, env));
        roadItem.boardList.Add(Board(BoardType.End, env));
        roadItem.startGo = Node("Start", null);

        var layouts = new Dictionary<string, List<RoadItemInfo>>();
        // Rows of Roads.csv are grouped by the layout name in column 0, and each row's index is
        // its place within its group: the third row named "A" gets index 2.
        foreach (List<string> row in Rows("Roads.csv"))
        {
            if (!layouts.ContainsKey(row[0])) layouts[row[0]] = new List<RoadItemInfo>();
            layouts[row[0]].Add(Segment(layouts[row[0]].Count, row));
        }
        // Column 1 of each RoadConfig.csv row names a layout from Roads.csv; a name missing from
        // Roads.csv throws KeyNotFoundException below.
        List<List<string>> roads = Rows("RoadConfig.csv");
        launch._roadTypeListConfig = new RoadTypeListConfig { modeList = new List<GameObject>() };
        foreach (List<string> row in roads)
        {
            GameObject mode = Node(row[1], null);
            RoadClip clip = mode.AddComponent<RoadClip>();
            clip.roadItemGo = item;
            clip._roadItemInfo = layouts[row[1]];
            launch._roadTypeListConfig.modeList.Add(mode);
        }
        // Loop levels draw from road 2 to the last road.
        mgr.leftLimit = 2;
        mgr.rightLimit = roads.Count;
    }

    private static RoadItemInfo Segment(int index, List<string> row)
    {
        // Column 1 must spell a RoadType name exactly, since this Enum.Parse is case-sensitive.
        var info = new RoadItemInfo
        {
            index = index,
            _roadType = (RoadType)Enum.Parse(typeof(RoadType), row[1]),
            _roadUnitInfo = new List<RoadUnitInfo>(),
        };
        // Column 2 holds the layout: ";" separates units and spaces separate the boards within a
        // unit. A code starting with E is an End board and any other is Normal; a "p" anywhere
        // opens the pillar.
        foreach (string boards in row[2].Split(';'))
        {
            var unitInfo = new RoadUnitInfo { _boardInfo = new List<BoardInfo>() };
            foreach (string code in boards.Split(' '))
            {
                var board = new BoardInfo { _boardType = code[0] == 'E' ? BoardType.End : BoardType.Normal, isOpenPillar = code.Contains("p") };
                // A buff letter found at position 0 is read as the board type, not a buff. In
                // "Nc3p" the c gives Coin, and the number after it, with the trailing p removed,
                // gives 3.
                int buff = code.IndexOfAny(new[] { 'c', 'a', 's' });
                if (buff > 0)
                {
                    board.isHave = true;
                    board._buffType = code[buff] == 'c' ? BuffType.Coin : code[buff] == 'a' ? BuffType.AddSpeed : BuffType.CutSpeed;
                    board._buffNumber = int.Parse(code.Substring(buff + 1).TrimEnd('p'));
                }
                unitInfo._boardInfo.Add(board);
            }
            info._roadUnitInfo.Add(unitInfo);
        }
        // The unit count becomes _boardNumber and the first unit's width becomes crossNumber, so
        // "N N;N Nc2" gives 2 for each.
        info._boardNumber = info._roadUnitInfo.Count;
        info.crossNumber = info._roadUnitInfo[0]._boardInfo.Count;
        return info;
    }

    /// <summary>A ball: rigidbody, sphere collider (radius 0.4), its model, trails and crown.</summary>
    private static GameObject Ball(string name, Transform parent, string tag)
    {
        // The player and the AI template share this layout, which Find later walks by paths such
        // as "Mode/Outside".
        GameObject ball = Node(name, parent);
        ball.tag = tag;
        ball.AddComponent<RankDetail>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = 0.4f;
        GameObject mode = Node("Mode", ball.transform);
        Node("Outside", mode.transform).AddComponent<MeshRenderer>();
        Node("Inside", mode.transform).AddComponent<MeshRenderer>();
        // The trails and the crown start inactive under an active ball.
        Node("Trail", ball.transform, false, false);
        Node("AddSpeedTrail", ball.transform, false, false);
        Node("Crown", ball.transform, false, false).AddComponent<CrownRotate>();
        return ball;
    }

    private static Transform Find(GameObject go, string path)
    {
        // Walks one name per level, and where siblings share a name the last one wins. A missing
        // last name gives null, while a missing earlier name throws NullReferenceException at the
        // next step.
        Transform t = go.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == part) next = t.GetChild(i);
            t = next;
        }
        return t;
    }

    private static Player Player(Transform root)
    {
        GameObject ball = Ball("Player", root, "Player");
        // At y 0.6, the bottom of the 0.4-radius sphere sits at 0.2, above the road's top at y 0.
        ball.transform.localPosition = At(0f, 0.6f, 0f);
        Player player = ball.AddComponent<Player>();
        player.mode = Find(ball, "Mode");
        player.player_outside = Find(ball, "Mode/Outside");
        player.player_inside = Find(ball, "Mode/Inside");
        player.trail = Find(ball, "Trail").gameObject;
        player.addSpeedTrail = Find(ball, "AddSpeedTrail").gameObject;
        player.kingGo = Find(ball, "Crown").gameObject;
        player.playerPM = new PhysicMaterial("PlayerBounce");
        ball.GetComponent<RankDetail>()._type = PlayerType.Player;
        return player;
    }

    private static void CameraRig(Transform root, Player player)
    {
        // The three anchors are children of the player, so they move with it; the camera itself
        // starts at (0, 2, 4).
        GameObject go = Node("Main Camera", root);
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.transform.localPosition = At(0f, 2f, 4f);
        CameraControl control = go.AddComponent<CameraControl>();
        control.playerTrans = player.transform;
        control.idleTransform = Node("CameraIdle", player.transform).transform;
        control.idleTransform.localPosition = At(0f, 1.5f, 4f);
        control.playGameTransform = Node("CameraPlay", player.transform).transform;
        control.playGameTransform.localPosition = At(-3f, 6f, -8f);
        control.endTransform = Node("CameraEnd", player.transform).transform;
        control.endTransform.localPosition = At(4f, 3f, 4f);
    }

    private static void Spawner(Transform root)
    {
        AISpawn spawn = Node("AISpawn", root).AddComponent<AISpawn>();
        // The twelve points alternate between the lanes at x 0 and 2.5, one unit up, spread from z
        // -7 to 6.
        Vector3[] points =
        {
            At(2.5f, 1f, -4f), At(0f, 1f, -6f), At(2.5f, 1f, 2f), At(0f, 1f, 4f), At(2.5f, 1f, -1f), At(2.5f, 1f, 5f),
            At(0f, 1f, -3f), At(2.5f, 1f, -7f), At(0f, 1f, 6f), At(2.5f, 1f, 6f), At(0f, 1f, -4.5f), At(2.5f, 1f, 4f),
        };
        // The points stay out of AISpawn's children, which its restart clears; both sit at the origin.
        Transform pointRoot = Node("SpawnPoints", root).transform;
        spawn.AICreatePos = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            spawn.AICreatePos[i] = Node("SpawnPoint" + i, pointRoot).transform;
            spawn.AICreatePos[i].localPosition = points[i];
        }

        // The AI ball is parentless, so it is an inactive template tagged "AI".
        GameObject ai = Ball("AI", null, "AI");
        Player_AI script = ai.AddComponent<Player_AI>();
        script.mode = Find(ai, "Mode");
        script.player_outside = Find(ai, "Mode/Outside");
        script.player_inside = Find(ai, "Mode/Inside");
        script.trail = Find(ai, "Trail").gameObject;
        script.addSpeedTrail = Find(ai, "AddSpeedTrail").gameObject;
        script.kingGo = Find(ai, "Crown").gameObject;
        spawn.player_AI = ai;
    }

    private static void GameManager(Transform root)
    {
        GameMgr mgr = Node("GameMgr", root).AddComponent<GameMgr>();
        // The stand starts inactive and is shared: SkinShow holds it as skinShowGo and GameMgr
        // holds it as showGo.
        GameObject stand = Node("SkinShowStand", root, false, false);
        SkinShow show = stand.AddComponent<SkinShow>();
        show.model_in_side = Node("InSide", stand.transform).transform;
        show.model_in_side.gameObject.AddComponent<MeshRenderer>();
        show.model_out_side = Node("OutSide", stand.transform).transform;
        show.model_out_side.gameObject.AddComponent<MeshRenderer>();
        show.lightGo = Node("Light", stand.transform);
        show.effectGo = Node("Effect", stand.transform);
        show.originalMat = new Material("stand");
        show.skinShowGo = stand;
        mgr.showGo = stand;
    }

    private static void Sound(Transform root)
    {
        SoundSys sys = Node("SoundSys", root).AddComponent<SoundSys>();
        // Every public field of type AudioClipStruct gets a clip named after the field, at volume
        // 1; names ending in "bgm" last 60 seconds and all others 0.5.
        foreach (FieldInfo f in typeof(SoundSys).GetFields())
        {
            if (f.FieldType != typeof(AudioClipStruct)) continue;
            float length = f.Name.EndsWith("bgm") ? 60f : 0.5f;
            f.SetValue(sys, new AudioClipStruct { clip = new AudioClip(f.Name, length), volume = 1f });
        }
        sys._bgAudioSource = Node("BGMusic", sys.transform).AddComponent<AudioSource>();
        sys._driftAudioSource = Node("Drift", sys.transform).AddComponent<AudioSource>();
        sys._addSpeedAudioSource = Node("AddSpeed", sys.transform).AddComponent<AudioSource>();
    }

    private static void WindowMount(Transform root)
    {
        UINode("UIWindowMount", root).AddComponent<UIWindowMount>();
        // A separate, parentless MainWindow prefab holding only a title, registered under
        // "prefab/UI/MainWindow"; it is not the MainWindow that UI builds.
        GameObject prefab = UINode("MainWindow", null);
        prefab.AddComponent<NewUIWindow>().window = UIWindowID.Main;
        Label("Title", prefab.transform, "MainWindow");
        Engine.RegisterResource("prefab/UI/MainWindow", prefab);
    }

    // ---------------------------------------------------------------- UI

    private static void UI(Transform root)
    {
        GameObject canvas = UINode("UIMgr", root);
        UIMgr mgr = canvas.AddComponent<UIMgr>();
        // Windows are ordered Main then Playing, and the dialogs follow the order listed below.
        mgr.uiWindows = new[] { MainWindowUI(canvas.transform), PlayWindowUI(canvas.transform) };
        mgr.uiDlgs = new[]
        {
            ResultUI(canvas.transform), SkinUI(canvas.transform), PassUI(canvas.transform), ReviveUI(canvas.transform),
            DefeatedUI(canvas.transform), GuideUI(canvas.transform), ShowSkinUI(canvas.transform), SignInUI(canvas.transform),
        };
        // Both tips are created inactive under the canvas.
        GameObject exit = UINode("ExitTip", canvas.transform, false);
        exit.AddComponent<NewUITip>().tip = UITipId.ExitTip;
        exit.AddComponent<ExitTip>();
        Label("Message", exit.transform, "Quit the game?");
        GameObject buy = UINode("BuyTip", canvas.transform, false);
        buy.AddComponent<NewUITip>().tip = UITipId.BuyTip;
        buy.AddComponent<BuyTip>().skinImage = Picture("SkinImage", buy.transform);
        Label("Message", buy.transform, "New skin!");
        mgr.uiTips = new[] { exit.GetComponent<NewUITip>(), buy.GetComponent<NewUITip>() };
    }

    private static NewUIWindow Window(string name, Transform parent, UIWindowID id)
    {
        // Windows, like the dialogs below, start inactive.
        NewUIWindow window = UINode(name, parent, false).AddComponent<NewUIWindow>();
        window.window = id;
        return window;
    }

    private static NewUIDlg Dialog(string name, Transform parent, UIDlgId id)
    {
        NewUIDlg dlg = UINode(name, parent, false).AddComponent<NewUIDlg>();
        dlg.dlg = id;
        return dlg;
    }

    private static NewUIWindow MainWindowUI(Transform parent)
    {
        NewUIWindow window = Window("MainWindow", parent, UIWindowID.Main);
        Transform t = window.transform;
        MainWindow main = window.gameObject.AddComponent<MainWindow>();
        main.voiceImage = Picture("VoiceButton", t);
        main.openSprite = new Sprite("voice_open");
        main.closeSprite = new Sprite("voice_close");
        main.goldText = Label("Gold", t);
        GameObject input = UINode("NameInput", t);
        main.inPutTransform = input.transform;
        main.inPutText = input.AddComponent<InputField>();
        main.nameText = Label("Text", input.transform);
        // The input field's textComponent and nameText are the same Text child, so text set
        // through the field shows there.
        main.inPutText.textComponent = main.nameText;
        main.giftGo = UINode("FreeGiftButton", t);
        main.redPointGo = UINode("RedPoint", main.giftGo.transform);
        main.showText = Label("Label", main.giftGo.transform);
        main.showText.gameObject.AddComponent<TextSpacing>()._textSpacing = 2f;
        main.coinPos = UINode("CoinPos", t).transform;
        // The three flying coins fan out, with skewing x at 100, 150 and 200. Each flies from the
        // origin to (-400, 800) over 20 points in 0.5 seconds.
        main.coinArray = new GameObject[3];
        for (int i = 0; i < main.coinArray.Length; i++)
        {
            GameObject coin = Effect("FlyCoin" + i, true);
            BezierMove move = coin.AddComponent<BezierMove>();
            move.from = At(0f, 0f, 0f);
            move.skewing = At(100f + 50f * i, 300f, 0f);
            move.to = At(-400f, 800f, 0f);
            move.pointCount = 20;
            move.time = 0.5f;
            main.coinArray[i] = coin;
        }
        main.levelUpList.Add(LevelUpRow("SpeedRow", t, LevelUpType.Speed));
        main.levelUpList.Add(LevelUpRow("AccelerateRow", t, LevelUpType.Accelerate));
        return window;
    }

    private static LevelUpMessage LevelUpRow(string name, Transform parent, LevelUpType type)
    {
        GameObject go = UINode(name, parent);
        LevelUpMessage row = go.AddComponent<LevelUpMessage>();
        row.type = type;
        row.percentText = Label("Percent", go.transform);
        row.goldGo = UINode("Price", go.transform);
        row.levelUpGoldText = Label("Gold", row.goldGo.transform);
        row.maskGo = UINode("Mask", go.transform);
        row.upGo = UINode("UpIcon", go.transform);
        row.maxGo = UINode("Max", go.transform);
        Label("Label", row.maxGo.transform, "MAX");
        row.adGo = UINode("AdIcon", go.transform);
        row.createPos = UINode("TipPos", go.transform).transform;
        // The row's not-enough-gold tip and its hint are one-second templates, and the hint's
        // wording follows the row type.
        row.goldTitleGo = Effect("NotEnoughGoldTip", true);
        Label("Label", row.goldTitleGo.transform, "Not enough gold");
        row.hintText = Effect("LevelUpHint", true);
        Label("Label", row.hintText.transform, type == LevelUpType.Speed ? "Speed +5%" : "Acceleration +5%");
        return row;
    }

    private static NewUIWindow PlayWindowUI(Transform parent)
    {
        NewUIWindow window = Window("PlayWindow", parent, UIWindowID.Playing);
        Transform t = window.transform;
        PlayWindow play = window.gameObject.AddComponent<PlayWindow>();
        play.curLevelText = Label("Level", t);
        // The progress bar, countdown, live rank and "You" marker all start hidden.
        play.barGo = UINode("ProgressBar", t, false);
        play.fillImage = Picture("Fill", play.barGo.transform);
        play.countTimeImage = Picture("CountDown", t, false);
        play.realRankGo = UINode("RealRank", t, false);
        // RealItem and, below, NameTag are parentless templates.
        GameObject item = UINode("RealItem", null);
        RealItem realItem = item.AddComponent<RealItem>();
        realItem._loadImage = item.AddComponent<Image>();
        realItem._infoText = Label("Info", item.transform);
        realItem._differentColor = Highlight;
        play.realRankGo.AddComponent<RealRank>().realItem = item;
        play.playerSpTrans = UINode("You", t, false).transform;
        Label("Label", play.playerSpTrans, "YOU");
        play.nameTrans = UINode("Names", t).transform;
        GameObject tag = UINode("NameTag", null);
        tag.AddComponent<Text>();
        tag.AddComponent<NameItem>();
        play.nameGo = tag;
        return window;
    }

    private static NewUIDlg ResultUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("ResultDlg", parent, UIDlgId.ResultDlg);
        ResultDlg result = dlg.gameObject.AddComponent<ResultDlg>();
        result.titleText = Label("Title", dlg.transform);
        result.doubleAwardGo = UINode("DoubleButton", dlg.transform);
        GameObject group = UINode("RankGroup", dlg.transform);
        RankGroup rank = group.AddComponent<RankGroup>();
        rank._differentColor = Highlight;
        // A parentless template row for the result ranking.
        GameObject item = UINode("RankItem", null);
        RankItem row = item.AddComponent<RankItem>();
        row.loadImage = item.AddComponent<Image>();
        row.rankImage = Picture("RankCircle", item.transform);
        row.rankText = Label("Rank", item.transform);
        row.nameText = Label("Name", item.transform);
        row.awardGoldText = Label("Award", item.transform);
        rank.rankItemGo = item;
        return dlg;
    }

    private static NewUIDlg SkinUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("SkinDlg", parent, UIDlgId.SkinDlg);
        SkinDlg skin = dlg.gameObject.AddComponent<SkinDlg>();
        skin.goldNumberText = Label("Gold", dlg.transform);
        skin.awardGoldText = Label("AdGold", dlg.transform, "+200");
        SkinGroup group = UINode("SkinGroup", dlg.transform).AddComponent<SkinGroup>();
        group.unkownSprite = new Sprite("skin_unknown");
        group.createPos = UINode("TipPos", dlg.transform).transform;
        group.goldTitleGo = Effect("NotEnoughGoldTip", true);
        Label("Label", group.goldTitleGo.transform, "Not enough gold");
        // A parentless template for each skin in the group.
        GameObject item = UINode("SkinItem", null);
        SkinItem skinItem = item.AddComponent<SkinItem>();
        skinItem.skinIcon = Picture("Icon", item.transform);
        skinItem.selectGo = UINode("Selected", item.transform);
        skinItem.goldGo = UINode("Price", item.transform);
        skinItem.price = Label("Gold", skinItem.goldGo.transform);
        skinItem.titleText = Label("LevelLabel", item.transform).gameObject;
        skinItem.maskGo = UINode("Mask", item.transform);
        group.itemPrefab = item;
        return dlg;
    }

    private static NewUIDlg PassUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("PassDlg", parent, UIDlgId.PassDlg);
        PassDlg pass = dlg.gameObject.AddComponent<PassDlg>();
        pass.titleText = Label("Title", dlg.transform);
        pass.nameText = Label("Place", dlg.transform);
        return dlg;
    }

    private static NewUIDlg ReviveUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("ReviveDlg", parent, UIDlgId.ReviveDlg);
        ReviveDlg revive = dlg.gameObject.AddComponent<ReviveDlg>();
        // The background image sits on the dialog object itself, while the ring is on a child.
        revive.bgImage = dlg.gameObject.AddComponent<Image>();
        revive.fillImage = Picture("Ring", dlg.transform);
        revive.reviveGo = UINode("ReviveButton", dlg.transform);
        revive.overGo = UINode("SkipButton", dlg.transform);
        revive.countDownGo = UINode("CountDown", dlg.transform);
        return dlg;
    }

    private static NewUIDlg DefeatedUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("DefeatedDlg", parent, UIDlgId.DefeatedDlg);
        DefeatedDlg defeated = dlg.gameObject.AddComponent<DefeatedDlg>();
        defeated.goldText = Label("Gold", dlg.transform);
        defeated.doubleAwardGo = UINode("DoubleButton", dlg.transform);
        return dlg;
    }

    private static NewUIDlg GuideUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("GuideDlg", parent, UIDlgId.GuideDlg);
        GuideDlg guide = dlg.gameObject.AddComponent<GuideDlg>();
        guide.bgImage = dlg.gameObject.AddComponent<Image>();
        guide.nextGo = UINode("NextButton", dlg.transform);
        guide.finishGo = UINode("FinishButton", dlg.transform);
        guide.handImage_1 = UINode("HandHold", dlg.transform);
        guide.handImage_2 = UINode("HandRelease", dlg.transform);
        guide.hintGo = UINode("HintFrame", dlg.transform);
        string[] hints =
        {
            "Let go and the ball runs straight", "Hold to turn right", "Let go to run straight",
            "Hold to turn right again", "Run to the finish!",
        };
        guide.hintTextGo = new GameObject[hints.Length];
        // The five hints become Hint0 to Hint4 under HintFrame, in the order given.
        for (int i = 0; i < hints.Length; i++) guide.hintTextGo[i] = Label("Hint" + i, guide.hintGo.transform, hints[i]).gameObject;
        return dlg;
    }

    private static NewUIDlg ShowSkinUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("ShowSkinDlg", parent, UIDlgId.ShowSkinDlg);
        ShowSkinDlg show = dlg.gameObject.AddComponent<ShowSkinDlg>();
        show.lightGo = UINode("Light", dlg.transform);
        show.getGo = UINode("GetButton", dlg.transform);
        show.vedioGo = UINode("VideoSkinButton", dlg.transform);
        return dlg;
    }

    private static NewUIDlg SignInUI(Transform parent)
    {
        NewUIDlg dlg = Dialog("SignInDlg", parent, UIDlgId.SignInDlg);
        SignInDlg signIn = dlg.gameObject.AddComponent<SignInDlg>();
        signIn.mask_1 = UINode("SignInMask", dlg.transform);
        signIn.mask_2 = UINode("DoubleMask", dlg.transform);
        signIn.doubleGetGo = UINode("DoubleButton", dlg.transform);
        // Day1 to Day7 pay 100 to 500 gold; days count from 1 while the array counts from 0.
        int[] gold = { 100, 150, 200, 250, 300, 400, 500 };
        for (int i = 0; i < gold.Length; i++)
        {
            GameObject go = UINode("Day" + (i + 1), dlg.transform);
            SignInItem item = go.AddComponent<SignInItem>();
            item.days = i + 1;
            item.goldNum = gold[i];
            item.selectGo = UINode("Selected", go.transform);
            item.mask = UINode("Mask", go.transform);
            item.daysText = Label("Day", go.transform);
            item.goldText = Label("Gold", go.transform);
            signIn.itemList.Add(item);
        }
        return dlg;
    }
}
