/*
 * Runs the enemy scripts through whole scenes built by Scene and checks event counts, positions,
 * parents and colors over time. The scenes cover carrying a battery to a spawner, stopping once a
 * zone goes inactive, a spawner making enemies from batteries in reach, and a flying enemy
 * ferrying its base's target. Each test builds its objects inside Load, then advances 0.02 s
 * frames with Run and RunUntil between checks.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class EnemyTests
{
    [Fact]
    public void EnemyCarriesTheBatteryToItsSpawnerWhichMakesANewEnemy()
    {
        // These are declared outside the build action so that the lambda can fill them while Load
        // runs and the test body can read them afterwards.
        EnemyController enemy = null;
        GameObject battery = null, lost = null;
        EnemySpawner spawner = null;
        int took = 0, put = 0;
        Load(() =>
        {
            // The zone is at x 14 and 10 wide, and the enemy starts there with patrol points at 12
            // and 16. The spawner stands at x 20.
            var zone = Zone(14, 1, 10);
            spawner = Spawner(20, 1, zone);
            enemy = Enemy(Obj("Enemy", 14, 1), zone, spawner).Set("isActivateSpawner", true)
                .Set("OnTook", Event(() => took++)).Set("OnPut", Event(() => put++));
            // From the enemy at 14 this battery is 4.5 away and the one at 10 is 4 away, so this
            // is the farther one.
            lost = Battery(18.5f, 1);
            battery = Battery(10, 1);
        });

        // The farthest battery is taken first; destroyed on the way, it sends the enemy back to patrol.
        Assert.True(RunUntil(() => took == 1));
        // Run(0.3f) is 15 frames, so the battery is removed partway through the trip rather than
        // on the frame it was taken.
        Run(0.3f);
        Object.Destroy(lost);
        Assert.True(RunUntil(() => battery.transform.parent == enemy.transform));
        // The destroyed battery was never delivered, so no OnPut is expected for it.
        Assert.Equal(0, put);
        Assert.True(RunUntil(() => battery == null));
        // Precision 0 compares whole units, so an x of roughly 19.5 to 20.5 passes, meaning the
        // enemy is at the spawner.
        Assert.Equal(20, enemy.transform.position.x, 0);
        // EnemyCreatingTime is 1 s, so the checks after 0.9 s and after 1.1 s bracket the moment
        // the new enemy appears.
        Run(0.9f);
        Assert.Single(Object.FindObjectsOfType<EnemyController>());
        Run(0.2f);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyController>().Length);
    }

    [Fact]
    public void EnemyStopsForGoodOnceItsZoneIsInactive()
    {
        EnemyController enemy = null, pausing = null, fetching = null;
        LocationZone zone = null, pauseZone = null, fetchZone = null;
        GameObject battery = null;
        int patrols = 0, took = 0;
        Load(() =>
        {
            zone = Zone(14, 1, 10);
            enemy = Enemy(Obj("Enemy", 14, 1), zone, null).Set("OnFinding", Event(() => patrols++));
            pauseZone = Zone(14, 11, 10);
            // Starting on its first patrol point, (14, 11), puts this enemy at that point when its
            // zone is switched off.
            pausing = Enemy(Obj("Pausing", 14, 11), pauseZone, null).Set("OnFinding", Event(() => patrols++))
                .Set("PatrolPath", new[] { new Vector3(14, 11), new Vector3(18, 11) });
            fetchZone = Zone(14, 21, 10);
            fetching = Enemy(Obj("Fetching", 14, 21), fetchZone, null).Set("OnTook", Event(() => took++));
            battery = Battery(18, 21);
        });
        Run(0.2f);

        zone.gameObject.SetActive(false);
        // The second enemy pauses at its first patrol point meanwhile.
        pauseZone.gameObject.SetActive(false);
        // Positions and the OnFinding count are read here and must not change over the next 2 s.
        // That is longer than the 1 s reactivateTime, so a revive would show.
        Run(0.1f);
        (float x, float pausingX, int before) = (enemy.transform.position.x, pausing.transform.position.x, patrols);
        Run(2);
        Assert.Equal(Color.gray, enemy.GetComponent<SpriteRenderer>().color);
        Assert.Equal((x, pausingX, before), (enemy.transform.position.x, pausing.transform.position.x, patrols));

        // On the way to a battery.
        Assert.True(RunUntil(() => took == 1));
        // The enemy has taken its battery 0.2 s before its zone goes inactive. Its x, read 0.1 s
        // later, must then hold for 3 s.
        Run(0.2f);
        fetchZone.gameObject.SetActive(false);
        Run(0.1f);
        float fetchingX = fetching.transform.position.x;
        Run(3);
        Assert.Equal(fetchingX, fetching.transform.position.x);
        // The battery at 18 must end up with no parent at all.
        Assert.Null(battery.transform.parent);
    }

    [Fact]
    public void SpawnerMakesOneEnemyPerBatteryInReachAndNoneWithout()
    {
        EnemySpawner spawner = null;
        GameObject first = null, second = null;
        Load(() =>
        {
            // The spawner stands at (0, 1) with a 4-wide zone. The first battery is 0.5 away, and
            // the second starts 4 above it at (1, 5).
            spawner = Spawner(0, 1, Zone(0, 1, 4));
            first = Battery(0.5f, 1);
            second = Battery(1, 5);
        });
        Run(0.02f);

        spawner.StartEnemyCreating();
        // The second battery is moved next to the spawner between the two calls. After 1.1 s the
        // first battery is expected gone, the second still present, and only one enemy made.
        second.transform.position = new Vector3(1, 1);
        spawner.StartEnemyCreating();
        Run(1.1f);
        Assert.True(first == null);
        Assert.False(second == null);
        Assert.Single(Object.FindObjectsOfType<EnemyController>());

        // At (8, 1) the battery is 8 from the spawner, beyond the 4-wide zone, so this call is
        // expected to make no enemy.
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

        // Each wait allows 5 s. The 6 units between the spots take about 1.7 s at 3.5 units per
        // second, plus the 0.4 s spotTime.
        Assert.True(RunUntil(() => battery.transform.parent == flyer.transform, 5));
        Assert.True(RunUntil(() => Vector2.Distance(flyer.transform.position, new Vector2(0, 5)) < 0.01f, 5));
        Assert.True(RunUntil(() => Vector2.Distance(flyer.transform.position, new Vector2(6, 5)) < 0.01f, 5));
        Assert.Same(flyer.transform, battery.transform.parent);
    }
}
