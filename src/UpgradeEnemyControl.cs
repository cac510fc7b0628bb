/*
 * Wires three states from sockets into a patrol, go-to-target and return-to-base loop on a
 * StateMachine, and feeds it a target found by a LocationZone. The transitions read isFoundTarget,
 * isTakeTarget and isOnBase; the last two are public flags that this class never changes. Update
 * refreshes the target from the zone each frame.
 */
using UnityEngine;

public class UpgradeEnemyControl : MonoBehaviour
{
    [SerializeField] MovementComponent movementComponent;
    [SerializeField] SM_Visual sm_Visual;
    [SerializeField] StateMachine stateMachine;
    [SerializeField] LocationZone locationZone;
    Transform target;

    public bool isOnBase;
    public bool isTakeTarget;

    #region States
    [Header("States")]
    [SerializeField] StateSocket stateSocket1;
    [SerializeField] StateSocket stateSocket2, stateSocket3;

    /// <summary>
    /// Placeholder states are used when the sockets are missing, so these fields are never null.
    /// </summary>
    State Patrul = new State("Пустое состояние"), GoToTarget = new State("Пустое состояние"), GoToBase = new State("Пустое состояние");
    #endregion

    private void Start()
    {
        // All three sockets are required; if any is missing, no transitions are added and the
        // state machine is not set up.
        if (stateSocket1 != null && stateSocket2!= null && stateSocket3 != null)
        {
            Patrul = stateSocket1.state;
            GoToTarget = stateSocket2.state;
            GoToBase = stateSocket3.state;

            Patrul.AddTransition(new Transition("Нашёл цель", GoToTarget, isFoundTarget));
            GoToTarget.AddTransition(new Transition("Подобрал цель", GoToBase, () => isTakeTarget));
            GoToBase.AddTransition(new Transition("Вернулся к базе", Patrul, () => isOnBase));

            stateMachine.SetStates(Patrul, GoToTarget, GoToBase);
            sm_Visual.SetSM(stateMachine);
        }
        else Debug.LogError($"Машина состояний врага {gameObject.name} не работает правильно");
    }
    private void Update()
    {
        // The target is only replaced, never cleared, so once a battery has been seen
        // isFoundTarget stays true.
        if (locationZone.GetEnergyBattery() != null) 
        {
            target = locationZone.GetEnergyBattery();
        }
    }
    #region methodTransitions

    public bool isFoundTarget()
    {
        return target != null;
    }

    #endregion

    #region methodState

    public void StatePatrul()
    {
        Debug.Log("Set State Patrul");
    }

    public void StateGoToTarget()
    {
        Debug.Log("Set State Going to target");
    }

    public void StateSleep()
    {
        Debug.Log("Set State Sleep");
    }

    public void StateGoToBase()
    {
        Debug.Log("Set State Go to base");
    }

    #endregion
}
