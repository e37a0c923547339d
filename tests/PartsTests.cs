/*
 * Builds each small scene in code by registering its builder in SceneManager.scenes and loading it
 * by index, then advances it frame by frame and checks what the parts do to one another and to the
 * HUD. Editor plays the inspector's part by calling a component's private OnValidate through
 * reflection.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VehicleBehaviour;
using Xunit;

/// <summary>Parts that no scene of the game places, each in a small scene built here as the host would.</summary>
public class PartsTests : Play
{
    static void Scene(Action build)
    {
        SceneManager.scenes.Add(build);
        // LoadScene only stores the index as pending, so the builder takes effect during the two
        // frames below and not in this call.
        SceneManager.LoadScene(SceneManager.scenes.Count - 1);
        Engine.Frame(0f);
        Engine.Frame(Host.Step);
    }

    static void Run(float seconds)
    {
        // Seconds are turned into frames at 60 a second: 3.05 gives 183 frames of Host.Step each.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) Engine.Frame(Host.Step);
    }

    static T Add<T>(string name, string tag = "Untagged") where T : Component, new() =>
        new GameObject(name) { tag = tag }.AddComponent<T>();

    static void Editor(Component c) =>
        c.GetType().GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);

    [Fact]
    public void EnemiesSpawnWhileThePlayerLivesAndChaseIt()
    {
        PlayerHealth health = null;
        Animator gameOver = null;
        Text score = null;
        // A score left over from before shows that the scene's start resets it, since the text
        // reads Score: 0.
        ScoreManager.score = 7;
        Scene(() =>
        {
            health = Add<PlayerHealth>("Player", "Player");
            GameObject prefabs = new GameObject("Prefabs");
            // The enemy prefab sits under an inactive parent, so tag searches skip it and count
            // only the spawned copies.
            prefabs.SetActive(false);
            GameObject enemy = Add<NavMeshAgent>("Enemy", "Enemy").gameObject;
            enemy.transform.parent = prefabs.transform;
            enemy.AddComponent<EnemyMovement>();
            EnemyManager manager = Add<EnemyManager>("EnemyManager");
            manager.playerHealth = health;
            manager.enemy = enemy;
            manager.spawnPoints = new[] { new GameObject("Spawn").transform };
            manager.spawnPoints[0].position = new Vector3(0f, 0f, 20f);
            gameOver = Add<Animator>("HUD");
            gameOver.gameObject.AddComponent<GameOverManager>().playerHealth = health;
            score = Add<Text>("ScoreText");
            score.gameObject.AddComponent<ScoreManager>();
        });
        Assert.Equal("Score: 0", score.text);
        // About three seconds gives one enemy and six give two; the first has chased for about
        // three seconds at 3.5 a second from z 20, so it ends between 9.15 and 9.85.
        Run(3.05f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Run(3f);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(2, enemies.Length);
        Assert.InRange(enemies[0].transform.position.z, 20f - 3.5f * 3.1f, 20f - 3.5f * 2.9f);
        Assert.Null(gameOver.trigger);
        // Once health is 0, no enemy is added over 3.1 seconds, the HUD gets the GameOver trigger
        // and the score text follows the static score.
        health.currentHealth = 0f;
        ScoreManager.score = 40;
        Run(3.1f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal("GameOver", gameOver.trigger);
        Assert.Equal("Score: 40", score.text);
    }

    [Fact]
    public void PlayerCarDiesOnlyWhenARigidbodyHitsIt()
    {
        Player player = null;
        PlayerCar car = null;
        Scene(() =>
        {
            player = Add<Player>("Player", "Player");
            player.enabled = false;
            car = Add<BoxCollider>("WheelCar").gameObject.AddComponent<PlayerCar>();
            car.gameObject.AddComponent<Rigidbody>();
            car.gameObject.AddComponent<WheelVehicle>();
        });
        // The wall and the rock both sit at the origin, overlapping the car; the wall, which has
        // no Rigidbody, does not kill, while the rock, which has one, does, and the car stops
        // counting as the player's.
        Add<BoxCollider>("Wall");
        Run(0.1f);
        Assert.False(player.IsDead);
        Add<BoxCollider>("Rock").gameObject.AddComponent<Rigidbody>();
        Run(0.1f);
        Assert.True(player.IsDead);
        Assert.False(car.GetComponent<WheelVehicle>().IsPlayer);
    }

    [Fact]
    public void PosingScriptsPoseWalkAndSimulateParticlesWhenAdded()
    {
        GameObject walker = new GameObject("Walker");
        Animator animator = walker.AddComponent<Animator>();
        RandomAnimationPoint pose = walker.AddComponent<RandomAnimationPoint>();
        // No scene is loaded here: AddComponent sends OnValidate, so the pose is set at once to
        // Walk at time 0.
        Assert.Equal("Walk", animator.state);
        Assert.Equal(0f, animator.normalizedTime);
        pose.normalizedTime = 0.4f;
        Editor(pose);
        Assert.Equal(0.4f, animator.normalizedTime);
        // With randomize on, the time is drawn from 0 to 1 instead of being taken from
        // normalizedTime.
        pose.randomize = true;
        Editor(pose);
        Assert.InRange(animator.normalizedTime, 0f, 1f);
        Assert.NotEqual(0.4f, animator.normalizedTime);
        GameObject sparks = new GameObject("Sparks");
        ParticleSystem particles = sparks.AddComponent<ParticleSystem>();
        RandomParticlePoint point = sparks.AddComponent<RandomParticlePoint>();
        Assert.Equal(0f, particles.time);
        point.normalizedTime = 0.7f;
        Editor(point);
        Assert.Equal(0.7f, particles.time);
    }
}
