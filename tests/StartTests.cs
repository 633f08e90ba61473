/*
 * Checks the level right after start: the first road and the player's place on it, the camera
 * following the player, and that a GameManager instantiated without UImgr still builds the player.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameFixture
{
    [Fact]
    public void StartBuildsTheLevelPutsThePlayerOnTheFirstRoadAndTheCameraFollowsIt()
    {
        Build();

        GroundManager ground = GroundManager.Instance;
        Assert.NotNull(ground.currentRoad);
        Assert.True(ground.GetComponentsInChildren<Road>().Length > 1);
        Transform player = Game.Player.transform;
        Assert.Equal(ground.currentRoad.StartPoint.position, player.position);
        Assert.Equal(Vector3.forward, player.forward);
        Assert.Same(CameraFollow.instace, Camera.main.GetComponent<CameraFollow>());

        Game.SetBeginGame();
        EngineHost.Seconds(1f);
        Assert.True(player.position.z > ground.currentRoad.StartPoint.position.z);
        // The camera's z stays at the player's z plus m_offset.z, to three decimals.
        Assert.Equal(player.position.z + CameraFollow.instace.m_offset.z, Camera.main.transform.position.z, 3);
        Assert.Empty(errors);
    }

    [Fact]
    public void AGameManagerLoadedWithNoUIManagerStillBuildsTheLevelAndThePlayer()
    {
        Build();
        Object.DestroyImmediate(UImgr.instance.gameObject);
        UImgr.instance = null;
        GameManager second = Object.Instantiate(Game.gameObject).GetComponent<GameManager>();
        // The new copy replaces the instance that Game returns.
        Assert.Same(second, Game);
        Assert.NotNull(Game.Player);
        Assert.Empty(errors);
    }
}
