// The engine's part: builds the scene of ../shared/scene.md in code (System, the prefabs as
// inactive templates, the inspector fields), runs frames and taps, and prints the screen.
// The start and the tests both use it.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SocialConnector;

public static class GameScene
{
    /// <summary>
    /// Gives each tappable child its own x position. It is reset in Build, so building the scene
    /// again lays the buttons out the same way.
    /// </summary>
    static int places;

    public static MainProcessCode Build()
    {
        // Empties any earlier scene first, so a second Build (as in the tests) starts from
        // nothing.
        PlayerLoop.Clear();
        places = 0;
        // InputCode and PencilInputCode convert touches through Camera.main, which is taken from
        // the active objects, so a camera must exist.
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject system = new GameObject("System");
        GameObject prefabs = new GameObject("Prefabs");
        // The templates live under this inactive parent, so PlayerLoop.Objects, GameObject.Find
        // and Physics2D.OverlapPoint never see them. Copies made by Instantiate go to the scene
        // root, and their own roots are active.
        prefabs.SetActive(false);

        // Each script sits on a child named after its type, which is what the scripts' Start
        // lookups such as "System/MainProcessCode" expect. Awake and Start only run on the next
        // PlayerLoop.Frame, so the fields set below are in place before then.
        MainProcessCode main = Script<MainProcessCode>(system);
        Script<ResourceCode>(system);
        IntroCode intro = Script<IntroCode>(system);
        MenuCode menu = Script<MenuCode>(system);
        GameCode game = Script<GameCode>(system);
        AnswerCode answer = Script<AnswerCode>(system);
        ResultCode result = Script<ResultCode>(system);
        Script<InputCode>(system);
        Script<PencilInputCode>(system);
        SoundCode sound = Script<SoundCode>(system);
        Script<DataCode>(system);
        Script<SocialConnectorCode>(system);

        main.prefabFadeBase = Prefab(prefabs, "Fade", "anim");
        main.prefabFadeBase.transform.Find("anim").gameObject.AddComponent<Animation>();
        main.prefabAndroidBase = Prefab(prefabs, "Android");
        main.prefabReviewBase = Prefab(prefabs, "Review", "BUTTON_REVIEW*", "BUTTON_CLOSE*");
        intro.prefabIntroBase = Prefab(prefabs, "Intro", "TEXT_INTRO_LOGO*", "BUTTON_GAME_START*", "BUTTON_REVIEW*", "BUTTON_DECORD*",
            "BUTTON_MUSIC_ON_PUSH*", "BUTTON_MUSIC_OFF_PUSH*", "BUTTON_PRIVACY_POLICY*", "BUTTON_PRIVACY_POLICY2*", "BUTTON_PRIVACY/Canvas");
        // This object has a UI Button and no collider, so Tap invokes intro.Close directly instead
        // of sending a touch.
        intro.prefabIntroBase.transform.Find("BUTTON_PRIVACY/Canvas").gameObject.AddComponent<Button>().onClick.AddListener(intro.Close);
        menu.prefabMenuBase = Prefab(prefabs, "Menu", "BUTTON_BACK*", "number_bg/text#", "Canvas/Scroll View/Viewport/Content", "Canvas/Scroll View/Viewport/Content/base");
        menu.prefabMenuBase.transform.Find("Canvas/Scroll View/Viewport/Content").gameObject.AddComponent<RectTransform>();
        menu.prefabStageBarBase = Prefab(prefabs, "StageBar", "text_num#", "text_message#", "open/lock_open!@", "open/prefabFingersBase@", "close!@");
        menu.prefabStageBarBase.AddComponent<BoxCollider2D>();
        game.prefabGameBase = Prefab(prefabs, "Game", "draft@", "white", "text#", "BUTTON_ANSWER*", "button_answer_off", "BUTTON_BACK*", "BUTTON_TUTO*",
            "BUTTON_RESET*", "BUTTON_CONFIG*", "popupTuto!", "popupTuto/BUTTON_CLOSE*", "popupConfig!", "popupConfig/BUTTON_CLOSE*",
            "popupConfig/BUTTON_SHARE*", "popupConfig/BUTTON_REVIEW*", "popupConfig/BUTTON_MUSIC_ON_PUSH*", "popupConfig/BUTTON_MUSIC_OFF_PUSH*",
            "popupCheck!", "popupCheck/BUTTON_YES*", "popupCheck/BUTTON_NO*");
        answer.prefabAnswerBase = Prefab(prefabs, "Answer", "text#", "BUTTON_NEXT*");
        result.prefabResultBase = Prefab(prefabs, "Result", "text#", "BUTTON_BACK*");
        // Index 0 of each array is the clip that playBGM(0, …) and playSE(0, …) play.
        sound.audioClipBGM = new AudioClip[] { Resources.Load<AudioClip>("Sounds/BGM0") };
        sound.audioClipSE = new AudioClip[] { Resources.Load<AudioClip>("Sounds/SE0") };
        return main;
    }

