using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void FollowingCameraKeepsItsOffsetAndEasesAfterTheTarget()
    {
        var target = new GameObject("hero");
        var camera = Make<FollowingCamera>("camera", new Vector3(0, 5, -10));
        camera.target = target.transform;
        Run(0.1f);
        target.transform.position = new Vector3(10, 0, 0);
        Run(1 / 30f);
        Assert.InRange(camera.transform.position.x, 0.1f, 5);
        Run(2);
        Assert.Equal(10, camera.transform.position.x, 1);
        Assert.Equal(5, camera.transform.position.y, 1);
        Assert.Equal(-10, camera.transform.position.z, 1);
    }

    [Fact]
    public void TimedDestructionRemovesTheObjectAfterLifeTime()
    {
        var timed = Make<TimedDestruction>("shell");
        timed.lifeTime = 1;
        Run(0.9f);
        Assert.True(timed.gameObject);
        Run(0.2f);
        Assert.False(timed.gameObject);
    }
}
