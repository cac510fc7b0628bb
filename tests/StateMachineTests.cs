/*
 * Exercises the state-machine pieces in built scenes: a socket that takes a block and runs it when
 * its state is entered, and LevelStateMachine and WeightStateMachine driven by an Activator.
 * Further scenes cover a timer-driven TestStateMachine and enemies whose behavior follows the
 * active state. Assertions read which entry of machine.states is active, state names, parents and
 * positions, and the texts and sprites on Scene.Visual's display.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Scene;

public class StateMachineTests
{
    [Fact]
    public void SocketTakesABlockInReachAndRunsItWhenTheStateIsEntered()
    {
        StateSocket socket = null;
        StateBlock block = null;
        DragAndDropInteractor carrier = null;
        int actions = 0;
        Load(() =>
        {
            // BlockOffset (0, 1) places a held block one unit above the socket at the origin.
            socket = Obj("Socket", 0, 0).AddComponent<StateSocket>().Set("BlockOffset", new Vector2(0, 1));
            block = Block("Jump", 1, 1, () => actions++);
            // The carrier and the block share (1, 1), so after one frame the block is within the
            // carrier's reach.
            carrier = Carrier(Obj("Carrier", 1, 1));
        });
        Run(0.02f);
        carrier.TryInteract();

        socket.TrySetBlock();
        Assert.Same(block, socket.curBlock);
        Assert.Equal("Jump", socket.state.stateName);
        Assert.Same(socket.transform, block.transform.parent);
        Assert.Equal(new Vector3(0, 1), block.transform.position);
        Assert.False(carrier.isDragItem());
        Assert.False(block.GetComponent<DragAndDropComponent>().isPickable);
        // Entering the socket's state through a new StateMachine is expected to run the block's
        // action exactly once.
        socket.gameObject.AddComponent<StateMachine>().SetStates(socket.state);
        Assert.Equal(1, actions);

        // A second TrySetBlock on the occupied socket is expected to hand the block back:
        // unparented, pickable again, and the state renamed.
        socket.TrySetBlock();
        Assert.Null(block.transform.parent);
        Assert.Equal("Пустое состояние", socket.state.stateName);
        Assert.True(block.GetComponent<DragAndDropComponent>().isPickable);
    }

    [Fact]
    public void LeverAndPlateMachinesFollowTheirActivator()
    {
        // Both machine types go through the same check, and only the expected first transition
        // label differs.
        LeverMachine<LevelStateMachine>("Рычаг: Право");
        LeverMachine<WeightStateMachine>("Плита: Отжата");
    }

    private static void LeverMachine<T>(string firstTransition) where T : MonoBehaviour
    {
        Activator lever = null;
        StateMachine machine = null;
        SM_Visual visual = null;
        StateSocket on = null;
        Load(() =>
        {
            lever = Obj("Lever", 0, 0).AddComponent<Activator>();
            lever.isWorking = true;
            on = Obj("SocketOn", 5, 0).AddComponent<StateSocket>();
            // The Open block lies at SocketOn's own position (5, 0), and TrySetBlock runs before
            // any frame. SocketOff at 8 stays empty.
            Block("Open", 5, 0);
            var off = Obj("SocketOff", 8, 0).AddComponent<StateSocket>();
            machine = Obj("Machine", 0, 0).AddComponent<StateMachine>();
            visual = Visual(2);
            machine.gameObject.AddComponent<T>().Set("m_Activator", lever).Set("smVisual", visual).Set("stateMachine", machine)
                .Set("stateSocket_1", on).Set("stateSocket_2", off);
        });
        on.TrySetBlock();
        Run(0.1f);
        // Display state i is the i-th child of Visual, and its transition label is that state's
        // first child.
        Transform State(int i) => visual.transform.GetChild(i);
        Assert.True(machine.states[1].isActive);
        Assert.Equal(("Open", "Пустое состояние"), (State(0).GetComponent<TextMeshPro>().text, State(1).GetComponent<TextMeshPro>().text));
        Assert.Equal(firstTransition, State(0).GetChild(0).GetComponent<TextMeshPro>().text);
        // The sprites are compared against Scene's shared instances: active state 1 shows
        // ActiveSprite and state 0 shows InactiveSprite.
        Assert.Equal((ActiveSprite, InactiveSprite), (State(1).GetComponent<SpriteRenderer>().sprite, State(0).GetComponent<SpriteRenderer>().sprite));

        lever.Toggle();
        // Two frames after Toggle, the machine is expected to have moved to states[0].
        Run(0.04f);
        Assert.True(machine.states[0].isActive);
        Assert.False(machine.states[1].isActive);
    }

    [Fact]
    public void TestStateMachineSwitchesWithItsTimer()
    {
        StateMachine machine = null;
        Load(() =>
        {
            machine = Obj("Machine", 0, 0).AddComponent<StateMachine>();
            machine.gameObject.AddComponent<TestStateMachine>().Set("stateMachine", machine);
        });
        // Together with the next run, this brackets the first switch between 4.9 s and 5.2 s. Five
        // seconds later, at 10.2 s, states[0] is expected back.
        Run(4.9f);
        Assert.True(machine.states[0].isActive);
        Run(0.3f);
        Assert.True(machine.states[1].isActive);
        Run(5);
        Assert.True(machine.states[0].isActive);
    }

    [Fact]
    public void BaseEnemyPatrolsFetchesTheBatteryToItsBaseAndPatrolsAgain()
    {
        StateMachine machine = null;
        GameObject battery = null;
        Transform enemyBase = null;
        Load(() =>
        {
            // The enemy starts at x 4 and patrols between 2 and 6 in a zone 8 wide at x 4. The
            // battery starts at x 20 and the base is at x -6.
            var enemy = Obj("Enemy", 4, 1);
            enemyBase = Obj("Base", -6, 1).transform;
            battery = Battery(20, 1);
            var baseEnemy = enemy.AddComponent<BaseEnemy>().Set("movementComponent", Walker(enemy, 3f)).Set("locationZone", Zone(4, 1, 8))
                .Set("interactor", Carrier(enemy)).Set("enemyBase", enemyBase).Set("patrolPath", new[] { new Vector3(2, 1), new Vector3(6, 1) });
            machine = enemy.AddComponent<StateMachine>();
            enemy.AddComponent<BaseEnemyStateMachine>().Set("baseEnemy", baseEnemy).Set("isReady", true)
                .Set("stateMachine", machine).Set("sM_Visual", Visual(3));
        });

        Run(0.5f);
        Assert.True(machine.states[0].isActive);
        // The battery is moved to x 7, one unit past the patrol end.
        battery.transform.position = new Vector3(7, 1);
        var visited = new List<int> { 0 };
        // Records each change of the active state's index. A frame with no active state records -1
        // and spoils the sequence. Recording stops at four entries or after the default 10 s.
        RunUntil(() =>
        {
            int current = System.Array.FindIndex(machine.states, state => state.isActive);
            if (visited[^1] != current) visited.Add(current);
            return visited.Count == 4;
        });
        Assert.Equal(new[] { 0, 1, 2, 0 }, visited);
        Assert.Null(battery.transform.parent);
        // Within 1 unit of the base means x from -7 to -5.
        Assert.InRange(battery.transform.position.x, enemyBase.position.x - 1, enemyBase.position.x + 1);
    }

    [Fact]
    public void UpgradeEnemyLeavesPatrolForTheSecondSocketsBlock()
    {
        StateMachine machine = null;
        StateSocket[] sockets = null;
        int fetches = 0;
        Load(() =>
        {
            // Three sockets stand at x 0, 3 and 6, each with a block placed on its own spot.
            sockets = new[] { 0, 3, 6 }.Select(x => Obj("Socket", x, 0).AddComponent<StateSocket>()).ToArray();
            Block("Patrol", 0, 0);
            Block("Fetch", 3, 0, () => fetches++);
            Block("Return", 6, 0);
            Battery(12, 1);
            var enemy = Obj("Enemy", 10, 1);
            machine = enemy.AddComponent<StateMachine>();
            enemy.AddComponent<UpgradeEnemyControl>().Set("movementComponent", Walker(enemy)).Set("sm_Visual", Visual(3))
                .Set("stateMachine", machine).Set("locationZone", Zone(10, 1, 8))
                .Set("stateSocket1", sockets[0]).Set("stateSocket2", sockets[1]).Set("stateSocket3", sockets[2]);
        });
        // The sockets are filled after Load and before any frame runs.
        foreach (var socket in sockets) socket.TrySetBlock();

        // Within 0.1 s the enemy at x 10, with the battery 2 away at 12, is expected in states[1].
        // That state should take the second socket's block and have fired its OnBlockActive once.
        Run(0.1f);
        Assert.True(machine.states[1].isActive);
        Assert.Equal("Fetch", machine.states[1].stateName);
        Assert.Equal(1, fetches);
    }
}
