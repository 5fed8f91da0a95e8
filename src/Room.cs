/*
 * Groups machines and decides when a room is lost or saved. Each machine reports its state changes
 * here. When the share of broken or repaired machines crosses the configured percentage, the room
 * changes state and notifies the GameManager. The room also picks a random Normal machine for
 * attacks and counts its machines by state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{

    public enum RoomState
    {
        Normal,
        Lost,
        Saved
    }

    private RoomState currentState;

    private List<Machine> machines = new List<Machine>();
    private float percentageWhenBroken;

    private GameManager gm;

    /// <summary>
    /// The percentage is the share of broken machines that loses the room; the saved threshold is
    /// 100 minus it.
    /// </summary>
    public void Init(GameManager p_gm, float p_percentageWhenBroken = 50)
    {
        this.currentState = RoomState.Normal;
        this.gm = p_gm;
        this.percentageWhenBroken = p_percentageWhenBroken;

    }

    public void Add(Machine oneMachine, Timer p_timer, int p_nbReparationToBeRepaired = 5)
    {
        this.machines.Add(oneMachine);
        // Adding a machine links it to this room and its timer and resets it to Normal.
        oneMachine.Init(this, p_timer, p_nbReparationToBeRepaired: p_nbReparationToBeRepaired);
    }

    public GameManager GetGameManager()
    {
        return this.gm;
    }

    public void MachineStateChanged(Machine machine, Machine.MachineState p_currentState)
    {
        if (p_currentState == Machine.MachineState.Broken)
        {
            int machineTotal = this.NbMachines();
            // Lost triggers when the broken share reaches the threshold, inclusive. With 4
            // machines and 50%, the second break gives 2 × 100 / 4 = 50 ≥ 50. Every later break
            // that still meets the threshold notifies the GameManager again.
            if ((this.NbBrokenMachines() * 100f / machineTotal) >= this.percentageWhenBroken)
            {
                this.currentState = RoomState.Lost;
                this.gm.RoomStateChanged(this, currentState);
            }
        }
        else if (p_currentState == Machine.MachineState.Repaired)
        {
            int machineTotal = this.NbMachines();
            // Saved needs a repaired share strictly above 100 minus the threshold. With 4 machines
            // and 50%, two repaired give 50, which is not above 50, so it takes a third (75).
            if ((this.NbRepairedMachines() * 100f / machineTotal) > 100 - this.percentageWhenBroken)
            {
                this.currentState = RoomState.Saved;
                this.gm.RoomStateChanged(this, currentState);
            }
        }
    }

    public int NbMachines()
    {
        return this.machines.Count;
    }

    public int NbBrokenMachines()
    {
        int result = 0;

        foreach (Machine oneMachine in this.machines)
        {
            if (oneMachine.IsBroken())
            {
                result++;
            }
        }

        return result;
    }

    public int NbRepairedMachines()
    {
        int result = 0;

        foreach (Machine oneMachine in this.machines)
        {
            if (oneMachine.IsRepaired())
            {
                result++;
            }
        }

        return result;
    }

    private int NbAttackableMachines()
    {
        int result = 0;

        foreach (Machine oneMachine in this.machines)
        {
            if (oneMachine.IsAttackable())
            {
                result++;
            }
        }

        return result;
    }

    public bool IsAttackable()
    {
        return this.NbAttackableMachines() > 0;
    }

    public void Attack(float p_brokenSpeed)
    {
        Debug.Log("[Room] - Attack");

        List<Machine> attackableMachine = new List<Machine>();
        foreach(Machine oneMachine in this.machines) {
            if (oneMachine.IsAttackable()) {
                attackableMachine.Add( oneMachine );
            }
        }

        // Callers must check IsAttackable first, because with no Normal machine the list is empty
        // and indexing it throws. The integer Random.Range excludes its maximum, so any index in
        // the list can be picked.
        attackableMachine[Random.Range(0, attackableMachine.Count)].Attack(p_brokenSpeed, minInitialReparationLevel: 25, maxInitialReparationLevel: 75);
    }

    public bool IsLost() {
        return this.currentState == RoomState.Lost;
    }

    /// <summary>
    /// Counts every machine that is not Broken, including ones under repair or already repaired.
    /// </summary>
    public int GetNbAliveMachines()
    {
        int result = 0;

        foreach (Machine oneMachine in this.machines)
        {
            if (!oneMachine.IsBroken())
            {
                result++;
            }
        }

        return result;
    }
}
