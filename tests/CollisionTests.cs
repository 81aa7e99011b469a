/*
 * Builds small scenes of characters and terrain by hand, then checks the ray-cast mover and the
 * custom gravity against them. Each test registers a scene builder under a name and loads it. Only
 * the load fills the variables captured inside the builder, so the objects are moved or run after
 * LoadScene.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The ray-cast mover and the gravity on it, against terrain boxes and round hills.
/// </summary>
public class CollisionRuleTests : TestBase
{
    /// <summary>
    /// A character 0.5 wide and 1.8 high standing with its feet at x, y.
    /// </summary>
    private static CharacterCollision Character(float x, float y = 0)
    {
        var go = Build.Obj("character", null, x, y);
        // The 0.9 offset is half of the 1.8 height, so the bottom edge of the box sits at the feet
        // y.
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.5f, 1.8f), "offset", new Vector2(0, 0.9f));
        // Rays are cast only against the Terrain layer, which is the layer the hills are put on.
        return Build.Add<CharacterCollision>(go, "terrainLayer", Build.Layers("Terrain"), "horizontalRayCount", 4, "verticalRayCount", 3);
    }

    private static void Hill(float x, float y, float radius)
    {
        Build.Add<CircleCollider2D>(Build.Obj("hill", null, x, y, "Terrain"), "radius", radius);
    }

    private static Vector2 Moved(CharacterCollision character, float x)
    {
        Vector2 from = character.transform.position;
        character.Move(new Vector2(x, 0));
        // Returns the displacement of one Move call, so the asserts see what the mover let
        // through.
        return (Vector2)character.transform.position - from;
    }

    [Fact]
    public void ClimbsAHillAlikeBothWaysAndPassesTerrainItStartsIn()
    {
        GameAssets.Load();
        CharacterCollision right = null, left = null, inStep = null;
        StandIn.RegisterScene("Rules", Build.Scene(() =>
        {
            // Hills 0.1 beyond the lowest rays, whose slope there is about 31 degrees.
            right = Character(0);
            Hill(1.3904f, -1.7f, 2);
            left = Character(20);
            Hill(20 - 1.3904f, -1.7f, 2);
            inStep = Character(40);
            MapScenes.Terrain("step", 40.3f, -0.4f, 0.4f, 1);
        }));
        StandIn.LoadScene("Rules");

        // The expected numbers fit 0.1 of flat travel and then 0.2 along the 31-degree slope: 0.1
        // + 0.2·cos31 ≈ 0.27 and 0.2·sin31 ≈ 0.10.
        Vector2 up = Moved(right, 0.3f);
        Assert.True(right.collisionInfo.climbing);
        Assert.Equal(0.27f, up.x, 0.01);
        Assert.Equal(0.107f, up.y, 0.01);
        // The left hill mirrors the right one about its character, so the climb must be the exact
        // mirror image.
        Vector2 upLeft = Moved(left, -0.3f);
        Assert.Equal(-up.x, upLeft.x, 0.001);
        Assert.Equal(up.y, upLeft.y, 0.001);

        // The step overlaps the character from the start, yet the full 0.1 must still come
        // through.
        Assert.Equal(0.1f, Moved(inStep, 0.1f).x, 0.001);
    }

    [Fact]
    public void CustomGravityScalesOnceHoweverOftenEnabled()
    {
        GameAssets.Load();
        CustomGravity once = null, toggled = null;
        StandIn.RegisterScene("Rules", Build.Scene(() =>
        {
            once = Build.Add<CustomGravity>(Character(0, 10).gameObject, "scale", CustomGravity.Scale._2x);
            toggled = Build.Add<CustomGravity>(Character(5, 10).gameObject, "scale", CustomGravity.Scale._2x);
        }));
        StandIn.LoadScene("Rules");
        // Two disable and enable rounds on one object. Its fall must still match the untouched
        // one, so the 2x scale is applied only once.
        for (int i = 0; i < 2; i++)
        {
            toggled.enabled = false;
            toggled.enabled = true;
        }

        StandIn.Run(0.5f, 0.02f);

        // Half a second at -36 falls about 4.5.
        Assert.Equal(5.5f, once.transform.position.y, 0.2);
        Assert.Equal(once.transform.position.y, toggled.transform.position.y, 0.001);
    }
}
