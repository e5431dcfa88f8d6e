// Jobs called directly (24, 25) and the Returner's scene change (7).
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
        s.waveLength = 5;
        return s;
    }

    static Ships_test Grid(Ships_SceneStatus status)
    {
        var go = new GameObject("sea");
        go.AddComponent<MeshFilter>();
        var test = go.AddComponent<Ships_test>();
        var verts = new Vector3[9];
        for (int i = 0; i < 9; i++) verts[i] = new Vector3(i % 3 * 10, 0, i / 3 * 10);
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
        Assert.Equal(2f, ((MeshFilter)test.GetComponent(typeof(MeshFilter))).mesh.vertices[4].y, 3);
        Assert.Equal(2f, test.GetHeightofOcean(new Vector2(10, 10)).w, 3);
        Assert.Equal(2f, test.GetHeightofOcean(0, 1, 3, new Vector2(5, 5)).w, 3);
    }

    [Fact]
    public void TheAnalyticHeightSharesTheXPhaseAlongZ()
    {
        var test = Grid(Sea(2, 1));
        // x = 1.25 gives phase 1.25 for both waves, so both sines are 1: height am + seaHeight.
        Assert.Equal(3f, test.GetHeightofOcean(new Vector3(1.25f, 0, 0), 0, 300), 3);
        Assert.Equal(1f, test.GetHeightofOcean(new Vector3(1.25f, 0, 2.5f), 0, 300), 3);
    }

    [Fact]
    public void SkyQualitySwapsTheSixFaces()
    {
        var sky = new Ships_SkyChanger { skyMat = new Material() };
        sky.skylow = new Texture[6];
        sky.skyhight = new Texture[6];
        for (int i = 0; i < 6; i++) { sky.skylow[i] = new Texture { name = "low" + i }; sky.skyhight[i] = new Texture { name = "high" + i }; }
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
        Assert.Equal((6, 5, 1, 0), (game.Int("LevelSelect"), game.Int("Ships"), game.Int("DayTime"), game.Int("UseFog")));
        returner.SetMissionKey(7);
        Assert.Equal((6, 0, 1), (game.Int("Ships"), game.Int("DayTime"), game.Int("UseFog")));
        returner.SetMissionKey(1);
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
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("scene Tutorial", game.Play("frames 40"));
        Assert.Equal(0, game.Int("UseSteer"));
        GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Title");
        game.Play("frames 70");
        Assert.Equal("Title", game.Scene);
        Assert.Equal((0, 0), (game.Int("Ships"), game.Int("UseFog")));
    }
}
