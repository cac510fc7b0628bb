using UnityEngine;
using Xunit;
using static Scene;

public class EnemyTests
{
    [Fact]
    public void EnemyCarriesTheBatteryToItsSpawnerWhichMakesANewEnemy()
    {
        EnemyController enemy = null;
        GameObject battery = null;
        EnemySpawner spawner = null;
        Load(() =>
        {
            var zone = Zone(14, 1, 10);
            spawner = Spawner(20, 1, zone);
            enemy = Enemy(Obj("Enemy", 14, 1), zone, spawner).Set("isActivateSpawner", true);
            battery = Battery(18, 1);
        });

        Assert.True(RunUntil(() => battery.transform.parent == enemy.transform));
        Assert.True(RunUntil(() => battery == null));
        Assert.Equal(20, enemy.transform.position.x, 0);
        Run(0.9f);
        Assert.Single(Object.FindObjectsOfType<EnemyController>());
        Run(0.2f);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyController>().Length);
    }

    [Fact]
    public void EnemyStopsForGoodOnceItsZoneIsInactive()
    {
        EnemyController enemy = null;
        LocationZone zone = null;
        int patrols = 0;
        Load(() =>
        {
            zone = Zone(14, 1, 10);
            enemy = Enemy(Obj("Enemy", 14, 1), zone, null).Set("OnFinding", Event(() => patrols++));
        });
        Run(0.2f);

        zone.gameObject.SetActive(false);
        Run(0.1f);
        (float x, int before) = (enemy.transform.position.x, patrols);
        Run(2);
        Assert.Equal(Color.gray, enemy.GetComponent<SpriteRenderer>().color);
        Assert.Equal((x, before), (enemy.transform.position.x, patrols));
    }

    [Fact]
    public void SpawnerMakesOneEnemyPerBatteryInReachAndNoneWithout()
    {
        EnemySpawner spawner = null;
        GameObject first = null, second = null;
        Load(() =>
        {
            spawner = Spawner(0, 1, Zone(0, 1, 4));
            first = Battery(0.5f, 1);
            second = Battery(1, 5);
        });
        Run(0.02f);

        spawner.StartEnemyCreating();
        second.transform.position = new Vector3(1, 1);
        spawner.StartEnemyCreating();
        Run(1.1f);
        Assert.True(first == null);
        Assert.False(second == null);
        Assert.Single(Object.FindObjectsOfType<EnemyController>());

        second.transform.position = new Vector3(8, 1);
        spawner.StartEnemyCreating();
        Run(1.1f);
        Assert.Single(Object.FindObjectsOfType<EnemyController>());
    }

    [Fact]
    public void FlyingEnemyFetchesItsBasesTargetThenFerriesItBetweenSpots()
    {
        GameObject flyer = null, battery = null;
        Load(() =>
        {
            battery = Battery(4, 1);
            flyer = Obj("Flyer", 0, 3);
            var enemyBase = Obj("Base", 4, 0).AddComponent<EnemyBase>().Set("target", battery.transform);
            flyer.AddComponent<FlyingEnemy>().Set("m_Agent", flyer.AddComponent<NavMeshAgent2D>()).Set("m_EnemyBase", enemyBase)
                .Set("m_Interactor", Carrier(flyer)).Set("m_SpriteRenderer", flyer.AddComponent<SpriteRenderer>())
                .Set("spotTime", 0.4f).Set("spots", new[] { new Vector2(0, 5), new Vector2(6, 5) });
        });

        Assert.True(RunUntil(() => battery.transform.parent == flyer.transform, 5));
        Assert.True(RunUntil(() => Vector2.Distance(flyer.transform.position, new Vector2(0, 5)) < 0.01f, 5));
        Assert.True(RunUntil(() => Vector2.Distance(flyer.transform.position, new Vector2(6, 5)) < 0.01f, 5));
        Assert.Same(flyer.transform, battery.transform.parent);
    }
}
