/*
 * Builds both scenes in code, giving the game's components the objects and serialized fields they
 * would otherwise get from scene files. Register gives Host one builder for each scene index. Each
 * builder calls Common for the camera, input and canvas, Slime for the deformable mesh and
 * Surfaces for the surface list, then adds that scene's UI. Set writes serialized fields by
 * reflection from name and value pairs, so a renamed field in a game class fails only when the
 * scene is built. UI objects are placed in pixels relative to the canvas, which sits at the screen
 * centre. RestShapes keeps each slime's starting vertices so that show can measure deformation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// Builds the two scenes as the engine would load them: objects, components and their serialized
/// fields, with blank placeholders for art and sound. UI positions are screen pixels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each mesh's rest shape, for `show`.
    /// </summary>
    public static readonly Dictionary<Mesh, Vector3[]> RestShapes = new Dictionary<Mesh, Vector3[]>();

    /// <summary>
    /// Index 0 is the scene loaded at start. Index 1 is the blender scene, which BlenderButton
    /// loads through SceneLoader.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, BuildMain);
        Host.RegisterScene(1, BuildBlender);
    }

    private static void BuildMain()
    {
        var canvas = Common();
        // Only this scene's SurfacePlacer is created here. BuildBlender keeps its own
        // SurfacePlacer and hands it to SaveCustomSlime.
        Slime().AddComponent<SurfacePlacer>();

        var audioObject = new GameObject("Audio");
        var music = new GameObject("Music", typeof(AudioSource));
        var sound = new GameObject("Sound", typeof(AudioSource));
        // All three arrays given to the audio components list music first and sound second, so
        // they stay in the same order as each other.
        var audioController = Set(audioObject.AddComponent<AudioController>(), "source",
            new[] { music.GetComponent<AudioSource>(), sound.GetComponent<AudioSource>() });
        // y 860 is measured up from the canvas at screen height 960, which places the button
        // centre at 1820. On the 1920-pixel screen, that is 20 pixels of margin above the
        // 160-pixel button.
        var musicButton = Icons(Button("MusicButton", canvas, -440, 860), "musicOn", "musicOff");
        var soundButton = Icons(Button("SoundButton", canvas, -280, 860), "soundOn", "soundOff");
        var audioUI = Set(audioObject.AddComponent<AudioUI>(), "images", new[] { musicButton.GetComponent<Image>(), soundButton.GetComponent<Image>() },
            "sprites", new[] { musicButton.GetComponent<IconReplacer>(), soundButton.GetComponent<IconReplacer>() }, "ac", audioController);
        Click(musicButton, () => audioUI.MusicVolume());
        Click(soundButton, () => audioUI.SoundVolume());

        var vibrationButton = Icons(Button("VibrationButton", canvas, -120, 860), "vibrationOn", "vibrationOff");
        // The toggle starts on, which matches the On sprite that Icons has just put on the button.
        Set(vibrationButton.AddComponent<ToggleSpriteSystem>(), "state", true, "icons", vibrationButton.GetComponent<IconReplacer>());

        Set(new GameObject("Currency").AddComponent<EarnCurrencyController>(), "multiplier", 1, "waitingFor", 1.5f);
        var buyButton = Button("BuyButton", canvas, 40, 860, typeof(TransactionController));
        Click(buyButton, () => buyButton.GetComponent<TransactionController>().Purchase(5));

        var ads = new GameObject("Ads");
        // Both test-ID flags are set, for Android and for iOS.
        Set(Child(new GameObject("GoogleMobileADS"), ads).AddComponent<GoogleMobileADS>(), "useAndroidTestID", true, "useiOSTestID", true);
        var videoLoader = Child(new GameObject("VideoLoader", typeof(RectTransform)), canvas);
        var videoButton = Button("VideoButton", videoLoader, -440, 700);
        Set(videoButton.AddComponent<ButtonClickController>(), "rewardAmount", 50, "showOnce", true, "adsType", 0);
        // VideoButton starts inactive, so "click VideoButton" reports that no active Button
        // exists. ADSButtonLoader receives it in go.
        videoButton.SetActive(false);
        Set(videoLoader.AddComponent<ADSButtonLoader>(), "go", videoButton);
        // adsType is given as an int. Set converts it with Enum.ToObject when the field is an
        // enum: 0 here, 1 on VideoButton.
        Set(Button("InterstitialButton", canvas, -280, 700).AddComponent<ButtonClickController>(), "adsType", 1);

        var popUp = Child(new GameObject("PopUp", typeof(RectTransform)), canvas);
        // The pop-up sits 1000 pixels below the screen centre.
        popUp.transform.localPosition = new Vector3(0, -1000, 0);
        Text("RateTitleText", popUp, 0, 200, "rate_title");
        var rateButton = Button("RateButton", popUp, 0, 0, typeof(RateUsController));
        Click(rateButton, () => rateButton.GetComponent<RateUsController>().RateUs());
        // RateButton has two listeners, and they run in the order they were added: the
        // controller's RateUs first, then the one on GoogleMobileADS.Instance.
        Click(rateButton, () => GoogleMobileADS.Instance.RateUs());
        Text("RateText", rateButton, 0, 0, "rate");
        var remindButton = Button("RemindButton", popUp, 0, -200, typeof(RateUsController));
        Click(remindButton, () => remindButton.GetComponent<RateUsController>().RemindMe());
        Text("RemindText", remindButton, 0, 0, "remind_me");
        var noThanksButton = Button("NoThanksButton", popUp, 0, -400, typeof(RateUsController));
        Click(noThanksButton, () => noThanksButton.GetComponent<RateUsController>().NoThanks());
        Text("NoThanksText", noThanksButton, 0, 0, "no_thanks");
        // The pop-up's buttons are its children, so they count as inactive until the pop-up is
        // shown.
        popUp.SetActive(false);
        var rateShowButton = Button("RateShowButton", canvas, 200, 860, typeof(RateUsController));
        Click(rateShowButton, () => rateShowButton.GetComponent<RateUsController>().ShowPopUp());
        // RateUsManager gets the pop-up object itself, together with a 10-minute timeMinutes.
        Set(new GameObject("RateUs").AddComponent<RateUsManager>(), "popUp", popUp, "timeMinutes", 10f);

        new GameObject("Localization").AddComponent<LocalizationManagement>();
        Text("TitleText", canvas, 0, 760, "title");
        var markers = new List<Image>();
        string[] languages = { "en_US", "es_ES", "it_IT", "pt_PT", "ru_RU" };
        for (int i = 0; i < languages.Length; i++)
        {
            // The language is copied into a variable declared inside the loop, so each click
            // handler captures its own language and not the shared counter.
            string language = languages[i];
            // Five buttons are named after their locale, 200 pixels apart starting at x -400. For
            // example, it_IT is at x 0 and ru_RU is at x 400.
            var languageButton = Button(language, canvas, -400 + 200 * i, -860);
            Click(languageButton, () => LocalizationManagement.instance.LoadLocalization(language + ".json"));
            // Each marker takes the first two letters of the locale, so en_US gets enMarker.
            markers.Add(Child(new GameObject(language.Substring(0, 2) + "Marker", typeof(RectTransform), typeof(Image)), languageButton).GetComponent<Image>());
        }
        // The markers array follows the order of languages, so index i marks the i-th language
        // button.
        Set(new GameObject("LanguageMarkers").AddComponent<LocalizationICO>(), "selected", Placeholder("selected"), "languages", markers.ToArray());

        new GameObject("Colors").AddComponent<ColorManager>();
        new GameObject("SaveLoad").AddComponent<SaveLoadJson>();
        Surfaces();
        Text("SkinsText", canvas, 0, -560, "skins");
        for (int i = 0; i < 3; i++)
        {
            // The skin buttons are named "0", "1" and "2" and sit at x -200, 0 and 200. Each has a
            // SurfacePicker and a SetLabel pointing at its own Label child.
            var skinButton = Button(i.ToString(), canvas, -200 + 200 * i, -700, typeof(SurfacePicker));
            var label = Child(new GameObject("Label" + i, typeof(RectTransform)), skinButton);
            Set(skinButton.AddComponent<SetLabel>(), "label", label);
        }

        // The prefab hierarchy is SlimeButtonPrefab, then Frame, then SlimeButton, then Picture.
        // It is kept inactive and given to SurfaceContentFiller as buttonPrefab.
        var prefab = new GameObject("SlimeButtonPrefab", typeof(RectTransform));
        var frame = Child(new GameObject("Frame", typeof(RectTransform)), prefab);
        Child(new GameObject("Picture", typeof(RectTransform), typeof(Image)), Button("SlimeButton", frame, 0, 0, typeof(SurfacePicker)));
        prefab.SetActive(false);
        Text("MySlimesText", canvas, 400, -560, "my_slimes");
        var savedList = Child(new GameObject("SavedList", typeof(RectTransform)), canvas);
        savedList.transform.localPosition = new Vector3(400, -700, 0);
        Child(new GameObject("Content", typeof(RectTransform)), savedList);
        Set(savedList.AddComponent<SurfaceContentFiller>(), "buttonPrefab", prefab);

        var water = new GameObject("Water", typeof(MeshRenderer), typeof(WaterBase), typeof(GerstnerDisplace), typeof(MaterialSmooth));
        water.transform.localPosition = new Vector3(0, -1, 0);

        var sceneLoader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        // Click returns the button, which lets the localized label be parented to it in the same
        // expression.
        Text("BlenderText", Click(Button("BlenderButton", canvas, 400, 860), () => sceneLoader.LoadScene(1)), 0, 0, "blender");
    }

    private static void BuildBlender()
    {
        var canvas = Common();
        var slime = Slime();
        var surfacePlacer = slime.AddComponent<SurfacePlacer>();
        // This scene has only a sound source, so AudioController's source array has a single
        // entry.
        Set(new GameObject("Audio").AddComponent<AudioController>(), "source", new[] { new GameObject("Sound").AddComponent<AudioSource>() });
        new GameObject("Colors").AddComponent<ColorManager>();
        Surfaces();
        var sceneLoader = new GameObject("SceneLoader").AddComponent<SceneLoader>();

        var materialPanel = Child(new GameObject("MaterialPanel", typeof(RectTransform), typeof(CanvasGroup)), canvas);
        for (int i = 0; i < 3; i++)
            Set(Button(i.ToString(), materialPanel, -200 + 200 * i, -700).AddComponent<SurfacePicker>(), "customMaterial", true);
        var colorPanel = Child(new GameObject("ColorPanel", typeof(RectTransform), typeof(CanvasGroup)), canvas);
        // The colour panel starts at alpha 0 and inactive. Its CanvasGroup is the transferTo of
        // the first blender step.
        colorPanel.GetComponent<CanvasGroup>().alpha = 0;
        var colors = new Dictionary<string, Color> { ["Red"] = new Color(1, 0, 0), ["Green"] = new Color(0, 1, 0), ["Blue"] = new Color(0, 0, 1) };
        int x = -200;
        foreach (var color in colors)
        {
            // Each colour button's Image is tinted with its colour: Red at x -200, Green at x 0
            // and Blue at x 200.
            Button(color.Key, colorPanel, x, -700, typeof(ColorPicker)).GetComponent<Image>().color = color.Value;
            x += 200;
        }
        var addColorText = Text("AddColorText", colorPanel, 0, -560, "add_color");
        // The prompt text starts fully transparent and is handed to the AddColor step.
        addColorText.GetComponent<Text>().color = new Color(1, 1, 1, 0);
        colorPanel.SetActive(false);

        var steps = new GameObject("Steps");
        var statusBar = Child(new GameObject("StatusBar", typeof(RectTransform), typeof(Slider)), canvas).GetComponent<Slider>();
        var container = Child(new GameObject("Container", typeof(RectTransform)), canvas);
        // The container starts 900 pixels below the centre. The Filling step is given an endValue
        // of -600 for it.
        container.transform.localPosition = new Vector3(0, -900, 0);
        var nameField = Child(new GameObject("NameField", typeof(RectTransform), typeof(InputField)), canvas);
        nameField.transform.localPosition = new Vector3(0, 700, 0);
        var saveButton = Button("SaveButton", canvas, 300, 860);
        Text("SaveText", saveButton, 0, 0, "save");
        // Each step lives on its own child of Steps, named after the step's type. The order of
        // this array is the order passed to BlenderManager.
        var blenderSteps = new Component[]
        {
            Set(Step<TransferBetweenSteps>(steps), "transferFrom", materialPanel.GetComponent<CanvasGroup>(), "transferTo", colorPanel.GetComponent<CanvasGroup>(), "duration", 0.5f),
            Set(Step<AddColor>(steps), "duration", 0.5f, "text", addColorText.GetComponent<Text>()),
            Set(Step<BlendingColorStep>(steps), "blendingObject", slime, "statusBar", statusBar),
            Set(Step<BlendingSurfaceStep>(steps), "blendingObject", slime, "statusBar", statusBar, "damping", 4f),
            Set(Step<Filling>(steps), "targetObject", container, "endValue", -600f, "duration", 2f),
            Set(Step<SaveCustomSlime>(steps), "button", saveButton.GetComponent<Button>(), "inputField", nameField.GetComponent<InputField>(),
                "surfacePlacer", surfacePlacer, "renderTexture", new RenderTexture(64, 64, 24), "sceneLoader", sceneLoader),
        };
        // BlenderManager receives the GameObjects of the steps, not the step components, in the
        // same order as above.
        Set(new GameObject("BlenderManager").AddComponent<BlenderManager>(), "blenderSteps", Array.ConvertAll(blenderSteps, step => step.gameObject));
    }

    /// <summary>
    /// Camera, EventSystem, input and the UI canvas, centred on the screen.
    /// </summary>
    private static GameObject Common()
    {
        // The MainCamera tag is what Camera.main searches for. The camera sits 10 units above the
        // slime's plane.
        var camera = new GameObject("MainCamera", typeof(Camera)) { tag = "MainCamera" };
        camera.transform.localPosition = new Vector3(0, 10, 0);
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Input", typeof(InputManager), typeof(SlimeDeformerInput));
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        // The canvas is centred on the screen, at (540, 960) on 1080 by 1920, so UI positions are
        // offsets from the centre.
        canvas.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return canvas;
    }

    /// <summary>
    /// A 4 by 4 grid of 11 by 11 vertices in x-z at the screen's centre, under a thin box.
    /// </summary>
    private static GameObject Slime()
    {
        // The Surface tag is set on the slime, and nothing else in these scenes carries it.
        var slime = new GameObject("Slime", typeof(MeshRenderer)) { tag = "Surface" };
        var vertices = new Vector3[121];
        var triangles = new List<int>();
        for (int i = 0; i < 121; i++)
            vertices[i] = new Vector3(-2 + 0.4f * (i % 11), 0, -2 + 0.4f * (i / 11));
        for (int row = 0; row < 10; row++)
            for (int column = 0; column < 10; column++)
            {
                int corner = row * 11 + column;
                // Each cell becomes two triangles built from its corner. Cell 0 gives (0, 11, 1)
                // and (1, 11, 12). The 10 by 10 cells give 600 indices in all.
                triangles.AddRange(new[] { corner, corner + 11, corner + 1, corner + 1, corner + 11, corner + 12 });
            }
        var mesh = new Mesh { vertices = vertices, triangles = triangles.ToArray() };
        mesh.RecalculateNormals();
        // The mesh object is the key, so show finds the rest shape from the MeshFilter's mesh.
        RestShapes[mesh] = vertices;
        slime.AddComponent<MeshFilter>().mesh = mesh;
        // A 4 by 4 box covers the whole grid from -2 to 2, so a ray down onto any vertex hits the
        // slime. It is 0.2 thick.
        Set(slime.AddComponent<BoxCollider>(), "size", new Vector3(4, 0.2f, 4));
        Set(slime.AddComponent<SlimeDeformer>(), "waveScale", 0.5f, "speed", 2f, "frequency", 10f);
        return slime;
    }

    private static void Surfaces()
    {
        // The three surfaces are listed in the order of the SurfaceType values.
        var surfaces = new[]
        {
            new Surface { name = "Dent", surfaceType = SurfaceType.Extrusion },
            new Surface { name = "Stretch", surfaceType = SurfaceType.Retraction },
            new Surface { name = "Ripple", surfaceType = SurfaceType.Ripple },
        };
        Set(new GameObject("Surfaces").AddComponent<SurfaceManager>(), "surfaces", surfaces);
    }

    /// <summary>
    /// Each step gets its own child object under steps, named after the step's type.
    /// </summary>
    private static T Step<T>(GameObject steps) where T : Component => Child(new GameObject(typeof(T).Name), steps).AddComponent<T>();

    private static GameObject Child(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static GameObject Button(string name, GameObject parent, float x, float y, params Type[] types)
    {
        var button = Child(new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button)), parent);
        button.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)button.transform).sizeDelta = new Vector2(160, 160);
        // Any extra component types are added after Image and Button, so they can find both on the
        // same object.
        foreach (var type in types) button.AddComponent(type);
        return button;
    }

    private static GameObject Text(string name, GameObject parent, float x, float y, string key)
    {
        var text = Child(new GameObject(name, typeof(RectTransform), typeof(Text)), parent);
        text.transform.localPosition = new Vector3(x, y, 0);
        // Only the localization key is set here. The Text itself starts empty until
        // LocalizationText fills it.
        text.AddComponent<LocalizationText>().key = key;
        return text;
    }

    private static GameObject Click(GameObject button, UnityAction action)
    {
        button.GetComponent<Button>().onClick.AddListener(action);
        return button;
    }

    private static GameObject Icons(GameObject button, string on, string off)
    {
        var icons = button.AddComponent<IconReplacer>();
        icons.On = Placeholder(on);
        icons.Off = Placeholder(off);
        // The button starts showing the On icon.
        button.GetComponent<Image>().sprite = icons.On;
        return button;
    }

    private static Sprite Placeholder(string name)
    {
        // The 1 by 1 blank texture stands in for art. The name is what tells placeholders apart,
        // and show prints it.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Sets serialized fields by name, as the scene file would: name, value, name, value...
    /// </summary>
    private static T Set<T>(T component, params object[] fields) where T : Component
    {
        // Arguments come in pairs, a field name followed by its value, so i moves two at a time.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // GetType() searches the component's actual class, and NonPublic finds its private
            // fields, but not private fields declared in a base class. An unknown name makes
            // GetField return null, and the next line then throws.
            FieldInfo field = component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Enum fields accept a plain int through Enum.ToObject. Every other value is stored as
            // it was passed in.
            field.SetValue(component, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, fields[i + 1]) : fields[i + 1]);
        }
        return component;
    }
}
