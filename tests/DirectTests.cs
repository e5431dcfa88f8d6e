// The parts that are called directly (the sea mesh and ocean height, the sky quality) and the
// Returner's scene change and mission key.
using UnityEngine;
using Xunit;

public class DirectTests
{
    static Ships_SceneStatus Sea(float am, float seaHeight)
    {
        Engine.Reset();
        var s = new GameObject("sceneStatus").AddComponent<Ships_SceneStatus>();
        s.am = am;
        s.seaHeight = seaHeight;
        // The phase figures in the tests assume this 5-unit wave length: a phase of 1.25 is a
        // quarter period, so the sine peaks at 1.
        s.waveLength = 5;
        return s;
    }

    /// <summary>A flat grid of columns by 3 vertices, 10 apart.</summary>
    static Ships_test Grid(Ships_SceneStatus status, int columns = 3)
    {
        var go = new GameObject("sea");
        go.AddComponent<MeshFilter>();
        var test = go.AddComponent<Ships_test>();
        var verts = new Vector3[columns * 3];
        // Vertex i sits at column i % columns and row i / columns, 10 apart. With 3 columns vertex
        // 4 is (10, 0, 10), the grid's centre; with 4 columns vertex 4 is (0, 0, 10).
        for (int i = 0; i < verts.Length; i++) verts[i] = new Vector3(i % columns * 10, 0, i / columns * 10);
        var mesh = new Mesh { vertices = verts };
        test.GetStart(status, mesh, verts, verts.Length);
        return test;
    }

    [Fact]
    public void DoWaveRaisesTheVerticesAndTheOceanHeightFollowsThem()
    {
        var test = Grid(Sea(2, 1));
        // Phase 1.25 is a quarter of the 5-unit period: sin = 1 for x, 0 for z at the origin.
        test.doWave(1.25f, 0, 0);
        Assert.Equal(2f, test.verts[0].y, 3);
        // Vertex 4 at (10, 10) lies exactly two periods from the origin on both axes, so it rises
        // to the same 2 as vertex 0. Reading it through the MeshFilter checks the mesh itself and
        // not only the verts array.
        Assert.Equal(2f, ((MeshFilter)test.GetComponent(typeof(MeshFilter))).mesh.vertices[4].y, 3);
        Assert.Equal(2f, test.GetHeightofOcean(new Vector2(10, 10)).w, 3);
        // Vertices 0, 1 and 3 are at (0,0), (10,0) and (0,10), all at height 2 for the same
        // reason. The plane through them is flat, so (5, 5) between them reads 2.
        Assert.Equal(2f, test.GetHeightofOcean(0, 1, 3, new Vector2(5, 5)).w, 3);
    }

    [Fact]
    public void TheHeightNearAVertexIsThePlaneOfTheThreeNearest()
    {
        var test = Grid(Sea(2, 1), 4);
        // Heights i * i % 7 give 0, 1 and 2 at vertices 0, 1 and 4. The nearest vertex alone would
        // give 0 and their mean 1, not the plane's 0.8.
        for (int i = 0; i < test.verts.Length; i++) test.verts[i].y = i * i % 7;
        // The nearest are vertices 0, 4 and 1, at heights 0, 2 and 1: the plane y = 0.1 x + 0.2 z.
        var point = new Vector2(2, 3);
        Assert.Equal(0.8f, test.GetHeightofOcean(point).w, 3);
        Assert.Equal(0.8f, test.GetHeightofOcean(0, 4, 1, point).w, 3);
    }

    [Fact]
    public void TheAnalyticHeightIsTheHeightOfTheSeaDoWaveBuilds()
    {
        var status = Sea(2, 1);
        status.waveLength = 4;
        var test = Grid(status);
        // Each wave's phase moves 5 / waveLength a unit along its own axis.
        test.doWave(0.5f, 0.5f, 1.25f);
        foreach (var v in test.verts)
            Assert.Equal(v.y, test.GetHeightofOcean(v, 0.5f, 300), 3);
    }

    [Fact]
    public void SkyQualitySwapsTheSixFaces()
    {
        var sky = new Ships_SkyChanger { skyMat = new Material() };
        sky.skylow = new Texture[6];
        sky.skyhight = new Texture[6];
        for (int i = 0; i < 6; i++) { sky.skylow[i] = new Texture { name = "low" + i }; sky.skyhight[i] = new Texture { name = "high" + i }; }
        // Assert.Same checks the very texture objects. Across both calls index 0 goes to
        // _FrontTex, 1 to _BackTex, 4 to _UpTex and 5 to _DownTex.
        sky.SetHightQuality(false);
        Assert.Same(sky.skylow[0], sky.skyMat.GetTexture("_FrontTex"));
        Assert.Same(sky.skylow[5], sky.skyMat.GetTexture("_DownTex"));
        sky.SetHightQuality(true);
        Assert.Same(sky.skyhight[1], sky.skyMat.GetTexture("_BackTex"));
        Assert.Same(sky.skyhight[4], sky.skyMat.GetTexture("_UpTex"));
    }

    [Fact]
    public void SetMissionKeyMapsTheMissionToShipDayAndFog()
    {
        var game = new Game("Title");
        var returner = GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>();
        returner.SetMissionKey(6);
        // Mission 6 stores its own number as LevelSelect, along with ship 5, DayTime 1 and no fog.
        Assert.Equal((6, 5, 1, 0), (game.Int("LevelSelect"), game.Int("Ships"), game.Int("DayTime"), game.Int("UseFog")));
        returner.SetMissionKey(7);
        Assert.Equal((6, 0, 1), (game.Int("Ships"), game.Int("DayTime"), game.Int("UseFog")));
        returner.SetMissionKey(1);
        // Mission 1 sets all three back to 0, so the ship, night and fog left by mission 7 do not
        // carry over.
        Assert.Equal((0, 0, 0), (game.Int("Ships"), game.Int("DayTime"), game.Int("UseFog")));
    }

    [Fact]
    public void LoadLevelNowFadesThenLoadsTheSceneByName()
    {
        var game = new Game("Title", "UseSteer=1", "Ships=4", "UseFog=1");
        var returner = GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>();
        returner.LoadLevelNow("Tutorial");
        game.Play("frames 30");
        Assert.Equal("Title", game.Scene);
        // After 30 frames the scene is still Title with time stopped, so the load waits; by 70
        // frames in all Tutorial has loaded and UseSteer, saved as 1, reads 0.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("scene Tutorial", game.Play("frames 40"));
        Assert.Equal(0, game.Int("UseSteer"));
        GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Title");
        game.Play("frames 70");
        Assert.Equal("Title", game.Scene);
        // Ships and UseFog, saved as 4 and 1 at the start, read 0 once Title is back.
        Assert.Equal((0, 0), (game.Int("Ships"), game.Int("UseFog")));
    }
}
