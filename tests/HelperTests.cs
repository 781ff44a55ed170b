/*
 * Drives small helper components through the test host and checks the state they leave behind.
 * Each test first calls Game.Reset, then builds objects with Game.Make, or inside a Host.Load
 * callback when fields must be set as the objects are loaded. It then advances time with
 * Game.Frames or Host.Run and asserts on the results. Shared statics such as Mouse._MouseType and
 * the screen resolution are assigned directly, so every assertion depends on the values set
 * earlier in the same test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facepunch.Steamworks;
using FireBird;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Each cursor object is checked on every change. With HiddenDefaultCursor set, the system
    /// cursor must also stay hidden while a custom one shows.
    /// </summary>
    [Fact]
    public void MouseShowsTheCursorOfItsTypeAndLeavesTimedPromptsWhileHeld()
    {
        Game.Reset();
        GameObject function = null, game = null, noClick = null;
        Host.Load(() =>
        {
            function = Game.Make("MouseFunction");
            game = Game.Make("MouseGame");
            game.AddComponent<Animator>();
            noClick = Game.Make("MouseNoClick");
            Mouse mouse = Game.Make("Mouse").AddComponent<Mouse>();
            mouse.HiddenDefaultCursor = true;
            mouse.Prompt = Game.Prefab("Prompt");
            mouse.PromptFrequency = 0.5f;
            mouse.PromptRetainTime = 0.3f;
        });
        Mouse._MouseType = MouseType.Function;
        Game.Frames(1);
        // MouseType.Function shows only the function cursor object and leaves Cursor.visible
        // false.
        Assert.Equal((true, false, false, false), (function.activeSelf, game.activeSelf, noClick.activeSelf, Cursor.visible));
        Mouse._MouseType = MouseType.Stop;
        Game.Frames(1);
        // Stop switches to the no-click object and turns the function object off again.
        Assert.Equal((false, false, true), (function.activeSelf, game.activeSelf, noClick.activeSelf));

        Mouse._MouseType = MouseType.Game;
        Host.SetMouseButton(0, true);
        Game.Frames(1);
        Assert.True(game.activeSelf);
        Assert.True(game.GetComponent<Animator>().GetBool("MouseDown"));
        // Prompt timing while the button is held: a clone appears on the first frame and is gone
        // after PromptRetainTime (0.3 s). A new one exists by 0.3 + 0.24 = 0.54 s, which is past
        // the 0.5 s PromptFrequency.
        Assert.NotNull(GameObject.Find("Prompt(Clone)"));
        Host.Run(0.3f);
        Assert.Null(GameObject.Find("Prompt(Clone)"));
        Host.Run(0.24f);
        Assert.NotNull(GameObject.Find("Prompt(Clone)"));

        // Releasing the button clears the Animator's MouseDown bool on the next frame.
        Host.SetMouseButton(0, false);
        Game.Frames(1);
        Assert.False(game.GetComponent<Animator>().GetBool("MouseDown"));
    }

    [Fact]
    public void ScreenFittingFollowsTheScreenShape()
    {
        Game.Reset();
        GameObject label = Game.Make("Label");
        label.transform.localPosition = new Vector3(4, 1, 0);
        label.AddComponent<SelfAdaption>();
        // At the starting resolution the label keeps its authored position (4, 1, 0).
        Game.Frames(1);
        Assert.Equal(new Vector3(4, 1, 0), label.transform.localPosition);
        Screen.SetResolution(1440, 1080, true);
        Game.Frames(1);
        // At 1440x1080 the x offset is scaled from 4 to 3 (a factor of 0.75), while y is left at
        // 1.
        Assert.Equal(new Vector3(3, 1, 0), label.transform.localPosition);

        Screen.SetResolution(1024, 768, true);
        GameObject panel = null;
        Host.Load(() =>
        {
            panel = Game.Make("Panel");
            panel.AddComponent<ProportionAdaption>().Proportion_4_3 = new Vector3(0.8f, 0.8f, 1);
        });
        // At 1024x768 the panel takes its Proportion_4_3 scale (0.8, 0.8, 1) as soon as it is
        // loaded.
        Assert.Equal(new Vector3(0.8f, 0.8f, 1), panel.transform.localScale);
        Screen.SetResolution(1920, 1080, true);
        // The panel is turned off and on after the switch to 1920x1080 so it applies its scale
        // again, and Vector3.one is expected for that shape.
        panel.SetActive(false);
        panel.SetActive(true);
        Assert.Equal(Vector3.one, panel.transform.localScale);
    }

    [Fact]
    public void TextShadowCopiesItsParentsTextAndSortingIsApplied()
    {
        Game.Reset();
        GameObject title = Game.Make("Title");
        TextMesh parent = title.AddComponent<TextMesh>();
        title.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Font"));
        parent.text = "Day 3";
        parent.font = new Font();
        parent.fontSize = 30;
        parent.fontStyle = FontStyle.Bold;
        parent.color = new Color(1, 1, 1, 0.4f);
        GameObject shadowObject = null;
        Host.Load(() =>
        {
            shadowObject = Game.Make("Shadow", title);
            shadowObject.AddComponent<TextMesh>().color = Color.black;
            shadowObject.AddComponent<MeshRenderer>();
            RendererSorting sorting = shadowObject.AddComponent<RendererSorting>();
            sorting.SortingLayerName = "UI";
            sorting.SortingOrder = 3;
            // TransparentSynchronization is set so the shadow follows the parent's alpha as well
            // as its text.
            shadowObject.AddComponent<TextShadow>().TransparentSynchronization = true;
        });
        Game.Frames(1);
        TextMesh shadow = shadowObject.GetComponent<TextMesh>();
        // Text, font, size and style are copied from the parent TextMesh on the first frame.
        Assert.Equal(("Day 3", parent.font, 30, FontStyle.Bold), (shadow.text, shadow.font, shadow.fontSize, shadow.fontStyle));
        // The shadow keeps its own black RGB but takes the parent's alpha of 0.4.
        Assert.Equal(new Color(0, 0, 0, 0.4f), shadow.color);
        // Both renderers must end up sharing the same material instance.
        Assert.Same(title.GetComponent<Renderer>().material, shadowObject.GetComponent<Renderer>().material);
        // RendererSorting applies the layer name and order to the shadow's renderer.
        Assert.Equal(("UI", 3), (shadowObject.GetComponent<Renderer>().sortingLayerName, shadowObject.GetComponent<Renderer>().sortingOrder));
    }

    [Fact]
    public void TileSpriteQuadBuildsRecoloursAndFlipsItsQuad()
    {
        Game.Reset();
        Texture2D texture = new Texture2D(128, 128);
        TileSpriteQuad quad = Game.Make("Tile").AddComponent<TileSpriteQuad>();
        quad.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
        // Worked numbers for a 32x64 px rect at x = 32 in a 128x128 texture, with pivot (0.5, 0).
        // The quad is 0.32 units wide, so x runs from -0.16 to 0.16, and y runs from 0 to 0.64. U
        // runs from 32/128 = 0.25 to 64/128 = 0.5, and V from 0 to 64/128 = 0.5.
        quad.currentSprite = Sprite.Create(texture, new Rect(32, 0, 32, 64), new Vector2(0.5f, 0));
        quad.EditorInit();
        Mesh mesh = quad.GetComponent<MeshFilter>().sharedMesh;
        Assert.Same(texture, quad.GetComponent<Renderer>().sharedMaterial.mainTexture);
        Assert.Equal(new[] { new Vector3(-0.16f, 0, 0), new Vector3(0.16f, 0.64f, 0), new Vector3(0.16f, 0, 0), new Vector3(-0.16f, 0.64f, 0) }, mesh.vertices);
        Vector2[] uv = { new Vector2(0.25f, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0), new Vector2(0.25f, 0.5f) };
        Assert.Equal(uv, mesh.uv);
        // Vertices run bottom-left, top-right, bottom-right, top-left, giving the triangles
        // (0,1,2) and (1,0,3).
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 3 }, mesh.triangles);

        quad.ChangeVertColor(Color.red);
        // ChangeVertColor writes the same colour into every vertex colour of the mesh.
        Assert.All(mesh.colors, c => Assert.Equal(Color.red, c));
        quad.FlipX(true);
        // The flip checks are cumulative: each expected order is built from the original four UVs
        // after all earlier flips have been applied.
        Assert.Equal(new[] { uv[2], uv[3], uv[0], uv[1] }, quad.intUvs);
        quad.FlipY(true);
        Assert.Equal(new[] { uv[3], uv[2], uv[1], uv[0] }, quad.intUvs);
        quad.FlipXY();
        Assert.Equal(new[] { uv[1], uv[0], uv[3], uv[2] }, quad.intUvs);
        quad.FlipX(false);
        // With FlipX cleared, InitShaderUV writes the same values to every vertex. uv2 gets the
        // rect minimum (0.25, 0), uv3 its size (0.25, 0.5) and uv4 its maximum (0.5, 0.5).
        quad.InitShaderUV();
        Assert.All(mesh.uv2, v => Assert.Equal(uv[0], v));
        Assert.All(mesh.uv3, v => Assert.Equal(uv[1] - uv[0], v));
        Assert.All(mesh.uv4, v => Assert.Equal(uv[1], v));

        Sprite turned = Sprite.Create(texture, new Rect(32, 0, 32, 64), new Vector2(0.5f, 0));
        // A sprite name containing ",turned" sets roll. The first vertex then becomes (0, -0.16,
        // 0), a quarter turn of (-0.16, 0, 0). The == operator is used because Unity's Vector3
        // equality allows a small tolerance.
        turned.name = "wall,turned";
        quad.currentSprite = turned;
        quad.EditorInit();
        Assert.True(quad.roll);
        Assert.True(new Vector3(0, -0.16f, 0) == quad.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
    }

    /// <summary>
    /// Records the order in which the overridden lifecycle hooks are called.
    /// </summary>
    class Probe : BaseMonoBehaviour
    {
        public readonly List<string> Calls = new List<string>();
        public override void mAwake() { Calls.Add("awake"); }
        protected override void mStart() { Calls.Add("start"); }
        protected override void mFixedUpdate() { Calls.Add("fixed"); }
    }

    [Fact]
    public void BaseMonoBehaviourRunsAwakeBeforeStartAndConvertsPointsWithScale()
    {
        Game.Reset();
        GameObject go = Game.Make("Probe");
        go.transform.position = new Vector3(1, 2, 0);
        go.transform.localScale = new Vector3(2, 2, 1);
        Probe probe = go.AddComponent<Probe>();
        Game.Frames(2);
        // Two frames are expected to give awake, then start, then one mFixedUpdate per frame.
        Assert.Equal(new[] { "awake", "start", "fixed", "fixed" }, probe.Calls);
        // Position (1, 2, 0) with scale 2: local (1, 0, 0) maps to (1·2 + 1, 0·2 + 2, 0) = (3, 2,
        // 0), and the inverse maps it back.
        Assert.Equal(new Vector3(3, 2, 0), probe.LocalToWorldPos(new Vector3(1, 0, 0)));
        Assert.Equal(new Vector3(1, 0, 0), probe.WorldToLocalPos(new Vector3(3, 2, 0)));
    }

    [Fact]
    public void MoveBetweenWandersAroundItsWaypointsAndRangeTestFillsTheCamera()
    {
        Game.Reset();
        MoveBetween walker = null;
        Host.Load(() =>
        {
            walker = Game.Make("Walker").AddComponent<MoveBetween>();
            // A single waypoint at (5, 5) is the centre around which goals are picked.
            walker.WPoints = new List<Vector2> { new Vector2(5, 5) };
        });
        PolyNavAgent agent = walker.GetComponent<PolyNavAgent>();
        Host.Run(0.9f);
        // No path is set after 0.9 s, but one is set by 1.1 s. That goal lies within 20 units of
        // the waypoint on each axis.
        Assert.False(agent.hasPath);
        Host.Run(0.2f);
        Vector2 first = agent.primeGoal;
        Assert.True(agent.hasPath && Mathf.Abs(first.x - 5) <= 20 && Mathf.Abs(first.y - 5) <= 20);
        // While MoveBetween is enabled, arrival makes the agent pick a different goal. Once it is
        // disabled, arrival leaves the goal unchanged.
        agent.OnArrived();
        Assert.NotEqual(first, agent.primeGoal);
        walker.enabled = false;
        Vector2 second = agent.primeGoal;
        agent.OnArrived();
        Assert.Equal(second, agent.primeGoal);

        GameObject camera = Game.Make("Main Camera", tag: "MainCamera");
        RangeTest range = null;
        Host.Load(() =>
        {
            range = Game.Make("RangeTest").AddComponent<RangeTest>();
            range.aaa = Game.Prefab("Dot");
            range.Range = 3;
        });
        Game.Frames(1);
        // With Range 3, RangeTest creates 2000 children under the main camera. All of them lie
        // within radius 3, allowing 0.0001 for float error.
        Assert.Equal(2000, camera.transform.childCount);
        Assert.All(camera.transform.Cast<Transform>(), t => Assert.True(t.localPosition.magnitude <= 3.0001f));
    }

    [Fact]
    public void FacepunchSteamworksTestHoldsAClientWhileEnabled()
    {
        Game.Reset();
        // The private steamClient field is read by reflection, so renaming that field would break
        // this test.
        FieldInfo field = typeof(FacepunchSteamworksTest).GetField("steamClient", BindingFlags.Instance | BindingFlags.NonPublic);
        FacepunchSteamworksTest test = Game.Make("Steam").AddComponent<FacepunchSteamworksTest>();
        Client client = (Client)field.GetValue(test);
        Assert.True(client.IsValid);

        // Disabling the component invalidates the client and clears the field. The extra OnDisable
        // message is then expected to run without throwing while the field is null.
        test.enabled = false;
        Assert.False(client.IsValid);
        Assert.Null(field.GetValue(test));
        test.SendMessage("OnDisable");

        // Re-enabling creates a new client, and deactivating the GameObject invalidates that one
        // too.
        test.enabled = true;
        Client again = (Client)field.GetValue(test);
        test.gameObject.SetActive(false);
        Assert.False(again.IsValid);
    }
}
