/*
 * Runs the example game's scenes headlessly and checks their behaviour through text commands sent
 * to Program.Command, such as touch down, move, up, wait, click, type and key. Each test instance
 * gets its own temporary data folder, and Program.Start loads the game against it. Calling Start
 * again with the same folder acts as a restart that keeps saved choices. Output written to the
 * console is captured so a test can count the messages the game prints. Dispose resets Host and
 * deletes the folder, so no test sees another's saves.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes with its own data folder, through the example's commands.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets a fresh GUID folder and no saves
    /// left by earlier runs.
    /// </summary>
    private readonly string data = Path.Combine(Path.GetTempPath(), "slime-tests", Guid.NewGuid().ToString());
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Captured so Printed can count the lines the game writes for ads, vibration and opened
        // URLs.
        Console.SetOut(output);
        // Fixes the machine language to English so the game starts in English unless a test
        // changes the culture and restarts.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Program.Start(data);
    }

    public void Dispose()
    {
        // Host is reset before the folder is deleted, so the next test starts from an empty scene
        // host.
        Host.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    private static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    private static void Drag(int moves)
    {
        // Moves alternate between x 540 and 541, so every command is a real change of position at
        // the screen centre.
        for (int i = 0; i < moves; i++) Do("move 0 " + (540 + i % 2) + " 960");
    }

    private static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    private static bool Active(string name) => Host.Find(name).activeInHierarchy;

    private static Vector3[] Vertices() => Get<MeshFilter>("Slime").mesh.vertices;

    /// <summary>
    /// How far the slime's vertex nearest world point x, z stands from its rest place.
    /// </summary>
    private static float Moved(float x, float z)
    {
        var mesh = Get<MeshFilter>("Slime").mesh;
        var rest = Scenes.RestShapes[mesh];
        // Picks the rest vertex with the smallest squared distance to (x, 0, z); on a tie OrderBy
        // keeps the lowest index.
        int nearest = Enumerable.Range(0, rest.Length).OrderBy(i => (rest[i] - new Vector3(x, 0, z)).sqrMagnitude).First();
        return (mesh.vertices[nearest] - rest[nearest]).magnitude;
    }

    /// <summary>
    /// Largest distance any slime vertex stands from its rest place; zero means the mesh is fully
    /// at rest.
    /// </summary>
    private static float Dent() => Enumerable.Range(0, Vertices().Length).Max(i => (Vertices()[i] - Scenes.RestShapes[Get<MeshFilter>("Slime").mesh][i]).magnitude);

    private int Printed(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

    [Fact]
    public void TwoFingersDentTheSlimeUnderEachAndItSpringsBack()
    {
        // World x -1.6 and 1.6: 192 pixels a unit from the centre at 540.
        Do("down 0 233 960", "down 1 847 960", "wait 0.2");
        // The right dent only has to reach half the left one, so the two touches need not dent the
        // slime equally.
        Assert.True(Moved(-1.6f, 0) > 0.02f);
        Assert.True(Moved(1.6f, 0) > Moved(-1.6f, 0) / 2);
        Do("up 0", "up 1", "wait 4");
        // Four seconds after both touches lift, every vertex must be back within 0.002 of its rest
        // place.
        Assert.True(Dent() < 0.002f);
    }

    [Fact]
    public void TouchesOffTheSlimeOrOnAButtonOverItDoNothing()
    {
        // y 200 is far above the centre at 960, off the slime, so the touch must leave every
        // vertex at rest.
        Do("down 0 540 200", "wait 0.2", "up 0");
        Assert.Equal(0, Dent());
        // The rate pop-up only opens after 600 seconds; the 1.5 second wait lets it finish moving
        // in before the next touch.
        Do("wait 600", "click RateShowButton", "wait 1.5");
        // This touch at 540, 1053 falls on the pop-up's button lying over the slime, so it must
        // not dent the mesh.
        Do("down 0 540 1053", "wait 0.2", "up 0");
        Assert.Equal(0, Dent());
    }

    [Theory]
    [InlineData("0")]
    [InlineData("1")]
    [InlineData("2")]
    public void EachSurfaceTypeMovesTheSlimeItsOwnWay(string skin)
    {
        Do("click " + skin, "down 0 540 960", "wait 0.1");
        // Index 61, written as row 5, column 6 for rows of 11 vertices.
        Vector3 beside = Vertices()[5 * 11 + 6];
        switch (Get<SlimeDeformer>("Slime").surfaceType)
        {
            case SurfaceType.Extrusion:
                Assert.True(beside.y < 0 && beside.x > 0.4f);
                break;
            case SurfaceType.Retraction:
                Assert.True(beside.y > 0 && beside.x < 0.4f);
                break;
            default:
                // A ripple leaves this vertex at height 0 but still moves it sideways.
                Assert.True(beside.y == 0 && beside.x != 0.4f);
                break;
        }
    }

    [Fact]
    public void DragSoundPlaysWhileMovingAndPausesOnRelease()
    {
        Do("down 0 540 960", "move 0 560 960");
        Assert.True(Get<AudioSource>("Sound").isPlaying);
        Do("up 0");
        Assert.False(Get<AudioSource>("Sound").isPlaying);
    }

    [Fact]
    public void MusicAndSoundButtonsMuteAndUnmuteAndSwapTheirIcon()
    {
        Do("click MusicButton", "click SoundButton");
        Assert.Equal(0, Get<AudioSource>("Music").volume);
        Assert.Equal(0, Get<AudioSource>("Sound").volume);
        Assert.Equal("musicOff", Get<Image>("MusicButton").sprite.name);
        Do("click MusicButton");
        Assert.Equal(1, Get<AudioSource>("Music").volume);
        Assert.Equal("musicOn", Get<Image>("MusicButton").sprite.name);
    }

    [Fact]
    public void VibrationToggleVibratesOnDragOnlyWhenOn()
    {
        Do("down 0 540 960", "move 0 560 960");
        // The first drag move with vibration on prints exactly one vibration line.
        Assert.Equal(1, Printed("the phone vibrates"));
        // After vibration is turned off, a further move must add no line, so the count stays at 1.
        Do("click VibrationButton", "move 0 540 960");
        Assert.Equal(1, Printed("the phone vibrates"));
        Assert.Equal("vibrationOff", Get<Image>("VibrationButton").sprite.name);
        // Switching the platform makes the next vibration print the other message.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("click VibrationButton", "move 0 560 960");
        Assert.Equal(1, Printed("Taptic: Light impact"));
    }

    [Fact]
    public void DraggingEarnsACoinEveryWaitAndThePricedButtonSpendsThem()
    {
        Do("down 0 540 960");
        // Fifteen waits of 0.25 seconds give 3.75 seconds of dragging; no coins are saved while
        // the finger is still down.
        for (int i = 1; i <= 15; i++) Do("wait 0.25", "move 0 " + (540 + i) + " 960");
        Assert.Equal(0, PlayerPrefs.GetInt("currency"));
        Do("up 0");
        Assert.Equal(2, PlayerPrefs.GetInt("currency"));
        Do("click BuyButton");
        // Two coins are too few for the priced button, so the total stays at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("currency"));
        Do("click VideoButton", "click BuyButton");
        // The video adds 50, making 52, and the purchase takes 5, leaving 47.
        Assert.Equal(47, PlayerPrefs.GetInt("currency"));
        // A 1.6 second drag earns one more coin on release, taking 47 to 48.
        Do("down 0 540 960", "wait 1.6", "move 0 600 960", "up 0");
        Assert.Equal(48, PlayerPrefs.GetInt("currency"));
    }

    [Fact]
    public void RewardedVideoPaysOnceAndReloadsInterstitialShowsBannerFollowsScenes()
    {
        Do("wait 0.1");
        Assert.True(Active("VideoButton"));
        Get<Button>("VideoButton").onClick.Invoke();
        Assert.Equal(50, PlayerPrefs.GetInt("currency"));
        Assert.False(Active("VideoButton"));
        // The rewarded video button only comes back after two separate waits.
        Do("wait 0.1");
        Do("wait 0.1");
        Assert.True(Active("VideoButton"));
        Do("click VideoButton");
        // Watching again after the reload leaves the total at 50.
        Assert.Equal(50, PlayerPrefs.GetInt("currency"));
        Do("click InterstitialButton");
        Assert.Equal(1, Printed("showing interstitial"));
        Do("click BlenderButton", "wait 0.1");
        Assert.Equal(1, Printed("hiding banner"));
        // Back to scene 0, so the banner is shown again there and hidden again in the blender.
        Get<SceneLoader>("SceneLoader").LoadScene(0);
        Do("wait 0.1", "click BlenderButton", "wait 0.1");
        Assert.Equal(2, Printed("showing banner"));
        Assert.Equal(2, Printed("hiding banner"));
        // Across two visits to the main scene the banner view is loaded only once.
        Assert.Equal(1, Printed("BannerView: loading"));
        // Restarting as an iPhone build makes each ad print the unit id it uses on that platform.
        Program.Start(data, RuntimePlatform.IPhonePlayer);
        Do("wait 0.1", "click VideoButton", "click InterstitialButton");
        Assert.Equal(1, Printed("showing banner ca-app-pub-3940256099942544/2934735716"));
        Assert.Equal(1, Printed("showing rewarded video ca-app-pub-3940256099942544/1712485313"));
        Assert.Equal(1, Printed("showing interstitial ca-app-pub-3940256099942544/4411468910"));
    }

    [Fact]
    public void RateUsPopUpShowsOncePerTimerAndRatingStopsItForGood()
    {
        // Before 600 seconds have passed the button does not open the pop-up.
        Do("click RateShowButton");
        Assert.False(Active("PopUp"));
        Do("wait 600", "click RateShowButton", "wait 1.5");
        Assert.True(Active("PopUp"));
        // Compared as strings, because Vector3.ToString rounds away tiny float differences in the
        // slide-in position.
        Assert.Equal(new Vector3(0, 93, 0).ToString(), Host.Find("PopUp").transform.localPosition.ToString());
        Do("click NoThanksButton", "wait 1.5", "click RateShowButton");
        // Saying no thanks also stops the pop-up for the rest of the timer and for the next timer
        // in this run.
        Assert.False(Active("PopUp"));
        Do("wait 600", "click RateShowButton");
        Assert.False(Active("PopUp"));
        // Restarting with the same folder starts a new run that keeps saved preferences.
        Program.Start(data);
        // Remind closes the pop-up, and it does not open again before another 600 seconds pass.
        Do("wait 600", "click RateShowButton", "click RemindButton", "wait 1.5", "click RateShowButton");
        Assert.False(Active("PopUp"));
        Do("wait 600", "click RateShowButton", "click RateButton");
        Assert.Equal(1, Printed("OpenURL: market://details?id="));
        // After rating, even a new run never opens the pop-up again.
        Program.Start(data);
        Do("wait 600", "click RateShowButton");
        Assert.False(Active("PopUp"));
    }

    [Fact]
    public void LanguageFollowsTheMachineFirstThenTheSavedChoice()
    {
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        // A fresh folder has no saved language, so the Russian machine culture decides.
        Program.Start(Path.Combine(data, "ru"));
        Assert.Equal("Слайм", Get<Text>("TitleText").text);
        Assert.True(Active("ruMarker"));
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // Same folder with an English machine: the saved Russian choice wins over the culture.
        Program.Start(Path.Combine(data, "ru"));
        Assert.Equal("Скины", Get<Text>("SkinsText").text);
        Do("click es_ES", "wait 0.1");
        Assert.Equal("Aspectos", Get<Text>("SkinsText").text);
        Assert.True(Active("esMarker"));
        Assert.False(Active("ruMarker"));
        // An unknown key returns this fixed text instead of failing.
        Assert.Equal("Localized text not found", LocalizationManagement.instance.GetLocalizedValue("no such key"));
        CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
        // With no saved choice and no Japanese texts, the game falls back to English.
        Program.Start(Path.Combine(data, "ja"));
        Assert.Equal("Skins", Get<Text>("SkinsText").text);
    }

    [Fact]
    public void PickedColourIsSavedAsHexAndGivenToTheSlimeAtStartAndOnSkinPick()
    {
        Do("click BlenderButton", "wait 0.1", "click 0", "wait 1");
        Get<Image>("Red").color = new Color(0.5f, 0.25f, 1);
        Do("click Red");
        // 0.5 times 255 is 127.5, which rounds to 128 (80); 0.25 gives 63.75, so 64 (40); 1 gives
        // 255 (FF).
        Assert.Equal("8040FF", PlayerPrefs.GetString("SavedColor"));
        Program.Start(data);
        Color expected = new Color32(128, 64, 255, 255);
        Assert.Equal(expected, Get<Renderer>("Slime").material.color);
        Get<Renderer>("Slime").material.color = Color.white;
        // Picking a skin gives the slime the saved colour again, replacing the white set just
        // before.
        Do("click 1");
        Assert.Equal(expected, Get<Renderer>("Slime").material.color);
    }

    [Fact]
    public void SkinButtonPlacesItsSurfaceAndLabelAlsoAfterARestart()
    {
        Do("click 1");
        // The second pass checks the same skin and label after a restart from the saved choice.
        for (int run = 0; run < 2; run++)
        {
            Assert.Equal(SurfaceType.Retraction, Get<SlimeDeformer>("Slime").surfaceType);
            Assert.True(Active("Label1") && !Active("Label0") && !Active("Label2"));
            Program.Start(data);
            Do("wait 0.1");
        }
    }

    [Fact]
    public void BlenderRunsItsStepsInOrderAndSavesANamedSlimeOnceFilled()
    {
        Do("click BlenderButton", "wait 0.1");
        // The colour step stays hidden until a material has been picked.
        Assert.False(Active("ColorPanel"));
        Do("click 2", "wait 0.6");
        Assert.Equal(SurfaceType.Ripple, Get<SlimeDeformer>("Slime").surfaceType);
        Assert.False(Active("MaterialPanel"));
        Assert.True(Active("ColorPanel"));
        Do("wait 0.5");
        // After another half second the prompt text has faded fully in.
        Assert.Equal(1, Get<Text>("AddColorText").color.a);
        Do("down 0 540 960");
        Drag(10);
        // Dragging before a colour is picked leaves the slime white.
        Assert.Equal(Color.white, Get<Renderer>("Slime").material.color);
        Do("click Green");
        Drag(10);
        Assert.True(Get<Renderer>("Slime").material.color.r < 1);
        // Keeps dragging one move at a time until the Container leaves y -900, stopping after 2000
        // tries if it never does.
        for (int i = 0; i < 2000 && Host.Find("Container").transform.localPosition.y == -900; i++) Drag(1);
        Assert.True(Get<Renderer>("Slime").material.color.r < 0.01f);
        // After filling, damping must be 5 when rounded to one decimal place.
        Assert.Equal(5, Get<SlimeDeformer>("Slime").damping, 1);
        Do("up 0", "type NameField Lime", "click SaveButton");
        // Saving before the 2.1 second wait writes no folder, even with a name.
        Assert.False(Directory.Exists(Path.Combine(data, "Slimes")));
        Do("wait 2.1", "type NameField", "click SaveButton");
        // After the wait an empty name still writes nothing.
        Assert.False(Directory.Exists(Path.Combine(data, "Slimes")));
        Do("type NameField Lime", "click SaveButton", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(File.Exists(Path.Combine(data, "Slimes", "Lime.png")));
        // The first saved slime gets the button named 100 in the main scene.
        Assert.True(Active("100"));
    }

    [Fact]
    public void SavedSlimesAreListedFrom100WithTheirPictureARowPerTwo()
    {
        var surfaces = Get<SurfaceManager>("Surfaces").surfaces;
        foreach (var name in new[] { "C", "A", "B" })
            SaveLoadJson.instance.SaveJsonSurface(name, surfaces[name == "C" ? 2 : 0], new RenderTexture(8, 8, 24));
        Program.Start(data);
        Do("wait 0.1");
        // A is listed first despite being saved second, so the list is sorted by name.
        Assert.Equal("A", Host.Find("100").transform.parent.parent.name);
        // The button picture takes its width of 8 from the 8 by 8 render texture.
        Assert.Equal(8, Host.Find("102").transform.GetChild(0).GetComponent<Image>().sprite.texture.width);
        // Three saved slimes in rows of two fill two rows.
        Assert.Equal(643, Get<RectTransform>("SavedList").sizeDelta.y);
        Do("click 102");
        // Button 102 is the third in the list, C, so it applies the ripple surface.
        Assert.Equal(SurfaceType.Ripple, Get<SlimeDeformer>("Slime").surfaceType);
    }

    [Fact]
    public void SceneChangesRaiseTheMainAndBlenderEvents()
    {
        int main = 0, blender = 0;
        SceneLoader.OnSceneLoaded onMain = () => main++, onBlender = () => blender++;
        SceneLoader.OnMainSceneLoaded += onMain;
        SceneLoader.OnBlenderSceneLoaded += onBlender;
        Do("click BlenderButton", "wait 0.1");
        Get<SceneLoader>("SceneLoader").LoadScene(0);
        Do("wait 0.1");
        SceneLoader.OnMainSceneLoaded -= onMain;
        SceneLoader.OnBlenderSceneLoaded -= onBlender;
        // One trip into the blender and back raises each event exactly once.
        Assert.Equal((1, 1), (main, blender));
    }

    [Fact]
    public void WaterSwitchesDisplacementKeywordsAndMeshContainerWritesBack()
    {
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Get<GerstnerDisplace>("Water").enabled = false;
        // Disabling the displacement component switches the shader keyword from ON to OFF.
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        var mesh = Get<MeshFilter>("Slime").mesh;
        var container = new MeshContainer(mesh);
        container.vertices[0] = new Vector3(0, 1, 0);
        // Changing the container's vertex array does not touch the mesh until Update writes it
        // back.
        Assert.NotEqual(1, mesh.vertices[0].y);
        container.Update();
        Assert.Equal(1, mesh.vertices[0].y);
    }

    [Fact]
    public void HoldingAFadesTheWaterIn()
    {
        Assert.Equal(0, Get<Renderer>("Water").material.color.a);
        Do("key A", "wait 1", "keyup A", "wait 1");
        // Holding A for one second and then waiting one more brings alpha to 0.5, checked to one
        // decimal place.
        Assert.Equal(0.5f, Get<Renderer>("Water").material.color.a, 1);
    }
}
