using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and reads what the feedbacks and health bars log.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Host.Reset();
        Console.SetOut(log);
    }

    /// <summary>
    /// An enemy put in the scene; speed 0 keeps it where it is unless something pushes it.
    /// </summary>
    protected static Health Enemy(float x, float y, float speed = 0)
    {
        var enemy = UnityEngine.Object.Instantiate(Scene.Fighter("Enemy", 2), new Vector3(x, y, 0), Quaternion.identity);
        enemy.GetComponent<MovementController>().baseSpeed = speed;
        return enemy.GetComponent<Health>();
    }

    protected static Health Tree(float x, float y) =>
        UnityEngine.Object.Instantiate(Scene.Tree(), new Vector3(x, y, 0), Quaternion.identity);
}