    static T Script<T>(GameObject system) where T : MonoBehaviour, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = system.transform;
        return go.AddComponent<T>();
    }

    // Each child path may end in flags: * can be tapped (a box at a place of its own),
    // # shows a text, @ shows a blank sprite named as the object, ! starts hidden.
    static GameObject Prefab(GameObject prefabs, string name, params string[] children)
    {
        GameObject root = new GameObject(name);
        root.transform.parent = prefabs.transform;
        foreach(string child in children)
        {
            // TrimEnd strips only the trailing flag characters, and Substring keeps them. For
            // example, "open/lock_open!@" gives the path "open/lock_open" and the flags "!@".
            string path = child.TrimEnd('*', '#', '@', '!');
            string flags = child.Substring(path.Length);
            Transform parent = root.transform;
            // Existing parts are reused, so "popupTuto!" and then "popupTuto/BUTTON_CLOSE*" put
            // the close button under the same popup. Flags apply only to the last part.
            foreach(string part in path.Split('/'))
            {
                Transform t = parent.Find(part);
                if(t == null)
                {
                    t = new GameObject(part).transform;
                    t.parent = parent;
                }
                parent = t;
            }
            GameObject go = parent.gameObject;
            if(flags.Contains('*'))
            {
                go.AddComponent<BoxCollider2D>();
                // Boxes are 1 unit wide and sit 10 apart at y 100, so a touch at one button's
                // position hits only that button. The first button is at 100, the next at 110, and
                // so on. The counter runs across all prefabs, so BUTTON_BACK in Menu, Game and
                // Result each gets its own spot.
                go.transform.localPosition = new Vector3(100 + 10 * places++, 100, 0);
            }
            if(flags.Contains('#')) go.AddComponent<TextMesh>();
            if(flags.Contains('@')) go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(go.name);
            if(flags.Contains('!')) go.SetActive(false);
        }
        return root;
    }

    public static void Frames(int count)
    {
        for(int i = 0; i < count; i++) PlayerLoop.Frame();
    }

    static Touch Touch(float x, float y, TouchPhase phase)
    {
        Touch touch = new Touch();
        touch.position = new Vector2(x, y);
        touch.phase = phase;
        return touch;
    }

    // A touch on the active object of that name or path, or its UI Button's onClick.
    public static bool Tap(string name)
    {
        // Find only sees active objects, so a hidden popup's buttons give false and Run reports
        // them.
        GameObject go = GameObject.Find(name);
        if(go == null) return false;
        Button button = go.GetComponent<Button>();
        if(button != null)
        {
            button.onClick.Invoke();
            return true;
        }
        // The touch goes to the object's world position, where OverlapPoint finds its box.
        // InputCode records the button on the Began frame and reports it only on the Ended frame,
        // so both frames are needed.
        Vector3 p = go.transform.position;
        PlayerLoop.Frame(Touch(p.x, p.y, TouchPhase.Began));
        PlayerLoop.Frame(Touch(p.x, p.y, TouchPhase.Ended));
        return true;
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // For example, dragging from (0,0) to (80,0) sends Moved touches at x 10, 20 … 80. With
        // the Began touch, PencilInputCode draws a line of 9 points.
        const int steps = 8;
        PlayerLoop.Frame(Touch(x1, y1, TouchPhase.Began));
        for(int i = 1; i <= steps; i++) PlayerLoop.Frame(Touch(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, TouchPhase.Moved));
        PlayerLoop.Frame(Touch(x2, y2, TouchPhase.Ended));
    }

    // Runs one command of the start, then one second of frames; false on quit.
    public static bool Run(string line)
    {
        // The limit of 2 keeps spaces inside a name, so "tap Canvas/Scroll View/Viewport/Content"
        // passes the whole path. A blank line gives words[0] "" and only runs frames.
        string[] words = line.Trim().Split(' ', 2);
        switch(words[0])
        {
        case "tap":
            if(words.Length < 2 || !Tap(words[1])) Console.WriteLine("no active object: " + (words.Length < 2 ? "" : words[1]));
            break;
        case "drag":
            string[] numbers = words.Length < 2 ? new string[0] : words[1].Split(' ');
            float[] v = new float[4];
            bool ok = numbers.Length == 4;
            // Parsing stops at the first bad number. The invariant culture reads "1.5" the same in
            // every locale.
            for(int i = 0; ok && i < 4; i++) ok = float.TryParse(numbers[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
            if(ok) Drag(v[0], v[1], v[2], v[3]);
            else Console.WriteLine("drag X1 Y1 X2 Y2");
            break;
        case "pause":
        case "resume":
            PlayerLoop.Pause(words[0] == "pause");
            break;
        case "quit":
            return false;
        case "":
            break;
        default:
            Console.WriteLine("commands: tap NAME, drag X1 Y1 X2 Y2, pause, resume, quit");
            break;
        }
        // Every command except quit, even an unknown one, is followed by 60 frames.
        Frames(60);
        return true;
    }

    // The main state, then each active object that shows a text, a sprite or a line, or can be tapped.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("== main_state " + GameObject.Find("System/MainProcessCode").GetComponent<MainProcessCode>().main_state + "\n");
        // Objects come depth-first, so children follow their parent. The indent is two spaces per
        // ancestor; for example, Game(Clone)/popupConfig/BUTTON_CLOSE is indented four spaces.
        foreach(GameObject go in PlayerLoop.Objects())
        {
            string shown = "";
            TextMesh text = go.GetComponent<TextMesh>();
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            LineRenderer line = go.GetComponent<LineRenderer>();
            // Escaping newlines keeps each object on one output line.
            if(text != null) shown += " \"" + text.text.Replace("\n", "\\n") + "\"";
            if(sprite != null && sprite.sprite != null) shown += " sprite " + sprite.sprite.name;
            if(line != null) shown += " line of " + line.positionCount + " points";
            if(go.GetComponent<BoxCollider2D>() != null || go.GetComponent<Button>() != null) shown += " [tap]";
            // Objects with nothing to show are left out, but their children are still listed at
            // their true depth.
            if(shown == "") continue;
            int depth = 0;
            for(Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            sb.Append(new string(' ', 2 * depth) + go.name + shown + "\n");
        }
        return sb.ToString();
    }
}
